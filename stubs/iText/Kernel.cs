// Stand-in for iText 7 (iText.Kernel): only the members that src/SudokuKiller/Pdf.cs calls. The file is
// opened here; iText.Layout.Document writes the page into it through PdfSharpCore.
using System.IO;
using PdfSharpCore.Drawing;

namespace iText.Kernel.Pdf
{
    public class PdfWriter
    {
        internal readonly Stream Stream;

        /// <summary>
        /// Opens the file for writing at once, so a file held open elsewhere raises IOException here.
        /// </summary>
        public PdfWriter(string filename)
        {
            Stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
        }
    }

    public class PdfDocument
    {
        internal readonly PdfWriter Writer;

        public PdfDocument(PdfWriter writer)
        {
            Writer = writer;
        }
    }
}

namespace iText.Kernel.Colors
{
    public class Color
    {
        internal readonly XColor Value;

        internal Color(XColor value)
        {
            Value = value;
        }
    }

    public static class ColorConstants
    {
        public static readonly Color WHITE = new Color(XColors.White);
    }
}
