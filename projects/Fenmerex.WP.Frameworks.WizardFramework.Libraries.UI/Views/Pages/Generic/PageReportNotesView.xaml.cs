/*
 * Code-behind for a page view whose layout and bindings come wholly from its XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{ 
    public sealed partial class PageReportNotesView
    {
        public PageReportNotesView()
        {
            InitializeComponent();
        }
    }
}
