/*
 * Wraps one byte, zero by default; CardNumberDefinition reads and writes it at byte 15 of its
 * buffer.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardRenewalIndexDefinition : MimicType<byte> 
    {
        public CardRenewalIndexDefinition(byte initVal)
        {
            Value = initVal;
        }

        public CardRenewalIndexDefinition()
        {
            Value = 0x00;
        }
    }
}
