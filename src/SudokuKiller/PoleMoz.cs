/*
 * Holds one immutable candidate entry made of a field number, a digit and a sequence number. Its
 * CzyJest overloads match the entry on all three values, on field and digit, or on the sequence
 * number alone.
 */
namespace SudokuKiller
{
    class PoleMoz
    {
        private readonly byte nrPola;
        private readonly byte cyfra;
        private readonly int nrCiagu;

        public PoleMoz(byte nr, byte cyf, int ciag)
        {
            nrPola = nr;
            cyfra = cyf;
            nrCiagu = ciag;
        }

        public bool CzyJest(byte nr, byte cyf, int ciag)
        {
            if ((nrPola == nr) && (cyfra == cyf) && (nrCiagu == ciag))
                return true;
            else
                return false;
        }

        public bool CzyJest(byte nr, byte cyf)
        {
            if ((nrPola == nr) && (cyfra == cyf))
                return true;
            else
                return false;
        }

        public bool CzyJest(int ciag)
        {
            if (nrCiagu == ciag)
                return true;
            else
                return false;
        }
    }
}
