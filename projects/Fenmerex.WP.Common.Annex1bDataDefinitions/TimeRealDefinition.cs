/*
 * Holds a time value as an unsigned 32-bit number, 0 by default, so it cannot be negative.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class TimeRealDefinition : MimicType<uint>
    {
        public TimeRealDefinition()
        {
            Value = 0;
        }

        public TimeRealDefinition(uint initVal)
        {
            Value = initVal;
        }
    }
}
