/*
 * Code-behind for a user control without logic of its own; its constructor only builds the XAML
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views;

/// <summary>
/// Interaction logic for DsrcSerialKeyPadView.xaml
/// </summary>
public partial class DsrcSerialKeyPadView : Fenmerex.WP.ThemesNet6.UserControlBase
{
    public DsrcSerialKeyPadView()
    {
        InitializeComponent();
    }
}
