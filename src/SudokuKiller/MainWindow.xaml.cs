/*
 * Runs the main window of a Sudoku editor and step-by-step solver. An 81-button grid is mirrored
 * by an array of Pole cell objects, puzzles are loaded from and saved through a Plik store, and
 * window options persist in an XML settings file. Loading a puzzle rebuilds every Pole from the
 * stored pattern, state and type strings, and then Wylicz solves the grid into hidden cell
 * contents, stamping each placed digit with a small step (one per placement) and a big step (one
 * per solving round). The hint buttons reveal those hidden digits in step order by comparing the
 * cells' steps with krokAktM and krokAktD, while keyboard input edits cells through PutArr. Most
 * actions end in Steruj, which, once enough digits are present, re-solves through
 * CzyJestRozwiazanie and sets the status text and enabled buttons from the result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SudokuKiller
{
    public partial class MainWindow : Window
    {
        public Color bkButton;
        /// <summary>
        /// Grid buttons in the same order as the 81-character pattern, state and type strings:
        /// character i of a stored line is shown on allButtons[i] and modelled by aPole[i], with
        /// nine consecutive entries per panel.
        /// </summary>
        private readonly Button[] allButtons;
        /// <summary>
        /// Row and column last painted by PomalujWiersze; OdmalujWiersze repaints exactly these
        /// lines, so the selection may move between the two calls without losing track of what was
        /// painted.
        /// </summary>
        private int iKolorujPoz;
        private int iKolorujPio;
        private readonly Plik plik;
        /// <summary>
        /// Option values read by OdczytajUstawieniaXml; they are copied into the checkboxes only
        /// after the first puzzle is loaded.
        /// </summary>
        private bool chkPodpowiedzTeSame;
        private bool chkKolorujWiersze;
        private bool chkKolorujPodpowiedzi;
        private bool chkWypiszMozliwe;
        /// <summary>
        /// Version text read from the settings file and shown in labWersja.
        /// </summary>
        private string sNumerWersji;
        /// <summary>
        /// Becomes true in Wylicz once guessing starts and is passed to PutiContent with each
        /// solver placement; WycofajCyfry later empties the cells whose GetSemCofania reports true.
        /// </summary>
        private bool semCofania;
        public string Nazwa { get; private set; }
        /// <summary>
        /// 1-based number of the shown puzzle. A value above plik.GetIloscSudoku() means a new
        /// puzzle that is not yet saved, which Steruj, PutArr and the navigation handlers treat as
        /// new-puzzle mode.
        /// </summary>
        public int AktSudoku { get; private set; } = 1;
        /// <summary>
        /// Button that carries the green selection marker; it is set from the settings, clicks and
        /// focus events, and read by the painting and input methods.
        /// </summary>
        public Button bAkt = null;
        /// <summary>
        /// Cell models parallel to allButtons. UstawButton replaces all 81 entries on every load,
        /// so Pole references kept in stTeSame or stButtons refer to the previous objects after a
        /// load.
        /// </summary>
        private readonly Pole[] aPole = new Pole[81];
        /// <summary>
        /// Small and big step of the next hidden solver placement to reveal: ButtonClickNastepna
        /// shows the cell whose iKrokMaly equals krokAktM, and ButtonClickMozliwe shows all cells
        /// whose iKrokDuzy equals krokAktD.
        /// </summary>
        private int krokAktM = 1;
        private int krokAktD = 1;

        /// <summary>
        /// Cells painted red by ZapalCzerwone; ButtonKeyUp restores their colors and empties the
        /// stack.
        /// </summary>
        private readonly Stack<Pole> stButtons = new Stack<Pole>();
        /// <summary>
        /// Cells highlighted by PodpowiedzTeSame; ClearTeSame restores their colors and empties the
        /// stack.
        /// </summary>
        private readonly Stack<Pole> stTeSame = new Stack<Pole>();
        /// <summary>
        /// Name written as the fourth field of a new line by GenerujLinieNoweSudoku; while null,
        /// that method falls back to AktSudoku.
        /// </summary>
        private string NazwaSudoku = null;
        /// <summary>
        /// Maps each button name to the button that follows it in allButtons, with b99 wrapping to
        /// b11; PutArr uses it to move the cursor forward after each key while a new puzzle is
        /// entered.
        /// </summary>
        private readonly Dictionary<string, Button> dicBut = new Dictionary<string, Button>(); 
        /// <summary>
        /// When true, Wylicz and Steruj write step information to the debug label and text box.
        /// </summary>
        private readonly bool debug=false;
        private int nrCiaguDebug = 0;
        /// <summary>
        /// Builds the grid lookups, reads the settings, loads the stored puzzle or an empty grid,
        /// and finally marks the selected cell; each stage reads what the one before it set up.
        /// </summary>
        public MainWindow()
        {
          
            // Must run first, because the arrays below refer to the named buttons that it creates.
            InitializeComponent();

            // ************* Wiązanie sąsiednich kontrolek w kolejności do tabulacji ********************
            allButtons = new Button[] {b11,b12,b13,b21,b22,b23,b31,b32,b33,b14,b15,b16,b24,b25,b26,b34,b35,b36,b17,b18,b19,b27,b28,b29,b37,b38,b39,
                                       b41,b42,b43,b51,b52,b53,b61,b62,b63,b44,b45,b46,b54,b55,b56,b64,b65,b66,b47,b48,b49,b57,b58,b59,b67,b68,b69,
                                       b71,b72,b73,b81,b82,b83,b91,b92,b93,b74,b75,b76,b84,b85,b86,b94,b95,b96,b77,b78,b79,b87,b88,b89,b97,b98,b99};
            // Each entry names a button and points at the next one in allButtons order; the last
            // row closes the cycle back to b11.
            dicBut.Add("b11", b12); dicBut.Add("b12", b13); dicBut.Add("b13", b21); dicBut.Add("b21", b22); dicBut.Add("b22", b23); dicBut.Add("b23", b31); dicBut.Add("b31", b32); dicBut.Add("b32", b33); dicBut.Add("b33", b14);
            dicBut.Add("b14", b15); dicBut.Add("b15", b16); dicBut.Add("b16", b24); dicBut.Add("b24", b25); dicBut.Add("b25", b26); dicBut.Add("b26", b34); dicBut.Add("b34", b35); dicBut.Add("b35", b36); dicBut.Add("b36", b17);
            dicBut.Add("b17", b18); dicBut.Add("b18", b19); dicBut.Add("b19", b27); dicBut.Add("b27", b28); dicBut.Add("b28", b29); dicBut.Add("b29", b37); dicBut.Add("b37", b38); dicBut.Add("b38", b39); dicBut.Add("b39", b41);
            dicBut.Add("b41", b42); dicBut.Add("b42", b43); dicBut.Add("b43", b51); dicBut.Add("b51", b52); dicBut.Add("b52", b53); dicBut.Add("b53", b61); dicBut.Add("b61", b62); dicBut.Add("b62", b63); dicBut.Add("b63", b44);
            dicBut.Add("b44", b45); dicBut.Add("b45", b46); dicBut.Add("b46", b54); dicBut.Add("b54", b55); dicBut.Add("b55", b56); dicBut.Add("b56", b64); dicBut.Add("b64", b65); dicBut.Add("b65", b66); dicBut.Add("b66", b47);
            dicBut.Add("b47", b48); dicBut.Add("b48", b49); dicBut.Add("b49", b57); dicBut.Add("b57", b58); dicBut.Add("b58", b59); dicBut.Add("b59", b67); dicBut.Add("b67", b68); dicBut.Add("b68", b69); dicBut.Add("b69", b71);
            dicBut.Add("b71", b72); dicBut.Add("b72", b73); dicBut.Add("b73", b81); dicBut.Add("b81", b82); dicBut.Add("b82", b83); dicBut.Add("b83", b91); dicBut.Add("b91", b92); dicBut.Add("b92", b93); dicBut.Add("b93", b74);
            dicBut.Add("b74", b75); dicBut.Add("b75", b76); dicBut.Add("b76", b84); dicBut.Add("b84", b85); dicBut.Add("b85", b86); dicBut.Add("b86", b94); dicBut.Add("b94", b95); dicBut.Add("b95", b96); dicBut.Add("b96", b77);
            dicBut.Add("b77", b78); dicBut.Add("b78", b79); dicBut.Add("b79", b87); dicBut.Add("b87", b88); dicBut.Add("b88", b89); dicBut.Add("b89", b97); dicBut.Add("b97", b98); dicBut.Add("b98", b99); dicBut.Add("b99", b11);

            semCofania = false;
            // Nothing has been revealed yet and no pattern change exists, so stepping back and
            // restoring the pattern start disabled until Steruj decides otherwise.
            bPoprzednia.IsEnabled = false;
            bWrocDoWzorca.IsEnabled = false;

            //** Program sprawdza czy istnieje plik sudoku.data i parametrów.xml
            plik = new Plik();
            // Settings are read before the puzzle file because they supply AktSudoku and the
            // selected button that the load below relies on.
            OdczytajUstawieniaXml();//wczytaj ostatnio aktywne sudoku i formatki
            if (!plik.OdczytajPlikSudoku())//sprawdza czy plik z sudoku zainicjowany
            {
                // With no stored puzzles, the user either starts with an empty grid as a new
                // unsaved puzzle or ends the program.
                if (MessageBox.Show("Brak danych w pliku sudoku.data. Aktualny plik dostępny jest na stronie https://www.puzzles.example/sudoku Czy chcesz kontynuować program z pustą bazą sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    TworzPusteSudoku();
                    krokAktM = 1;
                    krokAktD = 1;
                    Steruj("MainWindow");
                }
                else
                {
                    // Declining ends the process at once.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    Application.Current.Shutdown();
                    this.Close();
                    Environment.Exit(0);
                    return;
                }
            }
            else
            {
                // Loads puzzle AktSudoku as read from the settings, builds aPole and solves it.
                OdczytajLiniePliku();

                // The checkboxes are set only after the load because setting IsChecked raises
                // their Checked handlers, which walk aPole and paint around bAkt, and aPole is
                // filled only by the load.
                cPodpowiedzTeSame.IsChecked = chkPodpowiedzTeSame;
                cKolorujWiersze.IsChecked = chkKolorujWiersze;
                cKolorujPodpowiedzi.IsChecked = chkKolorujPodpowiedzi;
                cWypiszMozliwe.IsChecked = chkWypiszMozliwe;

                
                Steruj("MainWindow");
            }

            if (cKolorujWiersze.IsChecked == true && bAkt != null)
            {
                PomalujWiersze();
            }

            labWersja.Content = "Wersja: " + sNumerWersji + "\nwww.puzzles.example/sudoku";
            // The bar counts the cells shown on the board, so its range is 0 to 81; Steruj sets
            // the value.
            progressPasek.Maximum = 81;
            progressPasek.Minimum = 0;
            
            // bAkt comes from the settings or from TworzPusteSudoku; marking it and giving it
            // focus lets the next keys go straight to that cell.
            bAkt.Background = Brushes.LightGreen;
            bAkt.Focus();
        }

        /// <summary>
        /// Points krokAktM at the first solver step not yet shown and krokAktD at that step's
        /// round. Example: if the highest small step among shown, filled cells is 12, krokAktM
        /// becomes 13; if no blank buttons remain it stays 12, so stepping back starts from the
        /// last revealed cell.
        /// </summary>
        private void ZmienKrok()
        {
            int kskM = 0;

            //Ustala aktualny Krok Mały i Krok Duży
            foreach (Pole xa in aPole)
            {
                // Only cells shown on the board count, so hidden solver results do not move the
                // pointer.
                if (xa.NaPlanszy && xa.GetiContent() > 0 && xa.iKrokMaly > kskM)                      
                    kskM = xa.iKrokMaly;
            }
            krokAktM = kskM + 1;
            if (GetIloscPustychBut() == 0)
                krokAktM--;

            // The last cell in array order with the chosen small step decides krokAktD; if no cell
            // has that step, krokAktD keeps its previous value.
            foreach (Pole xa in aPole)
            {
                if (xa.iKrokMaly == krokAktM) krokAktD = xa.iKrokDuzy;
            }
        }

        /// <summary>
        /// Returns true when cyfra already sits in p's panel, row or column, so it cannot go into
        /// p. Holders of any step count, while a p whose own big step lies after krokD is never
        /// reported as blocked.
        /// </summary>
        private bool SprPanelWierszKolumne(int cyfra, Pole p, int krokD)
        {

            foreach (Pole xa in aPole)
            {
                if (xa.GetiContent() == cyfra && !(p.iKrokDuzy > krokD))
                {
                    // True for the same panel or the same row; the column test is added by the
                    // final or.
                    if (!(xa.iPanel != p.iPanel && xa.iLiniaPoz != p.iLiniaPoz) || xa.iLiniaPio == p.iLiniaPio) 
                        return true;                    
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the last empty cell of a panel: with exactly one cell open, the missing digit is
        /// the smallest digit not present, and it is written unless the cell's row or column
        /// already holds it. Returns true only when a digit was placed, which makes Wylicz advance
        /// krokM.
        /// </summary>
        private bool SetJedenBrakPanel(int panel, int krokM, int krokD)
        {

            int brakuje = 0;
            foreach (Pole xa in aPole)
            {
                // After WyzerujKroki every empty cell carries step -1, so every empty cell counts
                // in every round.
                if (xa.iPanel == panel && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD) brakuje++;
            }

            if (brakuje == 1)
            {
                bool nalez = false;
                int c = 1;
                // c stops one past the first absent digit. Example: a panel holding 1, 2 and 4 to
                // 9 leaves the loop with c=4, so cyfra=3.
                do
                {
                    nalez = false;
                    foreach (Pole xa in aPole)
                    {
                        if (xa.iPanel == panel && xa.GetiContent() == c && xa.iKrokDuzy < krokD) nalez = true;
                    }
                    c++;

                } while (nalez && c < 10);

                int cyfra = c - 1;

                foreach (Pole xa in aPole)
                {
                    if (xa.iPanel == panel && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD)
                    {
                        if (!SprPanelWierszKolumne(cyfra, xa, krokD))//Sprawdza czy cyfra nie jest już wpisana w tym samym wierszu lub kolumnie
                        {
                            // The step numbers stamped here let the hint buttons reveal this
                            // placement later, in solving order.
                            xa.PutiContent(cyfra, semCofania, "SetJedenBrakPanel");
                            xa.iKrokMaly = krokM;
                            xa.iKrokDuzy = krokD;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same single-gap rule as SetJedenBrakPanel to one row: the smallest absent
        /// digit goes into the row's only open cell unless its panel or column already holds it.
        /// </summary>
        private bool SetJedenBrakPoziomo(int liniaPoz, int krokM, int krokD)
        {
            int brakuje = 0;
            foreach (Pole xa in aPole)
            {
                if (xa.iLiniaPoz == liniaPoz && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD)
                {
                    brakuje++;
                }
            }

            if (brakuje == 1)
            {
                bool nalez = false;
                int c = 1;
                do
                {
                    nalez = false;
                    foreach (Pole xa in aPole)
                    {
                        // In this row rule, digits placed in the current round count as present
                        // when the missing digit is searched.
                        if (xa.iLiniaPoz == liniaPoz && xa.GetiContent() == c && xa.iKrokDuzy <= krokD) nalez = true;
                    }
                    c++;
                } while (nalez && c < 10);

                int cyfra = c - 1;

                foreach (Pole xa in aPole)
                {
                    if (xa.iLiniaPoz == liniaPoz && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD)
                    {
                        if (!SprPanelWierszKolumne(cyfra, xa, krokD))
                        {
                            xa.PutiContent(cyfra, semCofania, "SetJedenBrakPoziomo");
                            xa.iKrokMaly = krokM;
                            xa.iKrokDuzy = krokD;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same single-gap rule to one column, counting digits placed in the current
        /// round as present.
        /// </summary>
        private bool SetJedenBrakPionowo(int liniaPio, int krokM, int krokD)
        {
            int brakuje = 0;
            foreach (Pole xa in aPole)
            {
                if (xa.iLiniaPio == liniaPio && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD) brakuje++;
            }

            if (brakuje == 1)
            {
                bool nalez = false;
                int c = 1;
                do
                {
                    nalez = false;
                    foreach (Pole xa in aPole)
                    {
                        if (xa.iLiniaPio == liniaPio && xa.GetiContent() == c && !(xa.iKrokDuzy > krokD)) nalez = true;
                    }
                    c++;
                } while (nalez && c < 10);

                int cyfra = c - 1;

                foreach (Pole xa in aPole)
                {
                    if (xa.iLiniaPio == liniaPio && xa.GetiContent() == 0 && xa.iKrokDuzy < krokD)
                    {
                        if (!SprPanelWierszKolumne(cyfra, xa, krokD))
                        {
                            xa.PutiContent(cyfra, semCofania, "SetJedenBrakPionowo");
                            xa.iKrokMaly = krokM;
                            xa.iKrokDuzy = krokD;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes a cell's only candidate. It reads the bits set by UstawBitMozliwe, gives up as
        /// soon as a second bit appears, and places the single digit only if no cell sharing its
        /// row, column or panel already holds it. Example: a cell with only bit 6 set gets 6.
        /// </summary>
        private bool SetAnalizujPole(Pole p, int krokM, int krokD)
        {

            // Filled cells are skipped unless their round lies after krokD.
            if (p.GetiContent() > 0 && !(p.iKrokDuzy > krokD)) return false;

            int jedynka = 0;
            for (int m = 1; m < 10; m++)
            {
                if (p.GetMozliwe(m))
                {
                    // A second candidate means the cell is not yet decided.
                    if (jedynka > 0) return false;
                    jedynka = m;
                }
            }
            // Re-checks the board because cells filled earlier in this same pass may have taken
            // the digit after the candidate bits were computed.
            if (jedynka > 0)
            {
                foreach (Pole xa in aPole)
                {
                    if (xa.GetiContent() == jedynka)
                    {
                        if (!(xa.iLiniaPio != p.iLiniaPio && xa.iLiniaPoz != p.iLiniaPoz) || xa.iPanel == p.iPanel)
                            return false;
                    }
                }
            }
            if (jedynka > 0)
            {
                p.PutiContent(jedynka, semCofania, "SetAnalizujPole");
                p.iKrokMaly = krokM;
                p.iKrokDuzy = krokD;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true when every other open cell of p's panel is blocked for cyDekrok by a digit
        /// in its row, column or panel, so the digit can only go into p. A panel with no other open
        /// cell returns false, leaving that case to SetJedenBrakPanel.
        /// </summary>
        private bool AnalizujResztePanelu(int cyDekrok, Pole p, int krokD)
        {
            bool jednaNalezionaNaPolu = true;//Ten bool określa w kodzie że istnieje tylko jedna możliwa cyfra do umieszczenia na polu wykorzystywanym w komórce p
            foreach (Pole xa in aPole)//Pętla sprawdza inne komórki w panelu wykorzystywanym w komórce p aby stwierdzić czy pozostałe komórki już zostały klasyfikowane jako niemożliwe do umieszczenia sprawdzanej cyfry
            {
                if (xa.iPanel == p.iPanel)//Pętlę interesują jedynie komórki z tego samego panelu
                {
                    if (xa.iNrPola == p.iNrPola) continue;

                    // Cells filled in this round or earlier are not candidates and are passed
                    // over.
                    if (xa.GetiContent() > 0 && !(xa.iKrokDuzy > krokD)) continue;

                    jednaNalezionaNaPolu = false;//komórka nie ma cyfry czyli do danej komórki nie ma dopasowania cyfry

                    if (SprPanelWierszKolumne(cyDekrok, xa, krokD)) continue;//cyfra już jest wpisana w innej kolumnie lub wierszu czyli ta komórka się liczy jakby była wykorzystana przez sprawdzaną cyfrę
                               
                    return false;//jednak komórka xa jest niewykorzystywana i nie ma w niej sprawdzanej cyfry
                }
            }
            if (!jednaNalezionaNaPolu) return true;
            else return false;
        }

        /// <summary>
        /// Tries digits 1 to 9 in order for p, skipping those already in its row, column or panel,
        /// and writes the first one that AnalizujResztePanelu shows has no other place in the
        /// panel. Example: if 7 is free for p and every other open cell of the panel sees a 7 in
        /// its row or column, p gets 7.
        /// </summary>
        private bool SetAnalizujWykluczenie(Pole p, int krokM, int krokD)
        {
            if (p.GetiContent() > 0 && !(p.iKrokDuzy > krokD)) return false;

            int cyfra = 1;
            while (cyfra < 10)//sprawdzanie zbioru od 1 do 9
            {
                if (SprPanelWierszKolumne(cyfra, p, krokD)) { cyfra++; continue; }//Sprawdza czy cyfra nie jest już wpisana w tym samym wierszu lub kolumnie

                if (AnalizujResztePanelu(cyfra, p, krokD))
                {
                    p.PutiContent(cyfra, semCofania, "SetAnalizujWykluczenie");
                    p.iKrokMaly = krokM;
                    p.iKrokDuzy = krokD;
                    return true;
                }
                cyfra++;
            }
            return false;
        }

        /// <summary>
        /// Candidate test used by UstawBitMozliwe and SetAnalizujDyskretne: false for a filled
        /// cell, or when another cell holding c at big step krokD or earlier shares p's row, column
        /// or panel.
        /// </summary>
        private bool CzyMozliwaTaCyfra(Pole p, int c, int krokD)
        {

            if (p.GetiContent() > 0 && !(p.iKrokDuzy > krokD)) return false;

            foreach (Pole xa in aPole)
            {
                if (xa.iNrPola == p.iNrPola) continue;//ten sam button
                 
                if (xa.GetiContent() == c && xa.iKrokDuzy <= krokD)//jeżeli xa zawiera cyfrę c i jej krok jest taki sam lub mniejszy od sprawdzanego
                {
                    if (!(xa.iPanel != p.iPanel && xa.iLiniaPoz != p.iLiniaPoz) || xa.iLiniaPio == p.iLiniaPio)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works on one stack of three columns or one band of three rows chosen by sterownik,
        /// counting for each line the open cells where cyfra is still possible. It places the digit
        /// only when some line has exactly one such cell and another line of the group has several;
        /// the cell kept is the single candidate of the last such line. Example: columns 4 to 6
        /// with 2, 1 and 0 candidates put the digit in the one cell of column 5.
        /// </summary>
        private bool SetAnalizujDyskretne(int cyfra, int krokM, int krokD, string sterownik)
        {
            int liczbaPolWPanelu, c;
            Pole pZnaleziony = null, t = null;
            bool uposledzone = false, distMax = false;
            int od = 0, dol = 0;
            bool pion = false;
            // Any other text leaves od and dol at 0, so no line is scanned and false is returned.
            switch (sterownik)
            {
                case "kolumna 1":
                    od = 1; dol = 4;
                    pion = true;
                    break;
                case "kolumna 2":
                    od = 4; dol = 7;
                    pion = true;
                    break;
                case "kolumna 3":
                    od = 7; dol = 10;
                    pion = true;
                    break;
                case "wiersz 1":
                    od = 1; dol = 4;
                    pion = false;
                    break;
                case "wiersz 2":
                    od = 4; dol = 7;
                    pion = false;
                    break;
                case "wiersz 3":
                    od = 7; dol = 10;
                    pion = false;
                    break;
            }
            c = od;
            for (; c < dol; c++)
            {
                liczbaPolWPanelu = 0;
                foreach (Pole x in aPole)
                {
                    if (pion) //sprawdza kolumny
                    {

                        if (x.iLiniaPio == c && x.GetiContent() == 0 && !(x.iKrokDuzy > krokD))
                        {
                            if (CzyMozliwaTaCyfra(x, cyfra, krokD))
                            {
                                liczbaPolWPanelu++;
                                // t keeps the first candidate of the line, which is the only one
                                // whenever the count stays at 1.
                                if (liczbaPolWPanelu == 1) t = x;
                            }
                        }
                    }
                    else//sprawdza wiersze
                    {

                        if (x.iLiniaPoz == c && x.GetiContent() == 0 && !(x.iKrokDuzy > krokD))
                        {
                            if (CzyMozliwaTaCyfra(x, cyfra, krokD))
                            {
                                liczbaPolWPanelu++;
                                if (liczbaPolWPanelu == 1) t = x;
                            }
                        }
                    }
                }
                // A line with no candidate changes neither flag.
                if (liczbaPolWPanelu == 1)
                {
                    pZnaleziony = t;
                    distMax = true;
                }
                else if (liczbaPolWPanelu > 1)
                {
                    uposledzone = true;
                }
            }
            if (distMax && uposledzone)
            {
                pZnaleziony.PutiContent(cyfra, semCofania, "SetAnalizujDyskretne");
                pZnaleziony.iKrokMaly = krokM;
                pZnaleziony.iKrokDuzy = krokD;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Makes a guess. It walks the cells that have candidate bits and offers each candidate
        /// digit, with the cell's candidate count and the current sequence number, to moz; the
        /// first pair that Add accepts is written with the undo flag set, so WycofajCyfry can
        /// remove it. Returns false when moz accepts none, which ends the loop in Wylicz.
        /// </summary>
        private bool SetCyfrePermu(int nrCiagu, ref Moz moz, int krokM, int krokD)
        {

            foreach (Pole xa in aPole)
            {
                if (xa.CzyMozliwe())//Jeżeli Bit "Możliwe" xa button jest ustawiony
                {
                    //Sprawdza czy w xa button jest ustawiony bit dla cyfry 'm' czyli czy cyfra 'm' jest możliwa do ustawienia w xa buttonie
                    byte cym = xa.CntMozliwe();
                    for (byte m = 1; m < 10; m++)
                    {
                        if (xa.GetMozliwe(m))
                        {
                            if (moz.Add(xa.iNrPola, m, nrCiagu, cym))
                            {
                                xa.PutiContent(m, true, "SetCyfrePermu");
                                xa.iKrokMaly = krokM;
                                xa.iKrokDuzy = krokD;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Returns false when no open cell can take any digit. Example: a full board, or a board
        /// whose open cells each see all nine digits in their row, column or panel; Wylicz reads
        /// the latter as a dead end.
        /// </summary>
        private bool UstawBitMozliwe(int krokD)
        {
            WyzerujMozliwe();//Każdorazowo wyzeruj bity "Możliwe" przed wywołaniem nowego sprawdzania

            bool jestany = false;
            for (int c = 1; c < 10; c++)
            {
                foreach (Pole xa in aPole)
                {
                    if (CzyMozliwaTaCyfra(xa, c, krokD))
                    {
                        xa.SetMozliwe(c);
                        if (!jestany)
                            jestany = true;//sygnalizuje że jest przynajmniej jedna komórka z ustawionym bitem "Możliwe" dla znaków od 1 do 9
                    }
                }
            }
            return jestany;//zwraca czy istnieją komórki z bitem "Możliwe" dla znaków od 1 do 9
        }

        //Wyzeruj bity "Możliwe" komórek
        private void WyzerujMozliwe()
        {
            foreach (Pole xa in aPole)
            {
                xa.WyzerujMozliwe();                
            }
        }

        /// <summary>
        /// Undoes guessing: every cell whose GetSemCofania reports true is emptied and gets step
        /// -1, so the step-based rules treat it as open again. Returns false when nothing was
        /// flagged, which stops Wylicz.
        /// </summary>
        private bool WycofajCyfry()
        {
            bool byla = false;
            foreach (Pole xa in aPole)
            {
                if (xa.GetSemCofania())
                {
                    xa.WyzerujMozliwe();
                    xa.WyzerujSemafor();
                    xa.iKrokMaly = -1;
                    xa.iKrokDuzy = -1;
                    xa.PutiContent(0, true, "WycofajKroki");
                    if (!byla)
                        byla = true;
                }
            }
            return byla;
        }

        /// <summary>
        /// Counts hidden contents still at zero, which is what the solver has not found, regardless
        /// of what the buttons show.
        /// </summary>
        private int GetIloscPustych()
        {
            int i = 0;
            foreach (Pole xa in aPole)
            {
                if (xa.GetiContent() == 0) i++;
            }
            return i;
        }

        /// <summary>
        /// Counts buttons that show a blank, which is what the player still sees as empty; solver
        /// results stay hidden until revealed, so this can be larger than GetIloscPustych.
        /// </summary>
        private int GetIloscPustychBut()
        {
            int i = 0;
            foreach (Pole xa in aPole)
            {
                if(((string)xa.but.Content) == " ")
                 i++;
            }
            return i;
        }

        /// <summary>
        /// Highest small step on the grid, used as the last snapshot index and in the debug output.
        /// </summary>
        private int GetMaxKrokM()
        {
            int m = 0;
            foreach (Pole xa in aPole)
            {
                if (xa.iKrokMaly > m) m = xa.iKrokMaly;
            }
            return m;
        }

        /// <summary>
        /// Prepares a fresh solve: pattern cells get step 0 and filled user cells step 1 so they
        /// count as known from the start, and every other cell, earlier hints included, is emptied
        /// with step -1 for the solver to fill again.
        /// </summary>
        private void WyzerujKroki()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.cType == 'w')
                {
                    xa.iKrokMaly = 0;
                    xa.iKrokDuzy = 0;
                }
                else if (xa.cType=='u' && xa.GetiContent() > 0)
                {
                    xa.iKrokMaly = 1;
                    xa.iKrokDuzy = 1;
                }
                else
                {
                    xa.iKrokMaly = -1;
                    xa.iKrokDuzy = -1;
                    xa.PutiContent(0, false, "WyzerujKroki");
                }                
            }
        }

        //Jedynie dla but, z typem content 'h'
        public void WyzerujiContent()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.GetiContent() > 0 && xa.cType=='h') xa.PutiContent(0, false, "WyzerujiContent");
            }
        }

        /// <summary>
        /// Solves the grid into hidden cell contents, round by round. Each round first tries the
        /// cheap rules (single gaps in panels, rows and columns, then single candidates); only when
        /// they place nothing does it try panel exclusion, then stack and band analysis, and
        /// finally a guess. krokM grows by one per placed digit and krokD by one per round that
        /// placed anything, and each placed cell records both. The loop ends when a round leaves
        /// the number of empty contents unchanged, or at one of the breaks.
        /// </summary>
        private void Wylicz()
        {
            int krokM = 1;
            int krokD = 1;           
            int aktMax;
            int pusteSta;        
            // Remembers the guesses tried so far; it lives only for this call.
            Moz moz = new Moz();
            // nrCiagu numbers guess sequences; popNrCiagu counts guesses in the current sequence
            // and returns to 0 when the sequence is undone, so the next guess opens sequence
            // nrCiagu+1.
            int popNrCiagu=0, nrCiagu=0;
            // Step counters saved just before the first guess and restored after each undo, so
            // replayed placements reuse the same step numbers.
            int popKrokM=0, popKrokD=0;
            int poPusteSta=0;

            // Clears earlier solver output so the solve starts from pattern and user digits only.
            WyzerujKroki();
            semCofania = false;
            bool isudoku = true;
            do
            {
                pusteSta = GetIloscPustych();
                // aktMax holds krokM from the start of the round; while krokM still equals it no
                // rule has placed a digit, which gates the costlier rules below.
                aktMax = krokM;

                // Single-gap rules: the last open cell of each panel, then of each row, then of
                // each column.
                for (int p = 1; p < 10; p++)
                {
                    if (SetJedenBrakPanel(p, krokM, krokD))
                        krokM++;
                }

                for (int p = 1; p < 10; p++)
                {
                    if (SetJedenBrakPoziomo(p, krokM, krokD))
                        krokM++;
                }

                for (int p = 1; p < 10; p++)
                {
                    if (SetJedenBrakPionowo(p, krokM, krokD))
                        krokM++;
                }

                //Ustawia bit "Możliwe" w buttonach dla cyfr od 1 do 9. Jeśli jakiś bit jest ustawiony, przechodzi do wnioskowania logicznego
                if (UstawBitMozliwe(krokD))
                {
                    foreach (Pole xa in aPole)
                    {
                        //Wstawia cyfrę, gdy w polu możliwa jest tylko jedna cyfra
                        if (SetAnalizujPole(xa, krokM, krokD))
                            krokM++;
                    }
                }               

                if (aktMax == krokM)
                {
                    //Wstawia cyfrę, gdy pozostałe pola panelu ją wykluczają
                    foreach (Pole xa in aPole)
                    {

                        if (SetAnalizujWykluczenie(xa, krokM, krokD))
                            krokM++;

                    }
                }

                // Stack and band analysis digit by digit; the digit loop stops after the first
                // digit that placed anything, so the cheaper rules get another turn in the next
                // round.
                if (aktMax == krokM)
                {
                    for (int c = 1; c < 10; c++)
                    {
                        bool uposledzoneZn = false;
                        //pionowa Analiza
                        if (SetAnalizujDyskretne(c, krokM, krokD, "kolumna 1"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }
                        if (SetAnalizujDyskretne(c, krokM, krokD, "kolumna 2"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }
                        if (SetAnalizujDyskretne(c, krokM, krokD, "kolumna 3"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }
                        //Pozioma analiza

                        if (SetAnalizujDyskretne(c, krokM, krokD, "wiersz 1"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }
                        if (SetAnalizujDyskretne(c, krokM, krokD, "wiersz 2"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }
                        if (SetAnalizujDyskretne(c, krokM, krokD, "wiersz 3"))
                        {
                            krokM++;
                            uposledzoneZn = true;
                        }

                        if (uposledzoneZn) break;
                    }
                }
                //dodawanie do listy permutowalnych komórek
                if (aktMax == krokM)
                {
                    // nrCiagu is still 0 only before the first guess, so every undo returns to the
                    // same point.
                    if(nrCiagu==0)
                    {
                        popKrokM = krokM;
                        popKrokD = krokD;
                    }
                    if (popNrCiagu == 0)
                    {
                        nrCiagu++;
                        nrCiaguDebug = nrCiagu;
                    }
                    // Recomputes candidates for the guess; no candidate anywhere means either a
                    // full board or guesses that led to a contradiction.
                    isudoku = UstawBitMozliwe(krokD);
                    if (isudoku)
                    {
                        // From here on each placement is written with the undo flag until an undo
                        // clears it.
                        semCofania = true;
                        if (SetCyfrePermu(nrCiagu, ref moz, krokM, krokD))
                        {
                            
                            popNrCiagu++;
                            krokM++;
                        }
                        else
                            break;
                    }
                    else
                    {
                        // Gives up after too many guess sequences, leaving the grid as far as it
                        // got.
                        if(nrCiagu > 868)
                        {
                            break;
                        }

                        // Open cells with no candidate: the guesses contradict, so all guessed
                        // cells are undone and the step counters rewound; the next guess starts a
                        // new sequence.
                        poPusteSta = GetIloscPustych();
                        if (poPusteSta != 0)
                        {
                            popNrCiagu = 0;
                            semCofania = false;
                            if (WycofajCyfry())
                            {
                                krokM = popKrokM;
                                krokD = popKrokD;
                            }
                            else
                                break;
                        }
                    }
                }
                // A round that placed at least one digit closes a big step.
                if(aktMax < krokM)
                krokD++;

            } while (pusteSta != GetIloscPustych());

            // Moves the reveal pointers to match the new step numbers.
            ZmienKrok();
            if (debug) DebugDisplay(null);
        }

        /// <summary>
        /// Writes the step counters, then one line per cell in array order and a second listing
        /// ordered by small step, to the debug controls; nazFunkSteruj names the caller of Steruj.
        /// </summary>
        private void DebugDisplay(string nazFunkSteruj)
        {
            string txtFun = null;
            int max = 0;

            labDebug.Visibility = Visibility.Visible;
            labDebug.Content = "krokAktM:" + krokAktM.ToString() + "; krokAktD:" + krokAktD.ToString() + "; GetMaxKrokM:" + GetMaxKrokM().ToString()+"; nrCiagu:" + nrCiaguDebug.ToString();
            if (nazFunkSteruj != null)
            {
                labDebug2.Content = "Funkcja która wywołała Steruj(): " + nazFunkSteruj;
                labDebug2.Visibility = Visibility.Visible;
            }

            if (aPole != null)
            {
                foreach (Pole xa in aPole)
                {
                    txtFun = txtFun + "iNrPola:" + xa.iNrPola.ToString() + ";   iPanel:" + xa.iPanel.ToString() + ";   cType:" + xa.cType.ToString() + ";   iContent:" + xa.GetiContent().ToString() + ";   iWzorzec:" + xa.iWzorzec.ToString() + ";   iKrokMaly:" + xa.iKrokMaly.ToString()
                        + ";   iKrokDuzy:" + xa.iKrokDuzy.ToString() + ";   NaPlanszy:" + xa.NaPlanszy.ToString() + ";   iLiniaPoz:" + xa.iLiniaPoz.ToString() + ";   iLiniaPio:" + xa.iLiniaPio.ToString()+";   "+xa.GetDebugFunk()+"\r\n";
                    if (max < xa.iKrokMaly) max = xa.iKrokMaly;
                }

                txtFun += "\r\n";

                // Raised by one so the loop below includes the highest step.
                max++;
                for (int aa = 1; aa < max; aa++)
                {
                    foreach (Pole xa in aPole)
                    {
                        if (aa == xa.iKrokMaly)
                        {
                            txtFun = txtFun + "iKrokMaly:" + xa.iKrokMaly.ToString() + ";   iKrokDuzy:" + xa.iKrokDuzy.ToString() + ";   iNrPola:" + xa.iNrPola.ToString() + ";   iContent:" + xa.GetiContent().ToString() + ";   " + xa.GetDebugFunk() + "\r\n";
                        }
                    }
                }

                txtBoxDebug.Visibility = Visibility.Visible;
                txtBoxDebug.Text = txtFun;
            }
        }

        /// <summary>
        /// Loads puzzle AktSudoku from the store into the grid and solves it; with an empty store
        /// the grid is cleared instead.
        /// </summary>
        private void OdczytajLiniePliku()
        {
            
            if (plik.GetIloscSudoku() > 0)
            {
                string wzorzec, stan, typ;
                wzorzec = plik.GetWzorzec(AktSudoku);
                // An ERROR answer from the store ends the program through DisplayDialogError.
                if (wzorzec == "ERROR")
                    DisplayDialogError();
                stan = plik.GetStan(AktSudoku);
                if (stan == "ERROR")
                    DisplayDialogError();
                typ = plik.GetTyp(AktSudoku);

                if (wzorzec != null && stan != null && typ != null)
                {
                    string C;
                    string t, S;

                    // Each of the three strings must hold at least 81 characters; character i
                    // belongs to allButtons[i].
                    for (int i = 0; i < 81; i++)
                    {
                        t = typ.Substring(i, 1);
                        S = stan.Substring(i, 1);
                        C = wzorzec.Substring(i, 1);

                        // The type letter chooses what is shown: pattern cells show their pattern
                        // digit, hint and user cells their saved state, and anything else an empty
                        // cell.
                        if (t == "w")
                            UstawButton(i, ref allButtons[i], C, 'w', C);
                        else if (t == "h")
                            UstawButton(i, ref allButtons[i], S, 'h', C);
                        else if (t == "u")
                            UstawButton(i, ref allButtons[i], S, 'u', C);
                        else
                            UstawButton(i, ref allButtons[i], " ", 'p', " ");
                    }
                    // Cleared here and recomputed by ZmienKrok at the end of Wylicz.
                    krokAktM = 0;
                    krokAktD = 0;

                    Wylicz();
                    Steruj("OdczytajLiniePliku");
                }
            }
            else
            {
                // With no stored puzzles, every cell is built as an empty cell.
                for (int i = 0; i < 81; i++)
                {
                    UstawButton(i, ref allButtons[i], " ", 'p', " ");
                }

                Steruj("OdczytajLiniePliku2");
            }

            labTitle.Content = "Sudoku: " + AktSudoku.ToString();
            labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();           
        }

        /// <summary>
        /// Writes the shown puzzle's state and types back to the store, unless a pattern cell was
        /// changed, in which case the user may save the grid as a new puzzle instead. Returns false
        /// only when the user declines, and callers then stay on this puzzle.
        /// </summary>
        private bool ZapamietajLinieStanTyp()
        {
            char[] wzorzec = new char[81];
            char[] stan = new char[81];
            char[] typ = new char[81];

            int g;
            int h;
            int x;
            int sum;
            bool zmieniono = false;

            foreach (Pole xa in aPole)
            {
                // Maps the cell to its place in the stored strings: g is 0, 3 or 6 for the row
                // within its band, h is 1 to 3 for the column within its stack, and each panel
                // takes nine places. Example: iLiniaPoz 5, iLiniaPio 8 and iPanel 6 give g=3, h=2
                // and sum=3+2+45-1=49.
                g = xa.iLiniaPoz;
                if (g == 1 || g == 4 || g == 7) g = 0;
                else if (g == 2 || g == 5 || g == 8) g = 3;
                else if (g == 3 || g == 6 || g == 9) g = 6;

                h = xa.iLiniaPio;
                if (h > 3 && h < 7) h -= 3;
                else if (h > 6) h -= 6;

                x = g + h;


                sum = x + ((xa.iPanel - 1) * 9);
                sum -= 1;

                wzorzec[sum] = xa.GetWzorzec();

                typ[sum] = xa.cType;

                // User and hint cells are saved only when they are visible on the board; hidden
                // solver results are stored as spaces.
                if(xa.cType == 'w' || ((xa.cType == 'u' || xa.cType=='h') && xa.NaPlanszy)) stan[sum] = xa.GetContent();
                else stan[sum] =' ';

                // Flags the first pattern cell whose state no longer equals its pattern digit, for
                // example a given that the user overwrote or cleared.
                if (!zmieniono && wzorzec[sum] != ' ')
                {
                    if (wzorzec[sum] == stan[sum]) zmieniono = false;
                    else zmieniono = true;
                }

            }

            // The store index comes from the pattern string, not from AktSudoku.
            int nrWzorca = plik.UstalNumerWzorca(new string(wzorzec));
            if (!zmieniono)
            {
                plik.SetStanTyp(nrWzorca, new string(stan), new string(typ));
                return true;
            }
            else

                if (MessageBox.Show("Zmodyfikowano wzorzec początkowy obecnego sudoku. Takie sudoku nie istnieje w bazie programu. Możesz zapisać to sudoku jako nowe lub powrócić do edycji i wykonać: Wróć do wzorca. Czy chcesz zapisać jako nowe ?", "Pytanie", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                // The new puzzle is named after its position at the end of the store.
                NazwaSudoku = (plik.GetIloscSudoku() + 1).ToString();
                string linia = GenerujLinieNoweSudoku();
                plik.ZapiszNoweSudoku(linia);
                DisplayDialog("Informacja", "Zostało zapisane nowe sudoku o numerze: " + NazwaSudoku + ".");

                    plik.OdczytajPlikSudoku();
                    labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();

                    // Set to the puzzle before the new last one, so that ButtonClickPrawo, which
                    // increments afterwards, lands on the new puzzle.
                    AktSudoku = plik.GetIloscSudoku() - 1;
                    OdczytajLiniePliku();

                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Builds one file line: pattern|types|state|name, 81 characters each for the first three
        /// parts. User digits ('u') on the board become pattern digits ('w') of the new puzzle, a
        /// cleared user cell is written as blank, and the state part starts all blank.
        /// </summary>
        private string GenerujLinieNoweSudoku()
        {
            char[] wzorzec = new char[81];
            char[] stan = new char[81];
            char[] typ = new char[81];

            int g;
            int h;
            int x;
            int sum;

            foreach (Pole xa in aPole)
            {
                g = xa.iLiniaPoz;
                if (g == 1 || g == 4 || g == 7) g = 0;
                else if (g == 2 || g == 5 || g == 8) g = 3;
                else if (g == 3 || g == 6 || g == 9) g = 6;

                h = xa.iLiniaPio;
                if (h > 3 && h < 7) h -= 3;
                else if (h > 6) h -= 6;

                x = g + h;

                sum = x + ((xa.iPanel - 1) * 9);
                sum -= 1;

                if (xa.GetContent() == ' ' || (xa.cType == 'u' && !xa.NaPlanszy))
                {
                    typ[sum] = 'p';
                    wzorzec[sum] = ' ';
                    stan[sum] = ' ';
                }
                else
                {
                    // Hint cells keep type 'h' in the type part but add nothing to the pattern.
                    if (xa.cType == 'u' || xa.cType == 'w')
                        wzorzec[sum] = xa.GetContent();
                    else
                        wzorzec[sum] = ' ';

                    if(xa.cType=='u') typ[sum] = 'w';
                    else typ[sum] = xa.cType;

                    stan[sum] = ' ';
                }
            }

            // Without an explicit name, the puzzle number becomes its name.
            if(NazwaSudoku==null) NazwaSudoku=AktSudoku.ToString();
            return new string(wzorzec) +"|"+ new string(typ)+"|"+ new string(stan) +"|"+ NazwaSudoku;
        }     

        /// <summary>
        /// Shows content on the button, writing a blank for null, and builds a fresh Pole for slot
        /// i around that button, its type and its pattern character.
        /// </summary>
        private void UstawButton(int i, ref Button but, string content, char typ, string wzorzec)
        {
            if (content == null || content == " ")
                but.Content = " ";
            else
                but.Content = content;

            aPole[i] = new Pole(ref but, typ, wzorzec);
        }

        /// <summary>
        /// Restores the color of each cell highlighted by PodpowiedzTeSame and forgets them.
        /// </summary>
        private void ClearTeSame()
        {
            foreach (Pole xa in stTeSame)
            {
                xa.but.Background = xa.GetColorObj();
            }
            stTeSame.Clear();
        }

        /// <summary>
        /// Highlights all other cells whose button shows the same text as bAkt, clearing the
        /// previous highlight first; matching uses the shown text, so hidden solver digits are not
        /// highlighted.
        /// </summary>
        private void PodpowiedzTeSame()
        {
            string sAkt = (string)bAkt.Content;
            string sNamebAkt = bAkt.Name;
            ClearTeSame();

            foreach (Pole xa in aPole)
            {
                if ((string)xa.but.Content == sAkt && xa.sName != sNamebAkt)
                {
                    xa.but.Background = new SolidColorBrush(Color.FromArgb(255, 225, 255, 225));
                    stTeSame.Push(xa);
                }

            }
        }

        /// <summary>
        /// Paints bAkt's whole row and column gray and remembers both lines for OdmalujWiersze.
        /// </summary>
        private void PomalujWiersze()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.sName == bAkt.Name)
                {
                    iKolorujPio = xa.iLiniaPio;
                    iKolorujPoz = xa.iLiniaPoz;
                }
            }
            foreach (Pole xa in aPole)
            {
                if (xa.iLiniaPio == iKolorujPio || xa.iLiniaPoz == iKolorujPoz)
                    xa.but.Background = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
            }
        }

        /// <summary>
        /// Undoes PomalujWiersze on the remembered lines: a cell whose small step is below krokAktM
        /// takes its own color and the rest turn white. Example: with krokAktM 5, a cell at step 3
        /// gets its color back and a cell at step 7 turns white.
        /// </summary>
        private void OdmalujWiersze()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.iLiniaPio == iKolorujPio || xa.iLiniaPoz == iKolorujPoz)
                    if (krokAktM > xa.iKrokMaly)
                        xa.but.Background = xa.GetColorObj();
                    else
                        xa.but.Background = Brushes.White;
            }
        }

        /// <summary>
        /// Repaints the selected cell's lines when that option is on, then restores its green
        /// marker and focus; the marker is set last because the gray repaint covers bAkt too.
        /// </summary>
        private void UstawbAkt()
        {
            if (bAkt != null)
            {
                if (cKolorujWiersze.IsChecked == true)
                {
                    PomalujWiersze();
                }
                bAkt.Background = Brushes.LightGreen;
                bAkt.Focus();
            }
        }

        private void UncheckedPodpowiedzTeSame(object sender, RoutedEventArgs e)
        {
            ClearTeSame();
            UstawbAkt();
        }
        private void CheckedPodpowiedzTeSame(object sender, RoutedEventArgs e)
        {
            if (bAkt != null)
            {
                if ((string)bAkt.Content != " ") 
                    PodpowiedzTeSame();
                UstawbAkt();
            }
        }

        private void CheckedKolorujWiersze(object sender, RoutedEventArgs e)
        {
            if (bAkt != null)
            {
                PomalujWiersze();
                UstawbAkt();
            }
        }

        private void UncheckedKolorujWiersze(object sender, RoutedEventArgs e)
        {
            if (bAkt != null)
            {
                OdmalujWiersze();
                UstawbAkt();
            }
        }

        /// <summary>
        /// Cells revealed as hints or typed by the user lose their own color; pattern cells, with
        /// step 0, are left as they are.
        /// </summary>
        private void UncheckedKolorujPodpowiedzi(object sender, RoutedEventArgs e)
        {
            foreach (Pole xa in aPole)
            {
                    if (xa.iKrokDuzy > 0 && (xa.cType == 'h' || xa.cType=='u'))
                        xa.SetColor('p');
            }
            UstawbAkt();            
        }

        /// <summary>
        /// Restores the type color of cells up to the reveal pointer; it stops at the first null
        /// entry, which exists only before any puzzle has been loaded.
        /// </summary>
        private void CheckedKolorujPodpowiedzi(object sender, RoutedEventArgs e)
        {
            foreach (Pole xa in aPole)
            {
                if (xa == null)
                {
                    break;
                }
                else
                {
                        if (xa.iKrokMaly <= krokAktM)
                            xa.SetColor(xa.cType);
                }
            }
            UstawbAkt();
        }

        /// <summary>
        /// Steruj rewrites the status text, which lists the hidden digits of the current round when
        /// this option is on.
        /// </summary>
        private void CheckedWypiszMozliwe(object sender, RoutedEventArgs e)
        {
            Steruj("CheckedWypiszMozliwe");
            UstawbAkt();
        }

        private void UncheckedWypiszMozliwe(object sender, RoutedEventArgs e)
        {
            Steruj("UnCheckedWypiszMozliwe");
            UstawbAkt();
        }

        /// <summary>
        /// Sets the status text, progress bar and enabled buttons from the grid; s names the
        /// caller. dodatkowy is true while a new, unsaved puzzle is entered. j counts pattern and
        /// user digits: none disables most commands, fewer than 17 asks for more, a grid with no
        /// blank buttons is solved, and otherwise CzyJestRozwiazanie runs Wylicz to tell a solvable
        /// grid from an unsolvable one. Because of that call, Steruj re-solves such a grid and
        /// resets its steps and reveal pointers.
        /// </summary>
        private void Steruj(string s)
        {
            //Tutaj sterujemy wszystkim
            int i = plik.GetIloscSudoku();
            bool dodatkowy = false;
            if (debug) DebugDisplay(s);
            if (i < AktSudoku) dodatkowy = true;

            // Browsing and random choice need at least two stored puzzles.
            if (i < 2)
            {
                bNoweLosowe.IsEnabled = false;
                bPrawo.IsEnabled = false;
                bLewo.IsEnabled = false;
            }
            else
            {
                bNoweLosowe.IsEnabled = true;
                bPrawo.IsEnabled = true;
                bLewo.IsEnabled = true;
            }
            int j = GetIloscWzorzecUser();
            progressPasek.Value = GetIloscNaPlanszy();

            // Adding is offered only for a new puzzle that already has digits.
            if (dodatkowy && j > 0)
                bDodaj.IsEnabled = true;
            else
                bDodaj.IsEnabled = false;

            // The snapshot list belongs to one grid, so it is emptied when another puzzle is
            // loaded, a new one started or the grid taken back to its pattern.
            if (SnapList.Items.Count > 0)
                if (s == "TworzPusteSudoku" || s == "ButtonClickPrawo" || s == "ButtonClickLewo" || s == "ButtonClickWrocDoWzorca" || s == "ClickOtworzLosowe" || s == "OdczytajLiniePliku")
            {
                SnapList.ItemsSource = null;
                SnapList.Items.Clear();
            }

            if (j == 0)
            {
                labOpis.Content = "Nowe sudoku. Proszę wprowadzić cyfry.";
                bNowePuste.IsEnabled = false;
                bRozwiaz.IsEnabled = false;
                bNastepna.IsEnabled = false;
                bPoprzednia.IsEnabled = false;
                bMozliwe.IsEnabled = false;
                bUsun.IsEnabled = false;
                bWrocDoWzorca.IsEnabled = false;
                bDrzewoRozwiazania.IsEnabled = false;
            }
            else
            {
                if (CzyMozliwyReset()) 
                    bResetuj.IsEnabled = true;
                else 
                    bResetuj.IsEnabled = false;

                if (j < 17)
                {
                    labOpis.Content = "Rozwiązanie jeszcze niemożliwe. Proszę wprowadzić więcej cyfr.";
                    if (dodatkowy)
                        bNowePuste.IsEnabled = false;
                    else
                        bNowePuste.IsEnabled = true;

                    if (CzyZmienionoWzorzec())
                        bWrocDoWzorca.IsEnabled = true;
                    else
                        bWrocDoWzorca.IsEnabled = false;

                    bRozwiaz.IsEnabled = false;
                    bNastepna.IsEnabled = false;
                    bPoprzednia.IsEnabled = false;
                    bMozliwe.IsEnabled = false;
                    bUsun.IsEnabled = false;
                    bDrzewoRozwiazania.IsEnabled = false;
                }
                else if (GetIloscPustychBut() == 0)
                {
                    bNastepna.IsEnabled = false;
                    bMozliwe.IsEnabled = false;
                    bRozwiaz.IsEnabled = false;
                    bPoprzednia.IsEnabled = true;

                    labOpis.Content = "Sudoku rozwiązane !";
                    if (s == "OdczytajLiniePliku")
                        Wylicz();
                }
                else if (CzyJestRozwiazanie())
                {
                    if (cWypiszMozliwe.IsChecked == true)
                        labOpis.Content = "Możliwe cyfry: " + GetWypiszMozliwe();
                    else
                        labOpis.Content = "Rozwiązanie jest możliwe.";

                    bRozwiaz.IsEnabled = true;
                    bNastepna.IsEnabled = true;                 

                    // At step 1 nothing has been revealed, so there is nothing to step back to.
                    if (krokAktM == 1)
                        bPoprzednia.IsEnabled = false;
                    else
                        bPoprzednia.IsEnabled = true;

                    bMozliwe.IsEnabled = true;

                    if (dodatkowy)
                    {
                        bNowePuste.IsEnabled = false;
                        bUsun.IsEnabled = false;
                        bWrocDoWzorca.IsEnabled = false;
                    }
                    else
                    {
                        bNowePuste.IsEnabled = true;
                        bUsun.IsEnabled = true;
                        
                        if (CzyZmienionoWzorzec())
                            bWrocDoWzorca.IsEnabled = true;
                        else
                            bWrocDoWzorca.IsEnabled = false;
                    }
                    bDrzewoRozwiazania.IsEnabled = true;
                }
                else
                {
                    labOpis.Content = "Rozwiązanie jest niemożliwe. Wprowadź więcej cyfr lub popraw błędy.";
                    bRozwiaz.IsEnabled = false;
                    bNastepna.IsEnabled = false;
                    bPoprzednia.IsEnabled = false;
                    bMozliwe.IsEnabled = false;

                    if (dodatkowy)
                    {
                        bNowePuste.IsEnabled = false;
                        bUsun.IsEnabled = false;
                        bWrocDoWzorca.IsEnabled = false;                       
                    }
                    else
                    {
                        bNowePuste.IsEnabled = true;
                        bUsun.IsEnabled = true;

                        if (CzyZmienionoWzorzec())
                            bWrocDoWzorca.IsEnabled = true;
                        else
                            bWrocDoWzorca.IsEnabled = false;                        
                    }
                    bDrzewoRozwiazania.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Counts filled pattern and user cells, the digits the solver starts from.
        /// </summary>
        private int GetIloscWzorzecUser()
        {
            int i = 0;
            foreach (Pole xa in aPole)
            {
                if ((xa.cType == 'w' || xa.cType == 'u') && xa.GetiContent() > 0) i++;
            }
            return i;
        }

        /// <summary>
        /// Counts the cells shown on the board, the value of the progress bar.
        /// </summary>
        private int GetIloscNaPlanszy()
        {
            int i = 0;
            foreach (Pole xa in aPole)
            {
                if (xa.NaPlanszy) i++;
            }
            return i;
        }

        //Funkcja zwraca cyfry możliwe do wpisania w aktualnym dużym kroku
        private string GetWypiszMozliwe()
        {
            string txt = "";

            // Lists the hidden digits placed in round krokAktD; if all of them are already shown,
            // the next round is listed instead.
            int m = krokAktD;

            foreach (Pole xa in aPole)
            {
                if (m == xa.iKrokDuzy)
                {
                    if (!xa.NaPlanszy)
                    txt = txt + xa.GetiContent().ToString() + ", ";
                }
            }


            if (txt.Length == 0)
            {
                m++;
                foreach (Pole xa in aPole)
                {
                    if (m == xa.iKrokDuzy)
                    {
                        if (!xa.NaPlanszy)
                            txt = txt + xa.GetiContent().ToString() + ", ";
                    }
                }
            }   
            // Cuts the trailing separator, so "3, 7, " becomes "3, 7"; an empty list stays empty.
            if (txt.Length - 2 > 0)
                return txt.Remove(txt.Length - 2);
            else
                return txt;

        }

        /// <summary>
        /// Solves again and reports whether every hidden content received a digit; the call
        /// rewrites cell contents and steps on the way.
        /// </summary>
        private bool CzyJestRozwiazanie()
        {
            Wylicz();
            foreach (Pole xa in aPole)
            {
                if (xa.GetiContent() == 0) return false;
            }
            return true;
        }

        /// <summary>
        /// True when a user digit sits in a cell that has a pattern digit, meaning a given was
        /// overwritten or cleared.
        /// </summary>
        private bool CzyZmienionoWzorzec()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.iWzorzec > 0 && xa.cType=='u') return true;
            }
            return false;
        }

        /// <summary>
        /// True when the grid holds more than its pattern: a hint, or a user digit in a cell
        /// without a pattern digit.
        /// </summary>
        private bool CzyMozliwyReset()
        {
            foreach (Pole xa in aPole)
            {
                if (xa.cType == 'h' || (xa.cType == 'u' && xa.iWzorzec == 0)) return true;
            }
            return false;
        }

        /// <summary>
        /// Reveals the next solver placement. The first Steruj re-solves so the step numbers are
        /// current; then the first cell that is neither pattern nor user with small step krokAktM
        /// is shown as a hint, and the pointer moves one step on unless no blanks remain.
        /// </summary>
        private void ButtonClickNastepna(object sender, RoutedEventArgs e)
        {
            Steruj("ButtonClickNastepna");
            foreach (Pole xa in aPole)
            {
                if (xa.iKrokMaly == krokAktM)
                {
                    if (xa.cType != 'w' && xa.cType != 'u')
                    {
                        if (xa.GetiContent() > 0)
                        {
                            xa.but.Content = xa.GetiContent().ToString();
                            xa.cType = 'h';
                            krokAktD = xa.iKrokDuzy;

                            xa.NaPlanszy = true;
                        }


                        if (cKolorujPodpowiedzi.IsChecked == true)
                            xa.SetColor('h');
                        
                        if (GetIloscPustychBut() != 0)
                            krokAktM = xa.iKrokMaly + 1;

                        break;
                    }
                }
            }
            Steruj("ButtonClickNastepna");
            UstawbAkt();
        }

        /// <summary>
        /// Hides the most recently revealed hint. While blanks remain krokAktM points at the next
        /// unrevealed step, so it is lowered first; on a full board it already points at the last
        /// revealed one.
        /// </summary>
        private void ButtonClickPoprzednia(object sender, RoutedEventArgs e)
        {
            Steruj("ButtonClickPoprzednia");
            
            if (GetIloscPustychBut() != 0)//Gdy jeszcze zostały puste buttony ustaw docelowy krok na poprzedni krok
                krokAktM--;

            // Keeps the pointer at the first step or later.
            if (krokAktM < 1) krokAktM = 1;

            foreach (Pole xa in aPole)
            {
                if (xa.iKrokMaly == krokAktM)
                {
                    if (xa.cType != 'w' && xa.cType != 'u')//jeżeli xa button to nie typ szary ani biały
                    {
                        xa.SetPuste("ButtonClickPoprzednia");
                        krokAktD = xa.iKrokDuzy;
                        break;
                    }
                }
            }
            Steruj("ButtonClickPoprzednia");
            UstawbAkt();
        }

        /// <summary>
        /// Reveals every hidden placement of the current round at once, then moves the pointers
        /// past them with ZmienKrok.
        /// </summary>
        private void ButtonClickMozliwe(object sender, RoutedEventArgs e)
        {
            Steruj("ButtonClickMozliwe");
            bool ruchOkey = false;
            foreach (Pole xa in aPole)
            {
                if (xa.iKrokDuzy == krokAktD && !xa.NaPlanszy)
                {
                    if (xa.cType != 'w' && xa.cType != 'u')
                    {
                        xa.but.Content = xa.GetiContent().ToString();
                        xa.cType = 'h';
                        xa.NaPlanszy = true;
                        if (cKolorujPodpowiedzi.IsChecked == true)
                            xa.SetColor('h');

                        ruchOkey = true;
                    }
                }
            }

            if (ruchOkey)
            {
                ZmienKrok();
                Steruj("ButtonClickMozliwe");
            }
            UstawbAkt();
        }

        /// <summary>
        /// Reveals every hidden solver digit as a hint, then updates the pointers and buttons.
        /// </summary>
        private void ButtonClickRozwiaz( object sender, RoutedEventArgs e)
        {
            Steruj("ButtonClickRozwiaz1");
            foreach (Pole xa in aPole)
            {
                if (xa.GetiContent() > 0)
                {
                    if (xa.cType != 'w' && xa.cType != 'u')
                    {
                        xa.but.Content = xa.GetiContent().ToString();
                        xa.cType = 'h';
                        xa.NaPlanszy = true;
                        if (cKolorujPodpowiedzi.IsChecked == true)
                        {
                            xa.SetColor('h');
                        }
                    }
                }
            }

            ZmienKrok();
            Steruj("ButtonClickRozwiaz2");
            UstawbAkt();
        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
        }

        //Zmiana focus komórki
        private void Button_Click_Panel(object sender, RoutedEventArgs e)
        {
            // The painting here still concerns the previously selected button, because bAkt is
            // replaced only afterwards.
            if (cKolorujWiersze.IsChecked == true)
            {
                PomalujWiersze();
            }

            if (cPodpowiedzTeSame.IsChecked == true && (string)bAkt.Content != " ")
            {
                PodpowiedzTeSame();
            }

            bAkt = sender as Button;
            bAkt.Background = Brushes.LightGreen;
            // Only key-driven event arguments carry a key; for those, Space blanks the button
            // text.
            KeyEventArgs ke = e as KeyEventArgs;
            if (ke != null)
            {
                if (ke.Key == Key.Space)
                {
                    bAkt.Content = " ";
                }
            }
        }

        //Display dialog
        private void DisplayDialog(string caption, string messageBoxText)
        {
            MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Appends the grid as a new puzzle after two checks: the line must contain a digit, and no
        /// stored puzzle may have the same 81-character pattern. Writing also needs the add button
        /// to be enabled; returns true only when the line was written.
        /// </summary>
        private bool ZapiszDodaj()
        {
            string linia = GenerujLinieNoweSudoku();
            if (!linia.Any(char.IsDigit))
            {
                DisplayDialog("Informacja", "Wpisz więcej cyfr. Nie mozna dodawać pustego sudoku lub takiego które jest niemożliwe do rozwiązania.");
                return false;
            }
            else if (plik.SprawdzWzorzec(linia.Substring(0, 81)))
            {
                DisplayDialog("Informacja", "Identyczne sudoku już istnieje w bazie. Nowe sudoku nie zostało zapisane.");
                return false;
            }
            else
            {
                if (bDodaj.IsEnabled)
                {
                    plik.ZapiszNoweSudoku(linia);
                    DisplayDialog("Informacja", "Zostało zapisane nowe sudoku o numerze: " + AktSudoku + ".");
                    return true;
                }
                else
                    return false;
            }
        }

        private void ButtonDodaj(object sender, RoutedEventArgs e)
        {

            // Reloads the store so the new puzzle counts as stored; AktSudoku already holds its
            // number, so the reload shows it from the store.
            if (ZapiszDodaj())
            {
                if (bDodaj.IsEnabled)
                {
                    plik.OdczytajPlikSudoku();
                    labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();

                    OdczytajLiniePliku();
                    Steruj("ButtonDodaj");
                    UstawbAkt();
                }
            }
        }

        /// <summary>
        /// Moves to the next puzzle, wrapping from the last to the first. A stored puzzle is saved
        /// first and the move is cancelled if the user declines to save a changed pattern; an
        /// unsaved new puzzle may be offered for adding. Example: with 5 stored puzzles, puzzle 5
        /// leads to puzzle 1.
        /// </summary>
        private void ButtonClickPrawo(object sender, RoutedEventArgs e)
        {

            if (AktSudoku <= plik.GetIloscSudoku())
            {
                if (!ZapamietajLinieStanTyp())
                {
                    Steruj("ButtonClickPrawo");
                    UstawbAkt();
                    return;
                } 
            }
            else if (bDodaj.IsEnabled && MessageBox.Show("Zapisać nowe sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                if (ZapiszDodaj())
                {
                    plik.OdczytajPlikSudoku();
                    labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();
                }
            }
            if (AktSudoku < plik.GetIloscSudoku())
                AktSudoku++;
            else
                AktSudoku = 1;
            labTitle.Content = "Sudoku nr. " + AktSudoku.ToString();

            OdczytajLiniePliku();

            // Reset for the newly loaded puzzle before Steruj refreshes the buttons.
            krokAktM = 1;
            krokAktD = 1;
            Steruj("ButtonClickPrawo");
            UstawbAkt();
        }


        /// <summary>
        /// Moves to the previous puzzle, saving first as ButtonClickPrawo does; from puzzle 1 it
        /// wraps to the last stored puzzle.
        /// </summary>
        private void ButtonClickLewo(object sender, RoutedEventArgs e)
        {

            if (AktSudoku <= plik.GetIloscSudoku())
            {
                if (!ZapamietajLinieStanTyp())
                {
                    Steruj("ButtonClickLewo");
                    UstawbAkt();
                    return;
                }
            }
            else if (bDodaj.IsEnabled && MessageBox.Show("Zapisać nowe sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                if (ZapiszDodaj())
                {
                    plik.OdczytajPlikSudoku();
                    labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();
                }
            }
            if (AktSudoku > 1)
                AktSudoku--;
            else
                AktSudoku = plik.GetIloscSudoku();
            labTitle.Content = "Sudoku nr. " + AktSudoku.ToString();

            OdczytajLiniePliku();

            krokAktM = 1;
            krokAktD = 1;
            Steruj("ButtonClickLewo");
            UstawbAkt();
        }

        /// <summary>
        /// Takes the grid back to its pattern plus user changes to givens: pattern cells are
        /// restored, user digits over pattern cells stay, and everything else, hints and user
        /// digits in open cells included, is cleared.
        /// </summary>
        private void ButtonClickResetuj(object sender, RoutedEventArgs e)
        {

            foreach (Pole xa in aPole)
            {
                if (xa.cType == 'w')
                {
                    xa.SetWzorzec("ButtonClickResetuj");
                    xa.NaPlanszy = true;
                }
                else if (xa.cType == 'u' && xa.iWzorzec > 0)
                {
                    xa.SetColor('u');
                    xa.NaPlanszy = true;
                }
                else
                {
                    xa.SetPuste("ButtonClickResetuj");
                }

            }
            krokAktD = 1;
            krokAktM = 1;

            Steruj("ButtonClickResetuj");
            UstawbAkt();
        }

        /// <summary>
        /// Drops every change: cells with a pattern digit get it back, all others are emptied, and
        /// the pattern and type strings are written to the store through SetATyp.
        /// </summary>
        private void ButtonClickWrocDoWzorca(object sender, RoutedEventArgs e)
        {
            foreach (Pole xa in aPole)
            {
                if(xa.iWzorzec > 0)
                    xa.SetWzorzec("ButtonClickWrocDoWzorca");
                else
                xa.SetPuste("ButtonClickWrocDoWzorca");
            }

            char[] wzorzec = new char[81];
            char[] typ = new char[81];

            int g;
            int h;
            int x;
            int sum;

            foreach (Pole xa in aPole)
            {
                // Same position mapping as in ZapamietajLinieStanTyp.
                g = xa.iLiniaPoz;
                if (g == 1 || g == 4 || g == 7) g = 0;
                else if (g == 2 || g == 5 || g == 8) g = 3;
                else if (g == 3 || g == 6 || g == 9) g = 6;

                h = xa.iLiniaPio;
                if (h > 3 && h < 7) h -= 3;
                else if (h > 6) h -= 6;

                x = g + h;

                sum = x + ((xa.iPanel - 1) * 9);
                sum -= 1;

                wzorzec[sum] = xa.GetWzorzec();

                typ[sum] = xa.cType;
            }
            plik.SetATyp(new string(wzorzec), new string(typ));

            krokAktD = 1;
            krokAktM = 1;
            Steruj("ButtonClickWrocDoWzorca");
            UstawbAkt();
        }

        /// <summary>
        /// Solves again and fills SnapList with one Snap per small step, from 0 up to the highest,
        /// each built from the current cells.
        /// </summary>
        private void ButtonClickDrzewoRozwiazania(object sender, RoutedEventArgs e)
        {
            Wylicz();

            int i;
            int krokMmax = GetMaxKrokM();
            ObservableCollection<Snap> items = new ObservableCollection<Snap>();

            //Początkowy krok M =0
            Snap snap = new Snap(aPole, 0);
            items.Add(snap);
            for (i = 1; i <= krokMmax; i++)
            {
                snap = new Snap(aPole, i);
                items.Add(snap);
            }

            SnapList.ItemsSource = items;

            UstawbAkt();
        }

        //Metoda wywoływana przy kliknięciu w button OtwórzLosowe
        private void ClickOtworzLosowe(object sender, RoutedEventArgs e)
        {
            // The current puzzle is saved or offered for adding exactly as in ButtonClickPrawo.
            if (AktSudoku <= plik.GetIloscSudoku())
            {
                if (!ZapamietajLinieStanTyp())
                {
                    Steruj("ClickOtworzLosowe");
                    UstawbAkt();
                    return;
                }
            }
            else if (bDodaj.IsEnabled && MessageBox.Show("Zapisać nowe sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                if (ZapiszDodaj())
                {
                    plik.OdczytajPlikSudoku();
                    labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();
                }
            }

            // Draws a puzzle number other than the current one; Random.Next excludes its upper
            // bound, so the plus one lets the last puzzle be drawn. With one puzzle or none,
            // puzzle 1 is chosen.
            if (plik.GetIloscSudoku() > 1)
            {
                Random random = new Random();
                int x;
                do
                {
                    x = random.Next(1, plik.GetIloscSudoku() + 1);
                } while (x == AktSudoku);

                AktSudoku = x;
            }
            else
                AktSudoku = 1;

            OdczytajLiniePliku();

            labTitle.Content = "Sudoku nr. " + AktSudoku.ToString();
            krokAktM = 1;
            krokAktD = 1;

            Steruj("ClickOtworzLosowe");
            UstawbAkt();
        }

        /// <summary>
        /// Clears the grid into a new unsaved puzzle numbered one past the last stored one; that
        /// number above GetIloscSudoku is what puts Steruj and PutArr into new-puzzle mode.
        /// </summary>
        public void TworzPusteSudoku()
        {

            for (int i = 0; i < 81; i++)
            {
                UstawButton(i, ref allButtons[i], " ", 'p', " ");
            }

            AktSudoku = plik.GetIloscSudoku() + 1;
            labTitle.Content = "Sudoku: " + AktSudoku.ToString();
            labIloscWszystkich.Content = "Wszystkich sudoku: " + AktSudoku.ToString();

            NazwaSudoku = AktSudoku.ToString();

            krokAktM = 1;
            krokAktD = 1;

            bAkt = b11;
            bAkt.Background = Brushes.LightGreen;
            bAkt.Focus();

            Steruj("TworzPusteSudoku");
        }

        /// <summary>
        /// The current puzzle is saved before the grid is cleared for a new one. If the user declines
        /// to save a changed pattern, the grid stays.
        /// </summary>
        private void ButtonNowePuste(object sender, RoutedEventArgs e)
        {
            if (!ZapamietajLinieStanTyp())
            {
                Steruj("ButtonNowePuste");
                UstawbAkt();
                return;
            }
            // The store is saved before the grid is replaced by an empty one.
            plik.ZapiszPlikSudoku();

            TworzPusteSudoku();
        }

        /// <summary>
        /// Checks whether cyfra clashes with a shown digit in bAkt's row, column or panel; each
        /// clashing cell and bAkt turn red, and the cells are kept in stButtons for ButtonKeyUp to
        /// restore. Returns true on any clash, which makes PutArr reject the key.
        /// </summary>
        private bool ZapalCzerwone(int cyfra)
        {
            int liniaPoz = 0;
            int liniaPio = 0;
            int panel = 0;
            string bNa = bAkt.Name;
            bool podswietl = false;

            foreach (Pole xa in aPole)
                if (bNa == xa.sName)
                {
                    liniaPoz = xa.iLiniaPoz;
                    liniaPio = xa.iLiniaPio;
                    panel = xa.iPanel;
                    break;
                }

            foreach (Pole xy in aPole)
            {
                // Only shown digits count; hidden solver contents behind blank buttons are
                // skipped.
                if (xy.GetiContent() == cyfra && (string)xy.but.Content != " " && xy.sName != bNa)
                {
                    if ((xy.iLiniaPoz == liniaPoz || xy.iLiniaPio == liniaPio) || xy.iPanel == panel)
                    {
                        xy.but.Background = Brushes.Red;
                        if (!podswietl)
                        {
                            podswietl = true;
                            bAkt.Background = Brushes.Red;
                        }
                        stButtons.Push(xy);
                    }
                }
            }
            return podswietl;
        }

        /// <summary>
        /// Applies a key to the selected cell: 0 clears it, and 1 to 9 writes a digit unless
        /// ZapalCzerwone finds a clash. While a new puzzle is entered, the add button is enabled
        /// and the cursor moves on through dicBut; in a stored puzzle the cell becomes a user cell.
        /// Steruj runs last and re-solves the grid.
        /// </summary>
        private void PutArr(int li)
        {
            if (li == 0)
            {
                bAkt.Content = " ";

                foreach (Pole xa in aPole)
                    if (xa.sName == bAkt.Name)
                    {
                        xa.PutiContent(0, false, "PutArr");
                        xa.iKrokMaly = 0;
                        xa.iKrokDuzy = 0;
                        if (plik.GetIloscSudoku() < AktSudoku)
                        {
                            xa.cType = 'p';
                            xa.SetColor('p');
                            xa.NaPlanszy = false;
                            if (!bDodaj.IsEnabled) { 
                            bDodaj.IsEnabled = true;
                            }
                            bAkt = dicBut[bAkt.Name];

                            bAkt.Background = Brushes.LightGreen;
                            bAkt.Focus();
                        }
                        else
                        {
                            // A cleared cell of a stored puzzle stays type 'u' but off the board;
                            // the save methods store it as blank, which marks a cleared given as a
                            // pattern change.
                            xa.cType = 'u';
                            xa.SetColor('u');
                            xa.NaPlanszy = false;
                        }
                        break;
                    }
            }
            else
            {
                if (!ZapalCzerwone(li))
                {
                    bAkt.Content = li.ToString();

                    foreach (Pole xa in aPole)
                        if (xa.sName == bAkt.Name)
                        {
                            if (!bDodaj.IsEnabled && plik.GetIloscSudoku() < AktSudoku)
                            {
                                bDodaj.IsEnabled = true;
                            }

                            // Typing the cell's own pattern digit puts the cell back to its given,
                            // so it does not count as a change to the pattern.
                            if (li != xa.iWzorzec)
                            {
                                xa.PutiContent(li, false, "PutArr2");
                                xa.iKrokMaly = 0;
                                xa.iKrokDuzy = 0;
                                // In a new puzzle this marks the digit as user input, which
                                // GenerujLinieNoweSudoku turns into a pattern digit when saving.
                                xa.cType = 'u';
                                if (cKolorujPodpowiedzi.IsChecked == true)
                                    xa.SetColor('u');
                                xa.NaPlanszy = true;
                            }
                            else xa.SetWzorzec("PutArr");

                            if (plik.GetIloscSudoku() < AktSudoku)
                            {
                                bAkt = dicBut[bAkt.Name];

                                bAkt.Background = Brushes.LightGreen;
                                bAkt.Focus();
                            }
                            break;
                        }
                }
            }
            Steruj("PutArr");
        }

        /// <summary>
        /// Backspace, Space and Delete clear the cell; main-row and keypad digits write 1 to 9; any
        /// other key is ignored.
        /// </summary>
        private void ButtonKeyDown(Object sender, KeyEventArgs e)
        {

            if (bAkt == null) return;

            switch (e.Key)
            {
                case Key.Back:
                case Key.Space:
                case Key.Delete:
                    PutArr(0);
                    break;
                case Key.D1:
                case Key.NumPad1:
                    PutArr(1);
                    break;
                case Key.D2:
                case Key.NumPad2:
                    PutArr(2);
                    break;
                case Key.D3:
                case Key.NumPad3:
                    PutArr(3);
                    break;
                case Key.D4:
                case Key.NumPad4:
                    PutArr(4);
                    break;
                case Key.D5:
                case Key.NumPad5:
                    PutArr(5);
                    break;
                case Key.D6:
                case Key.NumPad6:
                    PutArr(6);
                    break;
                case Key.D7:
                case Key.NumPad7:
                    PutArr(7);
                    break;
                case Key.D8:
                case Key.NumPad8:
                    PutArr(8);
                    break;
                case Key.D9:
                case Key.NumPad9:
                    PutArr(9);
                    break;
            }
        }



        /// <summary>
        /// The button receiving focus becomes the selected cell, and the same-digit highlight is
        /// refreshed for it.
        /// </summary>
        private void ButtonGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            bAkt = e.Source as Button;

            if (bAkt != null)
            {
                if (cPodpowiedzTeSame.IsChecked == true)
                {
                    if ((string)bAkt.Content == " ")
                        ClearTeSame();
                    else
                        PodpowiedzTeSame();
                }
                bAkt.Background = Brushes.LightGreen;
            }
        }

        /// <summary>
        /// Restores the color of the button losing focus. The catch covers focus changes while
        /// aPole still holds null entries before any load; the button then turns white.
        /// </summary>
        private void ButtonLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            bAkt = e.Source as Button;
            if (bAkt != null)
            {
                try
                {
                    foreach (Pole xa in aPole)
                    {
                        if (xa.sName == bAkt.Name)
                        {
                            bAkt.Background = xa.GetColorObj();
                        }
                    }
                }
                catch (System.NullReferenceException)
                {
                    bAkt.Background = Brushes.White;
                }

                if (cKolorujWiersze.IsChecked == true)
                {
                    OdmalujWiersze();
                }
            }
        }

        /// <summary>
        /// Ends the red clash marking from ZapalCzerwone once the key is released, then repaints
        /// the lines and the green marker.
        /// </summary>
        private void ButtonKeyUp(object sender, KeyEventArgs e)
        {
            foreach (Pole xa in stButtons)
            {
                xa.but.Background = xa.GetColorObj();
            }
            stButtons.Clear();

            if (cKolorujWiersze.IsChecked == true && bAkt != null)
            {
                PomalujWiersze();
            }

            bAkt.Background = Brushes.LightGreen;
        }

        /// <summary>
        /// Deletes the shown puzzle after confirmation, saves and reloads the store, then shows the
        /// previous puzzle, or puzzle 1 if the first was deleted, or a new empty grid when none
        /// remain.
        /// </summary>
        private void ButtonClickUsun(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Czy napewno chcesz usunąć aktualne sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                plik.UsunSudoku(AktSudoku);

                plik.ZapiszPlikSudoku();
                plik.OdczytajPlikSudoku();
                labIloscWszystkich.Content = "Wszystkich sudoku: " + plik.GetIloscSudoku().ToString();

                if (AktSudoku > 1)
                {
                    AktSudoku--;
                    OdczytajLiniePliku();
                }
                else
                {
                    if (plik.GetIloscSudoku() > 0)
                    {
                        AktSudoku = 1;
                        OdczytajLiniePliku();
                    }
                    else TworzPusteSudoku();
                }
            }

        }

        /// <summary>
        /// Writes the grid to a PDF through Pdf, visiting rows 1 to 9 and, in each, columns 1 to 9;
        /// FilterIndex 2 preselects the all-files filter, since the index is 1-based.
        /// </summary>
        private void ButtonZapiszPdf(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog()
            {
                FileName = "sudoku" + AktSudoku.ToString() + ".pdf",
                DefaultExt = ".pdf",
                Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
                FilterIndex = 2,
                RestoreDirectory = true
            };

            if (dlg.ShowDialog() == true)
            {
                Pdf pdf = new Pdf(dlg.FileName);
                if (pdf.IsFile())
                {
                    pdf.AddHeaderPdf("Sudoku " + AktSudoku.ToString());

                    for (int i = 1; i < 10; i++)
                    {
                        for (int u = 1; u < 10; u++)
                        {
                            foreach (Pole xa in aPole)
                            {
                                if (xa.iLiniaPio == u && xa.iLiniaPoz == i)
                                {
                                    // Only iWzorzec is printed, so user digits and hints are left
                                    // out.
                                    pdf.AddCellPdf(xa.iWzorzec, xa.iLiniaPoz, xa.iLiniaPio);
                                    break;
                                }
                            }
                        }                       
                    }
                    pdf.SavePdf();
                }
            }
        }

        /// <summary>
        /// Reads the options, the last puzzle number, the selected button name and the version from
        /// the settings file. The elements are read in a fixed order and must appear in exactly
        /// that order; any XML error ends the program through DisplayDialogError.
        /// </summary>
        private void OdczytajUstawieniaXml()
        {
            string xmlbAkt;

            var xmlSettings = new XmlReaderSettings()
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };
            using (var xmlReader = XmlReader.Create(plik.GetFileNameParam(), xmlSettings))
            {
                try
                {
                    xmlReader.MoveToContent();
                    xmlReader.ReadStartElement("sudoku");
                    chkPodpowiedzTeSame = xmlReader.ReadElementContentAsBoolean("cPodpowiedzTeSame", "");
                    chkKolorujWiersze = xmlReader.ReadElementContentAsBoolean("cKolorujWiersze", "");
                    chkKolorujPodpowiedzi = xmlReader.ReadElementContentAsBoolean("cKolorujPodpowiedzi", "");
                    chkWypiszMozliwe = xmlReader.ReadElementContentAsBoolean("cWypiszMozliwe", "");
                    AktSudoku = xmlReader.ReadElementContentAsInt("NumerSudoku", "");
                    xmlbAkt = xmlReader.ReadElementContentAsString("AktualnyButton", "");
                    sNumerWersji = xmlReader.ReadElementContentAsString("Wersja", "");
                    xmlReader.ReadEndElement();

                    // The saved name is looked up among the grid buttons; with no match, bAkt
                    // keeps its value.
                    foreach (Button x in allButtons)
                        if (xmlbAkt == x.Name)
                        {
                            bAkt = x;
                            break;
                        }
                }
                catch (System.Xml.XmlException)
                {
                    DisplayDialogError();
                }
            }
        }

        /// <summary>
        /// Before closing, an unsaved new puzzle may be added, or a stored puzzle gets its state
        /// written and the store saved; then the settings file is rewritten.
        /// </summary>
        private void WindowClickClosing(object sender, EventArgs e)
        {

            if (bDodaj.IsEnabled)
            {
                if (MessageBox.Show("Zapisać nowe sudoku?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    ZapiszDodaj();
                }
            }                
            else if (AktSudoku <= plik.GetIloscSudoku())
            {
                ZapamietajLinieStanTyp();
                plik.ZapiszPlikSudoku();
            }

            //Zapisz parametry
            var xmlws = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = ("\t"),
                NewLineOnAttributes = true,
            };
            using (var xmlWritter = XmlWriter.Create(plik.GetFileNameParam(), xmlws))
            {
                xmlWritter.WriteStartElement("sudoku");

                // The element names come from the checkbox names and must stay equal to the names
                // that OdczytajUstawieniaXml reads.
                xmlWritter.WriteStartElement(cPodpowiedzTeSame.Name);
                xmlWritter.WriteValue(cPodpowiedzTeSame.IsChecked);
                xmlWritter.WriteEndElement();

                xmlWritter.WriteStartElement(cKolorujWiersze.Name);
                xmlWritter.WriteValue(cKolorujWiersze.IsChecked);
                xmlWritter.WriteEndElement();

                xmlWritter.WriteStartElement(cKolorujPodpowiedzi.Name);
                xmlWritter.WriteValue(cKolorujPodpowiedzi.IsChecked);
                xmlWritter.WriteEndElement();

                xmlWritter.WriteStartElement(cWypiszMozliwe.Name);
                xmlWritter.WriteValue(cWypiszMozliwe.IsChecked);
                xmlWritter.WriteEndElement();

                // An unsaved new puzzle's number is not kept, so the next start opens puzzle 1.
                if (AktSudoku > plik.GetIloscSudoku()) AktSudoku = 1;
                xmlWritter.WriteStartElement("NumerSudoku");
                xmlWritter.WriteValue(AktSudoku.ToString());
                xmlWritter.WriteEndElement();

                xmlWritter.WriteElementString("AktualnyButton", bAkt.Name);

                xmlWritter.WriteElementString("Wersja", "1.3");

                xmlWritter.WriteEndElement();
            }
        }

        /// <summary>
        /// Opens the program's web page through the shell.
        /// </summary>
        private void ClickLabWersja(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.puzzles.example/sudoku");
        }

        /// <summary>
        /// Reports an unexpected error, optionally opens the program's web page, and then ends the
        /// process.
        /// </summary>
        private void DisplayDialogError()
        {
            if (MessageBox.Show("Wykryto nieoczekiwany błąd w kodzie. Czy chcesz pobrać aktualna wersję programu ze strony : www.puzzles.example/sudoku", "Bład programu", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                System.Diagnostics.Process.Start("http://www.puzzles.example/sudoku");
            }

            System.Diagnostics.Process.GetCurrentProcess().Kill();
            Application.Current.Shutdown();
            this.Close();
            Environment.Exit(0);
        }
    }
}
