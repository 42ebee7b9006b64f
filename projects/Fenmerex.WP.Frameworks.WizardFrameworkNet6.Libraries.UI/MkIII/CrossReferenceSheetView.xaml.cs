/*
 * Code-behind for CrossReferenceSheetView, which derives from UserControlBase and whose whole
 * appearance and behaviour come from its XAML definition.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class CrossReferenceSheetView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CrossReferenceSheetView()
        {
            // Loads the XAML-declared content into this instance; it must run before the view is
            // shown.
            InitializeComponent();
        }
        #endregion

    }
}
