using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Host {
    public partial class App {
        /// <summary>
        /// Application constructor.
        /// </summary>
        public App() {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the case when the platform is executing this main window instance,
        /// but this instance did not launch the main window.
        /// </summary>
        public void Activate() {
            // Returns without effect when no main window has been created yet, so calling this
            // early in startup is harmless.
            if (MainWindow == null) {
                return;
            }

            //bring the PC app to the top.
            Trace.WriteLine("App.Activate: Reactivating existing app main window.");
            MainWindow.Activate();
        }
    }
}
