/*
 * Reports progress of a fixed-distance calculation in either W or L form.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class IxladexFixedDistanceUpdateMessage : IIxladexFixedDistanceUpdateMessage
    {
        internal IxladexFixedDistanceUpdateMessage(double vehiclePulses, ushort wFactor)
        {
            WPulseCount = vehiclePulses;
            CalculatedWFactor = wFactor;
            // Receivers must check LCalculation: the W form leaves LPulseCount and
            // CalculatedLFactor at 0, and the L form leaves CalculatedWFactor at 0.
            LCalculation = false;
        }

        internal IxladexFixedDistanceUpdateMessage(double vehiclePulses, ushort wheelPulses, ushort lFactor)
        {
            WPulseCount = vehiclePulses;
            LPulseCount = wheelPulses;
            CalculatedLFactor = lFactor;
            
            LCalculation = true;
        }

        public double WPulseCount { get; private set; }
        public ushort LPulseCount { get; private set; }
        public ushort CalculatedWFactor { get; private set; }
        public ushort CalculatedLFactor { get; private set; }
        public bool LCalculation { get; private set; }
    }
}
