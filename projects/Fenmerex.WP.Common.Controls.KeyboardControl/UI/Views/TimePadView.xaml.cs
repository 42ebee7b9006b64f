/*
 * Code-behind that only loads its XAML via InitializeComponent, with everything else inherited
 * from UserControlBase or declared in markup.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for TimePadView.xaml
    /// </summary>
    public partial class TimePadView : UserControlBase
    {
        public TimePadView()
        {
            this.InitializeComponent();
        }
    }
}
