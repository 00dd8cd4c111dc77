/*
 * Keeps the stored sudoku as four parallel arrays loaded from sudoku.data next to the executable,
 * one line per sudoku in the form wzorzec|typ|stan|nazwa. OdczytajPlikSudoku fills the arrays, the
 * Get, Set and Usun methods read or change them in memory, and ZapiszPlikSudoku rewrites the whole
 * file from them. ZapiszNoweSudoku appends a raw line to the file without touching the arrays, so
 * a new read is needed before that line is visible. The Get methods take 1-based numbers, while
 * UstalNumerWzorca and SetStanTyp use 0-based indexes.
 */
using System;
using System.IO;
using System.Text;

namespace SudokuKiller
{
    class Plik
    {
        private const string FILE_NAME = "sudoku.data";
        private const string FILE_NAME_PARAM = "sudoku.xml";
        /// <summary>
        /// These are parallel arrays: index i of each describes the same sudoku, so every change
        /// must keep their lengths and order aligned.
        /// </summary>
        private string[] aWzorzec;
        private string[] aStan;
        private string[] aTyp;
        private string[] aNazwaSudoku;
        private readonly string dataPath;
        private readonly string dataPathParam;

        public Plik()
        {
            string exeFilePath = AppDomain.CurrentDomain.BaseDirectory;
            dataPath = Path.Combine(exeFilePath, FILE_NAME);
            dataPathParam = Path.Combine(exeFilePath, FILE_NAME_PARAM);
        }

        public string GetFileNameParam() => dataPathParam;

        /// <summary>
        /// A missing or empty file gives false. Each line must be over 245 characters and split
        /// into at least three fields. RemoveEmptyEntries drops empty fields, so a blank field
        /// shifts the later ones left. The arrays are replaced before any line is checked, so a
        /// false return after the first line leaves them partly filled.
        /// </summary>
        public bool OdczytajPlikSudoku()
        {
            if (File.Exists(dataPath))
            {
                string[] linie = File.ReadAllLines(dataPath, Encoding.UTF8);
                int sumaR = linie.Length;
                if (sumaR < 1)
                {
                    return false;
                }

                aWzorzec = new string[sumaR];
                aTyp = new string[sumaR];
                aStan = new string[sumaR];
                aNazwaSudoku = new string[sumaR];

                for (int i = 0; i < sumaR; i++)
                {
                    if (linie[i].Length > 245)
                    {
                        string[] podzial = linie[i].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (podzial.Length < 3)
                        {
                            return false;
                        }
                        aWzorzec[i] = podzial[0];
                        aTyp[i] = podzial[1];
                        aStan[i] = podzial[2];
                        aNazwaSudoku[i] = podzial.Length > 3 ? podzial[3] : "";
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            else return false;

        }

        /// <summary>
        /// nr is 1-based. Each array is copied into tmp1 skipping one index, and j is then set to
        /// -1 so that no later element is skipped. Example with three entries and nr 2: j is 1,
        /// element 0 goes to tmp1[0], element 1 is skipped, and element 2 goes to tmp1[1]. An nr
        /// outside 1..count skips nothing, so the copy overflows tmp1.
        /// </summary>
        public void UsunSudoku(int nr)
        {
            nr--;
            int ilosc = GetIloscSudoku() - 1;
            string[] tmp1 = new string[ilosc];
            int i = 0;
            int j = nr;
            foreach (string s in aWzorzec)
            {
                if (j != i)
                {
                    tmp1[i] = s;
                    i++;
                }
                else
                {
                    j = -1;
                }
            }
            aWzorzec = new string[ilosc];
            tmp1.CopyTo(aWzorzec, 0);
            i = 0;
            j = nr;
            foreach (string s in aTyp)
            {
                if (j != i)
                {
                    tmp1[i] = s;
                    i++;
                }
                else
                {
                    j = -1;
                }

            }
            aTyp = new string[ilosc];
            tmp1.CopyTo(aTyp, 0);
            i = 0;
            j = nr;
            foreach (string s in aStan)
            {
                if (j != i)
                {
                    tmp1[i] = s;
                    i++;
                }
                else
                {
                    j = -1;
                }
            }
            aStan = new string[ilosc];
            tmp1.CopyTo(aStan, 0);
            i = 0;
            j = nr;
            foreach (string s in aNazwaSudoku)
            {
                if (j != i)
                {
                    tmp1[i] = s;
                    i++;
                }
                else
                {
                    j = -1;
                }
            }
            aNazwaSudoku = new string[ilosc];
            tmp1.CopyTo(aNazwaSudoku, 0);
        }

        public bool SprawdzWzorzec(string strWzorzec)
        {
            if (aWzorzec == null)
                return false;

            for (int i = 0; i < aWzorzec.Length; i++)
            {
                if (aWzorzec[i] == strWzorzec)
                {
                    return true;
                }
            }
            return false;
        }

        public int UstalNumerWzorca(string strWzorzec)
        {
            // Returns the 0-based index of the first match, or -1 if there is none. The arrays
            // must already be loaded.
            for (int i = 0; i < aWzorzec.Length; i++)
            {
                if (aWzorzec[i] == strWzorzec)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Updates every entry whose pattern matches, not only the first.
        /// </summary>
        public void SetATyp(string strWzorzec, string strTyp)
        {
            for (int i = 0; i < aWzorzec.Length; i++)
            {
                if (aWzorzec[i] == strWzorzec)
                {
                    aTyp[i] = strTyp;
                }
            }
        }

        public void SetStanTyp(int nr, string strStan, string strTyp)
        {
            aStan[nr] = strStan;
            aTyp[nr] = strTyp;
        }

        /// <summary>
        /// OpenOrCreate does not truncate the file, and seeking to the end makes the write an
        /// append. The method returns true or throws.
        /// </summary>
        public bool ZapiszNoweSudoku(string str)
        {
            using (FileStream fs = new FileStream(dataPath, FileMode.OpenOrCreate))
            {
                using (TextWriter tw = new StreamWriter(fs))
                {
                    fs.Seek(0, SeekOrigin.End);
                    tw.WriteLine(str);
                    return true;
                }
            }
        }

        /// <summary>
        /// When aNazwaSudoku is null, each line ends with an empty name field. The file is
        /// rewritten only if it already exists; otherwise nothing is written and false is returned.
        /// </summary>
        public bool ZapiszPlikSudoku()
        {

            int licznik = GetIloscSudoku();
            string[] linie = new string[licznik];
            for (int s = 0; s < licznik; s++)
            {
                if (aNazwaSudoku == null)
                    linie[s] = aWzorzec[s] + "|" + aTyp[s] + "|" + aStan[s] + "|";
                else
                    linie[s] = aWzorzec[s] + "|" + aTyp[s] + "|" + aStan[s] + "|" + aNazwaSudoku[s];
            }
            if (File.Exists(dataPath))
            {
                File.WriteAllLines(dataPath, linie, Encoding.UTF8);
                return true;
            }
            else
                return false;
        }


        public int GetIloscSudoku()
        {
            if (aWzorzec == null)
                return 0;
            else
                return aWzorzec.Length;
        }

        /// <summary>
        /// nr is 1-based. null means nothing was loaded, and ERROR means nr is out of range;
        /// GetStan behaves the same way.
        /// </summary>
        public string GetWzorzec(int nr)
        {
            try
            {
                if (aWzorzec != null)
                    return aWzorzec[nr - 1];
                else
                    return null;
            }
            catch (IndexOutOfRangeException)
            {
                return "ERROR";
            }
        }

        public string GetStan(int nr)
        {
            try
            {
                if (aStan != null)
                    return aStan[nr - 1];
                else
                    return null;
            }
            catch (IndexOutOfRangeException)
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Unlike GetWzorzec and GetStan, an out-of-range nr is not caught here, and the exception
        /// reaches the caller.
        /// </summary>
        public string GetTyp(int nr)
        {
            if (aTyp != null)
                return aTyp[nr - 1];
            else
                return null;
        }
    }
}
