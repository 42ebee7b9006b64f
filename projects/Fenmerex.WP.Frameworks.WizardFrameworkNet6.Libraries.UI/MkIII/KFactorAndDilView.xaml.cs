/*
 * Code-behind for KFactorAndDilView; the class adds nothing to UserControlBase beyond constructing
 * its XAML-defined content.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class KFactorAndDilView : UserControlBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public KFactorAndDilView()
        {
            // Instantiates the elements that the paired XAML declares; without this call, the view
            // stays empty.
            InitializeComponent();
        }

        #endregion
    }
}
