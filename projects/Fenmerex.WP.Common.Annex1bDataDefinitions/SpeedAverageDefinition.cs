/*
 * Wraps a SpeedDefinition as an average speed, so it shares the byte range 0 to 255 and defaults
 * to 0.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpeedAverageDefinition : MimicType<SpeedDefinition>
    {
        public SpeedAverageDefinition(SpeedDefinition initVal)
        {
            Value = initVal;
        }

        public SpeedAverageDefinition()
        {
            Value = new SpeedDefinition();
        }
    }
}
