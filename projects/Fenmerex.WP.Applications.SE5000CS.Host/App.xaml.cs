using System.Windows;

namespace Fenmerex.WP.Applications.SE5000CS.Host
{
    /// <summary>
    /// The WPF application that SingleInstanceManager (part 138) creates and runs; loading App.xaml constructs the
    /// bootstrapper resource, which sets up the container and shows the wizard.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
