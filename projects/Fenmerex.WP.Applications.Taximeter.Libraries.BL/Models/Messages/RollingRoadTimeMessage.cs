/*
 * Carries one time value as a signed 64-bit integer, set only by the internal constructor.
 */
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadTimeMessage : IRollingRoadTimeMessage
    {
        /// <summary>
        /// The value is stored as given, with no unit or range check.
        /// </summary>
        internal RollingRoadTimeMessage(long time)
        {
            Time = time;
        }

        public long Time { get; private set; }
    }
}
