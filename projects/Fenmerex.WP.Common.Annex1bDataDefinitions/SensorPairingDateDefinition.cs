/*
 * Wraps a TimeRealDefinition as a pairing date. The default wraps a new time value of 0, and the
 * other constructor holds the caller's object itself.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorPairingDateDefinition : MimicType<TimeRealDefinition>
    {
        public SensorPairingDateDefinition(TimeRealDefinition initVal)
        {
            Value = initVal;
        }

        public SensorPairingDateDefinition()
        {
            Value = new TimeRealDefinition();
        }
    }
}
