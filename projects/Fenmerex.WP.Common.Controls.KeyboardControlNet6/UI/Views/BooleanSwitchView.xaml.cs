/*
 * Code-behind for the view of a two-option switch; its constructor only loads the XAML layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for BooleanSwitchView.xaml
    /// </summary>
    public partial class BooleanSwitchView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public BooleanSwitchView()
        {
            InitializeComponent();
        }

    }
}
