/*
 * Code-behind for CITOView; the constructor only loads the XAML markup, and the class adds no
 * logic of its own.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class CITOView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CITOView()
        {
            // The WPF build generates this method from the paired XAML, and it creates and
            // connects the view's elements.
            InitializeComponent();
        }
        #endregion

    }
}
