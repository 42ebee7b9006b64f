using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
#endif

#if NET
namespace Fenmerex.WP.Framework.WizardFrameworkNet6.Libraries.UI.CustomControls
#else
namespace Fenmerex.WP.Framework.WizardFramework.Libraries.UI.CustomControls
#endif
{
    /// <summary>
    /// A data grid whose columns are built from a page view context's column schema.
    /// </summary>
    public class XDataGrid : DataGrid
    {
        public XDataGrid()
        {
            AutoGenerateColumns = false;
        }

        public void GenerateColumns(IEnumerable<IDataGridColumnSchema> columnSchema)
        {
            Columns.Clear();
            if (columnSchema == null)
            {
                return;
            }

            var widthConverter = new DataGridLengthConverter();
            foreach (var schema in columnSchema)
            {
                DataGridBoundColumn column;
                if (schema.IsCheckBoxColumn || schema.ColumnType != DataGridColumnType.Text)
                {
                    column = new DataGridCheckBoxColumn();
                }
                else
                {
                    column = new DataGridTextColumn();
                }

                column.Header = schema.Header;
                column.Binding = new Binding(schema.Binding);
                if (!string.IsNullOrEmpty(schema.Width))
                {
                    column.Width = (DataGridLength)widthConverter.ConvertFromInvariantString(schema.Width);
                }

                Columns.Add(column);
            }
        }
    }
}
