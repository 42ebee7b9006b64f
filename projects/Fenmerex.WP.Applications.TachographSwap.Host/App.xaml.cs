using System.Diagnostics;
using System.Windows;
using Fenmerex.WP.Applications.TachographSwap.Host.SingleInstanceDetection;
using System.Windows.Threading;


namespace Fenmerex.WP.Applications.TachographSwap.Host
{
    /// <summary>
    /// Provides entry point for tachograph swap tool WPF application
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Represents the Frameworks.ApplicationFramework.Application level initialisation
        /// </summary>
        public App() : base()
        {
            // Loads App.xaml, which constructs the bootstrapper resource and so starts the whole
            // framework setup.
            InitializeComponent();
        }

        /// <summary>
        /// Activates the application window if it is already running 
        /// </summary>
        public void Activate()
        {
            // Try to activate the main window of the app.
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                // Only has an effect once a main window exists; before startup finishes, Activate
                // does nothing.
                MainWindow.Activate();
            }
        }

    }
}
