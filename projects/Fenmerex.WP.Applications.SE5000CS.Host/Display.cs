using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.SE5000CS.Host
{
    /// <summary>
    /// Screen orientations passed by ApplicationBootstrapper.ShowWizard (part 138) to ScreenLayout.SetScreenOrientation,
    /// as the user32 auto-rotation preference values (no part declares this class).
    /// </summary>
    internal static class Display
    {
        /// <summary>Landscape turned through 180 degrees (ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED).</summary>
        public const int Landscape180 = (int)ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED;
    }
}
