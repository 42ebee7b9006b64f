/*
 * Code-behind for LanguageView, a UserControlBase page whose only step at construction is loading
 * the content that its XAML declares.
 */
using System.Windows;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.MkIII
{
    #region Using Directives
    #endregion


    public partial class LanguageView : UserControlBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LanguageView()
        {
            // Generated by the WPF build; it builds the element tree and connects the named fields
            // from the markup.
            InitializeComponent();
        }

        #endregion
    }
}
