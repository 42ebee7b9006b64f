/*
 * Uploads locally collected DSRC tester logs and RDI write logs, one per pass, from a background
 * loop. Run starts RunWorker on the thread pool, and CancelWorker stops it through a shared static
 * token source. One MiscDataService instance serves the whole worker run. Each pass waits, then
 * checks registration, whether a log of either kind exists, and network availability; if all three
 * pass, it posts the oldest log of one kind and waits for that post. Errors other than
 * cancellation are traced and passed to the handler given to Run without stopping the loop.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;

namespace CloudServiceWorker.Services
{
    internal static class DataCollectionService
    {
        private static readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private const int SLEEP_TIMER = 30 * 1000; // 30 Seconds
        private const int ACTIVE_TIMER = 30 * 1000 / 6; // 5 Seconds
        /// <summary>
        /// Starts at SLEEP_TIMER, so the first pass comes 30 s after start. It switches to
        /// ACTIVE_TIMER (5000 ms) while logs remain or the network is down.
        /// </summary>
        private static int waitTimer = SLEEP_TIMER;
        public static bool WorkerRunning { get; private set; } = false;
        private static Action<Exception, string> ExceptionHandler = null;

        public static bool Run(Action<Exception, string> exceptionHandler = null)
        {
            // A second call while the loop runs returns false and leaves the earlier handler in
            // place.
            if (WorkerRunning) { return false; }

            ExceptionHandler = exceptionHandler;
            Task.Run(() => RunWorker(cancellationTokenSource.Token));

            return true;
        }

        public static void CancelWorker()
        {
            cancellationTokenSource.Cancel();
        }

        private static void RunWorker(CancellationToken token)
        {
            WorkerRunning = true;
            
            // Created once per worker run and reused by every pass, so any state it holds carries
            // across passes.
            MiscDataService miscDataService = new MiscDataService();

            while (true)
            {
                try
                {
                    Task.Delay(waitTimer, token).Wait(token);

                    token.ThrowIfCancellationRequested();

                    if (!AuthenticationService.IsRegistered)
                    {
                        Trace.WriteLine($"[{typeof(DataCollectionService)}] - Optimo not registered yet! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    Trace.WriteLine($"[{ typeof(DataCollectionService)}] - Checking if there is Data collection to report [{ DateTime.Now:yyyy-MM-dd HH:mm}]");

                    // Either kind of log keeps the worker active; with none, the wait backs off to
                    // 30 s.
                    if (!(miscDataService.HasDSRCTesterLogs() || miscDataService.HasRDIWriteLogs()))
                    {
                        Trace.WriteLine($"[{typeof(DataCollectionService)}] - No Data collection activity to report! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    // Example: while logs remain, passes run 5 s apart and each posts at most one
                    // log, so a backlog of five needs at least five passes.
                    waitTimer = ACTIVE_TIMER;

                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        Trace.WriteLine($"[{typeof(DataCollectionService)}] - Waiting for network! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        continue;
                    }

                    bool result = false;
                    Task resBus;

                    // Tester logs take priority, so a write log is posted only on a pass where
                    // HasDSRCTesterLogs reports none.
                    if (miscDataService.HasDSRCTesterLogs())
                    {
                        Trace.WriteLine($"[{typeof(DataCollectionService)}] - Posting DSRC tester activity! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        resBus = Task.Run<bool>(async () => result = await miscDataService.PostOldestDSRCTesterLog());
                    }
                    else
                    {
                        Trace.WriteLine($"[{typeof(DataCollectionService)}] - Posting RDI Write Log! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        resBus = Task.Run<bool>(async () => result = await miscDataService.PostOldestRDIWriteLog());
                    }

                    // Wait(token) ends early with OperationCanceledException on cancellation; the
                    // token is not passed into the posting call itself.
                    resBus.Wait(token);

                    // A faulted post surfaces as an AggregateException that the general catch
                    // traces and reports. waitTimer stays at 5 s, so the post is retried on the
                    // next pass.
                    if (resBus.Exception != null)
                        throw resBus.Exception;
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception exp)
                {
                    Trace.WriteLine($"[{nameof(DataCollectionService)}] - {exp}");

                    try
                    {
                        // Handler failures are caught and traced, so reporting can never stop the
                        // loop.
                        ExceptionHandler?.Invoke(exp, nameof(DataCollectionService));
                    }
                    catch (Exception excp)
                    {
                        Trace.WriteLine($"Exception {excp} occurred when logging {nameof(DataCollectionService)} exception!");
                    }
                }
            }

            WorkerRunning = false;
        }
    }
}
