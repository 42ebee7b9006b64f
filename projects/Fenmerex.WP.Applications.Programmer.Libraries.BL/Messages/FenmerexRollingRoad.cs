using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    /// Message that is communicated when a rolling road G distance message has been received
    /// </summary>
    internal sealed class RollingRoadDistanceMessage : IRollingRoadDistanceMessage
    {
        // constructors
        internal RollingRoadDistanceMessage(uint distance)
        {
            // The distance is passed through unchanged; no unit is set here.
            Distance = distance;
        }

        // properties

        /// <summary>
        /// Distance received back from the rolling road
        /// </summary>
        public uint Distance { get; private set; }
    }

    /// <summary>
    /// Message that is communicated when a rolling road H time message has been received
    /// </summary>
    internal sealed class RollingRoadTimeMessage : IRollingRoadTimeMessage
    {
        internal RollingRoadTimeMessage(long time)
        {
            Time = time;
        }

        /// <summary>
        /// Time received back from the rolling road
        /// </summary>
        public long Time { get; private set; }
    }

    /// <summary>
    /// Message that is communicated when a rolling road J K-factor message has been received
    /// </summary>
    internal sealed class KFactorMessage : IKFactorMessage
    {
        // constructors
        internal KFactorMessage(ushort kFactor, int minimumSpeed)
        {
            // The minimum speed is in cm/h, as the rolling road reports it, and is passed on
            // without conversion.
            KFactor = kFactor;
            MinimumSpeed = minimumSpeed;
        }

        // properties

        /// <summary>
        /// The K-factor returned from the rolling road.
        /// </summary>
        public ushort KFactor { get; private set; }

        /// <summary>
        /// The minimum speed (cm/h) returned from the rolling road.
        /// [SCR 1800] Removed Limited property.
        /// [SCR 1800] Added MinimumSpeed property.
        /// </summary>
        public int MinimumSpeed { get; private set; }
    }
}
