/*
 * Holds one message for the board's serial protocol and turns it into a frame: the 0xF0 header, a
 * two-byte length with the high byte first, the message id, the data, then a one-byte checksum.
 * The length counts the id byte plus the data. The checksum is the sum of all bytes before it,
 * modulo 256, and is worked out again on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Types;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
	public class Packet
	{
		private MessageTypes messageId;
		private byte[] data;

		internal const int MinDataLength = 1;
		/// <summary>
		/// Kept one below 65535 so that Length, which is the data plus the id byte, still fits the
		/// ushort in Convert.ToUInt16.
		/// </summary>
		public const int MaxDataLength = 65534;
		public const byte Header = 0xF0;
		public const int MessageIdSize = 0x01;

		internal const int MinimumMessageSize = 6; // header, length, msgid, 1 data byte, checksum
		internal const int MessageInfraStructureSize = 4;
        /// <summary>
        /// The largest length field, 65535, plus the header, the two length bytes and the checksum.
        /// </summary>
        internal const int MaximumMessageSize = 65535 + 4;

		public Packet(MessageTypes messageId, byte data) :
			this(messageId, new[] {data})
		{}

		public Packet(MessageTypes messageId, byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			if (data.Length <= 0)
				throw new ArgumentException("Data Length less or equal to 0");

			if (data.Length > MaxDataLength)
				throw new ArgumentException("Data Greater than max length");

			this.MessageId = messageId;
			this.Data = data;
		}

		public ushort Length
		{
			get { return Convert.ToUInt16(this.Data.Length + MessageIdSize); }
		}

		public MessageTypes MessageId
		{
			get { return this.messageId; }
			private set { this.messageId = value; }
		}

		public byte[] Data
		{
			get { return this.data; }
			private set { this.data = value; }
		}

		public byte Checksum
		{
			get
			{
				var headerLength = new UshortType(Length);
				// Example: one data byte 0x05 and an id byte 0x10 give length bytes 0x00, 0x02, so
				// 240+0+2+16+5=263 and the checksum is 7.
				int retVal = Header + headerLength.HighByte + headerLength.LowByte + Convert.ToByte(MessageId) + Data.Sum(item => item);
				retVal = retVal % 256; // Mod 256
				return (byte) retVal;
			}
		}

		public byte[] AsBytes
		{
			get
			{
				var headerLength = new UshortType(Length);
				var list = new List<byte>(Data.Length + MessageInfraStructureSize + MessageIdSize) {Header, headerLength.HighByte, headerLength.LowByte, Convert.ToByte(MessageId)};
				list.AddRange(Data);
				list.Add(Checksum);
				return list.ToArray();
			}
		}

        public override string ToString()
        {
            return string.Format("MessageID: {0}, Length: {1}, Checksum: {2}", MessageId, Length, Checksum);
        }
    }
}
