using System;
using System.Drawing;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Platform;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera
{
    /// <summary>An opened camera: takes pictures and draws its preview into a window.</summary>
    public interface ICameraCaptureService : IDisposable
    {
        IPlatformServices PlatformServices { get; }

        IBitmapImage Capture(IBitmapLoader bitmapLoader);

        void UpdatePreview(IntPtr windowHandle, Rectangle location);
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Platform
{
    /// <summary>The operating system's windows, as the camera preview needs them.</summary>
    public interface IPlatformServices
    {
        IWindow GetWindow(IntPtr handle);
    }

    public interface IWindow
    {
        IntPtr Handle { get; }
    }
}
