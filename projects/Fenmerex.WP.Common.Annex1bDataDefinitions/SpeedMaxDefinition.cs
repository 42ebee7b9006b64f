/*
 * Wraps a SpeedDefinition as a maximum speed, defaulting to a new speed of 0 or holding the
 * caller's object.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpeedMaxDefinition : MimicType<SpeedDefinition>
    {
        public SpeedMaxDefinition(SpeedDefinition initVal)
        {
            Value = initVal;
        }

        public SpeedMaxDefinition()
        {
            Value = new SpeedDefinition();
        }
    }
}
