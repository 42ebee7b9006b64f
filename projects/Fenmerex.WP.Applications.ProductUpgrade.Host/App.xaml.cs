/*
 * WPF application object: the constructor loads the App.xaml markup, and Activate brings the main
 * window forward if one exists and otherwise does nothing.
 */
using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.ProductUpgrade.Host
{
    public partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        public void Activate()
        {
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }
}
