namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageSimpleRadioArrayView.xaml
/// </summary>
public sealed partial class PageSimpleRadioArrayView
{
    /// <summary>
    /// Builds the simple radio list page from its XAML.
    /// </summary>
    public PageSimpleRadioArrayView()
    {
        InitializeComponent();
    }
}
