/*
 * View model for the camera window, exposing the camera model and a border brush that turns red
 * while recording and WhiteSmoke otherwise. The brush is driven by the model's RecorderState
 * change notifications. Initiate passes the chosen camera item to the model. Closing shuts the
 * model down first, then raises CloseRequested with a true dialog result.
 */
using System;
using System.ComponentModel;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources.Properties;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows
{
    public class CameraScreenViewModel : Screen, ICameraScreenViewModel, ICameraScreenRequestClose
    {
        /// <summary>
        /// Starts as WhiteSmoke to match the not-recording state.
        /// </summary>
        private SolidColorBrush recordingBorderHighlight = new SolidColorBrush(Colors.WhiteSmoke);

        public CameraScreenViewModel(ICameraScreenModel cameraScreenModel)
        {
            Model = cameraScreenModel;
            Model.PropertyChanged += ModelPropertyChanged;
        }

        public event EventHandler<ICameraScreenCloseRequestEventArgs> CloseRequested;

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other model property changes are ignored; only recorder state affects the border.
            if (e.PropertyName == "RecorderState")
            {
                if (Model.IsRecording())
                {
                    RecordingBorderHighlight = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    RecordingBorderHighlight = new SolidColorBrush(Colors.WhiteSmoke);
                }
            }
        }

        public ICameraScreenModel Model { get; }

        public string Title => WPResources.OCCameraViewTitle;

        public SolidColorBrush RecordingBorderHighlight
        {
            get { return recordingBorderHighlight; }
            set
            {
                // Compares colours rather than brush instances, because a new brush is created on
                // every change; a second Red brush while already red raises no notification.
                if (value.Color != recordingBorderHighlight.Color)
                {
                    recordingBorderHighlight = value;
                    NotifyOfPropertyChange(() => RecordingBorderHighlight);
                }
            }
        }

        public void Initiate(ICameraScreenItem currentCamera)
        {
            Model.InitiateCameraScreen(currentCamera);
        }

        public void Closing()
        {
            // The model is closed before listeners hear of the close request.
            Model.Close();
            CloseRequested?.Invoke(
                this, new CameraScreenCloseRequestEventArgs(true));
        }
    }
}
