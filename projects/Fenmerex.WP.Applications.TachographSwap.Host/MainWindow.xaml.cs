using System.Windows;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Host
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WindowBase
    {
        /// <summary>
        /// The window's look comes from WindowBase and the Fenmerex theme; the XAML adds no content
        /// of its own.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
