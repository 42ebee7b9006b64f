/*
 * Code-behind for a UserControlBase page view, with its content defined entirely in XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.MkIII
{ 
    public partial class CITOView : UserControlBase
    {
        public CITOView()
        {
            InitializeComponent();
        }
    }
}
