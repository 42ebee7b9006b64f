/*
 * Carries a rolling-road speed and two flags, within range and below-range error; both flags are
 * false unless the caller sets them.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadSpeedMessage : IRollingRoadSpeedMessage
    {
        internal RollingRoadSpeedMessage(ushort speed, bool withinRange = false, bool belowRangeError = false)
        {
            Speed = speed;
            WithinRange = withinRange;
            BelowRangeError = belowRangeError;
        }

        /// <summary>
        /// The speed arrives as a ushort and is exposed as a float, so it is always a whole number
        /// from 0 to 65535.
        /// </summary>
        public float Speed { get; private set; }

        public bool WithinRange { get; private set; }

        public bool BelowRangeError { get; private set; }
    }
}
