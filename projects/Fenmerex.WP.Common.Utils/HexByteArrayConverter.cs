/*
 * Converts between hex strings and byte arrays; ByteArrayToHex writes uppercase hex with no
 * separators, which HexToByteArray parses back.
 */
using System;

namespace Fenmerex.WP.Common.Utils
{
    public static class HexByteArrayConverter
    {
        public static Byte[] HexToByteArray(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                throw new ApplicationException("Hex string must be multiple of 2 in length");
            }

            int baLength = hexString.Length / 2;
            Byte[] Ba = new Byte[baLength];
            for (int i = 0; i < baLength; i++)
            {
                // Each pair of characters is one byte, so "0AFF" gives {0x0A, 0xFF}; a pair that
                // is not hex throws FormatException.
                Ba[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return Ba;
        }

        public static string ByteArrayToHex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }
    }
}
