/*
 * WPF application class whose constructor loads the XAML-defined resources and whose Activate
 * brings an existing main window to the front, doing nothing when there is none.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.FieldFlash.Host;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
        public App()
        {
            InitializeComponent();
        }

        public void Activate()
        {
            if (MainWindow != null)
            {
                System.Diagnostics.Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }

}
