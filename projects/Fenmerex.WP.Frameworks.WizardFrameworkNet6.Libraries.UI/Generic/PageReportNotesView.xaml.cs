namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageReportNotesView.xaml
/// </summary>
public sealed partial class PageReportNotesView
{
    /// <summary>
    /// Builds the page holding the report notes text box.
    /// </summary>
    public PageReportNotesView()
    {
        InitializeComponent();
    }
}
