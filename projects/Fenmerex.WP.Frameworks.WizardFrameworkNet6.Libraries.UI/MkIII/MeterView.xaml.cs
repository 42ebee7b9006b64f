/*
 * Code-behind for MeterView; its constructor only materialises the paired XAML, and the class has
 * no logic of its own.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class MeterView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MeterView()
        {
            // Loads the XAML-defined content, which must happen before any named element is
            // accessed.
            InitializeComponent();
        }
        #endregion

    }
}
