/*
 * Event data carrying a nullable dialog result, raised when the camera screen asks to close; the
 * camera view model sends true.
 */
using System;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services
{
    public class CameraScreenCloseRequestEventArgs : EventArgs, ICameraScreenCloseRequestEventArgs
    {
        public CameraScreenCloseRequestEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; set; }
    }
}
