/*
 * Checks the message-id byte against MessageTypes and either moves on to reading data or drops the
 * frame.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	//  ReSharper disable UnusedMember.Local
    internal class LookingForMessageIdState : AbstractPacketParsingState 
    {
		private ushort length;
		public LookingForMessageIdState(List<byte> data, IObserver<Packet> observer, ushort length) : base(data, observer)
		{
			this.length = length;
		}
		protected internal override AbstractPacketParsingState Execute(byte b)
		{
			// An undefined id drops the whole frame. The bytes collected so far are left behind,
			// and this byte is not checked as a header.
			var state = Enum.IsDefined(typeof(MessageTypes), b);
			
			if (state)
			{
				data.Add(b);
				// Takes one off the length for the id byte, so a header length of 4 leaves 3 data
				// bytes to read.
				return new LookingForDataState(data, this.Observer, --length);
			}
			return new LookingForHeaderState(this.Observer);
		}
    }
}
