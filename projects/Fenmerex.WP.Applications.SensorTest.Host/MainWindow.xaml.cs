using System.Windows;

namespace Fenmerex.WP.Applications.SensorTest.Host
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The window content is defined in MainWindow.xaml.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
