/*
 * Wraps a specific condition type as one byte, 0 by default, so only values 0 to 255 fit.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SpecificConditionTypeDefinition : MimicType<byte>
    {
        public SpecificConditionTypeDefinition(byte initVal)
        {
            Value = initVal;
        }

        public SpecificConditionTypeDefinition()
        {
            Value = 0;
        }
    }
}
