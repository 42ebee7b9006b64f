using System.Windows.Controls;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls
{
    /// <summary>
    /// Hosts the report preview of a print-preview page: Caliburn binds the view model's report control
    /// to it by name, and it shows it as its content.
    /// </summary>
    public class ReportHostControl : ContentControl
    {
    }
}
