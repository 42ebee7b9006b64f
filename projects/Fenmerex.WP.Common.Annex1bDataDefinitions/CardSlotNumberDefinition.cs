/*
 * Wraps one byte, set from the constructor argument or to zero when none is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardSlotNumberDefinition : MimicType<byte> 
    {
        public CardSlotNumberDefinition(byte initVal)
        {
            Value = initVal;
        }

        public CardSlotNumberDefinition()
        {
            Value = 0x00;
        }
    }
}
