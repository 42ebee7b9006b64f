using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;

namespace OptimoQRCodeReader.Services
{
    public class ImageCrop
    {
        /// <summary>
        /// Crops source image with a specific rectangle.
        /// </summary>
        /// <param name="sourceImage">The source image bitmap.</param>
        /// <param name="cropRect">rectangle to crop in image dimensions units.</param>
        /// <param name="iScan">scan attempt number.</param>
        /// <param name="cropRef">Reference string ro log or side band output string.</param>
        /// <returns>The cropped bitmap.</returns>
        public Bitmap DoRectangleCrop(Bitmap sourceImage, Rectangle cropRect, int iScan, string cropRef)
        {
            Bitmap retrievedCroppedBitmap = null;
            var displayLogMsg = "iScan #" + iScan + " cropRef=" + cropRef;

            Trace.WriteLine(">>> DoRectangleCropToFile - attempt for: " + displayLogMsg);

            // crop the image
            retrievedCroppedBitmap = sourceImage.Clone(cropRect, System.Drawing.Imaging.PixelFormat.Undefined);
            return retrievedCroppedBitmap;

        }//end DoRectangleCrop()

    }//end class
}
