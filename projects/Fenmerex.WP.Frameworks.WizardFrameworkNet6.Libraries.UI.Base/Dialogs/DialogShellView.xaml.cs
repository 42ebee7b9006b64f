// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// DialogShellView
    /// </summary>
    public sealed partial class DialogShellView : Window
    {
        /// <summary>
        /// Only builds the layout from XAML; no logic is defined here.
        /// </summary>
        public DialogShellView()
        {
            InitializeComponent();
        }
    }
}
