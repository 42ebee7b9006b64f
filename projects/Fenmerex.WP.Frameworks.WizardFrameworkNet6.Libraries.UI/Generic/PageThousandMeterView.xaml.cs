/*
 * Code-behind for the thousand meter page; it only loads its XAML.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

public partial class PageThousandMeterView
{
    public PageThousandMeterView()
    {
        InitializeComponent();
    }
}
