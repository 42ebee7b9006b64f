using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activate the main application window.
        /// </summary>
        public new void Activate()
        {
            // Before startup completes or after the main window closes there is no window to
            // activate.
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");                
                MainWindow.Activate();
            }
        }
    }
}
