/*
 * Wraps one byte, zero by default; CardNumberDefinition reads and writes it at byte 14 of its
 * buffer.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardReplacementIndexDefinition : MimicType<byte> 
    {
        public CardReplacementIndexDefinition(byte initVal)
        {
            Value = initVal;
        }

        public CardReplacementIndexDefinition()
        {
            Value = 0x00;
        }
    }
}
