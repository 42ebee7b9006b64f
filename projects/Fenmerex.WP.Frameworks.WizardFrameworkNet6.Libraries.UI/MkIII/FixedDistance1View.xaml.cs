/*
 * Code-behind for FixedDistance1View, which derives directly from the WPF UserControl rather than
 * UserControlBase and only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class FixedDistance1View : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FixedDistance1View()
        {
            // Loads the paired XAML into this control; the element fields it assigns stay null
            // until it has run.
            InitializeComponent();
        }
        #endregion

    }
}
