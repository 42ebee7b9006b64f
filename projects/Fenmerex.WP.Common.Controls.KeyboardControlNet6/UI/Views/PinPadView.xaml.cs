/*
 * Code-behind for a user control without logic of its own; the constructor only builds its XAML
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for PinPadView.xaml
    /// </summary>
    public partial class PinPadView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public PinPadView()
        {
            InitializeComponent();
        }
    }
}
