/*
 * Hosts the WPF application object, which InitializeComponent builds from its XAML, and lets
 * callers bring its main window to the front.
 */
using System.Diagnostics;

namespace Fenmerex.WP.Applications.Diagnostics.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public App()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Brings the application main window on top of all other windows.
        /// </summary>
        public void Activate()
        {
            // Does nothing when there is no main window, either before it is created or after it
            // is gone.
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }
}
