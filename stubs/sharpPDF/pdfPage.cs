// Stand-in for sharpPDF's pdfPage (sharpPDF is not served): draws text on a PdfSharpCore page.
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using sharpPDF.Enumerators;

namespace sharpPDF
{
    /// <summary>A page of a pdfDocument.</summary>
    public class pdfPage
    {
        private readonly PdfPage _page;

        internal pdfPage(PdfPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Writes text with its baseline starting at (x, y), in points from the bottom-left corner as sharpPDF counts them.
        /// </summary>
        public void addText(string text, int x, int y, predefinedFont font, int fontSize)
        {
            using (XGraphics gfx = XGraphics.FromPdfPage(_page, XGraphicsPdfPageOptions.Append))
            {
                var xFont = new XFont(FontFamily(font), fontSize, XFontStyle.Regular);
                gfx.DrawString(text, xFont, XBrushes.Black, new XPoint(x, _page.Height.Point - y), XStringFormats.BaseLineLeft);
            }
        }

        private static string FontFamily(predefinedFont font)
        {
            switch (font)
            {
                case predefinedFont.csCourier:
                default:
                    return "Courier New";
            }
        }
    }
}
