using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    
    /// <summary>
    ///     Display a list of radio buttons where users can select one item from a given list
    /// </summary>
    public sealed partial class PageSimpleRadioArrayView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageSimpleRadioArrayView" /> class.
        /// </summary>
        public PageSimpleRadioArrayView()
        {
            // Same layout as PageRadioArrayView; Options binds by name to the option list.
            InitializeComponent();
        }
    }
}
