// Declared in no part: ApplicationBootstrapper (part 196) passes ScreenOrientation.ScreenLayoutLandscape to
// ScreenLayout.SetScreenOrientation(int) (part 153). Landscape allows both landscape preferences (LANDSCAPE |
// LANDSCAPE_FLIPPED), as in the WorkshopSettings host.
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.FieldFlash.Host
{
    internal static class ScreenOrientation
    {
        public const int ScreenLayoutLandscape = (int)(ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE
                                                       | ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED);
    }
}
