namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageDialogLauncherView.xaml
/// </summary>
public sealed partial class PageDialogLauncherView
{
    /// <summary>
    /// Builds the dialog launcher page; its layout is an empty grid.
    /// </summary>
    public PageDialogLauncherView()
    {
        InitializeComponent();
    }
}
