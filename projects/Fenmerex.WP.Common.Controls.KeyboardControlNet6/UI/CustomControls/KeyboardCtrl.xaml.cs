/*
 * Code-behind for a user control that only builds its XAML-declared layout in the constructor
 * through InitializeComponent.
 */
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.CustomControls;

/// <summary>
/// Interaction logic for KeyboardCtrl.xaml
/// </summary>
public partial class KeyboardCtrl : Fenmerex.WP.ThemesNet6.UserControlBase
{
    public KeyboardCtrl()
    {
        InitializeComponent();
    }

}
