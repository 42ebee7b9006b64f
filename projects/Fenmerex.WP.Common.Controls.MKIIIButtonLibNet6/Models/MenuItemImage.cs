using System;
using System.Diagnostics;
using System.Windows.Media.Imaging;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    /// <summary>
    /// Used for the images used in the main ICE menu system.
    /// </summary>
    public class MenuItemImage
    {
        string _imageSource = String.Empty;

        BitmapImage _image = null;

        int _width;

        int _height;

        /// <summary>
        /// The image source. A path to the image, appended to the current directory.
        /// </summary>
        public String ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                // The value is appended to the current directory with no separator added, so it
                // must begin with one, e.g. "\img\a.png". The Uri is built outside the try, so a
                // malformed path throws to the caller, while a failed bitmap load is only logged
                // and keeps the previous Image.
                Uri imageUri = new Uri(Environment.CurrentDirectory + value);
                try
                {
                    _image = new BitmapImage(imageUri);
                }
                catch (Exception exp)
                {
                    Debug.WriteLine("Image source error: " + exp.Message);
                }
            }
        }

        /// <summary>
        /// A BitmapImage of the image for the button.
        /// </summary>
        public BitmapImage Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// The image width.
        /// </summary>
        public int ImgWidth
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// The image height.
        /// </summary>
        public int ImgHeight
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Method for setting the images used in the buttons
        /// </summary>
        /// <param name="uri">File path to the image, appended to the current directory.</param>
        public int SetImage(String uri)
        {
            // Returns 0 on success, 1 for an empty path and 2 when the setter throws. A failed
            // bitmap load still returns 0, and a null path passes the empty check.
            int error = 0;

            if (uri == String.Empty)
                error = 1;
            else
            {
                try
                {
                    ImageSource = uri;
                }
                catch (Exception)
                {
                    error = 2;
                }
            }
            return error;
        }
    }
}
