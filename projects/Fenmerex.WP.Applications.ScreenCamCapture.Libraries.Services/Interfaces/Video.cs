using System;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video
{
    /// <summary>The source of a recording's frames (CameraImageProvider).</summary>
    public interface IImageProvider : IDisposable
    {
        IBitmapImage Capture();
    }

    /// <summary>A video file being written, one frame at a time.</summary>
    public interface IVideoFileWriter : IDisposable
    {
        void WriteFrame(IBitmapImage frame);
    }

    /// <summary>A running recording (RecorderService); disposing it ends the recording and closes the file.</summary>
    public interface IRecorderService : IDisposable
    {
        void Start();
    }
}
