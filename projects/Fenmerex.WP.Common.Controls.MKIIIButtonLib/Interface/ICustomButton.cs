using System.Windows.Media;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface
{
    /// <summary>
    /// A menu button: CurrentBackground holds the image shown now, the other three the images swapped into it.
    /// Written from its callers (menu view models); the Net6 twin is part 069's ICustomButton.
    /// </summary>
    public interface ICustomButton
    {
        ImageSource CurrentBackground { get; set; }
        ImageSource PressedBackground { get; set; }
        ImageSource ActiveBackground { get; set; }
        ImageSource DisabledBackground { get; set; }

        string AssociatedText { get; set; }
        long AssociatedIdentifier { get; set; }
    }
}
