using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorSettingsDigitalView.xaml
    /// </summary>
    public partial class SensorSettingsDigitalView : UserControl
    {
        /// <summary>
        /// Constructor for SensorSettingsDigitalView - Setup the definition file
        /// </summary>
        public SensorSettingsDigitalView()
        {
            // Derives from plain UserControl, unlike its sibling settings pages, so base-class
            // behaviour from UserControlBase is absent; only the XAML is loaded.
            this.InitializeComponent();
        }
    }
}
