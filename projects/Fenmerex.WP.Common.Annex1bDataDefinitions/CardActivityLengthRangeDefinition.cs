/*
 * Wraps an unsigned 16-bit value, zero by default; the card activity types use it for record
 * lengths and record pointers.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardActivityLengthRangeDefinition : MimicType<ushort>
    {
        public CardActivityLengthRangeDefinition()
        {
            Value = 0x0000;
        }

        public CardActivityLengthRangeDefinition(ushort initVal)
        {
            Value = initVal;
        }
    }
}
