/*
 * Code-behind that just runs InitializeComponent to load its XAML, adding nothing beyond what
 * UserControlBase already provides.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for NumPadView.xaml
    /// </summary>
    public partial class NumPadView : UserControlBase
    {
        public NumPadView()
        {
            this.InitializeComponent();
        }
    }
}
