/*
 * Code-behind for the embedded dialog page; it only loads its XAML.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

public sealed partial class PageEmbeddedDialogView
{
    public PageEmbeddedDialogView()
    {
        InitializeComponent();
    }
}
