using System.Windows.Controls;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls
#endif
{
    /// <summary>
    /// Hosts the report preview of a print-preview page: Caliburn binds the view model's report control
    /// to it by name, and it shows it as its content.
    /// </summary>
    public class ReportHostControl : ContentControl
    {
    }
}
