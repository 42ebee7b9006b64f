/*
 * Code-behind for CalculatorView, a UserControlBase subclass that has no behaviour of its own
 * beyond loading its XAML.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class CalculatorView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CalculatorView()
        {
            // Instantiates the elements declared in the paired XAML; any later code that reads
            // named elements depends on this running first.
            InitializeComponent();
        }
        #endregion

    }
}
