using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    /// <summary>
    /// Describes one grid column; Width and Binding are plain strings, so any parsing is left to
    /// the consumer.
    /// </summary>
    public interface IDataGridColumnSchema
    {
        bool IsCheckBoxColumn { get; } // column is check box
        DataGridColumnType ColumnType { get; } // Column type.
        string Header { get; } // Column Header
        string Width { get; } // Column width.
        string Binding { get; } // Binding of the column.
    }
}
