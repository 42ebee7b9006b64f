/*
 * Main window class; its constructor only loads the content defined in XAML.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.ApplicationSheet.Host
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
