using System.Windows.Media.Imaging;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    /// <summary>
    /// An image shown on a menu page with its size (the Sensor/Cable test pages set these three members).
    /// </summary>
    public class MenuItemImage
    {
        public BitmapImage Image { get; set; }

        public int ImgWidth { get; set; }

        public int ImgHeight { get; set; }
    }
}
