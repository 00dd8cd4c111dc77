/*
 * Turns an array of Pole objects into nine text rows, one per panel, showing the digits placed up
 * to a given step. The constructor first copies qualifying contents into nine 9-slot arrays, then
 * renders each array as three groups of three characters separated by bars. The Panel properties
 * expose the rendered strings.
 */
using System;

namespace SudokuKiller
{
    class Snap
    {
        /// <summary>
        /// Slot k of iPanelN holds the content of field 9*(N-1)+k+1. A zero slot means the field is
        /// empty or was not yet placed at step krokM.
        /// </summary>
        private readonly int[] iPanel1 = new int[9];
        private readonly int[] iPanel2 = new int[9];
        private readonly int[] iPanel3 = new int[9];
        private readonly int[] iPanel4 = new int[9];
        private readonly int[] iPanel5 = new int[9];
        private readonly int[] iPanel6 = new int[9];
        private readonly int[] iPanel7 = new int[9];
        private readonly int[] iPanel8 = new int[9];
        private readonly int[] iPanel9 = new int[9];

        /// <summary>
        /// These start as null; += on a null string concatenates it as empty, so the first append
        /// yields a one-character string.
        /// </summary>
        private string panel1;
        private string panel2;
        private string panel3;
        private string panel4;
        private string panel5;
        private string panel6;
        private string panel7;
        private string panel8;
        private string panel9;

        public Snap(Pole[] aPole, int krokM)
        {
            foreach (Pole p in aPole)
            {
                // Only fields with content above zero and an iKrokMaly of at most krokM are
                // copied; the others stay 0 and print as _. A field whose iPanel is outside 1..9
                // is ignored.
                if (p.GetiContent() > 0 && p.iKrokMaly <= krokM)
                {
                    // Each panel owns a consecutive run of nine field numbers: panel 1 has 1..9,
                    // panel 2 has 10..18, and so on up to panel 9 with 73..81. Subtracting the
                    // run's first number gives a 0-based slot, and an iNrPola outside its panel's
                    // run would index past the array.
                    if (p.iPanel == 1)
                        iPanel1[p.iNrPola - 1] = p.GetiContent();
                    else if (p.iPanel == 2) 
                        iPanel2[p.iNrPola - 10] = p.GetiContent();
                    else if (p.iPanel == 3) 
                        iPanel3[p.iNrPola - 19] = p.GetiContent();
                    else if (p.iPanel == 4) 
                        iPanel4[p.iNrPola - 28] = p.GetiContent();
                    else if (p.iPanel == 5) 
                        iPanel5[p.iNrPola - 37] = p.GetiContent();
                    else if (p.iPanel == 6) 
                        iPanel6[p.iNrPola - 46] = p.GetiContent();
                    else if (p.iPanel == 7) 
                        iPanel7[p.iNrPola - 55] = p.GetiContent();
                    else if (p.iPanel == 8) 
                        iPanel8[p.iNrPola - 64] = p.GetiContent();
                    else if (p.iPanel == 9) 
                        iPanel9[p.iNrPola - 73] = p.GetiContent();
                }
            }

            // A bar is added when the string reaches length 3 and again at length 7, which holds
            // while each content is a single digit. Example: contents 5,0,0,3,0,0,0,0,9 give
            // 5__|3__|__9, 11 characters.
            for (int i = 0; i < 9; i++)
            {
                if (iPanel1[i] == 0)
                    panel1 += "_";
                else
                    panel1 += Convert.ToString(iPanel1[i]);
                if (panel1.Length == 3 || panel1.Length == 7)
                    panel1 += "|";

                if (iPanel2[i] == 0)
                    panel2 += "_";
                else
                    panel2 += Convert.ToString(iPanel2[i]);
                if (panel2.Length == 3 || panel2.Length == 7)
                    panel2 += "|";

                if (iPanel3[i] == 0)
                    panel3 += "_";
                else
                    panel3 += Convert.ToString(iPanel3[i]);
                if (panel3.Length == 3 || panel3.Length == 7)
                    panel3 += "|";

                if (iPanel4[i] == 0)
                    panel4 += "_";
                else
                    panel4 += Convert.ToString(iPanel4[i]);
                if (panel4.Length == 3 || panel4.Length == 7)
                    panel4 += "|";

                if (iPanel5[i] == 0)
                    panel5 += "_";
                else
                    panel5 += Convert.ToString(iPanel5[i]);
                if (panel5.Length == 3 || panel5.Length == 7)
                    panel5 += "|";

                if (iPanel6[i] == 0)
                    panel6 += "_";
                else
                    panel6 += Convert.ToString(iPanel6[i]);
                if (panel6.Length == 3 || panel6.Length == 7)
                    panel6 += "|";

                if (iPanel7[i] == 0)
                    panel7 += "_";
                else
                    panel7 += Convert.ToString(iPanel7[i]);
                if (panel7.Length == 3 || panel7.Length == 7)
                    panel7 += "|";

                if (iPanel8[i] == 0)
                    panel8 += "_";
                else
                    panel8 += Convert.ToString(iPanel8[i]);
                if (panel8.Length == 3 || panel8.Length == 7)
                    panel8 += "|";

                if (iPanel9[i] == 0)
                    panel9 += "_";
                else
                    panel9 += Convert.ToString(iPanel9[i]);
                if (panel9.Length == 3 || panel9.Length == 7)
                    panel9 += "|";
            }
        }

        /// <summary>
        /// The setters replace the rendered text directly and do not change the iPanel arrays.
        /// </summary>
        public string Panel1 { get => panel1; set => panel1 = value; }
        public string Panel2 { get => panel2; set => panel2 = value; }
        public string Panel3 { get => panel3; set => panel3 = value; }
        public string Panel4 { get => panel4; set => panel4 = value; }
        public string Panel5 { get => panel5; set => panel5 = value; }
        public string Panel6 { get => panel6; set => panel6 = value; }
        public string Panel7 { get => panel7; set => panel7 = value; }
        public string Panel8 { get => panel8; set => panel8 = value; }
        public string Panel9 { get => panel9; set => panel9 = value; }
    }
}
