// Declared in no part: ApplicationBootstrapper.ShowWizard (part 127) passes EnumOrientationIndicator.PortraitFlipped to
// ScreenLayout.SetScreenOrientation(int) (part 153); the program runs in portrait, flipped.
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.CrossReference.Host
{
    internal static class EnumOrientationIndicator
    {
        public const int PortraitFlipped = (int)ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_PORTRAIT_FLIPPED;
    }
}
