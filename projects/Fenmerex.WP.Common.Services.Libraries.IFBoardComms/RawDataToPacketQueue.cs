/*
 * Turns raw bytes from the board into Packets. Enqueue buffers the bytes in a concurrent queue and
 * schedules background runs. Each run feeds the bytes one by one through the parser states, and
 * the last state reports each finished frame to the subscribed observer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms.PacketParsingStates;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    public class RawDataToPacketQueue: IObservable<Packet>
	{
		private readonly ConcurrentQueue<byte> queue;
		private Task consumer;
		/// <summary>
		/// Current parser state; it is replaced by whatever each Execute returns.
		/// </summary>
		private AbstractPacketParsingState parsingState;
		private IObserver<Packet> messageObserver;

        public RawDataToPacketQueue()
		{
			this.queue = new ConcurrentQueue<byte>();
            this.parsingState = new LookingForHeaderState();
		}

		private void ProcessQueue()
		{
			// The loop ends once the queue is empty; bytes queued after that are handled by the
			// next run chained from Enqueue.
			while (queue.Count > 0)
			{
				byte b;
				if (queue.TryDequeue(out b))
					parsingState = parsingState.Execute(b);
			}
		}

		public void Enqueue(IList<byte> data)
		{
			// Null or empty input returns at once and schedules no run.
			if ((data == null) || (data.Count == 0))
				return;

			foreach (var b in data)
				queue.Enqueue(b);

			// Starts a task when there is none, otherwise chains a run after the last one, whatever
			// state it ends in, so newly queued bytes are always processed.
			if (consumer == null)
				consumer = Task.Factory.StartNew(ProcessQueue);
			else
				consumer = consumer.ContinueWith(t => { var ignored = t.Exception; ProcessQueue(); });
		}

		public IDisposable Subscribe(IObserver<Packet> observer)
		{
		    messageObserver = observer;
		    // Only the current state gets the observer; the states that follow copy it from the
		    // state before them.
		    parsingState.Observer = messageObserver;
			// Disposing the returned handle does nothing, and the observer stays attached.
			return new AnonymousDisposable {Action = () => {}};
		}
	}
}
