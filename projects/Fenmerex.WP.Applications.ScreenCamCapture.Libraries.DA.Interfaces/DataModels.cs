using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Video;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels
{
    /// <summary>A camera on this computer; CaptureService is set while its camera screen is open.</summary>
    public interface ICameraScreenItem
    {
        string Name { get; }

        ICameraCaptureService CaptureService { get; set; }
    }

    /// <summary>A kind of video file, and how to write one.</summary>
    public interface IVideoWriterItem
    {
        string Extension { get; }

        IVideoFileWriter GetVideoFileWriter(VideoWriterParameters parameters);
    }
}
