/*
 * Code-behind for SEFiveThousandView; its constructor only creates the content that the paired
 * XAML defines, and the class holds no state.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class SEFiveThousandView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SEFiveThousandView()
        {
            // Builds the view's element tree from XAML, so named elements are available only once
            // this returns.
            InitializeComponent();
        }
        #endregion

    }
}
