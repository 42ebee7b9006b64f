/*
 * Code-behind for OsciloscopeView; the class adds no members and only loads its XAML content in
 * the constructor.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class OsciloscopeView : UserControlBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public OsciloscopeView()
        {
            // Builds the visual tree from the paired XAML, so the view shows nothing and named
            // elements stay null until this runs.
            InitializeComponent();
        }
        #endregion

    }
}
