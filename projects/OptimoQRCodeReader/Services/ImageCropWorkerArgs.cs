/*
 * Carries the guide line's Y position and captured frame to a scan worker.
 */
using System;
using System.Drawing;

namespace OptimoQRCodeReader.Services
{
    public class ImageCropWorkerArgs
    {
        public Double GuideY;
        public Bitmap SourceImage;
    }
}
