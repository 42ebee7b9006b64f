using System;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services
{
    /// <summary>Opens and closes the camera window and passes pictures and recordings to its camera (CameraScreenViewService).</summary>
    public interface ICameraScreenViewService
    {
        event EventHandler CameraScreenClosing;

        void Register<VM, V>() where VM : ICameraScreenViewModel where V : ICameraScreenView;

        bool Start();

        bool Stop();

        IBitmapImage TakePicture(IBitmapLoader bitmapLoader);

        void StartRecording(IRecordingSettings recordingSettings);

        Task StopRecording();

        bool CanStartRecording();

        bool UpdateCameraItem(ICameraScreenItem value);
    }

    /// <summary>The camera window (CameraScreenView); Window's own Closed event meets Closed.</summary>
    public interface ICameraScreenView
    {
        object DataContext { get; set; }

        event EventHandler Closed;

        void Close();

        void Show();
    }

    /// <summary>Raised by the camera window's view model once it has released the camera.</summary>
    public interface ICameraScreenRequestClose
    {
        event EventHandler<ICameraScreenCloseRequestEventArgs> CloseRequested;
    }

    public interface ICameraScreenCloseRequestEventArgs
    {
        bool? DialogResult { get; set; }
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows
{
    /// <summary>The camera window's view model (CameraScreenViewModel).</summary>
    public interface ICameraScreenViewModel
    {
        BL.Interfaces.Models.Camera.ICameraScreenModel Model { get; }

        void Initiate(ICameraScreenItem currentCamera);

        void Closing();
    }

    /// <summary>The main window (ScreenCamCaptureViewModel).</summary>
    public interface IScreenCamCaptureViewModel
    {
    }

    /// <summary>The settings window (ScreenCamSettingsViewModel).</summary>
    public interface IScreenCamSettingsViewModel
    {
    }
}
