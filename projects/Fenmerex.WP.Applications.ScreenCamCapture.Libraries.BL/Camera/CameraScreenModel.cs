/*
 * Drives one camera screen: a data provider opens the camera from a chosen item and returns the
 * capture service used for still pictures, and a recorder service built from recording settings
 * writes video until it is stopped. RecorderState holds the recording flag and raises
 * PropertyChanged on each real change. InitiateCameraScreen must run before TakePicture can return
 * an image. StartRecording needs settings whose writer and image provider are already filled in.
 * Close releases the camera through the same provider.
 */
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Video;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models.Camera
{
    public class CameraScreenModel : ICameraScreenModel, INotifyPropertyChanged
    {
        private readonly Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders.ICameraScreenDataProvider _cameraScreenDataProvider;
        /// <summary>
        /// Holds the active recorder only between StartRecording and StopRecording; it is null
        /// before the first start and after each stop.
        /// </summary>
        private Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video.IRecorderService _recorderService;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stays null until InitiateCameraScreen runs, so TakePicture returns null before then.
        /// </summary>
        public ICameraCaptureService CameraCaptureService { get; private set; } = null;

        private RecordingState recorderState = RecordingState.NotRecording;


        public CameraScreenModel(
            ICameraScreenDataProvider cameraScreenDataProvider)
        {
            _cameraScreenDataProvider = cameraScreenDataProvider;
        }

        public RecordingState RecorderState
        {
            get
            {
                return this.recorderState;
            }
            private set
            {
                // Assigning the current value returns early, so PropertyChanged fires only on an
                // actual transition.
                if (value == recorderState) return;
                recorderState = value;
                this.OnPropertyChanged(this, nameof(RecorderState));
            }
        }


        public void InitiateCameraScreen(ICameraScreenItem cameraItem)
        {
            this.CameraCaptureService = _cameraScreenDataProvider.Initiate(cameraItem);
        }

        public bool IsRecording()
        {
            return this.RecorderState == RecordingState.Recording;
        }

        public IBitmapImage TakePicture(IBitmapLoader bitmapLoader)
        {
            return CameraCaptureService?.Capture(bitmapLoader);
        }

        public void StartRecording(IRecordingSettings recordingSettings)
        {
            // Don't start recording again while already recording
            if (this.RecorderState == RecordingState.Recording) return;

            // The writer and image provider must already be set in the settings, as SetupRecording
            // does, because the recorder is built directly from them.
            this._recorderService = new RecorderService(recordingSettings.VideoWriter, recordingSettings.IImageProvider, recordingSettings.FrameRate, null);

            // The state flips before Start, so listeners already see Recording while the recorder
            // starts up.
            this.RecorderState = RecordingState.Recording;

            this._recorderService.Start();
        }

        public async Task StopRecording()
        {
            // Stopping while not recording is a no-op that completes at once.
            if (this.RecorderState != RecordingState.Recording) return;
            
            // Move it out of this scope, so RecorderService can control it's life and wind down
            var rec = _recorderService;
            // The lambda captures the local copy, so clearing the field below doesn't change which
            // recorder gets disposed; disposal runs on the thread pool.
            var tsk = Task.Run(() => rec.Dispose());

            // Can let this go, it's controlled elsewhere
            this.RecorderState = RecordingState.NotRecording;
            // Clearing the state before the await lets IsRecording report false at once, while the
            // returned task completes only after Dispose finishes; an exception from Dispose
            // surfaces at the await.
            this._recorderService = null;

            // Await Dispose task before we wind up
            await tsk;
        }

        public void Close()
        {
            // Release camera
            _cameraScreenDataProvider.Close();
        }

        protected void OnPropertyChanged(object sender, string propertyName)
        {
            this.PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }
    }
}
