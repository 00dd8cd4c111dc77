/*
 * Exercises Plik's round trip through the data file, where each line is one puzzle with pattern,
 * types, state and name joined by '|'. A test loads the file, changes the loaded puzzles through
 * the 1-based number accessors, writes them back and reads the file again to compare.
 */
using System;
using System.IO;
using SudokuKiller;
using Xunit;

namespace SudokuKiller.Tests
{
    /// <summary>
    /// Plik works on sudoku.data beside the running assembly; each test writes the file it needs
    /// there and Dispose removes it.
    /// </summary>
    public class PlikTests : IDisposable
    {
        private readonly string dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sudoku.data");

        public void Dispose() => File.Delete(dataPath);

        /// <summary>
        /// A stored puzzle whose pattern and state are the digit c in every cell.
        /// </summary>
        private static string Linia(char c, string nazwa) =>
            new string(c, 81) + "|" + new string('w', 81) + "|" + new string(c, 81) + "|" + nazwa;

        /// <summary>
        /// Writes the given lines as the whole file and reads it with a fresh Plik, failing the
        /// test at once if that read does not succeed.
        /// </summary>
        private Plik Wczytaj(params string[] linie)
        {
            File.WriteAllLines(dataPath, linie);
            Plik plik = new Plik();
            Assert.True(plik.OdczytajPlikSudoku());
            return plik;
        }

        [Fact]
        public void ShippedFileReadsBack()
        {
            // Overwrites any leftover file with the copy kept under shipped, which this test
            // expects to hold three puzzles whose three fields are 81 characters each.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shipped", "sudoku.data"), dataPath, true);
            Plik plik = new Plik();

            Assert.True(plik.OdczytajPlikSudoku());
            Assert.Equal(3, plik.GetIloscSudoku());
            for (int nr = 1; nr <= 3; nr++)
            {
                Assert.Equal(81, plik.GetWzorzec(nr).Length);
                Assert.Equal(81, plik.GetTyp(nr).Length);
                Assert.Equal(81, plik.GetStan(nr).Length);
            }
        }

        [Fact]
        public void NewPuzzleIsAppendedAndReadsBackLast()
        {
            Plik plik = Wczytaj(Linia('1', "1"));
            string wzorzec = "5" + new string(' ', 80);
            string typ = "w" + new string('p', 80);
            string stan = "5" + new string(' ', 79) + "9";

            // The argument is one full record in the file's layout, and the reread shows that it
            // was appended after the existing puzzle as number 2.
            Assert.True(plik.ZapiszNoweSudoku(wzorzec + "|" + typ + "|" + stan + "|2"));
            Assert.True(plik.OdczytajPlikSudoku());

            Assert.Equal(2, plik.GetIloscSudoku());
            Assert.Equal(new string('1', 81), plik.GetWzorzec(1));
            Assert.Equal(wzorzec, plik.GetWzorzec(2));
            Assert.Equal(typ, plik.GetTyp(2));
            Assert.Equal(stan, plik.GetStan(2));
        }

        [Fact]
        public void DeletedPuzzleIsGoneAndOthersKeepTheirOrder()
        {
            Plik plik = Wczytaj(Linia('1', "1"), Linia('2', "2"), Linia('3', "3"));

            // Numbers are 1-based, so removing 2 of three leaves the former third as number 2, and
            // the file itself changes only once ZapiszPlikSudoku writes the list back.
            plik.UsunSudoku(2);
            Assert.True(plik.ZapiszPlikSudoku());
            Assert.True(plik.OdczytajPlikSudoku());

            Assert.Equal(2, plik.GetIloscSudoku());
            Assert.Equal(new string('1', 81), plik.GetWzorzec(1));
            Assert.Equal(new string('3', 81), plik.GetWzorzec(2));
            // The rewritten file keeps each remaining line character for character.
            Assert.Equal(new[] { Linia('1', "1"), Linia('3', "3") }, File.ReadAllLines(dataPath));
        }

        [Fact]
        public void StoredStateAndTypesSurviveSaveAndReread()
        {
            Plik plik = Wczytaj(Linia('1', "1"), Linia('2', "2"));
            string stan = "2" + new string(' ', 80);
            string typ = "u" + new string('w', 80);

            // The puzzle is found by its pattern; the second line written above has pattern '2',
            // and the asserts below read the change back as number 2.
            int nr = plik.UstalNumerWzorca(new string('2', 81));
            plik.SetStanTyp(nr, stan, typ);
            Assert.True(plik.ZapiszPlikSudoku());
            Assert.True(plik.OdczytajPlikSudoku());

            Assert.Equal(stan, plik.GetStan(2));
            Assert.Equal(typ, plik.GetTyp(2));
            // Puzzle 1 still has its old state, so the change touched only the entry that was
            // found.
            Assert.Equal(new string('1', 81), plik.GetStan(1));
        }

        [Fact]
        public void ShortLineOrMissingFileFailsTheRead()
        {
            Plik plik = new Plik();
            // With no data file present the read returns false instead of throwing.
            Assert.False(plik.OdczytajPlikSudoku());

            // Linia gives 3 × 81 characters, 3 separators and a one-character name, 247 in all, so
            // cutting to 245 drops the last '|' and the name, and that one short line fails the
            // read even after a good line.
            string krotka = Linia('1', "1").Substring(0, 245);
            File.WriteAllLines(dataPath, new[] { Linia('1', "1"), krotka });
            Assert.False(plik.OdczytajPlikSudoku());
        }

        [Fact]
        public void NumberPastTheCountAnswersError()
        {
            Plik plik = Wczytaj(Linia('1', "1"));

            // A number past the count answers the string ERROR rather than throwing.
            Assert.Equal("ERROR", plik.GetWzorzec(2));
            Assert.Equal("ERROR", plik.GetStan(2));
        }
    }
}
