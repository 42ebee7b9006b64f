// Stand-in for the Media Foundation layer of ScreenCamCapture: there is no Media Foundation encoder and no camera
// driver here. MfManager has nothing to start; no camera is found; asking for a video writer fails.
using System;
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Video;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.MediaFoundation
{
    public static class MfManager
    {
        public static void Startup() { }

        public static void Shutdown() { }
    }

    /// <summary>The video capture devices.</summary>
    public static class MfCameraSource
    {
        public static IEnumerable<string> FindCameras() { return Enumerable.Empty<string>(); }

        public static ICameraCaptureService Open(string name)
        {
            throw new InvalidOperationException("Camera not found: " + name);
        }
    }

    public class MfWriterProvider : IVideoWriterProvider
    {
        public IVideoWriterItem ParseCli(string name) { return new MfItem(); }

        private sealed class MfItem : IVideoWriterItem
        {
            public string Extension => ".mp4";

            public IVideoFileWriter GetVideoFileWriter(VideoWriterParameters parameters)
            {
                throw new NotSupportedException("No Media Foundation encoder: " + parameters.FileName + " cannot be written.");
            }
        }
    }
}
