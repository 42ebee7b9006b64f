/*
 * Wraps the WPF application object so a caller can bring its existing main window to the front.
 */
using System.Diagnostics;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Host
{
    ///<summary>
    /// Interaction logic for App.xaml 
    ///</summary>
    public partial class App
    {
        #region Constructors

        public App()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public void Activate()
        {
            // MainWindow stays null until a first window exists, so calls before then do nothing.
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");

                MainWindow.Activate();
            }
        }

        #endregion
    }
}
