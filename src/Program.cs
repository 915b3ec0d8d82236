/*
 * Runs a console game of noughts and crosses between a human and the computer on a 3 by 3 board of
 * strings, where " . " marks an empty cell. Main decides who goes first and then alternates moves.
 * Each move comes from GetStep for the human or CompStep for the computer, is checked by CheckStep
 * and written into the board, and then CheckWin and CheckDef decide whether the game ends. The
 * board and two move counters live only in Main and are passed into the helpers; CompStep reads
 * the counters to choose between a random cell, a cell next to its first mark, and completing or
 * blocking a line. A cell code is two one-based digits: the first indexes the board's first
 * dimension and the second its second.
 */
namespace XsAndNULLs
{
    /// <summary>
    /// Has only static members and no fields, so every helper works on the board array that Main
    /// passes in.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Reports a full board: it returns false at the first empty cell and true only when all
        /// nine cells are taken. Main calls it after CheckWin, so a last move that both fills the
        /// board and completes a line counts as a win, not a draw.
        /// </summary>
        static bool CheckDef(string[,] arr)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (arr[i, j] == " . ")
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the computer's next cell as a two-digit code, with who at 5 or below meaning the
        /// computer plays X. The branch depends on Main's counters. A computercount of 1 gives a
        /// random cell. Both counters at 2, which happens only when the computer opened, give a
        /// cell next to its first mark. Later turns look for a winning or blocking cell. The result
        /// may name an occupied cell; CheckStep then returns false and Main calls this again with
        /// the same counters, so the random parts reroll.
        /// </summary>
        static string CompStep(int computercount, int playercount, string[,] arr, int who)
        {
            string str = "";
            // 1 means the computer has not moved yet, so any cell is chosen at random.
            if (computercount == 1)
            {
                // The upper bound is exclusive, so rnd is 1 to 9 and exactly one of the nine
                // branches below sets str.
                int rnd = GetRandom(1, 10);
                if (rnd == 1)
                {
                    str = "11";
                }
                else if (rnd == 2)
                {
                    str = "12";
                }
                else if (rnd == 3)
                {
                    str = "13";
                }
                else if (rnd == 4)
                {
                    str = "21";
                }
                else if (rnd == 5)
                {
                    str = "22";
                }
                else if (rnd == 6)
                {
                    str = "23";
                }
                else if (rnd == 7)
                {
                    str = "31";
                }
                else if (rnd == 8)
                {
                    str = "32";
                }
                else if (rnd == 9)
                {
                    str = "33";
                }
            }
            // This is the computer's second move after opening, so the board holds one mark of
            // each side and the scan finds the computer's single mark.
            if (computercount == 2 && playercount == 2)
            {
                // Holds the zero-based position of the found mark; it stays 0,0 if no mark
                // matches.
                int[] index = new int[2];
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // who at 5 or below means the computer plays X, otherwise O. The break
                        // leaves only the inner loop, so if there were several matches the last
                        // row with one would win; here there is just one.
                        if(who <= 5)
                        {
                            if (arr[i, j] == " X ")
                            {
                                index[0] = i;
                                index[1] = j;
                                break;
                            }
                        }
                        else
                        {
                            if (arr[i, j] == " O ")
                            {
                                index[0] = i;
                                index[1] = j;
                                break;
                            }
                        }
                    }
                }
                // rnd2 is 1 to 8, one value for each neighbouring direction. Each branch builds a
                // one-based code straight from the zero-based index. Adding 1 keeps that
                // coordinate, adding nothing moves one step lower and adding 2 one step higher.
                // The guards keep the neighbour on the board. Example: a mark at arr[1,1] with
                // rnd2 6 gives index 3,3, code "33", which is the diagonal neighbour arr[2,2].
                int rnd2 = GetRandom(1, 9);
                if (rnd2 == 1 && index[1] > 0)
                {
                    index[0] += 1;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 2 && index[1] < 2)
                {
                    index[0] += 1;
                    index[1] += 2;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 3 && index[0] > 0)
                {
                    index[1] += 1;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 4 && index[0] < 2)
                {
                    index[1] += 1;
                    index[0] += 2;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 5 && index[0] < 2 && index[1] > 0)
                {
                    index[0] += 2;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 6 && index[0] < 2 && index[1] < 2)
                {
                    index[0] += 2;
                    index[1] += 2;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 7 && index[0] > 0 && index[1] < 2)
                {
                    index[1] += 2;
                    str = index[0].ToString() + index[1].ToString();
                }
                else if (rnd2 == 8 && index[0] > 0 && index[1] > 0)
                {
                    str = index[0].ToString() + index[1].ToString();
                }
                else
                {
                    // Reached when the chosen direction would leave the board, for example rnd2 1
                    // with index[1] at 0; any random cell is proposed instead.
                    int rnd = GetRandom(1, 10);
                    if (rnd == 1)
                    {
                        str = "11";
                    }
                    else if (rnd == 2)
                    {
                        str = "12";
                    }
                    else if (rnd == 3)
                    {
                        str = "13";
                    }
                    else if (rnd == 4)
                    {
                        str = "21";
                    }
                    else if (rnd == 5)
                    {
                        str = "22";
                    }
                    else if (rnd == 6)
                    {
                        str = "23";
                    }
                    else if (rnd == 7)
                    {
                        str = "31";
                    }
                    else if (rnd == 8)
                    {
                        str = "32";
                    }
                    else if (rnd == 9)
                    {
                        str = "33";
                    }
                }
            }
            // Reached once playercount exceeds 2, i.e. the player has moved at least twice,
            // so a line of two can exist.
            if(computercount >= 2 && playercount > 2)
            {
                // Starts with the computer's own mark, so the first pass looks for a win. The end
                // of each pass swaps to the other mark, so the second pass looks for a cell that
                // blocks the human.
                string symb = "";
                if (who <= 5)
                {
                    symb = " X ";
                }
                else
                {
                    symb = " O ";
                }
                // a = 0 checks the computer's mark and a = 1 the human's. Each check returns the
                // one empty cell of a line whose other two cells hold symb, so the cell returned
                // here is always free.
                for (int a = 0; a < 2; a++)
                {
                    // These lines run along the first index with the second fixed at i, which
                    // shows as a printed row. Example: with symb in arr[0,1] and arr[1,1] and
                    // arr[2,1] empty, i is 1 and the code is "32".
                    for (int i = 0; i < 3; i++)
                    {
                        if (arr[0, i] == symb && arr[1, i] == symb && arr[2, i] == " . ")
                        {
                            return "3" + (i+1).ToString();
                        }
                        if (arr[1, i] == symb && arr[2, i] == symb && arr[0, i] == " . ")
                        {
                            return "1" + (i + 1).ToString();
                        }
                        if (arr[0, i] == symb && arr[2, i] == symb && arr[1, i] == " . ")
                        {
                            return "2" + (i + 1).ToString();
                        }
                    }
                    // These lines run along the second index with the first fixed at i, which
                    // shows as a printed column.
                    for (int i = 0; i < 3; i++)
                    {
                        if (arr[i, 0] == symb && arr[i, 1] == symb && arr[i, 2] == " . ")
                        {
                            return (i + 1).ToString() + "3";
                        }
                        if (arr[i, 1] == symb && arr[i, 2] == symb && arr[i, 0] == " . ")
                        {
                            return (i + 1).ToString() + "1";
                        }
                        if (arr[i, 0] == symb && arr[i, 2] == symb && arr[i, 1] == " . ")
                        {
                            return (i + 1).ToString() + "2";
                        }
                    }
                    // Checks the main diagonal arr[0,0] to arr[2,2] and then the other diagonal
                    // arr[0,2] to arr[2,0]; a gap in the centre of either returns "22".
                    if (arr[0, 0] == symb && arr[1, 1] == symb && arr[2, 2] == " . ")
                    {
                        return "33";
                    }
                    if (arr[1, 1] == symb && arr[2, 2] == symb && arr[0, 0] == " . ")
                    {
                        return "11";
                    }
                    if (arr[0, 0] == symb && arr[2, 2] == symb && arr[1, 1] == " . ")
                    {
                        return "22";
                    }
                    if (arr[0, 2] == symb && arr[1, 1] == symb && arr[2, 0] == " . ")
                    {
                        return "31";
                    }
                    if (arr[1, 1] == symb && arr[2, 0] == symb && arr[0, 2] == " . ")
                    {
                        return "13";
                    }
                    if (arr[0, 2] == symb && arr[2, 0] == symb && arr[1, 1] == " . ")
                    {
                        return "22";
                    }
                    if (symb == " X ")
                    {
                        symb = " O ";
                    }
                    else
                    {
                        symb = " X ";
                    }
                }
                // Neither side has two in a line with a gap, so any random cell is proposed.
                int rnd = GetRandom(1, 10);
                if (rnd == 1)
                {
                    str = "11";
                }
                else if (rnd == 2)
                {
                    str = "12";
                }
                else if (rnd == 3)
                {
                    str = "13";
                }
                else if (rnd == 4)
                {
                    str = "21";
                }
                else if (rnd == 5)
                {
                    str = "22";
                }
                else if (rnd == 6)
                {
                    str = "23";
                }
                else if (rnd == 7)
                {
                    str = "31";
                }
                else if (rnd == 8)
                {
                    str = "32";
                }
                else if (rnd == 9)
                {
                    str = "33";
                }
            }
            return str;
        }
        /// <summary>
        /// Returns true when any line holds three of the same mark but does not say which mark;
        /// Main infers the winner from the mark just placed. Rows, columns and the main diagonal
        /// count X and O separately, and the other diagonal is compared cell by cell.
        /// </summary>
        static bool CheckWin(string[,] arr)
        {
            for (int i = 0; i < 3; i++)
            {
                // The counts reset for each line, so a line with mixed marks never reaches 3.
                int x = 0, o = 0;
                for (int j = 0; j < 3; j++)
                {
                    if (arr[i, j] == " X ")
                    {
                        x += 1;
                    }
                    if (arr[i, j] == " O ")
                    {
                        o += 1;
                    }
                    if (x == 3 || o == 3)
                    {
                        return true;
                    }
                }
            }
            for (int j = 0; j < 3; j++)
            {
                int x = 0, o = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (arr[i, j] == " X ")
                    {
                        x += 1;
                    }
                    if (arr[i, j] == " O ")
                    {
                        o += 1;
                    }
                    if (x == 3 || o == 3)
                    {
                        return true;
                    }
                }
            }
            int x1 = 0;
            int o1 = 0;
            for (int i = 0; i < 3; i++)
            {
                if (arr[i, i] == " X ")
                {
                    x1 += 1;
                }
                if (arr[i, i] == " O ")
                {
                    o1 += 1;
                }
                if (x1 == 3 || o1 == 3)
                {
                    return true;
                }
            }
            if (arr[0, 2] == " X " && arr[1, 1] == " X " && arr[2,0] == " X ")
            {
                return true;
            }
            else if (arr[0, 2] == " O " && arr[1, 1] == " O " && arr[2, 0] == " O ")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns whether the cell named by the code is empty, turning each one-based digit into a
        /// zero-based index. Its who receives Main's index, not Main's who: 1 marks a human move,
        /// and only then is a refusal printed. For either side, false makes Main ask the same side
        /// again. The code must be two digits from 1 to 3, which both GetStep and CompStep produce.
        /// </summary>
        static bool CheckStep(string cell, string[,] arr, int who)
        {
            if (arr[int.Parse(cell.Substring(0, 1)) - 1, int.Parse(cell.Substring(1, 1)) - 1] != " . ")
            {
                if(who == 1)
                {
                    System.Console.WriteLine("Сюда ходить нельзя!");
                    System.Console.WriteLine("");
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Loops until the input parses to one of the nine codes 11 to 33, then returns that code
        /// as two digits, whatever spaces, sign or zeros were typed around it.
        /// </summary>
        static string GetStep()
        {
            string str = "";
            System.Console.WriteLine("Ваш ход. Введите номер ячейки в формате XY");
            System.Console.WriteLine(" (X - по горизонтале, Y - по вертикале)");
            System.Console.WriteLine("");

            while (true)
            {
                int x = 0;
                str = System.Console.ReadLine();
                System.Console.WriteLine("");
                // Empty or non-numeric input fails TryParse. A number such as 10 or 34 parses but
                // fails the list below. Both cases print the same prompt and loop.
                if (int.TryParse(str, out x))
                {
                    if (x == 11 || x == 12 || x == 13 || x == 21 || x == 22 || x == 23 || x == 31 || x == 32 || x == 33)
                    {
                        str = x.ToString();
                        break;
                    }
                    System.Console.WriteLine("Не верный формат ввода!");
                    System.Console.WriteLine("");
                    System.Console.WriteLine("Введите номер ячейки в формате XY");
                    System.Console.WriteLine(" (X - по горизонтале, Y - по вертикале)");
                    System.Console.WriteLine("");
                }
                else
                {
                    System.Console.WriteLine("Не верный формат ввода!");
                    System.Console.WriteLine("");
                    System.Console.WriteLine("Введите номер ячейки в формате XY");
                    System.Console.WriteLine(" (X - по горизонтале, Y - по вертикале)");
                    System.Console.WriteLine("");
                }
            }
            return str;
        }
        /// <summary>
        /// Builds a new generator on every call, seeded with the current millisecond (0 to 999). It
        /// returns a value from min to max - 1, so GetRandom(1, 10) gives 1 to 9.
        /// </summary>
        static int GetRandom(int min, int max)
        {
            System.Random random = new System.Random (System.DateTime.Now.Millisecond);
            return random.Next(min, max);
        }
        /// <summary>
        /// Prints the first index across and the second down, so printed row r shows arr[0, r-1],
        /// arr[1, r-1], arr[2, r-1]. This matches the XY prompt, where X is the horizontal digit
        /// and indexes the first dimension.
        /// </summary>
        static void ViewGamefield(string[,] arr)
        {
            System.Console.WriteLine("   1  2  3");
            System.Console.WriteLine("1 " + arr[0, 0] + arr[1, 0] + arr[2, 0]);
            System.Console.WriteLine("2 " + arr[0, 1] + arr[1, 1] + arr[2, 1]);
            System.Console.WriteLine("3 " + arr[0, 2] + arr[1, 2] + arr[2, 2]);
            System.Console.WriteLine("");
        }
        /// <summary>
        /// Plays one game per pass; the label and the goto at the end restart with a fresh board,
        /// fresh counters and a new first-move choice.
        /// </summary>
        static void Main(string[] args)
        {
            repeat:
            string[,] arr = { { " . ", " . ", " . " }, { " . ", " . ", " . " }, { " . ", " . ", " . " } };
            // Both start at 1; each rises by one when its side moves.
            int computercount = 1;
            int playercount = 1;
            // who is 1 to 9. A value of 6 to 9 lets the human move first as X, and 1 to 5 gives
            // the computer X. The value also goes to CompStep so it knows its own mark.
            int who = GetRandom(1, 10);
            System.Console.Clear();
            System.Console.WriteLine("Вас приветствуют Крестики и Нолики!");
            System.Console.WriteLine("");
            if(who > 5)
            {
                System.Console.WriteLine("Поздравляем, ваш ход первый! Вы играете - X. Нажмите Enter.");
                System.Console.ReadLine();
            }
            else
            {
                System.Console.WriteLine("Первым ходит компьютер. Вы играете - O. Нажмите Enter.");
                System.Console.ReadLine();
            }
            // Each pass is one X move then one O move. X always moves first, so the first inner
            // loop writes X and the second writes O, whichever side moved.
            while(true)
            {
                System.Console.Clear();
                ViewGamefield(arr);
                while (true)
                {
                    // 0 marks a computer move and 1 a human one. It tells CheckStep whether to
                    // print a refusal and picks which counter to raise.
                    int index = 0;
                    string cell;
                    if (who > 5)
                    {
                        cell = GetStep();
                        index = 1;
                    }
                    else
                    {
                        cell = CompStep(computercount, playercount, arr, who);
                    }
                    // On an occupied cell the inner loop repeats and asks the same side again.
                    if(CheckStep(cell, arr, index))
                    {
                        arr[int.Parse(cell.Substring(0, 1))-1, int.Parse(cell.Substring(1, 1))-1] = " X ";
                        if(index == 0)
                        {
                            computercount += 1;
                        }
                        else if(index == 1)
                        {
                            playercount += 1;
                        }
                        break;
                    }
                }
                System.Console.Clear();
                ViewGamefield(arr);
                // Only X has just moved, so a completed line here is an X win. The win check comes
                // before the full-board check.
                if (CheckWin(arr))
                {
                    System.Console.Clear();
                    ViewGamefield(arr);
                    System.Console.WriteLine("Игра окончена! Победили - X.");
                    System.Console.WriteLine("");
                    break;
                }
                if (CheckDef(arr))
                {
                    System.Console.Clear();
                    ViewGamefield(arr);
                    System.Console.WriteLine("Игра окончена! Победителя нет.");
                    System.Console.WriteLine("");
                    break;
                }
                while (true)
                {
                    int index = 0;
                    string cell;
                    if (who > 5)
                    {
                        cell = CompStep(computercount, playercount, arr, who);
                    }
                    else
                    {
                        cell = GetStep();
                        index = 1;
                    }
                    if (CheckStep(cell, arr, index))
                    {
                        arr[int.Parse(cell.Substring(0, 1)) - 1, int.Parse(cell.Substring(1, 1)) - 1] = " O ";
                        if (index == 0)
                        {
                            computercount += 1;
                        }
                        else if (index == 1)
                        {
                            playercount += 1;
                        }
                        break;
                    }
                }
                // Any line found here must be O's, since an X line would already have ended the
                // game after X's move.
                if (CheckWin(arr))
                {
                    System.Console.Clear();
                    ViewGamefield(arr);
                    System.Console.WriteLine("Игра окончена! Победили - O.");
                    System.Console.WriteLine("");
                    break;
                }
                if (CheckDef(arr))
                {
                    System.Console.Clear();
                    ViewGamefield(arr);
                    System.Console.WriteLine("Игра окончена! Победителя нет.");
                    System.Console.WriteLine("");
                    break;
                }
            }
            // Only an exact "y" restarts; any other answer lets Main return.
            System.Console.WriteLine("Еще одна партия? y - да");
            if (System.Console.ReadLine() == "y")
            {
                goto repeat;
            }
            // Окончание Main.
        }
    }
}
