/*
 * Code-behind that does nothing but call InitializeComponent, so the view's content and behaviour
 * come from its XAML and UserControlBase.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for TimeOffSetPadView.xaml
    /// </summary>
    public partial class TimeOffSetPadView : UserControlBase
    {
        public TimeOffSetPadView()
        {
            this.InitializeComponent();
        }
    }
}
