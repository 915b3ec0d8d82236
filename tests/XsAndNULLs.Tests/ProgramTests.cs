/*
 * These tests drive a console noughts-and-crosses program through reflection. They find its
 * Program type by name, call its non-public static methods directly, and build boards from
 * nine-character pictures. Console.In and Console.Out are swapped for in-memory readers and
 * writers, so each test can feed typed lines and read back what was printed. The whole-game test
 * uses a scripted reader that looks at the printed screen to decide each reply.
 */
namespace XsAndNULLs.Tests
{
    // Every test that sets Console.In or Console.Out stays in this one class, so xunit never runs
    // two of them at once.
    public class ProgramTests
    {
        /// <summary>
        /// Type.GetType returns null if the name does not resolve, and then every call below fails
        /// with a NullReferenceException.
        /// </summary>
        static readonly System.Type Program = System.Type.GetType("XsAndNULLs.Program, XsAndNULLs");

        static object Call(string name, params object[] args)
        {
            // The methods under test are non-public statics, so a plain public lookup would not
            // find them; Invoke gets a null target for the same reason.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            return Program.GetMethod(name, flags).Invoke(null, args);
        }

        // Nine marks, X, O or '.', row by row as the screen shows them; arr[x, y] is column x, row y.
        static string[,] Board(string picture)
        {
            string[,] arr = new string[3, 3];
            for (int i = 0; i < 9; i++)
            {
                // Index i runs row by row, so i = 5 lands in arr[2, 1], column 3 of row 2, and 'X'
                // is stored padded as " X ".
                arr[i % 3, i / 3] = " " + picture[i] + " ";
            }
            return arr;
        }

        static string Screen(string input, System.Action run)
        {
            System.IO.StringWriter screen = new System.IO.StringWriter();
            System.Console.SetIn(new System.IO.StringReader(input));
            System.Console.SetOut(screen);
            // The console is not restored afterwards, so each test sets both streams again before
            // it runs.
            run();
            return screen.ToString();
        }

        // Answers the cells 11, 12, ... 33 in turn, over and over; at the offer of another round,
        // y the first time and n after that.
        class Player : System.IO.TextReader
        {
            public System.IO.StringWriter Screen = new System.IO.StringWriter();
            int cell = 0;
            int rounds = 0;

            public override string ReadLine()
            {
                // TrimEnd drops the trailing newline, so the prompt is matched however the line
                // was ended.
                if (Screen.ToString().TrimEnd().EndsWith("Еще одна партия? y - да"))
                {
                    // Answering y once and then n makes Main play exactly two rounds before it
                    // stops.
                    return rounds++ == 0 ? "y" : "n";
                }
                int n = cell++ % 9;
                // For example, cell 4 gives "22" and cell 9 wraps back to "11", so every code
                // comes round within nine answers.
                return (n / 3 + 1).ToString() + (n % 3 + 1).ToString();
            }
        }

        [Xunit.Fact]
        public void MainPlaysARoundAndAnotherOnY()
        {
            Player player = new Player();
            System.Console.SetIn(player);
            System.Console.SetOut(player.Screen);
            Program.Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            string screen = player.Screen.ToString();
            // Splitting on a phrase yields one more piece than it has matches, so Length - 1 is
            // the number of times it was printed.
            Xunit.Assert.Equal(2, screen.Split("Игра окончена!").Length - 1);
            Xunit.Assert.Equal(2, screen.Split("Еще одна партия? y - да").Length - 1);
        }

        [Xunit.Fact]
        public void GetStepRefusesAllButTheNineCodes()
        {
            object cell = null;
            // The test expects three refusals and the fourth line, " 12", to come back as "12".
            string screen = Screen("44\nab\n\n 12\n", () => cell = Call("GetStep"));

            Xunit.Assert.Equal("12", cell);
            Xunit.Assert.Equal(3, screen.Split("Не верный формат ввода!").Length - 1);
        }

        [Xunit.Fact]
        public void CheckStepRefusesATakenCellAndTellsOnlyThePlayer()
        {
            string[,] arr = Board(".X.......");
            object taken = null;

            // "21" is column 2, row 1, which holds the X, so the move is refused; "12" is column
            // 1, row 2, which is empty.
            Xunit.Assert.Equal("Сюда ходить нельзя!", Screen("", () => taken = Call("CheckStep", "21", arr, 1)).Trim());
            Xunit.Assert.False((bool)taken);
            Xunit.Assert.Equal("", Screen("", () => taken = Call("CheckStep", "21", arr, 0)));
            Xunit.Assert.False((bool)taken);
            Xunit.Assert.True((bool)Call("CheckStep", "12", arr, 1));
        }

        [Xunit.Theory]
        [Xunit.InlineData("XX.OO....", 1, 3, "31")]
        [Xunit.InlineData("X..X.O...", 6, 2, "13")]
        [Xunit.InlineData("X.O.X....", 6, 2, "33")]
        public void CompStepCompletesItsOwnLineBeforeBlocking(string picture, int who, int count, string cell)
        {
            // In the first case, X at columns 1 and 2 of row 1 makes "31" complete that row.
            Xunit.Assert.Equal(cell, Call("CompStep", count, 3, Board(picture), who));
        }

        [Xunit.Fact]
        public void CompStepStartsAtRandomThenBesideItsMark()
        {
            string[] cells = { "11", "12", "13", "21", "22", "23", "31", "32", "33" };

            Xunit.Assert.Contains((string)Call("CompStep", 1, 1, Board("........."), 1), cells);
            string beside = (string)Call("CompStep", 2, 2, Board("O...X...."), 1);
            Xunit.Assert.Contains(beside, cells);
            // The centre already holds X, so the answer must be some other cell.
            Xunit.Assert.NotEqual("22", beside);
        }

        [Xunit.Theory]
        [Xunit.InlineData("XXX.OO...", true, false)]
        [Xunit.InlineData("X..OOOX..", true, false)]
        [Xunit.InlineData("X..XO.XO.", true, false)]
        [Xunit.InlineData(".OX.OX.O.", true, false)]
        [Xunit.InlineData("XO..XO..X", true, false)]
        [Xunit.InlineData("OX..OX..O", true, false)]
        [Xunit.InlineData("O.X.X.X.O", true, false)]
        [Xunit.InlineData("X.O.O.OX.", true, false)]
        [Xunit.InlineData("XOXXOOOXX", false, true)]
        public void CheckWinFindsALineAndCheckDefAFullBoard(string picture, bool win, bool full)
        {
            // The first eight pictures cover rows, columns and both diagonals, and the last is a
            // full board with no line.
            Xunit.Assert.Equal(win, Call("CheckWin", Board(picture)));
            Xunit.Assert.Equal(full, Call("CheckDef", Board(picture)));
        }

        [Xunit.Fact]
        public void ViewGamefieldPrintsColumnThenRow()
        {
            string screen = Screen("", () => Call("ViewGamefield", Board("..XO.....")));

            Xunit.Assert.Equal("   1  2  3\n1  .  .  X \n2  O  .  . \n3  .  .  . \n\n", screen);
        }
    }
}
