/*
 * Keeps the schema and cell lists by reference; a null schema selects default widths. The grid
 * reads Cells on each touch, so list changes show in touch lookup at once but in layout only after
 * Populate.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib
{
    public class Mk3GridContext : IMk3GridContext
    {
        public Mk3GridContext(IList<IMk3GridColumnSchema> columnSchema, IList<IMk3GridCell> cells)
        {
            ColumnSchema = columnSchema;
            Cells = cells;
        }

        public IList<IMk3GridColumnSchema> ColumnSchema
        {
            get;
            set;
        }

        public IList<IMk3GridCell> Cells
        {
            get;
            set;
        }
    }
}
