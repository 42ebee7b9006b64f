/*
 * Code-behind for DTCCodesView; the class holds no state and only builds its XAML-defined element
 * tree at construction.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class DTCCodesView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DTCCodesView()
        {
            // Generated from the paired XAML by the WPF build; it creates the elements and wires
            // up their declared events.
            InitializeComponent();
        }
        #endregion

    }
}
