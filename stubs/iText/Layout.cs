// Stand-in for iText 7 (iText.Layout): only the members that src/SudokuKiller/Pdf.cs calls. Document.Close
// lays the added elements out one under another on one A4 page and writes it through PdfSharpCore.
using System;
using System.Collections.Generic;
using System.Linq;
using iText.Kernel.Colors;
using iText.Kernel.Pdf;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using PdfSharpCore;
using PdfSharpCore.Drawing;

namespace iText.Layout.Properties
{
    /// <summary>
    /// In iText the default font is Helvetica, while this stub measures and draws all text in
    /// Arial.
    /// </summary>
    public enum HorizontalAlignment { CENTER }

    public enum TextAlignment { CENTER }
}

namespace iText.Layout.Borders
{
    public class SolidBorder
    {
        internal readonly float Width;

        public SolidBorder(float width)
        {
            Width = width;
        }

        internal void Draw(XGraphics gfx, XPoint from, XPoint to)
        {
            gfx.DrawLine(new XPen(XColors.Black, Width), from, to);
        }
    }
}

namespace iText.Layout.Element
{
    public abstract class BlockElement
    {
        /// <summary>
        /// Draws the element at the top of area and returns the height it took.
        /// </summary>
        internal abstract double Draw(XGraphics gfx, XRect area);
    }

    public class Paragraph : BlockElement
    {
        private readonly string text;
        private TextAlignment? alignment;
        private float? fontSize;

        public Paragraph(string text)
        {
            this.text = text;
        }

        public Paragraph SetTextAlignment(TextAlignment alignment)
        {
            this.alignment = alignment;
            return this;
        }

        public Paragraph SetFontSize(float fontSize)
        {
            this.fontSize = fontSize;
            return this;
        }

        /// <summary>
        /// The paragraph's own size, else the one of the cell it stands in, else 12.
        /// </summary>
        internal XFont Font(float? inherited) => new XFont(Document.FontFamily, fontSize ?? inherited ?? 12);

        internal void DrawText(XGraphics gfx, XRect line, XFont font, TextAlignment? inherited)
        {
            XStringFormat format = (alignment ?? inherited) == TextAlignment.CENTER ? XStringFormats.TopCenter : XStringFormats.TopLeft;
            gfx.DrawString(text, font, XBrushes.Black, line, format);
        }

        internal double Width(XGraphics gfx, float? inherited) => gfx.MeasureString(text, Font(inherited)).Width;

        /// <summary>
        /// The text is drawn on a single line with no wrapping, unlike iText, which breaks a
        /// paragraph over the width of its area.
        /// </summary>
        internal override double Draw(XGraphics gfx, XRect area)
        {
            XFont font = Font(null);
            double height = font.GetHeight();
            DrawText(gfx, new XRect(area.X, area.Y, area.Width, height), font, null);
            return height;
        }
    }

    public class Cell
    {
        private static readonly SolidBorder thin = new SolidBorder(0.5f);
        private readonly List<Paragraph> paragraphs = new List<Paragraph>();
        private Color background;
        private TextAlignment? alignment;
        private float? fontSize;
        private float minWidth, minHeight, margin;
        private float padding = 2.0f;
        private SolidBorder top, bottom, left, right;

        /// <summary>
        /// Both spans are ignored, so every cell takes exactly one slot in the row-by-row fill,
        /// while iText lets a cell span several rows or columns.
        /// </summary>
        public Cell(int rowspan, int colspan)
        {
        }

        public Cell Add(Paragraph paragraph) { paragraphs.Add(paragraph); return this; }
        public Cell SetBackgroundColor(Color color) { background = color; return this; }
        public Cell SetTextAlignment(TextAlignment textAlignment) { alignment = textAlignment; return this; }
        public Cell SetFontSize(float size) { fontSize = size; return this; }
        public Cell SetMinWidth(float width) { minWidth = width; return this; }
        public Cell SetMinHeight(float height) { minHeight = height; return this; }
        public Cell SetPadding(float value) { padding = value; return this; }
        public Cell SetMargin(float value) { margin = value; return this; }
        public Cell SetBorderTop(SolidBorder border) { top = border; return this; }
        public Cell SetBorderBottom(SolidBorder border) { bottom = border; return this; }
        public Cell SetBorderLeft(SolidBorder border) { left = border; return this; }
        public Cell SetBorderRight(SolidBorder border) { right = border; return this; }

        private double TextHeight() => paragraphs.Sum(p => p.Font(fontSize).GetHeight());

        /// <summary>
        /// The room the cell takes in its row and column, margins included.
        /// </summary>
        internal double Width(XGraphics gfx) => Math.Max(minWidth, paragraphs.Select(p => p.Width(gfx, fontSize)).DefaultIfEmpty(0).Max() + 2 * padding) + 2 * margin;

        internal double Height() => Math.Max(minHeight, TextHeight() + 2 * padding) + 2 * margin;

        /// <summary>
        /// Fills the box inside the margins, centres the text in it from top to bottom, and draws the
        /// four borders, thin where none was set.
        /// </summary>
        internal void Draw(XGraphics gfx, XRect slot)
        {
            XRect box = new XRect(slot.X + margin, slot.Y + margin, slot.Width - 2 * margin, slot.Height - 2 * margin);
            if (background != null)
                gfx.DrawRectangle(new XSolidBrush(background.Value), box);
            double y = box.Y + (box.Height - TextHeight()) / 2;
            foreach (Paragraph p in paragraphs)
            {
                XFont font = p.Font(fontSize);
                p.DrawText(gfx, new XRect(box.X + padding, y, box.Width - 2 * padding, font.GetHeight()), font, alignment);
                y += font.GetHeight();
            }
            (top ?? thin).Draw(gfx, box.TopLeft, box.TopRight);
            (bottom ?? thin).Draw(gfx, box.BottomLeft, box.BottomRight);
            (left ?? thin).Draw(gfx, box.TopLeft, box.BottomLeft);
            (right ?? thin).Draw(gfx, box.TopRight, box.BottomRight);
        }
    }

    public class Table : BlockElement
    {
        private readonly int columns;
        private readonly List<Cell> cells = new List<Cell>();
        private HorizontalAlignment? alignment;

        /// <summary>
        /// largeTable is ignored here, whereas in iText a large table can be added before it is
        /// complete and flushed to the page in parts.
        /// </summary>
        public Table(int numColumns, bool largeTable)
        {
            columns = numColumns;
        }

        public Table SetHorizontalAlignment(HorizontalAlignment horizontalAlignment)
        {
            alignment = horizontalAlignment;
            return this;
        }

        /// <summary>
        /// Cells fill the table row by row.
        /// </summary>
        public Table AddCell(Cell cell)
        {
            cells.Add(cell);
            return this;
        }

        /// <summary>
        /// Each column is as wide as its widest cell and each row as high as its highest.
        /// </summary>
        internal override double Draw(XGraphics gfx, XRect area)
        {
            double[] widths = new double[columns];
            double[] heights = new double[(cells.Count + columns - 1) / columns];
            for (int i = 0; i < cells.Count; i++)
            {
                widths[i % columns] = Math.Max(widths[i % columns], cells[i].Width(gfx));
                heights[i / columns] = Math.Max(heights[i / columns], cells[i].Height());
            }
            double x0 = area.X;
            if (alignment == HorizontalAlignment.CENTER)
                x0 += (area.Width - widths.Sum()) / 2;

            double y = area.Y;
            for (int r = 0; r < heights.Length; r++)
            {
                double x = x0;
                for (int c = 0; c < columns && r * columns + c < cells.Count; c++)
                {
                    cells[r * columns + c].Draw(gfx, new XRect(x, y, widths[c], heights[r]));
                    x += widths[c];
                }
                y += heights[r];
            }
            return y - area.Y;
        }
    }
}

namespace iText.Layout
{
    public class Document
    {
        internal const string FontFamily = "Arial";
        private const double pageMargin = 36;
        private readonly PdfDocument pdfDocument;
        private readonly List<BlockElement> elements = new List<BlockElement>();

        public Document(PdfDocument pdfDoc)
        {
            pdfDocument = pdfDoc;
        }

        public Document Add(BlockElement element)
        {
            elements.Add(element);
            return this;
        }

        /// <summary>
        /// Writes the page and closes the file.
        /// </summary>
        public void Close()
        {
            // Everything goes on one page, so an element that reaches past the bottom margin is
            // not carried to a new page as iText would do.
            using (PdfSharpCore.Pdf.PdfDocument output = new PdfSharpCore.Pdf.PdfDocument())
            {
                PdfSharpCore.Pdf.PdfPage page = output.AddPage();
                page.Size = PageSize.A4;
                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    XRect area = new XRect(pageMargin, pageMargin, page.Width - 2 * pageMargin, page.Height - 2 * pageMargin);
                    foreach (BlockElement element in elements)
                    {
                        double height = element.Draw(gfx, area);
                        area = new XRect(area.X, area.Y + height, area.Width, area.Height - height);
                    }
                }
                output.Save(pdfDocument.Writer.Stream);
            }
            pdfDocument.Writer.Stream.Dispose();
        }
    }
}
