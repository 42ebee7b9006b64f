// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// LargePrintPreviewDialogView
    /// </summary>
    public sealed partial class LargePrintPreviewDialogView : Window
    {
        /// <summary>
        /// Only builds the report host layout from XAML; no logic is defined here.
        /// </summary>
        public LargePrintPreviewDialogView()
        {
            InitializeComponent();
        }
    }
}
