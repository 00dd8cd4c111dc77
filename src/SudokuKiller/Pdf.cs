/*
 * Writes a PDF with a centred header and a 9-column table of digits using iText. The constructor
 * opens the output file, cells are added one by one, the header is set, and SavePdf writes both
 * and closes the document. If the file cannot be opened, IsFile returns false and the other
 * members must not be called, since the writer, document and table stay null.
 */
using iText.Kernel.Colors;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using System.IO;
using System.Windows;
using HorizontalAlignment = iText.Layout.Properties.HorizontalAlignment;
using TextAlignment = iText.Layout.Properties.TextAlignment;

namespace SudokuKiller
{
    class Pdf
    {
        private readonly PdfWriter writer;
        private readonly PdfDocument pdf;
        private readonly iText.Layout.Document document;
        private readonly Table table;
        private Paragraph header;
        private readonly bool isFile;

        public Pdf(string nazwaPliku)
        {
            try
            {
                writer = new PdfWriter(nazwaPliku);
                pdf = new PdfDocument(writer);
                document = new iText.Layout.Document(pdf);
                // With nine columns, cells fill the table left to right, so AddCellPdf must be
                // called in row order, 81 times for a full grid.
                table = new Table(9, false).SetHorizontalAlignment(HorizontalAlignment.CENTER);
                isFile = true;
            }
            catch (IOException)
            {
                MessageBox.Show("Plik " + nazwaPliku + " jest używany przez inny program. Zamknij plik w innym programie i spróbuj zapisać pdf ponownie.", "Bład programu", MessageBoxButton.OK, MessageBoxImage.Warning);
                isFile = false;
            }

        }
        public bool IsFile() => isFile;

        /// <summary>
        /// Digits outside 1..9 print as a blank. lpoz and lpio are the 1-based row and column. Rows
        /// and columns 1, 4 and 7 get a thick top or left edge, and 9 gets a thick bottom or right
        /// edge, outlining the 3x3 boxes.
        /// </summary>
        public void AddCellPdf(int cyfra, int lpoz, int lpio)
        {
            string cyfraStr;
            if (cyfra > 0 && cyfra < 10) cyfraStr = cyfra.ToString(); else cyfraStr = " ";

            Cell cell = new Cell(1, 1)
             .SetBackgroundColor(ColorConstants.WHITE)
             .SetTextAlignment(TextAlignment.CENTER)
             .Add(new Paragraph(cyfraStr))
             .SetMinWidth(24.0f)
             .SetMinHeight(24.0f)
             .SetFontSize(17.0f)
             .SetPadding(0.0f)
             .SetMargin(0.0f);

            float borderSize = 2.1f;
            if (lpoz == 1 || lpoz == 4 || lpoz == 7)
            {
                cell.SetBorderTop(new SolidBorder(borderSize));
            }
            if (lpoz == 9)
            {
                cell.SetBorderBottom(new SolidBorder(borderSize));
            }
            if (lpio == 1 || lpio == 4 || lpio == 7)
            {
                cell.SetBorderLeft(new SolidBorder(borderSize));
            }
            if (lpio == 9)
            {
                cell.SetBorderRight(new SolidBorder(borderSize));
            }
            table.AddCell(cell);
        }

        public void AddHeaderPdf(string strHead)
        {
            header = new Paragraph(strHead).SetTextAlignment(TextAlignment.CENTER).SetFontSize(20.0f);
        }

        /// <summary>
        /// Close finishes the file, so the object cannot be used again afterwards. AddHeaderPdf
        /// must be called first so that header is set.
        /// </summary>
        public void SavePdf()
        {
            document.Add(header);
            document.Add(table);
            document.Close();
        }
    }
}
