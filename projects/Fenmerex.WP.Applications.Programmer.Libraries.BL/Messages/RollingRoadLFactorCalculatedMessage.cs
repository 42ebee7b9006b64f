/*
 * Carries a rolling-road L-factor and whether it is valid. Valid defaults to true, so a caller
 * must pass false to mark a bad value.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadLFactorCalculatedMessage : IRollingRoadLFactorCalculatedMessage
    {
        internal RollingRoadLFactorCalculatedMessage(ushort lfactor, bool valid = true)
        {
            LFactor = lfactor;
            Valid = valid;
        }

        public ushort LFactor { get; private set; }

        public bool Valid { get; private set; }
    }
}
