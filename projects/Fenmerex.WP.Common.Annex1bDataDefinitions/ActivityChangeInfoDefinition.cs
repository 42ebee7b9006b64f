/*
 * Packs one activity change into a two-byte array and reads or writes its fields as bits. Byte 0
 * holds, from bit 7 down, Slot, DrivingStatus, CardStatus, two Activity bits and the top three
 * bits of an 11-bit time. Byte 1 holds the time's low byte. Each setter masks out only its own
 * bits, so the other fields sharing byte 0 stay intact.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ActivityChangeInfoDefinition : MimicType<byte[]>, IActivityChangeInfoDefinition
    {
        public bool Slot
        {
            get { return System.Convert.ToBoolean(Value[0] & 0x80); }
            set { Value[0] = (byte)((Value[0] & 0x7F) | (System.Convert.ToByte(value) << 7)); }
        }

        public bool DrivingStatus
        {
            get { return System.Convert.ToBoolean(Value[0] & 0x40); }
            set { Value[0] = (byte)((Value[0] & 0xBF) | (System.Convert.ToByte(value) << 6)); }
        }

        public bool CardStatus
        {
            get { return System.Convert.ToBoolean(Value[0] & 0x20); }
            set { Value[0] = (byte)((Value[0] & 0xDF) | (System.Convert.ToByte(value) << 5)); }
        }

        /// <summary>
        /// Index 0 is bit 4 and index 1 is bit 3, and the setter reads both entries, so it needs an
        /// array of at least two.
        /// </summary>
        public bool[] Activity
        {
            get
            {
                bool[] retVal = new bool[2];

                retVal[0] = System.Convert.ToBoolean(Value[0] & 0x10);
                retVal[1] = System.Convert.ToBoolean(Value[0] & 0x08);

                return retVal;
            }
            set
            {
                Value[0] = (byte)((Value[0] & 0xEF) | System.Convert.ToByte(value[0]) << 4);
                Value[0] = (byte)((Value[0] & 0xF7) | System.Convert.ToByte(value[1]) << 3);
            }
        }

        public ushort TimeOfChange
        {
            get 
            {
                //Value[0] is multiplied by 256 and only its three lowest bits are kept.
                ushort retVal = (ushort)((Value[0] << 8) & 0x07FF);

                //Value[1] is up to 255
                retVal += Value[1];
                return retVal;
            }
            set 
            {
                // Values above 2047 lose their upper bits; setting 1340 (0x053C) stores 5 in byte
                // 0's low three bits and 0x3C in byte 1.
                Value[0] = (byte)((Value[0] & 0xF8) | (byte)((value & 0x0700) >> 8));
                Value[1] = (byte)(value & 0x00FF);
            }
        }

        public ActivityChangeInfoDefinition()
        {
            Value = new byte[2];
        }

        public ActivityChangeInfoDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
