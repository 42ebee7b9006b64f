/*
 * Splits one byte into a bit-7 event flag and a time capped at 59, and packs the two back into a
 * byte.
 */
using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    public class PreOverspeed
    {
        public byte Event0x80 { get; set; }
        public byte PreOverspeedTime { get; set; }

        public PreOverspeed(byte value = default(byte))
        {
            Event0x80 = (byte)((value & 0x80) / 0x80);
            // 0xBC gives flag 1 and time 60, which is capped to 59, so ToByte then returns 0xBB.
            PreOverspeedTime = (byte)Math.Min(value - Event0x80 * 0x80, 59);
        }

        public static PreOverspeed FromByte(byte value) => new PreOverspeed(value);

        public byte ToByte() => (byte)(PreOverspeedTime | Event0x80 % 2 * 0x80);
    }
}
