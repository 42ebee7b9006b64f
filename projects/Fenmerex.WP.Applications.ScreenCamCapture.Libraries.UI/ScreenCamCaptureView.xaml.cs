/*
 * Code-behind for a WPF window that does nothing beyond InitializeComponent; its content and any
 * bindings come from the paired XAML.
 */
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Platform;
using System.Windows;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.UI.Views.Windows
{
    /// <summary>
    /// Interaction logic for ScreenCamCaptureView.xaml
    /// </summary>
    public partial class ScreenCamCaptureView : Window
    {
        public ScreenCamCaptureView()
        {
            InitializeComponent();
        }
    }
}
