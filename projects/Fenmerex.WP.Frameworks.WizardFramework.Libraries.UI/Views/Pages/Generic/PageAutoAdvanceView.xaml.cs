using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    using System.Windows;

    /// <summary>
    ///     Display a loading screen and auto advance forward to the next page after a specified time
    /// </summary>
    public sealed partial class PageAutoAdvanceView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageAutoAdvanceView" /> class.
        /// </summary>
        public PageAutoAdvanceView()
        {
            // Carries no timing logic; advancing to the next page is handled outside the view.
            InitializeComponent();
        }
    }
}
