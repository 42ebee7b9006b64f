/*
 * Sets the display auto-rotation preference through the User32 SetDisplayAutoRotationPreferences
 * call, which takes one of the ORIENTATION_PREFERENCE values passed as a plain int.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Fenmerex.WP.Common.Utils
{
    public static class ScreenLayout
    {
        [DllImport("User32.dll")]
        static extern bool SetDisplayAutoRotationPreferences(Int32 value);

        /// <summary>
        /// Each non-zero preference is a single bit, and NONE is 0.
        /// </summary>
        public enum ORIENTATION_PREFERENCE
        {
            ORIENTATION_PREFERENCE_NONE = 0x0,
            ORIENTATION_PREFERENCE_LANDSCAPE = 0x1,
            ORIENTATION_PREFERENCE_PORTRAIT = 0x2,
            ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED = 0x4,
            ORIENTATION_PREFERENCE_PORTRAIT_FLIPPED = 0x8
        };

        /// <summary>The orientation names the DSRCConfigStation host (part 168) passes.</summary>
        public static class Orientation
        {
            public const int LandscapeFlipped = (int)ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED;
        }

        public static void SetScreenOrientation(int orientation)
        {
            Trace.WriteLine("PLAT: " + Environment.OSVersion.Platform.ToString() + " ENV: " + Environment.OSVersion.Version.Major.ToString());

            var version = new Version(6, 2, 9200, 0);
            // Non-NT platforms skip this check and always make the call; on NT, any version below
            // 6.2.9200 returns early.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version < version)
                // this call is implemented only on Windows 8 (aka 6.2 or above)
                return;

            // The int is cast back to the enum only for the trace text, and a value that matches
            // no member is traced as its number.
            Trace.WriteLine("PREFERENCE: " + Convert.ToString((ORIENTATION_PREFERENCE) orientation));
            SetDisplayAutoRotationPreferences(orientation);
        }
    }
}
