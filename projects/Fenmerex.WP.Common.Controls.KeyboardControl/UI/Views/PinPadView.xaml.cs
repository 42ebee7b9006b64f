/*
 * Code-behind with only a constructor that calls InitializeComponent, leaving all layout and
 * behaviour to the XAML and base class.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for PinPadView.xaml
    /// </summary>
    public partial class PinPadView : UserControlBase
    {
        public PinPadView()
        {
            this.InitializeComponent();
        }  
    }
}
