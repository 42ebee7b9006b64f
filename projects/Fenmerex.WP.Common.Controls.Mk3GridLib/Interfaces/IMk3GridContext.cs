/*
 * Source of a grid's layout: an optional column schema and the cells to place.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces
{
    public interface IMk3GridContext
    {
        IList<IMk3GridColumnSchema> ColumnSchema { get; set; }
        IList<IMk3GridCell> Cells { get; set; }
    }
}
