/*
 * Code-behind for the PageAutoAdvanceView page; all of its content is defined in the paired XAML,
 * and the class only constructs it.
 */
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic
{
    #region Using Directives
    #endregion

    public sealed partial class PageAutoAdvanceView : UserControlBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PageAutoAdvanceView()
        {
            // Loads the paired XAML and builds its element tree, so it must run before any named
            // element is used.
            InitializeComponent();
        }

        #endregion
    }
}
