/*
 * Holds an image together with a width and a height as a Caliburn.Micro Screen, so a view bound to
 * it is notified through NotifyOfPropertyChange whenever any of the three values is reassigned.
 */
using System.Windows.Media;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModelHelpers
{
    using Caliburn.Micro;

    public class ImageSourceWithMetadata : Screen
    {
        private ImageSource _image;
        private double _width;
        private double _height;

        public ImageSource Image
        {
            get
            {
                return this._image;
            }

            set
            {
                this._image = value;
                this.NotifyOfPropertyChange(() => this.Image);
            }
        }

        public double Height
        {
            get
            {
                return this._height;
            }

            set
            {
                this._height = value;
                this.NotifyOfPropertyChange(() => this.Height);
            }
        }

        public double Width
        {
            get
            {
                return this._width;
            }

            set
            {
                this._width = value;
                this.NotifyOfPropertyChange(() => this.Width);
            }
        }
        
        /// <summary>
        /// Assigns through the properties rather than the fields, so each value raises its own
        /// change notification even during construction. Note that the parameters come in width,
        /// height order while the assignments run height first.
        /// </summary>
        public ImageSourceWithMetadata(ImageSource image, double width, double height)
        {
            this.Image = image;
            this.Height = height;
            this.Width = width;
        }
    }
}
