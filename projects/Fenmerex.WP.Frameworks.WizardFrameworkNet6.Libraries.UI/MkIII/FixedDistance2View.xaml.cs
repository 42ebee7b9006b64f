/*
 * Code-behind for FixedDistance2View, a plain WPF UserControl rather than a UserControlBase
 * subclass, whose constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class FixedDistance2View : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FixedDistance2View()
        {
            // Parses the paired markup and builds this control's visual content, which must happen
            // before any element is used.
            InitializeComponent();
        }
        #endregion

    }
}
