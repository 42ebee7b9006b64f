/*
 * Code-behind for the settings window that only runs InitializeComponent, so all of its content
 * comes from the paired XAML.
 */
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using System.Windows;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.UI.Views.Windows
{
    /// <summary>
    /// Interaction logic for ScreenCamSettingsView.xaml
    /// </summary>
    public partial class ScreenCamSettingsView : Window
    {
        public ScreenCamSettingsView()
        {
            InitializeComponent();
        }
    }
}
