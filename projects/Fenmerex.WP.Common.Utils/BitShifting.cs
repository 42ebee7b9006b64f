/*
 * Circular bit rotations for 32-, 16- and 8-bit values, where bits shifted out of one end come
 * back in at the other.
 */
namespace Fenmerex.WP.Common.Utils
{
    public static class BitShifting
    {
        public static uint RotateLeft(uint x, byte n)
        {
            return (x << n) | (x >> (32 - n));
        }

        public static ushort RotateLeft(ushort x, byte n)
        {
            return (ushort)((x << n) | (x >> (16 - n)));
        }

        public static byte RotateLeft(byte x, byte n)
        {
            // The operands widen to int, so the cast drops bits pushed past bit 7; rotating 0x81
            // left by 1 gives 0x103, which the cast turns into 0x03.
            return (byte)((x << n) | (x >> (8 - n)));
        }

        public static uint RotateRight(uint x, byte n)
        {
            return (x >> n) | (x << (32 - n));
        }

        public static ushort RotateRight(ushort x, byte n)
        {
            return (ushort)((x >> n) | (x << (16 - n)));
        }

        public static byte RotateRight(byte x, byte n)
        {
            return (byte)((x >> n) | (x << (8 - n)));
        }
    }
}
