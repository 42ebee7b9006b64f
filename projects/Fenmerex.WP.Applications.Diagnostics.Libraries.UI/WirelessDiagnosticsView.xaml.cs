/*
 * Code-behind for a WPF page control that only loads its XAML-defined content.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using Fenmerex.WP.Themes;

    public partial class WirelessDiagnosticsView : UserControlBase
    {
        public WirelessDiagnosticsView()
        {
            this.InitializeComponent();
        }
    }
}
