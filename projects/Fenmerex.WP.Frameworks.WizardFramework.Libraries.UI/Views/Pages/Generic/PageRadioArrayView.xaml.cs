using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{ 
    /// <summary>
    ///     Display a list of radio buttons where users can select one item from a given list
    /// </summary>
    public sealed partial class PageRadioArrayView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageRadioArrayView" /> class.
        /// </summary>
        public PageRadioArrayView()
        {
            // The radio list named Options binds by name to the options of the page context.
            InitializeComponent();
        }
    }
}
