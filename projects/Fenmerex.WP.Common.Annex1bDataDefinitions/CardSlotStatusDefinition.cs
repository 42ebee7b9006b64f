/*
 * Packs two four-bit slot values into one byte, with the co-driver in the high nibble and the
 * driver in the low one.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardSlotStatusDefinition : MimicType<byte>, ICardSlotStatusDefinition 
    {
        public byte CoDriverSlot 
        {
            // Returns the high nibble shifted down, so a value of 1 reads back as 1.
            get { return (byte)((Value & 0xF0) >> 4); }
            set { Value = (byte)((Value & 0x0F) | (System.Convert.ToByte(value) << 4)); }
        }

        public byte DriverSlot 
        {
            get { return (byte)(Value & 0x0F); }
            // The new value is not masked, so anything above 15 also sets bits in the co-driver
            // nibble: with 0x20 stored, writing 0x11 gives 0x31.
            set { Value = (byte)((Value & 0xF0) | System.Convert.ToByte(value)); }
        }

        public CardSlotStatusDefinition(byte initVal)
        {
            Value = initVal;
        }

        public CardSlotStatusDefinition()
        {
            Value = 0x00;
        }

    }
}
