using System.Windows.Controls;

namespace Fenmerex.WP.Framework.WizardFramework.Libraries.UI.CustomControls
{
    /// <summary>
    /// The wizard shell's navigation bar (the shell view's "NavigationBar" element); the shell view
    /// model keeps a reference to it.
    /// </summary>
    public class NavigationBar : UserControl
    {
    }
}
