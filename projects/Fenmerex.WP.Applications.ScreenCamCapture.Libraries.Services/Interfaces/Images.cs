using System;
using System.Drawing;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images
{
    /// <summary>A picture taken from the screen or a camera (DrawingImage).</summary>
    public interface IBitmapImage : IDisposable
    {
        void Save(string fileName, ImageFormatEnum format);
    }

    /// <summary>Turns a camera's raw 32-bit frame into a picture (GraphicsBitmapLoader).</summary>
    public interface IBitmapLoader
    {
        IBitmapImage CreateBitmapBgr32(Size size, IntPtr memory, int stride);
    }

    /// <summary>The file formats pictures are saved in.</summary>
    public enum ImageFormatEnum
    {
        Jpeg
    }
}
