/*
 * Holds a speed as one byte, 0 by default, which limits it to whole values from 0 to 255.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpeedDefinition : MimicType<byte>
    {
        public SpeedDefinition(byte initVal)
        {
            Value = initVal;
        }

        public SpeedDefinition()
        {
            Value = 0;
        }
    }
}
