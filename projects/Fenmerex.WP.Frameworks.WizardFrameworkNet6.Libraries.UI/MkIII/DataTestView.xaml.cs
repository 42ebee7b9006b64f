/*
 * Code-behind for DataTestView, a UserControlBase page that adds no logic; its constructor just
 * materialises the paired XAML.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class DataTestView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DataTestView()
        {
            // Builds the controls declared in the markup; named elements are usable only after
            // this call returns.
            InitializeComponent();
        }
        #endregion

    }
}
