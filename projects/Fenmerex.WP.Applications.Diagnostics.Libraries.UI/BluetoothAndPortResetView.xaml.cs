/*
 * Code-behind for a WPF page control; everything it shows comes from its paired XAML markup.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using Fenmerex.WP.Themes;

    public partial class BluetoothAndPortResetView : UserControlBase
    {
        public BluetoothAndPortResetView()
        {
            this.InitializeComponent();
        }
    }
}
