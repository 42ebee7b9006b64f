/*
 * Code-behind for OBDTwoView, which derives from UserControlBase and only builds its XAML-declared
 * element tree when constructed.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class OBDTwoView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public OBDTwoView()
        {
            // Creates and wires up the controls declared in the paired markup for this instance.
            InitializeComponent();
        }
        #endregion

    }
}
