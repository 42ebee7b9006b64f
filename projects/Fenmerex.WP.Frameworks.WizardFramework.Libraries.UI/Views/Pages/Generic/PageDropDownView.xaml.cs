using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{ 
    /// <summary>
    ///     Display a drop down selection
    /// </summary>
    public sealed partial class PageDropDownView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageDropDownView" /> class.
        /// </summary>
        public PageDropDownView()
        {
            // Only the InitializeComponent call; the prompt text block is bound by name.
            InitializeComponent();
        }
    }
}
