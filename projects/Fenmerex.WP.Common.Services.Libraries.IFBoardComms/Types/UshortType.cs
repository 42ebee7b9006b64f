/*
 * Splits a 16-bit value into its high and low bytes and joins them back. It does this by laying
 * the ushort and two bytes over the same memory, with the low byte at offset 0 to match a
 * little-endian layout.
 */
using System.Runtime.InteropServices;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Types
{
	[StructLayout(LayoutKind.Explicit)]
	public struct UshortType
	{
		[FieldOffset(0)]
		private readonly ushort value;
		[FieldOffset(0)]
		private readonly byte lowByte;
		[FieldOffset(1)]
		private readonly byte highByte;

        /// <summary>
        /// The fields overlap, so the last write wins: value is assigned last so the zeroed bytes
        /// do not overwrite it.
        /// </summary>
        public UshortType(ushort value)
        {
            this.highByte = 0;
            this.lowByte = 0;
            this.value = value;
        }

		/// <summary>
		/// Value is zeroed first, then the bytes overwrite it; on little-endian hardware, (0x01,
		/// 0x02) gives Value 258.
		/// </summary>
		public UshortType(byte highByte, byte lowByte)
		{
			this.value = 0;
			this.highByte = highByte;
			this.lowByte = lowByte;
		}

		public byte HighByte
		{
			get
			{
				return highByte;
			}
		}

		public byte LowByte
		{
			get
			{
				return lowByte;
			}
		}

		public ushort Value
		{
			get
			{
				return value;
			}
		}

	}
}
