// Declared in no part: watches the display settings and publishes ScreenOrientationChangedMessage (handled by
// VehicleSelectionViewModel, part 152) when the screen turns between portrait and landscape.
using System;
using System.Windows;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener.Messages;
using static Fenmerex.WP.Common.Utils.ScreenLayout;

namespace Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener
{
    public sealed class ScreenOrientationListener : IScreenOrientationListener
    {
        /// <summary>
        /// Null until StartListening runs. It holds the last orientation seen, so a display change
        /// that keeps the same orientation, such as a resolution change, publishes nothing.
        /// </summary>
        private bool? lastPortrait;

        public void StartListening()
        {
            // The baseline is taken before subscribing, so the first event compares against the
            // orientation at start rather than against null.
            lastPortrait = IsPortrait();
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
        }

        public void StopListening()
        {
            // Detaches from the static SystemEvents event, which otherwise keeps this instance
            // alive and still publishing.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;
        }

        private static bool IsPortrait()
        {
            // A square screen, with equal height and width, counts as landscape. Only the primary
            // screen is checked.
            return SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth;
        }

        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            var portrait = IsPortrait();
            if (portrait == lastPortrait)
            {
                return;
            }

            lastPortrait = portrait;
            // For example, a change from 1920x1080 to 1080x1920 publishes the portrait preference
            // once, and a later change to 1200x1920 publishes nothing.
            EA.Publish(new ScreenOrientationChangedMessage(portrait
                ? ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_PORTRAIT
                : ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE));
        }
    }
}
