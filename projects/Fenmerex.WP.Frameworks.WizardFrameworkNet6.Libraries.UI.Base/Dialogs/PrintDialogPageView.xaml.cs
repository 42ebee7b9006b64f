// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Dialogs
{
    /// <summary>
    /// PrintDialogPageView
    /// </summary>
    public sealed partial class PrintDialogPageView : UserControlBase
    {
        /// <summary>
        /// Only builds the print counter layout from XAML; no logic is defined here.
        /// </summary>
        public PrintDialogPageView()
        {
            InitializeComponent();
        }
    }
}
