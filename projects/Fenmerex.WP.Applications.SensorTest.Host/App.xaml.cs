using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.SensorTest.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App: Application
    {
        /// <summary>
        /// Loads App.xaml, which must hold at least four merged dictionaries for the bootstrapper
        /// to index.
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activates this instance, eg. pulls the app to foreground.
        /// </summary>
        public void Activate()
        {
            // Before the main window exists there is nothing to bring forward, so the call does
            // nothing.
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }
}
