namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageDropDownView.xaml
/// </summary>
public sealed partial class PageDropDownView
{
    /// <summary>
    /// Builds the drop-down page from its XAML.
    /// </summary>
    public PageDropDownView()
    {
        InitializeComponent();
    }
}
