/*
 * Code-behind for RollingRoadView, which derives from UserControlBase and adds no behaviour beyond
 * loading its XAML.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion

    public partial class RollingRoadView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public RollingRoadView()
        {
            // Instantiates the elements declared in the markup and connects their named fields and
            // events.
            InitializeComponent();
        }
        #endregion

    }
}
