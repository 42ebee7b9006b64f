/*
 * Controls the lifetime of the separate camera window and forwards picture and recording calls to
 * that window's model. A single isActive flag gates everything. Start opens a view model resolved
 * from the container only when inactive, and Stop closes the view only when active. While
 * inactive, the picture, recording and recording-check calls do nothing or return null or false.
 * The camera item can only be replaced while inactive, and a close request from the window clears
 * the flag and raises CameraScreenClosing so listeners can update their own state.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services
{
    public partial class CameraScreenViewService : ICameraScreenViewService
    {
        private ICameraScreenItem currentCamera;
        private ICameraScreenView screenView;
        private ICameraScreenViewModel cameraScreenViewModel;

        /// <summary>
        /// Set by Register as the pair (view model type, view type).
        /// </summary>
        public KeyValuePair<Type, Type> ScreenRegistration { get; private set; }

        public event EventHandler CameraScreenClosing;

        public void Register<VM, V>() where VM : ICameraScreenViewModel
                                      where V : ICameraScreenView
        {
            ScreenRegistration =
                new KeyValuePair<Type, Type>(typeof(VM), typeof(V));
        }

        private void CameraScreenCloseRequested(
                       object sender,
                       ICameraScreenCloseRequestEventArgs e)
        {
            // The window is already closing, so the flag is cleared without calling Close; a later
            // Stop then finds the service inactive and returns true without closing a second time.
            isActive = false;

            CameraScreenClosing?.Invoke(this, new EventArgs());
        }

        #region ICamScreenViewService
        private bool isActive = false;

        /// <summary>
        /// Returns true once the screen is open; calling it again while active returns true without
        /// opening another window.
        /// </summary>
        public bool Start()
        {
            if(!isActive)
            {
                ActivateCameraScreen();
                isActive = true;
            }

            return isActive;
        }

        public bool Stop()
        {
            if(isActive)
            {
                screenView.Close();
                isActive = false;
            }
            // True means the screen is now closed, including when it was never open.
            return !isActive;
        }

        public IBitmapImage TakePicture(Libraries.Services.Interfaces.Images.IBitmapLoader bitmapLoader)
        {
            if(isActive)
            {
                return cameraScreenViewModel.Model.TakePicture(bitmapLoader);
            }
            else
                return null;
        }


        public void StartRecording(IRecordingSettings recordingSettings)
        {
            if(isActive)
            {
                cameraScreenViewModel.Model.StartRecording(recordingSettings);
            }
        }

        public async Task StopRecording()
        {
            if(isActive)
            {
                await cameraScreenViewModel.Model.StopRecording();
            }
        }

        public bool CanStartRecording()
        {
            bool retVal = false;

            if(isActive)
            {
                // Recording can start only when the screen is open and its model is not already
                // recording.
                if(!cameraScreenViewModel.Model.IsRecording())
                    retVal = true;
            }

            return retVal;
        }

        public bool UpdateCameraItem(ICameraScreenItem value)
        {
            // The camera cannot change under an open screen; false tells the caller the item was
            // not taken.
            if(!isActive)
            {
                currentCamera = value;
                return true;
            }
            else
                return false;
        }
        #endregion ICamScreenViewService

        #region Private methods
        private void ActivateCameraScreen()
        {
            // Resolved from the container on every activation and kept so that later picture and
            // recording calls reach its Model.
            cameraScreenViewModel =
                IoC.Get<ICameraScreenViewModel>();

            this.ShowScreen(cameraScreenViewModel);
        }
        #endregion Private methods

    }
}
