/*
 * Code-behind that just loads the paired XAML through InitializeComponent, adding no logic of its
 * own beyond UserControlBase.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for DatePadView.xaml
    /// </summary>
    public partial class DatePadView : UserControlBase
    {
        public DatePadView()
        {
            this.InitializeComponent();
        }
    }
}
