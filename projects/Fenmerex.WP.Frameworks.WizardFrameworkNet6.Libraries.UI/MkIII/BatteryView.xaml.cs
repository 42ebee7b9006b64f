/*
 * Code-behind for BatteryView, which derives from UserControlBase and adds nothing beyond loading
 * its XAML-defined content at construction.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class BatteryView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public BatteryView()
        {
            // Builds the element tree from the paired XAML; without this call, the view shows no
            // content.
            InitializeComponent();
        }
        #endregion

    }
}
