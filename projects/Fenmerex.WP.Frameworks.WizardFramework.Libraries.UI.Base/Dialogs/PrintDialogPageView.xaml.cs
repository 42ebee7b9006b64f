/*
 * Code-behind for a themed control derived from UserControlBase; the constructor only loads the
 * layout declared in its XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// PrintDialogPageView
    /// </summary>
    public sealed partial class PrintDialogPageView : UserControlBase
    {
        public PrintDialogPageView()
        {
            InitializeComponent();
        }
    }
}
