/*
 * Code-behind for SettingsView, a UserControlBase page whose class holds no logic and only loads
 * its XAML at construction.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class SettingsView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsView()
        {
            // Parses the paired markup into this instance's visual tree, which must happen before
            // the view is shown.
            InitializeComponent();
        }
        #endregion

    }
}
