/*
 * Column kinds that IDataGridColumnSchema reports through its ColumnType property.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums
{
    public enum DataGridColumnType
    {
        Text,
        RadioButton,
        CheckBox
    }
}
