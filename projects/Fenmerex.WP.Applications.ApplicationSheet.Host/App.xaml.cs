/*
 * Application class whose Activate brings the existing main window to the front; it does nothing
 * while no main window exists.
 */
using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.ApplicationSheet.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public App()
        {
            InitializeComponent();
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
