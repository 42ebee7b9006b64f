/*
 * Carries the result of a pulse-stream check: whether pulses were seen from the left wheel, the
 * right wheel and the tachograph, all fixed at construction.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Resources;

// ReSharper disable once CheckNamespace
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadIxladexPulseStreamDetectMessage : IRollingRoadIxladexPulseStreamDetectMessage
    {
        /// <summary>
        /// The internal constructor limits creation to this assembly, and lFrontLeft and
        /// lFrontRight feed the wheel flags.
        /// </summary>
        internal RollingRoadIxladexPulseStreamDetectMessage(bool lFrontLeft, bool lFrontRight, bool tachograph)
        {
            LeftWheelDetected = lFrontLeft;
            RightWheelDetected = lFrontRight;
            TachographPulsesDetected = tachograph;
        }

        public bool LeftWheelDetected { get; private set; }
        public bool RightWheelDetected { get; private set; }
        public bool TachographPulsesDetected { get; private set; }
    }
}
