/*
 * The last parser step appends the checksum byte and builds a Packet from the collected frame. It
 * reports that Packet, or the rejection, to the observer.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	sealed class LookingForChecksumState : AbstractPacketParsingState 
	{
		public LookingForChecksumState(List<byte> data, IObserver<Packet> observer) : base(data, observer)
		{
		}
		protected internal override AbstractPacketParsingState Execute(byte b)
		{
			this.data.Add(b);

			// With no observer, the frame is dropped without being checked.
			if (this.Observer != null)
			{
				try
				{
					var packet = PacketFactory.Make(this.data);
					this.Observer.OnNext(packet);
				}
				catch (SyleliaCommunicationException ex)
				{
					Observer.OnError(ex);
				}
			}

			// The new header state starts an empty buffer, so this frame's bytes are not carried
			// into the next one.
			return new LookingForHeaderState(this.Observer);
		}
	}
}
