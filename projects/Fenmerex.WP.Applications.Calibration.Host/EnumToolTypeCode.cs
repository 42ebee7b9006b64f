// Declared in no part: ApplicationBootstrapper.ShowWizard (part 061) passes EnumToolTypeCode.T10 to
// ScreenLayout.SetScreenOrientation(int) (part 153). T10 is the landscape tool layout (its keypad images are
// T10_Keypad_Landscape): landscape or landscape flipped, the 5 the other hosts pass.
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.Calibration.Host
{
    internal static class EnumToolTypeCode
    {
        public const int T10 = (int)(ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE
                                     | ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED);
    }
}
