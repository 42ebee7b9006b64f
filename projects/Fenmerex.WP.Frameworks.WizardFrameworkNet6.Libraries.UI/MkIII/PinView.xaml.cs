/*
 * Code-behind for PinView, a UserControlBase subclass that only constructs its XAML-defined
 * content.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class PinView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PinView()
        {
            // Loads the paired markup and assigns the named element fields that this view
            // declares.
            InitializeComponent();
        }
        #endregion

    }
}
