/*
 * Main window logic for capturing stills and recordings from either the screen or a selected
 * camera. Cameras come from the model into AvailableCams, and the selection is pushed to the
 * camera view service. The CameraActivated toggle opens or closes the separate camera window
 * through that service. Images come from the camera while its window is open and from a screenshot
 * otherwise; recording requires a camera with a capture service, an open camera window and storage
 * that does not fail validation. A stopwatch measures recording time, a one-second timer copies it
 * into RecordingTimeDisplay, and camera switching is allowed only with more than one camera, no
 * open camera window and no recording.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Timer = System.Timers.Timer;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Drawing;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows
{
    public sealed class ScreenCamCaptureViewModel : Screen, IScreenCamCaptureViewModel
    {
        private bool canSwitchCamera;
        private readonly ICameraScreenViewService _camScreenViewService;
        private readonly IScreenCamCaptureModel _model;
        private ICameraScreenItem selectedCam = null;
        private string message = string.Empty;
        /// <summary>
        /// Mirrors whether the camera window is open; CaptureImage reads this field to choose
        /// between camera and screenshot.
        /// </summary>
        private bool cameraActivated = false;
        private bool isRecording = false;
        private string lastFileName = string.Empty;
        private string recordingTimeDisplay = "00:00:00";
        /// <summary>
        /// Measures recording time; the timer only reads it for display.
        /// </summary>
        private Stopwatch recordingWatch = new Stopwatch();
        private Timer recordingTimer = new Timer();

        public ScreenCamCaptureViewModel(
            IScreenCamCaptureModel screenCamCaptureModel,
            ICameraScreenViewService camScreenService)
        {
            _model = screenCamCaptureModel;
            _camScreenViewService = camScreenService;
            // Lets a camera window closed on its own switch the toggle back off.
            _camScreenViewService.CameraScreenClosing += CamScreenService_CameraScreenClosing;
            AvailableCams = new ObservableCollection<ICameraScreenItem>();
            // Cameras are loaded before UpdateCameraSwitch, which depends on their count.
            ResetCameras();
            UpdateCameraSwitch();

            //This configures Timer element.
            recordingTimer.Interval = 1000;  // We need the update recording time every second

            //Note that ElapsedEvent will be raised every 1000 ms because we set it above. 
            recordingTimer.Elapsed += (s,e) =>
            {
                // Uses the Hours component, so 1 h 2 min 5 s shows as 01:02:05 and the hours
                // restart at zero after a full day.
                RecordingTimeDisplay = string.Format("{0:00}:{1:00}:{2:00}",
                    recordingWatch.Elapsed.Hours, recordingWatch.Elapsed.Minutes, recordingWatch.Elapsed.Seconds);
            };
            recordingTimer.AutoReset = true; //The timer will automatically reset.
        }

        public string Title => "OptimoCam";
        public ObservableCollection<ICameraScreenItem> AvailableCams { get; set; }

        public bool CameraActivated
        {
            get { return cameraActivated; }
            set
            {
                if (value)
                {
                    // Turning on with no camera only shows a warning and returns without a change
                    // notification, leaving cameraActivated and the switch state unchanged.
                    if (SelectedCam == null)
                    {
                        Message = WPResources.OCNoCameraWarning;
                        return;
                    }
                    // Start returns true when the window is open, so this holds the real outcome
                    // rather than the requested value.
                    cameraActivated = _camScreenViewService.Start();
                }
                else
                {
                    // Stop returns true once the window is closed, hence the negation.
                    cameraActivated = !_camScreenViewService.Stop();
                }
                NotifyOfPropertyChange(() => CameraActivated);
                // Switching is re-evaluated because an open camera window forbids it.
                UpdateCameraSwitch();
            }
        }

        public bool CanSwitchCamera
        {
            get
            {
                return canSwitchCamera;
            }
            set
            {
                if (value == canSwitchCamera) return;
                canSwitchCamera = value;
                NotifyOfPropertyChange(() => CanSwitchCamera);
            }
        }

        public ICameraScreenItem SelectedCam
        {
            get => selectedCam;
            set
            {
                if (selectedCam == value) return;
                selectedCam = value;
                // The service keeps the item only while its window is closed; its result is not
                // checked here.
                _camScreenViewService.UpdateCameraItem(selectedCam);
                NotifyOfPropertyChange(() => SelectedCam);
            }
        }

        public string RecordingTimeDisplay
        {
            get
            {
                return recordingTimeDisplay;
            }
            set
            {
                recordingTimeDisplay = value;
                NotifyOfPropertyChange(() => RecordingTimeDisplay );
            }
        }

        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                // Repeated sets are ignored so the stopwatch is not restarted or reset twice.
                if (value == isRecording) return;
                if (value)
                {
                    recordingWatch.Start();
                    recordingTimer.Enabled = true;
                } else
                {
                    // Reset stops and zeroes the stopwatch so the next recording counts from zero.
                    recordingWatch.Reset();
                    recordingTimer.Enabled = false;
                    RecordingTimeDisplay = "00:00:00";
                }
                // The field is updated first because the IsNotRecording setter only raises a
                // notification, and its getter derives the value from IsRecording.
                isRecording = value;
                IsNotRecording = !value;
                NotifyOfPropertyChange(() => IsRecording);
            }
        }

        public bool IsNotRecording
        {
            get { return !IsRecording; }
            // The value is ignored; setting this only raises the change notification.
            set
            {
                NotifyOfPropertyChange(() => IsNotRecording);
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public void CaptureImage()
        {
            Message = string.Empty;
            IBitmapImage theImage;

            // The field, not the property, picks the source: a camera picture while the window is
            // open, otherwise a screenshot.
            if (cameraActivated)
            {
                theImage = _camScreenViewService.TakePicture(GraphicsBitmapLoader.Instance);
            } else
            {
                theImage = _model.TakeScreenShot();
            }

            // CurrentDirectory is expected to end with a separator, as the settings view model
            // appends one; names have one-second resolution, so two captures in the same second
            // share a name.
            string sFileName = _model.Settings.CurrentDirectory + "Image_"  + 
                DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
            theImage.Save(sFileName, ImageFormatEnum.Jpeg);

            Message = WPResources.OCFileSaved + " " + sFileName;
        }

        public void StartRecording()
        {
            // Without a selected camera that has a capture service, nothing happens and no message
            // is shown.
            if (SelectedCam?.CaptureService == null) return;

            // The service refuses while its window is closed or already recording.
            if(!_camScreenViewService.CanStartRecording()) return;

            switch (_model.ValidateFreeStorage())
            {
                case ValidationResult.Ok:
                    Message = string.Empty;
                    lastFileName = SetupAndStartRecording(SelectedCam.CaptureService);
                    break;
                // Low storage warns but still records.
                case ValidationResult.LowStorage:
                    Message = WPResources.OCStorageWarning;
                    lastFileName = SetupAndStartRecording(SelectedCam.CaptureService);
                    break;
                // An error blocks recording; only the message changes.
                case ValidationResult.Error:
                    Message = WPResources.OCStorageError;
                    break;
                default:
                    // Any other enum value is treated as a programming error.
                    throw new InvalidOperationException("Invalid validation result.");
            }
        }

        public async Task StopRecording()
        {
            if (!IsRecording) return;

            // The recorder is awaited before IsRecording changes, so the timer keeps running until
            // the recording has stopped.
            await _camScreenViewService.StopRecording();
            IsRecording = false;
            // Reports the file name returned when recording started.
            Message = $"{WPResources.OCFileSaved} {lastFileName}";
        }

        public void SwitchCamera()
        {
            string lastWebCamName = SelectedCam?.Name;
            if (lastWebCamName != null)
            {
                // Takes the first camera with a different name, so with cameras A, B and C it
                // moves A to B, B to A and C to A; the setter also passes the choice to the
                // service.
                SelectedCam = AvailableCams.FirstOrDefault(m => m.Name != lastWebCamName);
            }
        }

        public void OpenSettings()
        {
            // Shows the settings view model resolved from the container as a modal dialog.
            WM.ShowDialog(Caliburn.Micro.IoC.Get<IScreenCamSettingsViewModel>());
        }

        public void Closing()
        {
            // Only stops the camera window when a camera is selected; the field is set directly,
            // with no notification.
            if (selectedCam == null) return;
            cameraActivated = !_camScreenViewService.Stop();
        }

        private string SetupAndStartRecording(ICameraCaptureService captureService)
        {
            string outputFileName;
            // Setup decides the output file; on failure nothing is started and an empty name is
            // returned.
            bool success = _model.SetupRecording(captureService, out outputFileName);
            if (success)
            {
                // Camera recording uses the model's current recording settings, and setting
                // IsRecording then starts the time display.
                _camScreenViewService.StartRecording(_model.Settings.RecordingSettings);
                IsRecording = true;
                return outputFileName;
            }
            else
            {
                return string.Empty;
            }         
        }

        private void ResetCameras()
        {
            // The name is read before Clear so the same camera can be reselected among the new
            // items.
            string lastWebcamName = SelectedCam?.Name;
            AvailableCams.Clear();
            foreach (var m in _model.CameraScreenItems)
                AvailableCams.Add(m);

            if (lastWebcamName != null)
                SelectedCam = AvailableCams.FirstOrDefault(M => M.Name == lastWebcamName);
            else
                SelectedCam = AvailableCams.FirstOrDefault();
        }

        private void UpdateCameraSwitch()
        {
            // Two cameras, a closed window and no recording give true; one camera or an open
            // window gives false.
            CanSwitchCamera = (AvailableCams.Count > 1) && !CameraActivated && IsNotRecording;
        }
        
        private void CamScreenService_CameraScreenClosing(object sender, System.EventArgs e)
        {
            // Goes through the setter so the service's Stop runs; the service has already cleared
            // its flag, so Stop returns true without closing again and the toggle reads false.
            this.CameraActivated = false;
        }
        
    }
}
