using static Fenmerex.WP.Common.Utils.ScreenLayout;

namespace Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener.Messages
{
    /// <summary>
    /// Published when the screen turns between landscape and portrait; carries the new orientation.
    /// </summary>
    public class ScreenOrientationChangedMessage
    {
        public ScreenOrientationChangedMessage(ORIENTATION_PREFERENCE orientation)
        {
            Orientation = orientation;
        }

        public ORIENTATION_PREFERENCE Orientation { get; }
    }
}
