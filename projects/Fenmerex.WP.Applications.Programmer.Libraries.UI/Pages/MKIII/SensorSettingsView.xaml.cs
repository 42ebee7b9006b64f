using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorSettingsView.xaml
    /// </summary>
    public partial class SensorSettingsView : UserControlBase
    {
        /// <summary>
        /// Constructor for SensorSettingsView - Setup the definition file
        /// </summary>
        public SensorSettingsView()
        {
            // Loads the XAML layout; the page holds no state of its own.
            this.InitializeComponent();
        }
    }
}
