/*
 * Code-behind with no logic of its own; its constructor only runs InitializeComponent to build the
 * layout declared in the paired XAML.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for DsrcSerialKeyPadView.xaml
    /// </summary>
    public partial class DsrcSerialKeyPadView : UserControlBase
    {
        public DsrcSerialKeyPadView()
        {
            this.InitializeComponent();
        }
    }
}
