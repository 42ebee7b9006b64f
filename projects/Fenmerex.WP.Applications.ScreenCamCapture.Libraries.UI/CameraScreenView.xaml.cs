/*
 * Hosts a camera preview that the capture service draws into this window's native handle. Each
 * size change measures the preview grid, scales the rectangle to device pixels and passes it with
 * the window handle to UpdatePreview. The window opens at 40% of the primary screen in each
 * dimension. When the grid loads, the system-menu style bit is cleared from the native window.
 */
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Native;
using System.Windows;
using System.Windows.Interop;
using Xceed.Wpf.Toolkit.Core.Utilities;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.UI.Views.Windows
{
    /// <summary>
    /// Interaction logic for CameraScreenView.xaml
    /// </summary>
    public partial class CameraScreenView : Window, ICameraScreenView
    {
        /// <summary>
        /// Win32 index for the window style in GetWindowLong/SetWindowLong, and the style bit for
        /// the title-bar system menu.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;
        /// <summary>
        /// Subtracted from the window's ActualWidth and ActualHeight, in device-independent units,
        /// to size the preview rectangle.
        /// </summary>
        private const int WithAdjustment = 20;
        private const int HeightAdjustment = 43;

        public CameraScreenView()
        {
            InitializeComponent();
            // For example, a 1080-unit-high primary screen gives a height of 432.
            Height = SystemParameters.PrimaryScreenHeight * 0.4;
            Width = SystemParameters.PrimaryScreenWidth * 0.4;
        }

        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ICameraScreenViewModel viewModel = this.DataContext as ICameraScreenViewModel;
            // The source is null until the window has a native handle, so resizes before then do
            // nothing.
            var handle = PresentationSource.FromVisual(this) as HwndSource;
            if (handle != null)
            {
                var window = viewModel?.Model.CameraCaptureService?.PlatformServices.GetWindow(handle.Handle);
                var rect = GetPreviewWindowRect();
                viewModel?.Model.CameraCaptureService?.UpdatePreview(window.Handle, rect);
            }
        }

        private System.Drawing.Rectangle GetPreviewWindowRect()
        {
            Window apllicationWindow = VisualTreeHelperEx.FindAncestorByType<Window>(this);
            // Only the origin comes from the grid; the width and height below come from the whole
            // window.
            var topLeft = PreviewGrid.TranslatePoint(new Point(0, 0), apllicationWindow);

            System.Drawing.RectangleF rectListBox = new System.Drawing.RectangleF(
               (float)(topLeft.X),
               (float)(topLeft.Y),
                (float)(ActualWidth - WithAdjustment),
                (float)(ActualHeight - HeightAdjustment));

            return ApplyDpi(rectListBox);
        }

        private System.Drawing.Rectangle ApplyDpi(System.Drawing.RectangleF Rectangle)
        {
            // A temporary source exists only to read the device transform, and it is disposed on
            // both paths; with no composition target the result is an empty rectangle.
            var source = new HwndSource(new HwndSourceParameters());
            if (source.CompositionTarget == null)
            {
                source.Dispose();
                return new System.Drawing.Rectangle(0, 0, 0, 0);
            }

            var m = source.CompositionTarget.TransformToDevice;
            source.Dispose();
            // M11 and M22 are the horizontal and vertical scale: at 1.5, (10,30,780,389) becomes
            // (15,45,1170,583), with truncation.
            var dpiWidthFactor = (float)m.M11;
            var dpiHeightFactor = (float)m.M22;

            return new System.Drawing.Rectangle((int)(Rectangle.Left * dpiWidthFactor), (int)(Rectangle.Top * dpiHeightFactor), (int)(Rectangle.Width * dpiWidthFactor), (int)(Rectangle.Height * dpiHeightFactor));
        }

        #region ICameraScreenView implementation
        /// <summary>
        /// Explicit implementations forward the interface members to the inherited Window members.
        /// </summary>
        object ICameraScreenView.DataContext { get => DataContext; set => DataContext = value; }
        void ICameraScreenView.Close() => Close();
        void ICameraScreenView.Show() => Show();

        #endregion

        private void PreviewGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var hWnd = new WindowInteropHelper(this).Handle;
            // Reads the current style and clears only WS_SYSMENU, keeping every other style bit.
            User32.SetWindowLong(hWnd, GWL_STYLE, (User32.GetWindowLong(hWnd, GWL_STYLE)) & (~(WS_SYSMENU)));
        }
    }
}
