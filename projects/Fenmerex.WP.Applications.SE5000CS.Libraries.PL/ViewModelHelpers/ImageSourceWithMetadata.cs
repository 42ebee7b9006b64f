/*
 * Pairs an image source with a width and height that are kept separately from the image's own
 * size; all three stay settable after construction, and the constructor applies no checks.
 */
using System.Windows.Media;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModelHelpers
{
    public class ImageSourceWithMetadata
    {
        public ImageSource Image { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public ImageSourceWithMetadata(ImageSource image, double width, double height)
        {
            Image = image;
            Height = height;
            Width = width;
        }
    }
}
