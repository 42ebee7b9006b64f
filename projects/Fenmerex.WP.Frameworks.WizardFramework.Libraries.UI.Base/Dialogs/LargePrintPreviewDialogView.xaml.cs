/*
 * Code-behind for a WPF window; its constructor does nothing beyond loading the visual tree
 * defined in XAML.
 */
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// LargePrintPreviewDialogView
    /// </summary>
    public sealed partial class LargePrintPreviewDialogView : Window
    {
        public LargePrintPreviewDialogView()
        {
            InitializeComponent();
        }
    }
}
