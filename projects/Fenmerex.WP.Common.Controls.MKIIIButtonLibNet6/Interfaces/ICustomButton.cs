/*
 * Contract shared by the custom buttons: pressed, active and disabled images, a current image, an
 * associated text and a long identifier.
 */
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces
{
    public interface ICustomButton
    {
        /// <summary>
        /// CustomMaterialMenuButton sets this from the other three as pressed and enabled states
        /// change.
        /// </summary>
        ImageSource CurrentBackground { get; set; }
        ImageSource PressedBackground { get; set; }
        ImageSource ActiveBackground { get; set; }
        ImageSource DisabledBackground { get; set; }

        string AssociatedText { get; set; }
        long AssociatedIdentifier { get; set; }
    }
}
