using System.Drawing;
using System.Drawing.Imaging;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services
{
    /// <summary>A picture held as a System.Drawing bitmap (screenshots, camera pictures).</summary>
    public class DrawingImage : IBitmapImage
    {
        private readonly Bitmap bitmap;

        public DrawingImage(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void Save(string fileName, ImageFormatEnum format)
        {
            bitmap.Save(fileName, ImageFormat.Jpeg);
        }

        public void Dispose()
        {
            bitmap.Dispose();
        }
    }
}

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Drawing
{
    /// <summary>The loader the view models hand to the camera for its pictures (System.Drawing ones).</summary>
    public sealed class GraphicsBitmapLoader : IBitmapLoader
    {
        public static GraphicsBitmapLoader Instance { get; } = new GraphicsBitmapLoader();

        private GraphicsBitmapLoader()
        {
        }
    }
}
