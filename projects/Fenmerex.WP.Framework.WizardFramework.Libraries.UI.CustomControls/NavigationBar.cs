using System.Windows.Controls;

#if NET
namespace Fenmerex.WP.Framework.WizardFrameworkNet6.Libraries.UI.CustomControls
#else
namespace Fenmerex.WP.Framework.WizardFramework.Libraries.UI.CustomControls
#endif
{
    /// <summary>
    /// The wizard shell's navigation bar (the shell view's "NavigationBar" element); the shell view
    /// model keeps a reference to it. A panel, not a user control, so that the shell view's name
    /// conventions reach the buttons it holds (named after the shell's actions).
    /// </summary>
    public class NavigationBar : StackPanel
    {
    }
}
