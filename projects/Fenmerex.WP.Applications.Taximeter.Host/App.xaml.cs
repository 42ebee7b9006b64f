/*
 * Creates the WPF application from its XAML markup; Activate brings an existing main window to the
 * front and does nothing when there is none.
 */
using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.Taximeter.Host
{
    public partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        public void Activate()
        {
            if(MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                this.MainWindow.Activate();
            }
        }
    }
}
