/*
 * Code-behind for a user control whose constructor only calls InitializeComponent, which builds
 * the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.CustomControls;

/// <summary>
/// Interaction logic for InputTypeButtonsCtrl.xaml
/// </summary>
public partial class InputTypeButtonsCtrl : Fenmerex.WP.ThemesNet6.UserControlBase
{
    public InputTypeButtonsCtrl()
    {
        InitializeComponent();
    }

}
