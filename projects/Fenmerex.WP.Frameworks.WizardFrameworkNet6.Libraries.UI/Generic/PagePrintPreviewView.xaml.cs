/*
 * Code-behind for the print preview page; it only loads its XAML.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

public sealed partial class PagePrintPreviewView
{
    public PagePrintPreviewView()
    {
        InitializeComponent();
    }
}
