/*
 * Posts VU activity logs, one per pass, from a background loop. Run starts RunWorker on the thread
 * pool, and CancelWorker stops it through a shared static token source. Each pass waits, then
 * requires registration, at least one VU activity log and an available network, and builds a new
 * UpgradeCentralService to check for and post the oldest log. The wait switches between 30 s when
 * idle and 5 s while logs remain. Errors other than cancellation are traced and sent to the
 * handler given to Run; only cancellation ends the loop.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;

namespace CloudServiceWorker.Services
{
    internal class UpgradeCentralVUDataService
    {
        private static readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private const int SLEEP_TIMER = 30 * 1000; // 30 Seconds
        private const int ACTIVE_TIMER = 30 * 1000 / 6; // 5 Seconds
        /// <summary>
        /// Not reset when the worker starts, so the first pass waits 30 s.
        /// </summary>
        private static int waitTimer = SLEEP_TIMER;
        public static bool WorkerRunning { get; private set; } = false;
        private static Action<Exception, string> exceptionHandler = null;

        public static bool Run(Action<Exception, string> exceptionHandler = null)
        {
            // Refuses a second start while the loop is active, and the new handler is then not
            // stored.
            if (WorkerRunning) { return false; }

            UpgradeCentralVUDataService.exceptionHandler = exceptionHandler;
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

            while (true)
            {
                try
                {
                    // A cancelled token makes this wait throw OperationCanceledException, which
                    // breaks out of the loop below.
                    Task.Delay(waitTimer, token).Wait(token);

                    token.ThrowIfCancellationRequested();

                    if (!AuthenticationService.IsRegistered)
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralVUDataService)}] - Optimo not registered yet! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    Trace.WriteLine($"[{typeof(UpgradeCentralVUDataService)}] - Checking if there is VU activity to report [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    UpgradeCentralService upgradeCentralService = new UpgradeCentralService();

                    // With no logs, the worker returns to the 30 s idle cadence until the next
                    // check.
                    if (!upgradeCentralService.HasVUActivityLogs())
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralVUDataService)}] - No VU Activity to report! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    // Example: with four logs pending and the network up, posts go out about 5 s
                    // apart, each pass sending at most one.
                    waitTimer = ACTIVE_TIMER;

                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralVUDataService)}] - Waiting for network! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        continue;
                    }

                    bool result = false;
                    Trace.WriteLine($"[{typeof(UpgradeCentralVUDataService)}] - Posting VU activity! [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    Task<bool> resBus = Task.Run(async () => result = await upgradeCentralService.PostOldestVUActivityLog());
                    // Waiting here keeps posts sequential. A faulted post raises
                    // AggregateException into the general catch, and the 5 s wait means a retry on
                    // the next pass.
                    resBus.Wait(token);

                    if (resBus.Exception != null)
                        throw resBus.Exception;
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception exp)
                {
                    Trace.WriteLine($"[{nameof(UpgradeCentralVUDataService)}] - {exp}");

                    try
                    {
                        // A throwing handler is caught and traced, so the loop keeps running.
                        exceptionHandler?.Invoke(exp, nameof(UpgradeCentralVUDataService));
                    }
                    catch (Exception excp)
                    {
                        Trace.WriteLine($"Exception {excp} occurred when logging {nameof(UpgradeCentralVUDataService)} exception!");
                    }
                }
            }

            // Reached only after cancellation breaks the loop, which lets Run start a worker
            // again.
            WorkerRunning = false;
        }
    }
}
