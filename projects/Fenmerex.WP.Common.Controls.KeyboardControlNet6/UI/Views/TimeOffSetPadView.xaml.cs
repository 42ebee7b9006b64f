/*
 * Code-behind for a user control whose only work is loading its XAML-declared layout in the
 * constructor through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for TimeOffSetPadView.xaml
    /// </summary>
    public partial class TimeOffSetPadView :  Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public TimeOffSetPadView()
        {
            InitializeComponent();
        }
    }
}
