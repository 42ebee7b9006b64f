using System.Windows.Controls;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls
#endif
{
    /// <summary>
    /// The main window's action buttons (DoAction, Exit), bound by Caliburn by name.
    /// </summary>
    public class CustomButton : Button
    {
        /// <summary>The text the main window gives the button.</summary>
        public string Caption
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }
}
