/*
 * Gives the width of one grid column by index; the grid uses the first entry matching each column.
 * The constructor runs the width through ScreenSize.ScaleWidth, but a later assignment to Width
 * stores the value unscaled.
 */
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;
using Fenmerex.WP.Themes;
using System.Windows;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib
{
    public class Mk3GridColumnSchema : IMk3GridColumnSchema
    {
        public int ColumnNumber { get; set; }
        public double Width { get; set; }
        public GridUnitType Unit { get; set; }
        
        public Mk3GridColumnSchema(int columnNumber, double width, GridUnitType unit)
        {
            ColumnNumber = columnNumber;
            Width = ScreenSize.ScaleWidth(width);
            Unit = unit;
        }
    }
}
