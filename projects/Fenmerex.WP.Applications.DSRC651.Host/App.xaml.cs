/*
 * Wraps the WPF application object; Activate brings an already open main window to the front and
 * does nothing while no main window exists.
 */
using System.Diagnostics;
using S = System.Windows;

namespace Fenmerex.WP.Applications.DSRC651.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : S.Application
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
