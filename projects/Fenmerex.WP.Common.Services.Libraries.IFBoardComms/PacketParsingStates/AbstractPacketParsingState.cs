/*
 * Base for the parser states. Each Execute takes one byte and returns the state for the next byte,
 * handing on the frame buffer and the observer they share.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	abstract class AbstractPacketParsingState 
	{
		protected readonly List<byte> data;

		protected internal AbstractPacketParsingState(List<byte> data, IObserver<Packet> observer)
		{
			this.data = data;
			this.Observer = observer;
		}
		//  ReSharper disable InconsistentNaming
		protected internal abstract AbstractPacketParsingState Execute(byte b);

		protected internal IObserver<Packet> Observer { get; set; }
	}
}
