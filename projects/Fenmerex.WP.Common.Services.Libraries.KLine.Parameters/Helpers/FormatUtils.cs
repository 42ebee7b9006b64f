/*
 * Byte-array helpers exposed through IFormatUtils. One turns each byte into the char with the same
 * code, and another reads consecutive byte pairs as big-endian 16-bit values.
 */
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers
{
	public class FormatUtils : IFormatUtils
	{
		/// <summary>
		/// Each byte becomes the char with the same numeric code (0 to 255), one char per byte,
		/// with no multi-byte text decoding.
		/// </summary>
		public string ConvertToAscii(byte[] result)
		{
			var modifiedResult = new byte[result.Length];
			var convertedResult = string.Empty;

			Array.Copy(result, 0, modifiedResult, 0, result.Length);

			foreach (short character in modifiedResult)
			{
				convertedResult += Convert.ToChar(character);
			}

			return convertedResult;
		}

		/// <summary>
		/// Bytes are paired big-endian, so {0x01, 0x02} gives 258; an odd trailing byte is ignored
		/// because the length is halved by integer division.
		/// </summary>
		public ushort[] ParseByteArrayToUInt16Values(byte[] array)
		{
			var retVal = new ushort[array.Length / 2];
			for (int k = 0; k < retVal.Length; k++)
			{
				retVal[k] = (ushort)(array[k * 2] << 8);
				retVal[k] += (ushort)(array[k * 2 + 1] & 0xff);
			}
			return retVal;
		}

		public byte[] SwapBitOrder(byte[] bytesToBitSwap)
		{
			var result = new byte[bytesToBitSwap.Length];

			int index = 0;

			foreach (var b in bytesToBitSwap)
			{
				index++;
			}

			return result;
		}
	}
}
