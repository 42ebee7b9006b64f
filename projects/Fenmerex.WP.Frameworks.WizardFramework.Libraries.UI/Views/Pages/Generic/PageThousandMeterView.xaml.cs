/*
 * Code-behind for a page view built on UserControlBase, with all content defined in XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    public partial class PageThousandMeterView : UserControlBase
    {
        public PageThousandMeterView()
        {
            InitializeComponent();
        }
    }
}
