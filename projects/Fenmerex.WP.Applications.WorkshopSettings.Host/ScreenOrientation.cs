// Declared in no part: ApplicationBootstrapper.ShowWizard (part 066) passes ScreenOrientation.Landscape to
// ScreenLayout.SetScreenOrientation(int) (part 153). Landscape allows both landscape preferences (LANDSCAPE |
// LANDSCAPE_FLIPPED = 5), the value AppBootstrapper (part 098) passes for a landscape-only program.
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.WorkshopSettings.Host
{
    internal static class ScreenOrientation
    {
        public const int Landscape = (int)(ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE
                                           | ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED);
    }
}
