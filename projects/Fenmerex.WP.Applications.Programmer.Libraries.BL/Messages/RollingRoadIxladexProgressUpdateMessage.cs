/*
 * Reports rolling-road progress as wheel pulses, tachograph pulses or a completion percentage,
 * depending on which constructor built it.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadIxladexProgressUpdateMessage : IRollingRoadIxladexProgressUpdateMessage
    {
        #region Internal Constructors

        internal RollingRoadIxladexProgressUpdateMessage(ushort leftWheelPulses, ushort rightWheelPulses)
        {
            LeftWheelPulses = leftWheelPulses;
            RightWheelPulses = rightWheelPulses;
        }

        /// <summary>
        /// Each constructor sets only its own properties and leaves the rest at 0; for example, the
        /// byte overload with 50 gives PercentComplete 50 with all pulse counts 0.
        /// </summary>
        internal RollingRoadIxladexProgressUpdateMessage(ushort leftWheelPulses, ushort rightWheelPulses, byte percentComplete)
        {
            LeftWheelPulses = leftWheelPulses;
            RightWheelPulses = rightWheelPulses;
            PercentComplete = percentComplete;
        }

        /// <summary>
        /// A ushort argument selects this tacho overload, while a byte argument selects the
        /// percentage overload below.
        /// </summary>
        internal RollingRoadIxladexProgressUpdateMessage(ushort tachoPulses)
        {
            TachographPulses = tachoPulses;
        }

        internal RollingRoadIxladexProgressUpdateMessage(byte percentComplete)
        {
            PercentComplete = percentComplete;
        }

        #endregion

        #region Properties

        public ushort LeftWheelPulses { get; private set; }
        public ushort RightWheelPulses { get; private set; }
        public ushort TachographPulses { get; private set; }
        public byte PercentComplete { get; private set; }
        #endregion
    }
}
