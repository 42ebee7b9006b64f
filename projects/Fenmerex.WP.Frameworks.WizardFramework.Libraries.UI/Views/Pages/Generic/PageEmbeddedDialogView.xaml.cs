using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{ 
    /// <summary>
    ///     Embeds a dialog into the page
    /// </summary>
    public sealed partial class PageEmbeddedDialogView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageEmbeddedDialogView" /> class.
        /// </summary>
        public PageEmbeddedDialogView()
        {
            // The dialog is shown through the ContentControl named Dialog, which name-based
            // binding fills.
            InitializeComponent();
        }
    }
}
