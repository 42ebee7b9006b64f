/*
 * Starts named background threads and keeps one CancellationTokenSource per running thread in a
 * dictionary, guarded by locking the singleton instance. CreateAndAddThread registers the thread
 * before starting it. The work gets a token, a completion action and its ThreadStates. Both the
 * completion action and the token's cancel callback lead to RemoveThread, which runs the optional
 * cleanup only while the thread is still registered and then drops its entry.
 * InvokeThreadException maps a source back to its thread, raises ThreadException and cancels the
 * source. CancelAllThreads cancels every registered source and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;

namespace Fenmerex.WP.Common.XCut.ThreadManager
{
    public sealed class ThreadManager
    {
        #region Delegates

        /// <summary>
        /// Handlers receive the thread found for the failing source, the sender passed to
        /// InvokeThreadException and the exception.
        /// </summary>
        public delegate void ThreadManagerException(Thread thread, IDisposable sender, Exception exception);

        #endregion

        #region Variables

        /// <summary>
        /// Maps each registered thread to its token source. Every read and write happens under
        /// lock(this).
        /// </summary>
        private readonly Dictionary<Thread, CancellationTokenSource> _cancellationTokenSourcesByThreads;
        private static object _syncRoot = new Object();
        private static volatile ThreadManager _instance;

        #endregion

        #region Constructor

        private ThreadManager()
        {
            _cancellationTokenSourcesByThreads = new Dictionary<Thread, CancellationTokenSource>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test stops two racing callers from each creating one. Because _instance is
        /// volatile, a reader sees a fully constructed object.
        /// </summary>
        public static ThreadManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new ThreadManager();
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region Methods

        public Thread GetThread(CancellationTokenSource tokenSource)
        {
            lock (this)
            {
                // Linear scan comparing sources by reference. When nothing matches, the default
                // pair's Key is null, so a source whose thread has already been removed yields
                // null.
                return _cancellationTokenSourcesByThreads.FirstOrDefault(x => x.Value == tokenSource).Key;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Backing field for ThreadException. It is only ever replaced by a compare-exchange, never
        /// mutated in place.
        /// </summary>
        private ThreadManagerException _invokeThreadException;

        /// <summary>
        /// Allows the thread manager to raise an event in response to a thread throwing an unhandled 
        /// exception. 
        /// </summary>
        /// <remarks>
        /// The application must handle this event as some threads may contain statements which have a 
        /// direct effect on the display and operation of the device. 
        /// </remarks> 
        public event ThreadManagerException ThreadException
        {
            // Builds the combined delegate from a snapshot and publishes it only if the field
            // still holds that snapshot. Otherwise it retries with the newer value, so concurrent
            // subscriptions are not lost.
            add
            {
                ThreadManagerException current = this._invokeThreadException;
                ThreadManagerException previous;
                do
                {
                    previous = current;
                    ThreadManagerException combined = (ThreadManagerException)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<ThreadManagerException>(ref this._invokeThreadException, combined, previous);
                }
                while (current != previous);
            }
            // Same retry loop as add. Removing a handler that was never added leaves the list
            // unchanged.
            remove
            {
                ThreadManagerException current = this._invokeThreadException;
                ThreadManagerException previous;
                do
                {
                    previous = current;
                    ThreadManagerException remaining = (ThreadManagerException)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<ThreadManagerException>(ref this._invokeThreadException, remaining, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Returns true whenever it returns normally. An unknown source throws instead.
        /// </summary>
        public bool InvokeThreadException(CancellationTokenSource tokenSource, IDisposable sender, Exception exception)
        {
            const String strMethodName = "-->" + nameof(ThreadManager) + "." + nameof(InvokeThreadException) + "() : ";

            #region   Log to trace
            Trace.WriteLine("------------------------------------------------------------------");
            Trace.WriteLine(strMethodName + "Entered.");
            Trace.WriteLine("---> ManagedThreadId=" + Thread.CurrentThread.ManagedThreadId);
            Trace.WriteLine("---> Exception sender");
            // A null sender throws NullReferenceException here, before any lookup.
            Trace.WriteLine(sender.GetType().Name);
            Trace.WriteLine("------------------------------------------------------------------");
            #endregion
            
            Thread thread = GetThread(tokenSource);

            // A null thread means the source was already removed by completion or cancellation.
            // The original exception is then wrapped and thrown, and no handlers are raised.
            if (thread == null)
                throw new SyleliaException(strMethodName + " Unhandled exception caught from completed" +
                    " or cancelled thread.", exception, EnumErrorCode.Unknown, new SyleliaAppExtendedExceptionInfo());

            string strThreadId = "managed thread (name = " + thread.Name + ", id =" +
                thread.ManagedThreadId + ")";

            #region   Log to trace
            Trace.WriteLine(strMethodName + "Firing thread exception event for " + strThreadId);
            #endregion

            // Copying to a local keeps a concurrent remove from nulling the delegate between the
            // check and the call.
            ThreadManagerException threadException = _invokeThreadException;
            if (threadException != null) threadException(thread, sender, exception);

            // Cancel runs the registered callback synchronously, so RemoveThread, including any
            // cleanup, has run by the time this returns.
            if (!tokenSource.IsCancellationRequested)
            {
                #region   Log to trace
                Trace.WriteLine(strMethodName + "Cancelling exception's source " + strThreadId);
                #endregion
                tokenSource.Cancel();
            }

            return true;
        }

        #endregion

        #region AddBackgroundThread

        public CancellationTokenSource AddBackgroundThread(
            Action<CancellationToken, Action, ThreadStates> work, string threadName)
        {
            // This overload has no cleanup action, so the work receives null ThreadStates.
            return CreateAndAddThread(work, null, null, threadName);
        }

        public CancellationTokenSource AddBackgroundThread(
            Action<CancellationToken, Action, ThreadStates> work, Action cleanUpWork, ThreadStates threadStates, string threadName)
        {
            // Only the cleanup action is checked here; threadStates may still be null.
            if (cleanUpWork == null)
            {
                throw new ArgumentNullException("cleanUpWork");
            }
            return CreateAndAddThread(work, cleanUpWork, threadStates, threadName);
        }

        #endregion

        #region CancelAllThreads

        public int CancelAllThreads()
        {
            var threadCount = 0;
            Dictionary<Thread, CancellationTokenSource> cancellationTokenSourcesByThreadsCopy;

            lock (this)
            {
                // The count is taken before cancelling, so it reports how many threads were
                // registered at the call.
                threadCount =_cancellationTokenSourcesByThreads.Count;

                cancellationTokenSourcesByThreadsCopy = 
                    new Dictionary<Thread, CancellationTokenSource>(_cancellationTokenSourcesByThreads);

                // Each Cancel runs RemoveThread on this thread. The lock is reentrant, so
                // RemoveThread deletes entries from the original dictionary during the loop, which
                // is why the loop walks a copy.
                foreach (KeyValuePair<Thread, CancellationTokenSource> pair in cancellationTokenSourcesByThreadsCopy)
                {
                    pair.Value.Cancel();
                }

                _cancellationTokenSourcesByThreads.Clear();
                cancellationTokenSourcesByThreadsCopy.Clear();
            }
            
            return threadCount;
        }
        #endregion

        #region Private methods

        private CancellationTokenSource CreateAndAddThread(
            Action<CancellationToken, Action, ThreadStates> work,
            Action cleanUpWork,
            ThreadStates threadStates,
            string threadName)
        {
            if (work == null)
            {
                throw new ArgumentNullException("work");
            }

            lock (this)
            {
                CancellationTokenSource tokenSource;
                CancellationToken token = CancellationTokenFactory.Instance.CreateToken(out tokenSource);
                Thread theThread = null;
                // theThread is first set to null so that the lambda can capture it. It is assigned
                // before Start, so the completion action sees the real thread.
                theThread = new Thread(() => work(token, () => this.RemoveThread(theThread, cleanUpWork), threadStates));
                // RemoveThread can be reached twice: once from this cancel callback and once when
                // the work calls its completion action; cleanup runs only while the thread is
                // still registered.
                token.Register(() => this.RemoveThread(theThread, cleanUpWork));
                theThread.Name = threadName;
                // Background threads do not keep the process alive when foreground threads end.
                theThread.IsBackground = true;
                // The entry is added before Start, and both happen under the lock. Work that
                // finishes at once therefore blocks in RemoveThread until this method returns, and
                // then finds its entry.
                _cancellationTokenSourcesByThreads.Add(theThread, tokenSource);
                Trace.WriteLine(GetType().Name + " Thread Created. Thread count now = " + _cancellationTokenSourcesByThreads.Count);
                theThread.Start();
                return tokenSource;
            }
        }

        private void RemoveThread(Thread threadToRemove, Action cancellationWork)
        {
            lock (this)
            {
                Trace.WriteLine(GetType().Name + ".RemoveThread() : removing thread id=" + threadToRemove.ManagedThreadId);
                // The registration check makes a second call, from cancellation after completion
                // or the reverse, skip the cleanup. The cleanup runs while the lock is held,
                // blocking other ThreadManager calls until it finishes.
                if (cancellationWork != null && _cancellationTokenSourcesByThreads.ContainsKey(threadToRemove))
                {
                    Trace.WriteLine(GetType().Name + ".RemoveThread() : executing thread cleanup [cancellationWork()] Action=" + cancellationWork.Method.Name);
                    cancellationWork();
                }
                Trace.WriteLine("Running under thread id=" + Thread.CurrentThread.ManagedThreadId);
                // Removing a key that is not present does nothing, so repeated calls are harmless.
                _cancellationTokenSourcesByThreads.Remove(threadToRemove);
                Trace.WriteLine(GetType().Name + " Thread removed. Thread count now = " + _cancellationTokenSourcesByThreads.Count);
            }
        }

        #endregion
    }
}
