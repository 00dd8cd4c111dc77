/*
 * Holds the state of one cell of a 9 by 9 digit grid and keeps it in step with the WPF Button that
 * shows it. The constructor reads the button name, b followed by a row digit and a column digit,
 * to fix the cell's row, column, 3 by 3 box and a number that counts cells box by box. It then
 * parses the button text and the given pattern digit. Callers move the cell between states with
 * SetPuste and SetWzorzec, which update the button text and background together. PutiContent
 * changes only the stored digit until WyswietlCyfre shows it. A ten-flag bit set records which
 * digits a caller has marked as possible, and a flag written by PutiContent stays set until
 * WyzerujSemafor clears it.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Media;

namespace SudokuKiller
{
    /// <summary>
    /// Each instance owns its own colour array and bit set. The Button is held by reference, so
    /// writes to but.Content or but.Background change the very control the caller passed in.
    /// </summary>
    class Pole
    {
        /// <summary>
        /// Assigned only in the constructor in this class. Every method that touches the display
        /// goes through it.
        /// </summary>
        public Button but;
        /// <summary>
        /// Digit held by the cell, with 0 meaning empty. Parsing only yields 0 to 9, but
        /// PutiContent can store any byte.
        /// </summary>
        private byte iContent;
        /// <summary>
        /// Written by PutiContent, cleared by the constructor and WyzerujSemafor, and read through
        /// GetSemCofania.
        /// </summary>
        private bool semCofania;
        /// <summary>
        /// Text recorded by the last method that changed the cell, either its own name or the debF
        /// argument it was given; it is read only through GetDebugFunk.
        /// </summary>
        private string debugFunk;
        /// <summary>
        /// Box number 1 to 9, counting the 3 by 3 boxes left to right and then top to bottom. It
        /// stays 0 when the button name is not one of the 81 expected names.
        /// </summary>
        public int iPanel
        {
            get;
            private set;
        }
        /// <summary>
        /// Cell number 1 to 81, counted box by box: 1 to 9 fill box 1 row by row, 10 to 18 fill box
        /// 2, and so on. It equals (iPanel - 1) * 9 + ((row - 1) % 3) * 3 + (column - 1) % 3 + 1;
        /// for b99 that is 8 * 9 + 6 + 2 + 1 = 81.
        /// </summary>
        public int iNrPola
        {
            get;
            private set;
        }
        /// <summary>
        /// Row 1 to 9, matching the first digit of the button name.
        /// </summary>
        public int iLiniaPoz
        {
            get;
            private set;
        }
        /// <summary>
        /// Column 1 to 9, matching the second digit of the button name.
        /// </summary>
        public int iLiniaPio
        {
            get;
            private set;
        }
        /// <summary>
        /// Pattern digit from 0 to 9, where 0 means blank. It is kept apart from iContent so that
        /// SetWzorzec can copy it into the cell later, and SetPuste leaves it untouched.
        /// </summary>
        public int iWzorzec
        {
            get;
            set;
        }
        /// <summary>
        /// Setting this property does not recolour the button; that happens only when SetColor is
        /// called. SetColor recognises 'p', 'w', 'u' and 'h', and the constructor, SetPuste,
        /// SetWzorzec and WyswietlCyfre also assign or test the letter.
        /// </summary>
        public char cType
        {
            get;
            set;
        }
        public string sName
        {
            get;
            private set;
        }
        /// <summary>
        /// The constructor sets this to 0 for a 'w' cell, 1 for a 'u' cell that already holds a
        /// digit, and -1 otherwise. No other method of this class changes it.
        /// </summary>
        public int iKrokMaly
        {
            get;
            set;
        }
        /// <summary>
        /// Every constructor branch gives this the same value as iKrokMaly.
        /// </summary>
        public int iKrokDuzy
        {
            get;
            set;
        }
        /// <summary>
        /// Set true at construction when the cell holds a digit, false by SetPuste and true by
        /// SetWzorzec. PutiContent does not touch it, so after that call it can differ from
        /// iContent.
        /// </summary>
        public bool NaPlanszy
        {
            get;
            set;
        }

        /// <summary>
        /// Red, green and blue of the colour for the current type, starting as white. Only SetRgb
        /// writes it, so the highlight applied by WyswietlCyfre does not replace it.
        /// </summary>
        byte[] rgb = new byte[] { 255, 255, 255 };
        /// <summary>
        /// Ten flags indexed by digit. Index 0 is not a digit, but CntMozliwe still counts it.
        /// </summary>
        BitArray bitMozliwe = new BitArray(10, false);

        
        
        /// <summary>
        /// The order of steps matters. The name sets the position fields first, and iContent must
        /// be parsed before the step fields and NaPlanszy, because both test it. butt.Content must
        /// not be null, since ToString is called on it.
        /// </summary>
        public Pole(
            ref Button butt,
            char typ,
            string wzorzec)
        {
            // Cleared first; SetIContent and then SetIWzorzec overwrite it, so after construction
            // it holds "SetIWzorzec".
            debugFunk = null;
            but = butt;
            // Each case writes the row and column from the two name digits, and the box and cell
            // number from the box layout. For example, b25 is row 2, column 5, box 2 and cell (2 -
            // 1) * 9 + 1 * 3 + 1 + 1 = 14.
            switch (butt.Name)
            {
                case "b11":
                    iLiniaPoz = 1;
                    iLiniaPio = 1;
                    iPanel = 1;
                    iNrPola = 1;
                    break;
                case "b12":
                    iLiniaPoz = 1;
                    iLiniaPio = 2;
                    iPanel = 1;
                    iNrPola = 2;
                    break;
                case "b13":
                    iLiniaPoz = 1;
                    iLiniaPio = 3;
                    iPanel = 1;
                    iNrPola = 3;
                    break;
                case "b14":
                    iLiniaPoz = 1;
                    iLiniaPio = 4;
                    iPanel = 2;
                    iNrPola = 10;
                    break;
                case "b15":
                    iLiniaPoz = 1;
                    iLiniaPio = 5;
                    iPanel = 2;
                    iNrPola = 11;
                    break;
                case "b16":
                    iLiniaPoz = 1;
                    iLiniaPio = 6;
                    iPanel = 2;
                    iNrPola = 12;
                    break;
                case "b17":
                    iLiniaPoz = 1;
                    iLiniaPio = 7;
                    iPanel = 3;
                    iNrPola = 19;
                    break;
                case "b18":
                    iLiniaPoz = 1;
                    iLiniaPio = 8;
                    iPanel = 3;
                    iNrPola = 20;
                    break;
                case "b19":
                    iLiniaPoz = 1;
                    iLiniaPio = 9;
                    iPanel = 3;
                    iNrPola = 21;
                    break;
                case "b21":
                    iLiniaPoz = 2;
                    iLiniaPio = 1;
                    iPanel = 1;
                    iNrPola = 4;
                    break;
                case "b22":
                    iLiniaPoz = 2;
                    iLiniaPio = 2;
                    iPanel = 1;
                    iNrPola = 5;
                    break;
                case "b23":
                    iLiniaPoz = 2;
                    iLiniaPio = 3;
                    iPanel = 1;
                    iNrPola = 6;
                    break;
                case "b24":
                    iLiniaPoz = 2;
                    iLiniaPio = 4;
                    iPanel = 2;
                    iNrPola = 13;
                    break;
                case "b25":
                    iLiniaPoz = 2;
                    iLiniaPio = 5;
                    iPanel = 2;
                    iNrPola = 14;
                    break;
                case "b26":
                    iLiniaPoz = 2;
                    iLiniaPio = 6;
                    iPanel = 2;
                    iNrPola = 15;
                    break;
                case "b27":
                    iLiniaPoz = 2;
                    iLiniaPio = 7;
                    iPanel = 3;
                    iNrPola = 22;
                    break;
                case "b28":
                    iLiniaPoz = 2;
                    iLiniaPio = 8;
                    iPanel = 3;
                    iNrPola = 23;
                    break;
                case "b29":
                    iLiniaPoz = 2;
                    iLiniaPio = 9;
                    iPanel = 3;
                    iNrPola = 24;
                    break;
                case "b31":
                    iLiniaPoz = 3;
                    iLiniaPio = 1;
                    iPanel = 1;
                    iNrPola = 7;
                    break;
                case "b32":
                    iLiniaPoz = 3;
                    iLiniaPio = 2;
                    iPanel = 1;
                    iNrPola = 8;
                    break;
                case "b33":
                    iLiniaPoz = 3;
                    iLiniaPio = 3;
                    iPanel = 1;
                    iNrPola = 9;
                    break;
                case "b34":
                    iLiniaPoz = 3;
                    iLiniaPio = 4;
                    iPanel = 2;
                    iNrPola = 16;
                    break;
                case "b35":
                    iLiniaPoz = 3;
                    iLiniaPio = 5;
                    iPanel = 2;
                    iNrPola = 17;
                    break;
                case "b36":
                    iLiniaPoz = 3;
                    iLiniaPio = 6;
                    iPanel = 2;
                    iNrPola = 18;
                    break;
                case "b37":
                    iLiniaPoz = 3;
                    iLiniaPio = 7;
                    iPanel = 3;
                    iNrPola = 25;
                    break;
                case "b38":
                    iLiniaPoz = 3;
                    iLiniaPio = 8;
                    iPanel = 3;
                    iNrPola = 26;
                    break;
                case "b39":
                    iLiniaPoz = 3;
                    iLiniaPio = 9;
                    iPanel = 3;
                    iNrPola = 27;
                    break;
                case "b41":
                    iLiniaPoz = 4;
                    iLiniaPio = 1;
                    iPanel = 4;
                    iNrPola = 28;
                    break;
                case "b42":
                    iLiniaPoz = 4;
                    iLiniaPio = 2;
                    iPanel = 4;
                    iNrPola = 29;
                    break;
                case "b43":
                    iLiniaPoz = 4;
                    iLiniaPio = 3;
                    iPanel = 4;
                    iNrPola = 30;
                    break;
                case "b44":
                    iLiniaPoz = 4;
                    iLiniaPio = 4;
                    iPanel = 5;
                    iNrPola = 37;
                    break;
                case "b45":
                    iLiniaPoz = 4;
                    iLiniaPio = 5;
                    iPanel = 5;
                    iNrPola = 38;
                    break;
                case "b46":
                    iLiniaPoz = 4;
                    iLiniaPio = 6;
                    iPanel = 5;
                    iNrPola = 39;
                    break;
                case "b47":
                    iLiniaPoz = 4;
                    iLiniaPio = 7;
                    iPanel = 6;
                    iNrPola = 46;
                    break;
                case "b48":
                    iLiniaPoz = 4;
                    iLiniaPio = 8;
                    iPanel = 6;
                    iNrPola = 47;
                    break;
                case "b49":
                    iLiniaPoz = 4;
                    iLiniaPio = 9;
                    iPanel = 6;
                    iNrPola = 48;
                    break;
                case "b51":
                    iLiniaPoz = 5;
                    iLiniaPio = 1;
                    iPanel = 4;
                    iNrPola = 31;
                    break;
                case "b52":
                    iLiniaPoz = 5;
                    iLiniaPio = 2;
                    iPanel = 4;
                    iNrPola = 32;
                    break;
                case "b53":
                    iLiniaPoz = 5;
                    iLiniaPio = 3;
                    iPanel = 4;
                    iNrPola = 33;
                    break;
                case "b54":
                    iLiniaPoz = 5;
                    iLiniaPio = 4;
                    iPanel = 5;
                    iNrPola = 40;
                    break;
                case "b55":
                    iLiniaPoz = 5;
                    iLiniaPio = 5;
                    iPanel = 5;
                    iNrPola = 41;
                    break;
                case "b56":
                    iLiniaPoz = 5;
                    iLiniaPio = 6;
                    iPanel = 5;
                    iNrPola = 42;
                    break;
                case "b57":
                    iLiniaPoz = 5;
                    iLiniaPio = 7;
                    iPanel = 6;
                    iNrPola = 49;
                    break;
                case "b58":
                    iLiniaPoz = 5;
                    iLiniaPio = 8;
                    iPanel = 6;
                    iNrPola = 50;
                    break;
                case "b59":
                    iLiniaPoz = 5;
                    iLiniaPio = 9;
                    iPanel = 6;
                    iNrPola = 51;
                    break;
                case "b61":
                    iLiniaPoz = 6;
                    iLiniaPio = 1;
                    iPanel = 4;
                    iNrPola = 34;
                    break;
                case "b62":
                    iLiniaPoz = 6;
                    iLiniaPio = 2;
                    iPanel = 4;
                    iNrPola = 35;
                    break;
                case "b63":
                    iLiniaPoz = 6;
                    iLiniaPio = 3;
                    iPanel = 4;
                    iNrPola = 36;
                    break;
                case "b64":
                    iLiniaPoz = 6;
                    iLiniaPio = 4;
                    iPanel = 5;
                    iNrPola = 43;
                    break;
                case "b65":
                    iLiniaPoz = 6;
                    iLiniaPio = 5;
                    iPanel = 5;
                    iNrPola = 44;
                    break;
                case "b66":
                    iLiniaPoz = 6;
                    iLiniaPio = 6;
                    iPanel = 5;
                    iNrPola = 45;
                    break;
                case "b67":
                    iLiniaPoz = 6;
                    iLiniaPio = 7;
                    iPanel = 6;
                    iNrPola = 52;
                    break;
                case "b68":
                    iLiniaPoz = 6;
                    iLiniaPio = 8;
                    iPanel = 6;
                    iNrPola = 53;
                    break;
                case "b69":
                    iLiniaPoz = 6;
                    iLiniaPio = 9;
                    iPanel = 6;
                    iNrPola = 54;
                    break;
                case "b71":
                    iLiniaPoz = 7;
                    iLiniaPio = 1;
                    iPanel = 7;
                    iNrPola = 55;
                    break;
                case "b72":
                    iLiniaPoz = 7;
                    iLiniaPio = 2;
                    iPanel = 7;
                    iNrPola = 56;
                    break;
                case "b73":
                    iLiniaPoz = 7;
                    iLiniaPio = 3;
                    iPanel = 7;
                    iNrPola = 57;
                    break;
                case "b74":
                    iLiniaPoz = 7;
                    iLiniaPio = 4;
                    iPanel = 8;
                    iNrPola = 64;
                    break;
                case "b75":
                    iLiniaPoz = 7;
                    iLiniaPio = 5;
                    iPanel = 8;
                    iNrPola = 65;
                    break;
                case "b76":
                    iLiniaPoz = 7;
                    iLiniaPio = 6;
                    iPanel = 8;
                    iNrPola = 66;
                    break;
                case "b77":
                    iLiniaPoz = 7;
                    iLiniaPio = 7;
                    iPanel = 9;
                    iNrPola = 73;
                    break;
                case "b78":
                    iLiniaPoz = 7;
                    iLiniaPio = 8;
                    iPanel = 9;
                    iNrPola = 74;
                    break;
                case "b79":
                    iLiniaPoz = 7;
                    iLiniaPio = 9;
                    iPanel = 9;
                    iNrPola = 75;
                    break;
                case "b81":
                    iLiniaPoz = 8;
                    iLiniaPio = 1;
                    iPanel = 7;
                    iNrPola = 58;
                    break;
                case "b82":
                    iLiniaPoz = 8;
                    iLiniaPio = 2;
                    iPanel = 7;
                    iNrPola = 59;
                    break;
                case "b83":
                    iLiniaPoz = 8;
                    iLiniaPio = 3;
                    iPanel = 7;
                    iNrPola = 60;
                    break;
                case "b84":
                    iLiniaPoz = 8;
                    iLiniaPio = 4;
                    iPanel = 8;
                    iNrPola = 67;
                    break;
                case "b85":
                    iLiniaPoz = 8;
                    iLiniaPio = 5;
                    iPanel = 8;
                    iNrPola = 68;
                    break;
                case "b86":
                    iLiniaPoz = 8;
                    iLiniaPio = 6;
                    iPanel = 8;
                    iNrPola = 69;
                    break;
                case "b87":
                    iLiniaPoz = 8;
                    iLiniaPio = 7;
                    iPanel = 9;
                    iNrPola = 76;
                    break;
                case "b88":
                    iLiniaPoz = 8;
                    iLiniaPio = 8;
                    iPanel = 9;
                    iNrPola = 77;
                    break;
                case "b89":
                    iLiniaPoz = 8;
                    iLiniaPio = 9;
                    iPanel = 9;
                    iNrPola = 78;
                    break;
                case "b91":
                    iLiniaPoz = 9;
                    iLiniaPio = 1;
                    iPanel = 7;
                    iNrPola = 61;
                    break;
                case "b92":
                    iLiniaPoz = 9;
                    iLiniaPio = 2;
                    iPanel = 7;
                    iNrPola = 62;
                    break;
                case "b93":
                    iLiniaPoz = 9;
                    iLiniaPio = 3;
                    iPanel = 7;
                    iNrPola = 63;
                    break;
                case "b94":
                    iLiniaPoz = 9;
                    iLiniaPio = 4;
                    iPanel = 8;
                    iNrPola = 70;
                    break;
                case "b95":
                    iLiniaPoz = 9;
                    iLiniaPio = 5;
                    iPanel = 8;
                    iNrPola = 71;
                    break;
                case "b96":
                    iLiniaPoz = 9;
                    iLiniaPio = 6;
                    iPanel = 8;
                    iNrPola = 72;
                    break;
                case "b97":
                    iLiniaPoz = 9;
                    iLiniaPio = 7;
                    iPanel = 9;
                    iNrPola = 79;
                    break;
                case "b98":
                    iLiniaPoz = 9;
                    iLiniaPio = 8;
                    iPanel = 9;
                    iNrPola = 80;
                    break;
                case "b99":
                    iLiniaPoz = 9;
                    iLiniaPio = 9;
                    iPanel = 9;
                    iNrPola = 81;
                    break;
                // Any other name, including null, leaves all four position properties at 0.
                default:
                    break;
            }
            semCofania = false;
            sName = butt.Name;
            // A blank button, or any text other than a single digit from 1 to 9, gives iContent 0.
            SetIContent(butt.Content.ToString());
            cType = typ;
            // Colours the button from the type letter. rgb stays white when typ is not one of the
            // four letters SetColor knows.
            SetColor(cType);
            // A null or blank pattern gives iWzorzec 0.
            SetIWzorzec(wzorzec);
            // A 'w' cell gets 0. A 'u' cell gets 1 only if it already holds a digit. An empty 'u'
            // cell, or any other type, gets -1.
            if(typ=='w')
            {
                iKrokMaly = 0;
                iKrokDuzy = 0;
            }
            else if (typ == 'u' && iContent > 0)
            {
                iKrokMaly = 1;
                iKrokDuzy = 1;
            }
            else
            {
                iKrokMaly = -1;
                iKrokDuzy = -1;
            }
            // NaPlanszy depends only on whether parsing produced a digit, not on the type letter.
            if (iContent > 0) NaPlanszy = true;
            else NaPlanszy = false;

        }
        /// <summary>
        /// Only the exact strings "1" to "9" map to digits; "0", "10", " 5" and the empty string
        /// all store 0. The button is not changed, so the new value appears only after some method
        /// writes but.Content.
        /// </summary>
        public void SetIContent(string content)
        {
            if (content == null || content == " ")
            {
                iContent = 0;
                debugFunk = "SetIContent";
            }
            else
            {
                switch (content)
                {
                    case "1":
                        iContent = 1;
                        break;
                    case "2":
                        iContent = 2;
                        break;
                    case "3":
                        iContent = 3;
                        break;
                    case "4":
                        iContent = 4;
                        break;
                    case "5":
                        iContent = 5;
                        break;
                    case "6":
                        iContent = 6;
                        break;
                    case "7":
                        iContent = 7;
                        break;
                    case "8":
                        iContent = 8;
                        break;
                    case "9":
                        iContent = 9;
                        break;
                    default:
                        iContent = 0;
                        break;
                }
                // Both branches record the same name, so the caller cannot tell from debugFunk
                // which branch ran.
                debugFunk = "SetIContent";
            }
        }
        /// <summary>
        /// Parses the pattern digit with the same rules as SetIContent: only "1" to "9" count, and
        /// anything else stores 0.
        /// </summary>
        public void SetIWzorzec(string content)
        {
            if (content == null || content == " ")
            {
                iWzorzec = 0;
                debugFunk = "SetIWzorzec";
            }
            else
            {
                switch (content)
                {
                    case "1":
                        iWzorzec = 1;
                        break;
                    case "2":
                        iWzorzec = 2;
                        break;
                    case "3":
                        iWzorzec = 3;
                        break;
                    case "4":
                        iWzorzec = 4;
                        break;
                    case "5":
                        iWzorzec = 5;
                        break;
                    case "6":
                        iWzorzec = 6;
                        break;
                    case "7":
                        iWzorzec = 7;
                        break;
                    case "8":
                        iWzorzec = 8;
                        break;
                    case "9":
                        iWzorzec = 9;
                        break;
                    default:
                        iWzorzec = 0;
                        break;
                }
                debugFunk = "SetIWzorzec";
            }
        }
        /// <summary>
        /// Returns a space for 0 so that a blank pattern digit prints as empty.
        /// </summary>
        public char GetWzorzec()
        {
            if (iWzorzec == 0)
            {
                return ' ';
            }
            else
            {
                switch (iWzorzec)
                {
                    case 1:
                        return '1';
                    case 2:
                        return '2';
                    case 3:
                        return '3';
                    case 4:
                        return '4';
                    case 5:
                        return '5';
                    case 6:
                        return '6';
                    case 7:
                        return '7';
                    case 8:
                        return '8';
                    case 9:
                        return '9';
                    default:
                        return ' ';
                }
            }
        }
        /// <summary>
        /// Reverses SetIContent for the values 0 to 9. Unlike GetWzorzec, a stored value above 9,
        /// which only PutiContent can produce, returns '0' rather than a space.
        /// </summary>
        public char GetContent()
        {
            if (iContent == 0)
            {
                return ' ';
            }
            else
            {
                switch (iContent)
                {
                    case 1:
                        return '1';
                    case 2:
                        return '2';
                    case 3:
                        return '3';
                    case 4:
                        return '4';
                    case 5:
                        return '5';
                    case 6:
                        return '6';
                    case 7:
                        return '7';
                    case 8:
                        return '8';
                    case 9:
                        return '9';
                    default:
                        return '0';
                }
            }
        }
        /// <summary>
        /// Empties the cell in one step, changing the type, digit, button text, NaPlanszy and
        /// colour together. iWzorzec is kept, so a later SetWzorzec can put the pattern digit back.
        /// </summary>
        public void SetPuste(
            string debF)
        {

            cType = 'p';
            iContent = 0;
            // A single space is what SetIContent treats as empty, so parsing this text again gives
            // 0.
            but.Content = " ";
            NaPlanszy = false;
            SetColor('p');
            debugFunk = debF;

        }
        /// <summary>
        /// Copies the pattern digit into the cell and shows it, turning the cell into a given
        /// cell. debF is only stored, for later reading through GetDebugFunk.
        /// </summary>
        public void SetWzorzec(
            string debF)
        {
            cType = 'w';
            // The pattern digit becomes the cell value. The cast cannot lose data, because
            // SetIWzorzec only stores 0 to 9.
            iContent = (byte)iWzorzec;
            // iWzorzec.ToString() writes "0" for a blank pattern, whereas GetWzorzec returns a
            // space for it.
            but.Content = iWzorzec.ToString();
            NaPlanszy = true;
            SetColor('w');
            debugFunk = debF;
        }
        /// <summary>
        /// Updates rgb for the four known letters and then always assigns a new brush built from
        /// rgb. For any other letter, the previous colour is applied again.
        /// </summary>
        public void SetColor(char typ)
        {
            if (typ == 'p') SetRgb(255, 255, 255); else
            if (typ == 'w') SetRgb(240, 240, 240); else
            if (typ == 'u') SetRgb(153, 204, 255); else
            if (typ == 'h') SetRgb(255, 250, 205);
            but.Background = GetColorObj();
        }
        /// <summary>
        /// The only writer of rgb, so rgb always holds the last type colour chosen by SetColor.
        /// </summary>
        void SetRgb(byte r, byte g, byte b)
        {
            rgb[0] = r;
            rgb[1] = g;
            rgb[2] = b;
        }
        /// <summary>
        /// Shows a stored non-zero digit on a cell whose type is not 'w', using a fixed background
        /// of (255, 192, 203) set directly on the button. rgb is left unchanged, so the next
        /// SetColor or GetColorObj call gives the type colour again. Empty cells and 'w' cells are
        /// not touched.
        /// </summary>
        public void WyswietlCyfre()
        {
            if (iContent != 0 && cType != 'w')
            {
                but.Content = iContent.ToString();
                but.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 192, 203));
            }
        }
        /// <summary>
        /// Builds a new, fully opaque brush on every call from rgb, which still holds the last type
        /// colour even after WyswietlCyfre.
        /// </summary>
        public SolidColorBrush GetColorObj()
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, rgb[0], rgb[1], rgb[2]));
        }

        /// <summary>
        /// Marks digit i as possible. i must be between 0 and 9, because the BitArray indexer
        /// throws ArgumentOutOfRangeException otherwise.
        /// </summary>
        public void SetMozliwe(int i)
        {
            bitMozliwe[i] = true;
        }
        /// <summary>
        /// Takes the same 0 to 9 range as SetMozliwe.
        /// </summary>
        public bool GetMozliwe(int i)
        {
            return bitMozliwe[i];
        }
        /// <summary>
        /// Clears all ten flags, index 0 included.
        /// </summary>
        public void WyzerujMozliwe()
        {
            bitMozliwe.SetAll(false);
        }
        /// <summary>
        /// Counts set flags over all ten indexes, so a set bit 0 adds one. With bits 2, 5 and 9
        /// set, the result is 3. A byte is enough, since the count is at most 10.
        /// </summary>
        public byte CntMozliwe()
        {
            byte ilMoz = 0;
            for (int i = 0; i < bitMozliwe.Count; i++)
                if (bitMozliwe[i]) ilMoz++;
            return ilMoz;
        }
        /// <summary>
        /// Clears only the flag; iContent and debugFunk keep their values.
        /// </summary>
        public void WyzerujSemafor()
        {
            semCofania = false;
        }
        public bool GetSemCofania()
        {
            return semCofania;
        }
        /// <summary>
        /// Returns true when any of the bits 1 to 9, one for each digit, is set.
        /// </summary>
        public bool CzyMozliwe()
        {
            // Index 0 is not checked here. A cell with only bit 0 set therefore returns false from
            // this method while CntMozliwe returns 1.
            if (bitMozliwe[9] == false && bitMozliwe[1] == false
                && bitMozliwe[2] == false
                && bitMozliwe[3] == false
            && bitMozliwe[4] == false
            && bitMozliwe[5] == false
            && bitMozliwe[6] == false
            && bitMozliwe[7] == false
            && bitMozliwe[8] == false) return false;
            else return true;
        }

        /// <summary>
        /// Stores the value with no range check and no display update. In the default unchecked
        /// context the byte cast keeps the low eight bits, so 260 becomes 4 and -1 becomes 255.
        /// NaPlanszy and the button text stay as they were, and WyswietlCyfre must be called to
        /// show the digit.
        /// </summary>
        public void PutiContent(
            int iCont,
            bool semCof,
            string debF)
        {
            iContent = (byte)iCont;
            semCofania = semCof;
            debugFunk = debF;
        }
        /// <summary>
        /// Does the same as the int overload. A byte argument selects this overload and an int
        /// argument selects the other.
        /// </summary>
        public void PutiContent(byte iCont, bool semCof, string debF)
        {
            iContent = iCont;
            semCofania = semCof;
            debugFunk = debF;
        }
        /// <summary>
        /// Returns the raw stored value, which can be above 9 after PutiContent.
        /// </summary>
        public int GetiContent()
        {
            return iContent;
        }
        /// <summary>
        /// Holds "SetIWzorzec" right after construction. Later it holds the debF text passed to
        /// SetPuste, SetWzorzec or PutiContent, or the name of whichever parse method ran last.
        /// </summary>
        public string GetDebugFunk()
        {
            return debugFunk;
        }
    }
}
