/*
 * Holds outgoing messages in a blocking collection and sends their JSON text over the serial link,
 * one at a time, on a single background task. SetComPort must supply the connection and
 * StartMessageProcessor must run before Add, because Add drops messages while the alive flag is
 * false. The consumer checks the same flag before each send. The class also relays status
 * notifications to its own NotifyEvent subscribers.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages
{
    public class QMessageQueue : IQMessageQueue
    {
        private readonly TaskFactory taskFactory = new TaskFactory();
        private BlockingCollection<IQMessage> qMessages;
        private Task task;
        /// <summary>
        /// Marked volatile because callers write it and the consumer task reads it.
        /// </summary>
        private volatile bool alive;
        private CancellationTokenSource cancellationTokenSource;

        private IQSerialComms QSerialComms;

        public event EventHandler<QNotifyEventArgs> NotifyEvent;

        public QMessageQueue()
        {
            qMessages = new BlockingCollection<IQMessage>();
        }

        /// <summary>
        /// Returns this so the call can be chained. ProcessRequest sends through the connection
        /// stored here.
        /// </summary>
        public IQMessageQueue SetComPort(IQSerialComms qSerialComms)
        {
            QSerialComms = qSerialComms;
            return this;
        }

        public void StartMessageProcessor()
        {
            alive = true;
            // A consumer that is still running is reused, so repeated starts do not create a
            // second task reading the queue.
            if (task == null || task.IsCompleted)
            {
                ProcessMessages();
            }
        }

        /// <summary>
        /// Only clears the flag. The consumer task keeps waiting and discards items as they arrive,
        /// and a later StartMessageProcessor resumes that consumer rather than starting another.
        /// </summary>
        public void StopMessageProcessor()
        {
            alive = false;
        }

        private void ProcessMessages()
        {
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                // A MaxDegreeOfParallelism of 1 means one message is handled at a time, so sends
                // never overlap.
                task = taskFactory.StartNew(() =>
                    Parallel.ForEach(qMessages.GetConsumingPartitioner(), new ParallelOptions { MaxDegreeOfParallelism = 1 }, (iqMessage, loopState) =>
                    {
                        if (!alive)
                        {
                            return;
                        }

                        // Failures from a single send are absorbed here, so one bad message does
                        // not end the loop.
                        try
                        {
                            if (alive)
                            {
                                ProcessRequest(iqMessage);
                            }
                        }
                        catch (AggregateException ae)
                        {
                            foreach (var e in ae.InnerExceptions)
                            {
                                //ignore for now
                            }
                        }
                        catch (Exception)
                        {
                            //ignore for now
                        }
                    }));
            }
            catch (Exception)
            {
                //ignore for now
            }
        }

        private void ProcessRequest(IQMessage qMessage)
        {
            // A missing SetComPort call makes this throw, and the loop's catch absorbs it.
            QSerialComms.Send(qMessage.JSONMessage);
        }

        public void Add(IQMessage qMessage)
        {
            // Messages added while stopped are dropped, not held until the processor starts.
            if (alive)
            {
                Trace.WriteLine("ADD A MESSAGE TO THE QUEUE JSON " + qMessage.JSONMessage + "   -    " + DateTime.Now.ToString());
                qMessages.TryAdd(qMessage);
            }
        }

        public void OnStatusChanged(object sender, QNotifyEventArgs e)
        {
            // Re-raises the notification with this queue as the sender and a new args object
            // carrying the same text.
            NotifyEvent(this, new QNotifyEventArgs(e.QNotifyMessage));
        }

        public void Dispose()
        {
            // Clearing the flag first means items picked up from now on are discarded rather than
            // sent.
            alive = false;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                qMessages.Dispose();
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Dispose();
                }
            }
        }
    }
}
