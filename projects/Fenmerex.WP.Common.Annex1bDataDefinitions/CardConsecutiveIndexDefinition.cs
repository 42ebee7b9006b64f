/*
 * Wraps one byte, zero by default; CardNumberDefinition builds a new one from byte 13 of its
 * buffer on every read.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardConsecutiveIndexDefinition : MimicType<byte>
    {
        public CardConsecutiveIndexDefinition()
        {
            Value = 0x00;
        }

        public CardConsecutiveIndexDefinition(byte initVal)
        {
            Value = initVal;
        }
    }
}
