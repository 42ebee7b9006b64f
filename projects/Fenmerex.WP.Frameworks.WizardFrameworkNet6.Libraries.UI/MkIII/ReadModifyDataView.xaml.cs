/*
 * Code-behind for ReadModifyDataView; even with its extra imports, the class only builds the
 * content that its paired XAML declares at construction.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class ReadModifyDataView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadModifyDataView()
        {
            // The WPF build generates this method from the paired XAML; it must run before any of
            // the view's elements exist.
            InitializeComponent();
        }
        #endregion

    }
}
