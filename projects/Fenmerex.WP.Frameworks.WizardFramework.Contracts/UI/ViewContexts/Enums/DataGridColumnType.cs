/*
 * Kinds of cell a data grid column can show.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums
{
    public enum DataGridColumnType
    {
        Text,
        RadioButton,
        CheckBox
    }
}
