using System.Drawing;
using System.Drawing.Imaging;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services
{
    /// <summary>A picture held as a System.Drawing bitmap (screenshots, camera pictures).</summary>
    public class DrawingImage : IBitmapImage
    {
        public DrawingImage(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public void Save(string fileName, ImageFormatEnum format)
        {
            Bitmap.Save(fileName, ImageFormat.Jpeg);
        }

        public void Dispose()
        {
            Bitmap.Dispose();
        }
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Drawing
{
    /// <summary>Makes System.Drawing pictures from a camera's frames.</summary>
    public sealed class GraphicsBitmapLoader : IBitmapLoader
    {
        public static GraphicsBitmapLoader Instance { get; } = new GraphicsBitmapLoader();

        private GraphicsBitmapLoader()
        {
        }

        /// <summary>The frame is copied, so the camera may reuse its buffer at once.</summary>
        public IBitmapImage CreateBitmapBgr32(Size size, System.IntPtr memory, int stride)
        {
            using (var frame = new Bitmap(size.Width, size.Height, stride, PixelFormat.Format32bppRgb, memory))
            {
                return new DrawingImage(new Bitmap(frame));
            }
        }
    }
}
