/*
 * Width and unit for the grid column whose index is ColumnNumber.
 */
using System.Windows;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces
{
    public interface IMk3GridColumnSchema
    {
        int ColumnNumber { get; set; }
        double Width { get; set; }
        GridUnitType Unit { get; set; }
    }
}
