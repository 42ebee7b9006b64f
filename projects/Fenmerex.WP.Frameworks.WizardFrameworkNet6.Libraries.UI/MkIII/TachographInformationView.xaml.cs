/*
 * Code-behind for TachographInformationView; it derives from UserControlBase and its only step is
 * building the content that its XAML declares.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class TachographInformationView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TachographInformationView()
        {
            // Loads the paired XAML and creates its elements, which stay absent until this call
            // has run.
            InitializeComponent();
        }
        #endregion

    }
}
