// Declared in no part (both callers import the ScreenOrientationListener namespace, the ScreenOrientationListener service has no such
// class): VehicleSelectionViewModel (part 152) asks whether the display is in portrait, and
// ApplicationSheetWizardDefinition (part 171) puts the display back to landscape when the wizard finishes.
using System.Windows;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener
{
    public static class DisplayManager
    {
        /// <summary>True when the primary screen is taller than it is wide.</summary>
        public static bool IsDisplayPortrait()
        {
            return SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth;
        }

        /// <summary>Sets the display rotation preference back to landscape (normal or flipped).</summary>
        public static void ResetToLandscape()
        {
            ScreenLayout.SetScreenOrientation((int)(ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE
                                                    | ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED));
        }
    }
}
