using System.Windows;

namespace Fenmerex.WP.Applications.WorkshopSettings.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Loads the resources declared in App.xaml.
            InitializeComponent();
        }

        /// <summary>
        /// Brings the application to front.
        /// </summary>
        public void Activate()
        {
            // MainWindow stays null until a window is set or first shown, so an early call does
            // nothing instead of throwing.
            if (MainWindow != null)
            {
                System.Diagnostics.Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }
}
