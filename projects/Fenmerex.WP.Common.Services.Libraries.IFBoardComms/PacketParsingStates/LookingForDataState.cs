using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	/// <summary>
	/// The length passed in excludes the message id, so it is the number of data bytes still to
	/// read.
	/// </summary>
	internal sealed class LookingForDataState : AbstractPacketParsingState 
	{
		private readonly ushort length;
		private ushort count;

		internal LookingForDataState(List<byte> data, IObserver<Packet> observer, ushort length) : base(data, observer)
		{
			this.length = length;
			this.count = 0;
		}
		/// <summary>
		/// Each byte is added first and then counted; the state moves on when the count reaches the
		/// length. A length of 0 still takes one byte, because the count reaches 1 before it is
		/// compared.
		/// </summary>
		protected internal override AbstractPacketParsingState Execute(byte b)
		{
			// Add the byte to the packet
			this.data.Add(b);

			// Stay in this state until the payload length given in the header has been read
			if (++count < length)
			{
                // Get into the main payload
				return this;
			}

			// The next byte is the checksum
			return new LookingForChecksumState(data, Observer);
		}
	}
}
