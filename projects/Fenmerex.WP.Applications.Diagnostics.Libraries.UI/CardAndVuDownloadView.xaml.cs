/*
 * Code-behind for a WPF page control that adds no logic of its own.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    using Fenmerex.WP.Themes;

    public partial class CardAndVuDownloadView : UserControlBase
    {
        public CardAndVuDownloadView()
        {
            // Loads the paired XAML; without this call the control renders empty.
            this.InitializeComponent();
        }
    }
}
