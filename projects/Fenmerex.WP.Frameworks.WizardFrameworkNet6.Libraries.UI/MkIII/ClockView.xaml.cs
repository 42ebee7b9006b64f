/*
 * Code-behind for ClockView; its only step is building the content that the paired XAML declares
 * when the view is constructed.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class ClockView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ClockView()
        {
            // Parses the paired markup and assigns its named elements to fields, which stay null
            // until this runs.
            InitializeComponent();
        }
        #endregion

    }
}
