/*
 * Lists the cameras that MfCameraSource finds, opens the one that is chosen, and feeds its frames
 * to a recording. Each CameraScreenItem pairs a camera name with a deferred opener.
 * CameraScreenDataProvider.Initiate runs that opener, stores the resulting service on the item and
 * returns it, and Close later disposes that same service. CameraImageProvider only borrows a
 * service for its Capture calls, so the service's lifetime follows Initiate and Close, not the
 * recording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Drawing;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.MediaFoundation;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataModels
{
    /// <summary>A camera, with the way to open it.</summary>
    public class CameraScreenItem : ICameraScreenItem
    {
        public CameraScreenItem(string name, Func<ICameraCaptureService> open)
        {
            Name = name;
            Open = open;
        }

        public string Name { get; }

        public ICameraCaptureService CaptureService { get; set; }

        /// <summary>
        /// Deferred, so listing cameras does not open any of them; Initiate is where the opener
        /// runs.
        /// </summary>
        internal Func<ICameraCaptureService> Open { get; }
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataProviders
{
    public class ScreenCamCaptureDataProvider : IScreenCamCaptureDataProvider
    {
        /// <summary>
        /// Queries the cameras again on every read and builds new items, so items from two reads
        /// are different objects; ToList runs the query once per read.
        /// </summary>
        public IEnumerable<ICameraScreenItem> CameraScreenItems =>
            MfCameraSource.FindCameras().Select(name => new CameraScreenItem(name, () => MfCameraSource.Open(name))).ToList();
    }

    /// <summary>Opens the chosen camera for the camera screen and releases it when the screen closes.</summary>
    public class CameraScreenDataProvider : ICameraScreenDataProvider
    {
        private CameraScreenItem current;

        public ICameraCaptureService Initiate(ICameraScreenItem cameraItem)
        {
            // The cast needs an item built by ScreenCamCaptureDataProvider; any other
            // ICameraScreenItem implementation throws InvalidCastException here.
            current = (CameraScreenItem)cameraItem;
            return current.CaptureService = current.Open();
        }

        public void Close()
        {
            // A Close before any Initiate, or a second Close in a row, does nothing.
            if (current == null) return;
            current.CaptureService?.Dispose();
            current.CaptureService = null;
            current = null;
        }
    }

    /// <summary>A recording's frames, taken from the open camera; the camera stays open after the recording.</summary>
    public class CameraImageProvider : IImageProvider
    {
        private readonly ICameraCaptureService captureService;

        public CameraImageProvider(ICameraCaptureService captureService)
        {
            this.captureService = captureService;
        }

        public IBitmapImage Capture() { return captureService.Capture(GraphicsBitmapLoader.Instance); }

        public void Dispose()
        {
        }
    }
}
