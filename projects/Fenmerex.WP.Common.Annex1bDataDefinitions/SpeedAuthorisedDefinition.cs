/*
 * Wraps a SpeedDefinition as the authorised speed; the default chain ends in a speed byte of 0.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpeedAuthorisedDefinition : MimicType<SpeedDefinition>
    {
        public SpeedAuthorisedDefinition(SpeedDefinition initVal)
        {
            Value = initVal;
        }

        public SpeedAuthorisedDefinition()
        {
            Value = new SpeedDefinition();
        }
    }
}
