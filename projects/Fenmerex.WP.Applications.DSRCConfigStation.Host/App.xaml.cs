/*
 * Brings the existing main window to the foreground and logs that it did so; when no main window
 * has been set, the call does nothing.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Host
{
    /// <summary>
    ///     Interaction logic for App.xaml.
    /// </summary>
    public partial class App
    {
        public void Activate()
        {
            if (MainWindow != null)
            {
                System.Diagnostics.Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }
}
