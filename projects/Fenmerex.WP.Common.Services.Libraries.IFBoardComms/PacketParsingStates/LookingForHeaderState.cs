/*
 * Start state of the parser: it waits for the header byte and skips everything else.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates
{
	//  ReSharper disable UnusedMember.Local
	internal sealed class LookingForHeaderState : AbstractPacketParsingState 
	{
        /// <summary>
        /// Counts the bytes skipped before a header; it is only ever incremented.
        /// </summary>
        private int thrownAway = 0;

		/// <summary>
		/// The null observer here is replaced when RawDataToPacketQueue.Subscribe sets Observer on
		/// this state.
		/// </summary>
		internal LookingForHeaderState() : base(new List<byte>(), null)
		{}

        internal LookingForHeaderState(IObserver<Packet> observer) : base(new List<byte>(), observer)
        {}

		internal LookingForHeaderState(List<byte> data, IObserver<Packet> observer) : base(data, observer)
		{}
		protected internal override AbstractPacketParsingState Execute(byte b)
		{
			// Noise between frames is discarded; the header byte becomes the first byte of the
			// frame buffer.
			if (b == Packet.Header)
			{
				this.data.Add(b);
				return new LookingForLengthState(this.data, this.Observer);
			}

            thrownAway++;
			return this;
		}
	}
}
