/*
 * WPF application object; Activate brings the existing main window to the front and does nothing
 * when no main window has been created yet.
 */
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.CrossReference.Host
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        public void Activate()
        {
            if (this.MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                this.MainWindow.Activate();
            }
        }
    }
}
