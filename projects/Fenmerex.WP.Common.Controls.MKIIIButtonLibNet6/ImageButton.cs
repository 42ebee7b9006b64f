/*
 * Adds to CustomMenuButton three image sources (active, pressed, inactive), a text overlay string
 * and a text padding. Each is a dependency property, so styles and bindings can set it. The class
 * has no logic of its own. Pressed and enabled swapping comes from the base class, which reads
 * PressedBackground, ActiveBackground and DisabledBackground, not these image properties.
 */
using System.Windows;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models;
using System.Windows.Media;
using System.Windows.Controls;


namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6
{
    public class ImageButton : CustomMenuButton
    {
        /// <summary>
        /// Active ImageSource Property
        /// </summary>
        public static readonly DependencyProperty ActiveImageSourceProperty = DependencyProperty.Register("ActiveImageSource", typeof(ImageSource), typeof(ImageButton));

        /// <summary>
        /// Pressed ImageSource Property
        /// </summary>
        public static readonly DependencyProperty PressedImageSourceProperty = DependencyProperty.Register("PressedImageSource", typeof(ImageSource), typeof(ImageButton));

        /// <summary>
        /// Inactive ImageSource Property
        /// </summary>
        public static readonly DependencyProperty InactiveImageSourceProperty = DependencyProperty.Register("InactiveImageSource", typeof(ImageSource), typeof(ImageButton));

        /// <summary>
        /// Text overlay property
        /// </summary>
        public static readonly DependencyProperty TextOverlayProperty = DependencyProperty.Register("TextOverlay", typeof(string), typeof(ImageButton));

        /// <summary>
        /// Text padding property
        /// </summary>
        public static readonly DependencyProperty TextPaddingProperty = DependencyProperty.Register("TextPadding", typeof(Thickness), typeof(ImageButton));


        static ImageButton()
        {
            // Without this override, the control would take the CustomMenuButton style instead of
            // a style keyed on ImageButton.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new
             FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        /// <summary>
        /// Active property
        /// </summary>
        public ImageSource ActiveImageSource
        {
            // No default metadata was registered, so this returns null until a value is set.
            get { return (ImageSource)GetValue(ActiveImageSourceProperty); }
            set { SetValue(ActiveImageSourceProperty, value); }
        }

        /// <summary>
        /// Pressed property
        /// </summary>
        public ImageSource PressedImageSource
        {
            // Setting this does not change CurrentBackground on press; the base class swaps only
            // PressedBackground or PressedBackgroundResKey.
            get { return (ImageSource)GetValue(PressedImageSourceProperty); }
            set { SetValue(PressedImageSourceProperty, value); }
        }

        /// <summary>
        /// Inactive property
        /// </summary>
        public ImageSource InactiveImageSource
        {
            // Registered without a default, so this is null unless a style or binding supplies an
            // image.
            get { return (ImageSource)GetValue(InactiveImageSourceProperty); }
            set { SetValue(InactiveImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text overlay
        /// </summary>
        public string TextOverlay
        {
            // Returns null when unset.
            get { return (string)GetValue(TextOverlayProperty); }
            set { SetValue(TextOverlayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text padding
        /// </summary>
        public Thickness TextPadding
        {
            // With no registered default, this returns a Thickness of zero on every side until
            // assigned.
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }
    }
}
