using System.Windows.Controls;

namespace Fenmerex.WP.Framework.WizardFrameworkNet6.Libraries.UI.CustomControls
{
    /// <summary>
    /// The wizard shell's navigation bar (the shell view's "NavigationBar" element); the Net6 shell view
    /// model only holds a reference to it.
    /// </summary>
    public class NavigationBar : UserControl
    {
    }
}
