/*
 * Reports DSRC update and configuration activity logs from a background loop. Run starts RunWorker
 * on the thread pool, and CancelWorker stops it through a shared static token source. A fresh
 * UpgradeCentralService is created on each registered pass to check for logs and post them. Each
 * pass waits, checks registration, the presence of either log kind and network availability, then
 * posts the oldest log of one kind and waits for that post to end. Exceptions other than
 * cancellation are traced and handed to the handler passed to Run, and the loop continues.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;

namespace CloudServiceWorker.Services
{
    /// <summary>
    /// All state and entry points are static; no instance members are used.
    /// </summary>
    internal class UpgradeCentralDSRCDataService
    {
        private static readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private const int SLEEP_TIMER = 30 * 1000; // 30 Seconds
        private const int ACTIVE_TIMER = 30 * 1000 / 6; // 5 Seconds
        /// <summary>
        /// Initially SLEEP_TIMER (30000 ms), so the first pass comes 30 s after start. ACTIVE_TIMER
        /// (5000 ms) applies while logs remain or the network is down.
        /// </summary>
        private static int waitTimer = SLEEP_TIMER;
        public static bool WorkerRunning { get; private set; } = false;
        private static Action<Exception, string> exceptionHandler = null;

        public static bool Run(Action<Exception, string> exceptionHandler = null)
        {
            // Refuses to start a second loop; the handler argument is stored only when a worker is
            // actually launched.
            if (WorkerRunning) { return false; }

            UpgradeCentralDSRCDataService.exceptionHandler = exceptionHandler;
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
                    // Cancellation during the delay throws OperationCanceledException, and the
                    // first catch turns that into leaving the loop.
                    Task.Delay(waitTimer, token).Wait(token);

                    token.ThrowIfCancellationRequested();

                    if (!AuthenticationService.IsRegistered)
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDSRCDataService)}] - Optimo not registered yet! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    Trace.WriteLine($"[{typeof(UpgradeCentralDSRCDataService)}] - Checking if there is DSRC activity to report [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    UpgradeCentralService upgradeCentralService = new UpgradeCentralService();

                    // If both kinds are absent there is nothing to send, so the wait backs off to
                    // 30 s; if either is present, the 5 s cadence is kept.
                    if (!upgradeCentralService.HasDSRCUpdateLogs() && !upgradeCentralService.HasDSRCConfigLogs())
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDSRCDataService)}] - No DSRC Activity to report! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    waitTimer = ACTIVE_TIMER;

                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDSRCDataService)}] - Waiting for network! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        // waitTimer is already 5 s here, so a pending log is retried shortly after
                        // the network returns.
                        continue;
                    }

                    bool result = false;
                    Trace.WriteLine($"[{typeof(UpgradeCentralDSRCDataService)}] - Posting DSRC activity! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                    Task resBus;

                    // Update logs go first, so a config log is posted only on a pass where
                    // HasDSRCUpdateLogs reports false.
                    if (upgradeCentralService.HasDSRCUpdateLogs())
                    {
                        resBus = Task.Run<bool>(async () => result = await upgradeCentralService.PostOldestDSRCUpdateLog());
                    }
                    else
                    {
                        resBus = Task.Run<bool>(async () => result = await upgradeCentralService.PostOldestDSRCConfigLog());
                    }

                    // Blocks this worker thread until the post ends, so each pass sends at most
                    // one log. Cancellation interrupts the wait but not the post.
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
                    Trace.WriteLine($"[{nameof(UpgradeCentralDSRCDataService)}] - {exp}");

                    try
                    {
                        // Guarded so a failing handler is traced instead of ending the loop.
                        exceptionHandler?.Invoke(exp, nameof(UpgradeCentralDSRCDataService));
                    }
                    catch (Exception excp)
                    {
                        Trace.WriteLine($"Exception {excp} occurred when logging {nameof(UpgradeCentralDSRCDataService)} exception!");
                    }
                }
            }

            WorkerRunning = false;
        }
    }
}
