using System;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images
{
    /// <summary>A picture taken from the screen or a camera (DrawingImage).</summary>
    public interface IBitmapImage : IDisposable
    {
        void Save(string fileName, ImageFormatEnum format);
    }

    /// <summary>What the camera makes its pictures with (GraphicsBitmapLoader); no caller asks it for anything.</summary>
    public interface IBitmapLoader
    {
    }

    /// <summary>The file formats pictures are saved in.</summary>
    public enum ImageFormatEnum
    {
        Jpeg
    }
}
