/*
 * Reads the two length bytes, high byte first, and passes the combined value on to the message-id
 * step.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms.Types;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	internal sealed class LookingForLengthState : AbstractPacketParsingState 
	{
        //  ReSharper disable RedundantDefaultFieldInitializer
		private byte? high = null;
		internal LookingForLengthState(List<byte> data, IObserver<Packet> observer) : base(data, observer)
		{
			high = null;
		}
		protected internal override AbstractPacketParsingState Execute(byte b)
		{
			this.data.Add(b);

			// The first byte is held as the high half, and the state waits for the second byte.
			if (high == null)
			{
				high = b;
				return this;
			}

			// Example: bytes 0x00, 0x04 give 4, which covers the id byte plus three data bytes.
			UshortType length = new UshortType((byte) high, b);
			return new LookingForMessageIdState(data, this.Observer, length.Value);
		}
	}
}
