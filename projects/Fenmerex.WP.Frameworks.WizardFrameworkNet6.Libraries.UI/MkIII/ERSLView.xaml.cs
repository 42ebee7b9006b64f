/*
 * Code-behind for ERSLView; it derives from UserControlBase and only loads its XAML content when
 * constructed.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class ERSLView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ERSLView()
        {
            // Creates the element tree from the paired XAML, so it must run before the view is
            // displayed.
            InitializeComponent();
        }
        #endregion

    }
}
