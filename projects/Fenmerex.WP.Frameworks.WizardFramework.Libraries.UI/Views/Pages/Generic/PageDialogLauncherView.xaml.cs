using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    /// <summary>
    ///     Launches a dialog
    /// </summary>
    public sealed partial class PageDialogLauncherView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageDialogLauncherView" /> class.
        /// </summary>
        public PageDialogLauncherView()
        {
            // The layout is an empty grid; the dialog is launched from outside the view.
            InitializeComponent();
        }
    }
}
