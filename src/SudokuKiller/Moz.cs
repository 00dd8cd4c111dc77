/*
 * Records candidate entries, each a field number, a digit and a sequence number, in one list and
 * answers membership queries over it. Add appends an entry when its field-digit pair is new; when
 * the pair already exists, it asks PoliczCyfry whether a repeat is allowed. The CzyJest methods
 * scan the whole list linearly and stop at the first match.
 */
using System.Collections.Generic;

namespace SudokuKiller
{
    class Moz
    {
        /// <summary>
        /// Entries are kept in insertion order, and a field-digit pair may appear more than once
        /// when PoliczCyfry accepts the repeat.
        /// </summary>
        private readonly List<PoleMoz> lstMoz = new List<PoleMoz>();
        public Moz()
        {
        }

        /// <summary>
        /// nrP and c are cast to byte, so they must fit 0..255. When the pair already exists, c
        /// must be 1..9, because PoliczCyfry indexes its counts by cyfra - 1. Returns whether an
        /// entry was added.
        /// </summary>
        public bool Add(int nrP, int c, int nrCiagu, byte ileMozliwych)
        {
            byte numerPola = (byte)nrP;
            byte cyfra = (byte)c;
            if (CzyJestPara(numerPola, cyfra) == false)
            {
                PoleMoz pm = new PoleMoz(numerPola, cyfra, nrCiagu);
                lstMoz.Add(pm);
                return true;
            }
            else
            {
                if (PoliczCyfry(numerPola, cyfra, ileMozliwych))
                {
                    PoleMoz pm = new PoleMoz(numerPola, cyfra, nrCiagu);
                    lstMoz.Add(pm);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Only the slot for cyfra is ever incremented, so ileZnalazlem ends as 0 or 1, and the
        /// result is true only when it equals ileMozliwych. Example from Add: the pair exists, so
        /// ileZnalazlem is 1; with ileMozliwych 1 the method returns true, and with 2 it returns
        /// false.
        /// </summary>
        public bool PoliczCyfry(byte nrPola, byte cyfra, byte ileMozliwych)
        {
            byte i;
            byte[] licznosc = new byte[9];
            byte ileZnalazlem = 0;

            foreach (PoleMoz pm in lstMoz)
            {
                for (i = 1; i < 10; i++)
                {
                    if (i == cyfra)
                    {
                        if (pm.CzyJest(nrPola, i))
                        {
                            licznosc[i - 1] += 1;
                        }
                    }
                }
            }

            for (i = 0; i < 9; i++)
            {
                if (licznosc[i] > 0)
                    ileZnalazlem++;
            }

            if ((ileZnalazlem != ileMozliwych) && (licznosc[cyfra - 1] > 0))
            {
                return false;
            }
            else
            {
                bool wynik = true;
                if (ileZnalazlem == ileMozliwych)
                {
                    for (i = 1; i < 10; i++)
                    {
                        if ((i != cyfra) && (licznosc[i - 1] > 0) && (licznosc[i - 1] < licznosc[cyfra - 1]))
                        {
                            wynik = false;
                            break;
                        }
                    }
                    return wynik;
                }
                else
                {
                    return false;
                }
            }


        }

        public bool CzyJestCiag(int nrciagu)
        {
            foreach (PoleMoz pm in lstMoz)
            {
                if (pm.CzyJest(nrciagu))
                    return true;
            }
            return false;
        }

        public bool CzyJestPara(byte nrPola, byte cyfra)
        {
            foreach (PoleMoz pm in lstMoz)
            {
                if (pm.CzyJest(nrPola, cyfra))
                    return true;
            }
            return false;
        }

        public bool CzyJestElem(byte nrPola, byte cyfra, int nrCiagu)
        {
            foreach (PoleMoz pm in lstMoz)
            {
                if (pm.CzyJest(nrPola, cyfra, nrCiagu))
                    return true;
            }
            return false;
        }
    }
}
