/*
 * Converts between numbers 0 to 99 and packed BCD bytes, with the tens digit in the high nibble
 * and the ones digit in the low nibble; BcdFromString parses two characters and packs them through
 * IntToBcd.
 */
using System;

namespace Fenmerex.WP.Common.Utils
{
    public static class BcdConverter
    {
        public static string BcdToString(byte bcd)
        {
            string result = string.Empty;
            // Adding 0x30 turns a nibble of 0 to 9 into its digit character, so 0x47 becomes "47".
            int tmp = ((bcd & 0xF0) >> 4) + 0x30;
            result += Convert.ToChar(tmp).ToString();
            tmp = (bcd & 0x0F) + 0x30;
            result += Convert.ToChar(tmp).ToString();

            return result;
        }

        public static byte IntToBcd(int input)
        {
            if ((input > (byte)99) || (input < 0)) throw new ArgumentOutOfRangeException("input");
            int tensDigit = (input / 10);
            // For 59 the tens digit is 5 and the ones digit is 9, packed as 0x59.
            int onesDigit = input = (input - (tensDigit * 10));
            byte bcd = (byte)((tensDigit << 4) | (onesDigit));

            return bcd;
        }

        public static byte BcdFromString(string bcdString, byte position)
        {
            // Reads the two characters starting at position; int.Parse throws on non-numeric text.
            int b = int.Parse(bcdString.Substring(position, 2));
            return IntToBcd(b);
        }
    }
}
