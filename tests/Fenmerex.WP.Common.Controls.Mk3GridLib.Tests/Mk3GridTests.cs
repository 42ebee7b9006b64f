/*
 * Builds a two-column grid from a column schema and three cells, populates it, and checks the
 * column widths, the row count and where the value cell ends up.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.Mk3GridLib;
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;
using Fenmerex.WP.Themes;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib.Tests
{
    /// <summary>Builds a WPF grid (PresentationFramework): runs on Windows only.</summary>
    [Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class Mk3GridTests
    {
        [Test]
        public void ColumnSchemaSetsTheColumnsTheCellsAreLaidOutIn()
        {
            var schema = new List<IMk3GridColumnSchema>
            {
                new Mk3GridColumnSchema(0, 100, GridUnitType.Pixel),
                new Mk3GridColumnSchema(1, 1, GridUnitType.Star),
            };
            var value = new Mk3GridCell("42", 1, 1);
            // A header cell and a label cell in row 0 and column 0 areas, and the value cell at
            // row 1, column 1.
            var cells = new List<IMk3GridCell> { new Mk3GridCell("Name", 0, 0, isHeader: true), new Mk3GridCell("Speed", 1, 0), value };

            var grid = new Mk3Grid { GridContext = new Mk3GridContext(schema, cells) };
            grid.Populate();

            Assert.AreEqual(2, grid.ColumnDefinitions.Count);
            // Pixel widths are scaled by ScreenSize.ScaleWidth, so the expected width goes through
            // the same scaling.
            Assert.AreEqual(new GridLength(ScreenSize.ScaleWidth(100), GridUnitType.Pixel), grid.ColumnDefinitions[0].Width);
            Assert.IsTrue(grid.ColumnDefinitions[1].Width.IsStar);
            // Rows 0 and 1 size to their content, and a last star row takes the rest.
            Assert.AreEqual(3, grid.RowDefinitions.Count);

            // The value's content sits inside a Border, and the border carries the grid row and
            // column.
            var border = (Border)((FrameworkElement)value.Content).Parent;
            Assert.AreEqual(1, Grid.GetRow(border));
            Assert.AreEqual(1, Grid.GetColumn(border));
        }
    }
}
