/*
 * Exposes a data grid's column definitions as a read-only sequence of column schemas.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IHasDataGridColumnSchema
    {
        public IEnumerable<IDataGridColumnSchema> ColumnSchema { get; }
    }
}
