namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageRadioArrayView.xaml
/// </summary>
public sealed partial class PageRadioArrayView
{
    /// <summary>
    /// Builds the radio list page from its XAML.
    /// </summary>
    public PageRadioArrayView()
    {
        InitializeComponent();
    }
}
