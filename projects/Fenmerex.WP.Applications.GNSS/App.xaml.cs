using System.Windows;

namespace Fenmerex.WP.Applications.GNSS
{
    /// <summary>
    /// The GNSS application (no part holds it): loading App.xaml creates the bootstrapper.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
