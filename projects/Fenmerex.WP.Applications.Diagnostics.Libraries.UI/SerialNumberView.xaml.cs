/*
 * Code-behind for a WPF page control; its only work is loading the paired XAML.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using System.Windows.Controls;
    using Fenmerex.WP.Themes;

    public partial class SerialNumberView : UserControlBase
    {
        public SerialNumberView()
        {
            this.InitializeComponent();
        }
    }
}
