/*
 * Code-behind for a user control built on UserControlBase, whose constructor loads the content
 * declared in its XAML markup.
 */
using Fenmerex.WP.ThemesNet6;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.UI.Views.Pages;

/// <summary>
/// Interaction logic for UpdatesView.xaml
/// </summary>
public partial class UpdatesView : UserControlBase
{
    public UpdatesView()
    {
        // Builds the XAML-declared visual tree; without this call the control shows nothing from
        // its markup.
        InitializeComponent();
    }
}
