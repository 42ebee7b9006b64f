/*
 * Keeps cloud-side registration data current from a background loop: Run starts RunWorker on the
 * thread pool, and CancelWorker ends it through a shared static token source. Each pass waits,
 * then checks three things in order: registration, whether an update is still due, and network
 * availability. The outcome picks the next wait. A due update runs to completion before the next
 * pass starts. Failures are traced and passed to the handler given to Run, and the loop goes on;
 * only cancellation ends it and clears WorkerRunning.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;

namespace CloudServiceWorker.Services
{
    internal static class ConnectedOptimoDataService
    {
        /// <summary>
        /// One source for the class's lifetime; once it is cancelled, every token later read from
        /// it is already cancelled.
        /// </summary>
        private static readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private const int SLEEP_TIMER = 60 * 1000; // 1 minute
        private const int ACTIVE_TIMER = (60 * 1000) / 4; // 15 Seconds
        /// <summary>
        /// Delay before the next pass. It is SLEEP_TIMER (60000 ms) when idle or unregistered, and
        /// ACTIVE_TIMER (15000 ms) while an update is pending or the network is down.
        /// </summary>
        private static int waitTimer = SLEEP_TIMER;
        /// <summary>
        /// Forces one update after each worker start, even when the service reports being up to
        /// date. It is cleared only after an update finishes without throwing.
        /// </summary>
        private static bool firstUpdate = true;
        public static bool WorkerRunning { get; private set; } = false;
        private static Action<Exception, string> exceptionHandler = null;

        public static bool Run(Action<Exception, string> exceptionHandler = null)
        {
            // Returns false without starting anything while a worker loop is active, and the
            // handler passed in is not stored.
            if (WorkerRunning) { return false; }

            ConnectedOptimoDataService.exceptionHandler = exceptionHandler;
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
            firstUpdate = true;
            // Starting in active mode makes the first check come 15 s after start rather than 60
            // s.
            waitTimer = ACTIVE_TIMER;

            while (true)
            {
                try
                {
                    // Wait(token) throws OperationCanceledException on cancellation, and the first
                    // catch turns that into leaving the loop.
                    Task.Delay(waitTimer, token).Wait(token);

                    token.ThrowIfCancellationRequested();

                    if (!AuthenticationService.IsRegistered)
                    {
                        Trace.WriteLine($"[{typeof(ConnectedOptimoDataService)}] - Optimo not registered yet! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    Trace.WriteLine($"[{typeof(ConnectedOptimoDataService)}] - Checking if cloud information is outdated [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    AuthenticationService authenticationService = new AuthenticationService();

                    // Example: on the pass after a successful update, with IsUpToDate true, the
                    // loop backs off to 60 s.
                    if (!firstUpdate && authenticationService.IsUpToDate )
                    {
                        Trace.WriteLine($"[{typeof(ConnectedOptimoDataService)}] - Information up to date! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    waitTimer = ACTIVE_TIMER;

                    // Offline, waitTimer stays at 15 s, so the update is retried soon after the
                    // network returns.
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        Trace.WriteLine($"[{typeof(ConnectedOptimoDataService)}] - Waiting for network! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        continue;
                    }

                    Trace.WriteLine($"[{typeof(ConnectedOptimoDataService)}] - Updating Optimo information data! [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    Task<bool> dataUpdateTask = Task.Run(async () => await authenticationService.UpdateOptimoData());
                    // Wait() throws AggregateException if the update faults. That lands in the
                    // general catch, firstUpdate stays true and the next pass retries.
                    dataUpdateTask.Wait();

                    if (dataUpdateTask.Exception != null)
                        throw dataUpdateTask.Exception;

                    firstUpdate = false;
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception exp)
                {
                    Trace.WriteLine($"[{nameof(ConnectedOptimoDataService)}] - {exp}");

                    try
                    {
                        // Guarded so a throwing handler is only traced and cannot end the loop.
                        exceptionHandler?.Invoke(exp, nameof(ConnectedOptimoDataService));
                    }
                    catch (Exception excp)
                    {
                        Trace.WriteLine($"Exception {excp} occurred when logging {nameof(ConnectedOptimoDataService)} exception!");
                    }
                }
            }

            WorkerRunning = false;
        }
    }
}
