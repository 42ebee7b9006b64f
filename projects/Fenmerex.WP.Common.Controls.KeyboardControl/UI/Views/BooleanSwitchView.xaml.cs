/*
 * Code-behind that only loads its XAML layout via InitializeComponent; the layout and behaviour
 * come from the markup and UserControlBase.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for BooleanSwitchView.xaml
    /// </summary>
    public partial class BooleanSwitchView : UserControlBase
    {
        public BooleanSwitchView()
        {
            this.InitializeComponent();
        }
    }
}
