using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models
{
    /// <summary>Screenshots and recording setup (ScreenCamCaptureModel).</summary>
    public interface IScreenCamCaptureModel
    {
        IEnumerable<ICameraScreenItem> CameraScreenItems { get; }

        IScreenCamSettingsModel Settings { get; }

        bool SetupRecording(ICameraCaptureService captureService, out string fileName);

        IBitmapImage TakeScreenShot();

        ValidationResult ValidateFreeStorage();
    }

    /// <summary>The save directory and the recording settings (ScreenCamSettingsModel).</summary>
    public interface IScreenCamSettingsModel
    {
        IRecordingSettings RecordingSettings { get; set; }

        string CurrentDirectory { get; set; }
    }

    public interface IRecordingSettings
    {
        int FrameRate { get; set; }
        IImageProvider IImageProvider { get; set; }
        int VideoQuality { get; set; }
        IVideoFileWriter VideoWriter { get; set; }
    }

    /// <summary>
    /// The free-space check before a recording. The model names its results Pass, Warn and Fail; the view model
    /// names the same results Ok, LowStorage and Error.
    /// </summary>
    public enum ValidationResult
    {
        Pass,
        Warn,
        Fail,
        Ok = Pass,
        LowStorage = Warn,
        Error = Fail
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models.Camera
{
    /// <summary>The camera screen's camera and recorder (CameraScreenModel).</summary>
    public interface ICameraScreenModel : INotifyPropertyChanged
    {
        ICameraCaptureService CameraCaptureService { get; }

        void InitiateCameraScreen(ICameraScreenItem cameraItem);

        bool IsRecording();

        IBitmapImage TakePicture(IBitmapLoader bitmapLoader);

        void StartRecording(Models.IRecordingSettings recordingSettings);

        Task StopRecording();

        void Close();
    }
}
