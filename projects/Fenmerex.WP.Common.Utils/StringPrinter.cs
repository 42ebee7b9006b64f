/*
 * Draws black text onto a caller-supplied Graphics as a grid. Write fills fixed-width columns from
 * left to right and wraps to a new row, while WriteLine ends the current row, and both return the
 * printer so calls can be chained. The fields x and y keep the next drawing position between
 * calls.
 */
using System.Drawing;

namespace Fenmerex.WP.Common.Utils
{
    public class StringPrinter
    {
        private readonly Graphics graphics;
        private readonly Font font;
        private readonly float lineHeight;
        private readonly float columnWidth;
        private readonly Rectangle margin;
        private float x;
        private float y;


        public StringPrinter(Rectangle margins, Graphics g, Font f, float lineMargin, float columnWidth)
        {
            this.graphics = g;
            this.font = f;
            // Each row step is the font's height on this Graphics plus the extra line margin.
            lineHeight = font.GetHeight(graphics) + lineMargin;
            this.columnWidth = columnWidth;
            margin = margins;
            y = margin.Top;
            x = margin.Left;
        }

        public StringPrinter Write(string text)
        {
            graphics.DrawString(text, font, Brushes.Black, x, y);
            x += columnWidth;

            // Wraps once x passes margin.Width. With Left 50, a column width of 100 and Width 300,
            // texts are drawn at 50, 150 and 250; x then reaches 350, and the next text starts a
            // new row.
            if (x > margin.Width) 
            {
                x = margin.Left;
                y += lineHeight;
            }

            return this;
        }

        public StringPrinter WriteLine(string text) 
        {
            // Draws at the current column, then moves to the start of the next row however many
            // columns were used.
            graphics.DrawString(text, font, Brushes.Black, x, y);
            y += lineHeight;
            x = margin.Left;
            return this;
        }

    }
}
