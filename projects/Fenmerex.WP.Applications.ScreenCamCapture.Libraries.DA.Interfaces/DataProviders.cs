using System.Collections.Generic;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>Opens and releases the camera of the camera screen (CameraScreenDataProvider).</summary>
    public interface ICameraScreenDataProvider
    {
        ICameraCaptureService Initiate(ICameraScreenItem cameraItem);

        void Close();
    }

    /// <summary>The cameras on this computer (ScreenCamCaptureDataProvider).</summary>
    public interface IScreenCamCaptureDataProvider
    {
        IEnumerable<ICameraScreenItem> CameraScreenItems { get; }
    }

    /// <summary>The stored save directory (ScreenCamSettingsDataProvider).</summary>
    public interface IScreenCamSettingsDataProvider
    {
        /// <summary>Empty when none is stored.</summary>
        string GetSaveDirectory();

        /// <summary>The number of rows stored.</summary>
        int SetSaveDirectory(string directory);
    }

    /// <summary>The video writers, chosen by name ("mf": Media Foundation).</summary>
    public interface IVideoWriterProvider
    {
        IVideoWriterItem ParseCli(string name);
    }
}
