/*
 * Code-behind for a WPF window whose constructor only builds the content declared in its XAML.
 */
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// DialogShellView
    /// </summary>
    public sealed partial class DialogShellView : Window
    {
        public DialogShellView()
        {
            InitializeComponent();
        }
    }
}
