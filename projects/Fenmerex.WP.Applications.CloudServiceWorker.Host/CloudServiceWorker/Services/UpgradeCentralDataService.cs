/*
 * Runs a background loop that repeatedly uploads the oldest pending VU activity log, one per pass.
 * Run starts the loop on a thread-pool task, and CancelWorker stops it through a shared static
 * token. Each pass waits, then checks registration, pending logs and network availability in that
 * order. The wait is 30 seconds while idle and 5 seconds while logs remain. Errors are traced and
 * passed to an optional handler without ending the loop.
 */
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace CloudServiceWorker.Services
{
    internal class UpgradeCentralDataService
    {
        #region Fields
        /// <summary>
        /// Idle wait in milliseconds, used when the device is unregistered or has nothing to
        /// report.
        /// </summary>
        private const int SLEEP_TIMER = 30000;
        /// <summary>
        /// Shorter wait used while logs remain, so a backlog drains one log every 5 seconds.
        /// </summary>
        private const int ACTIVE_TIMER = 5000;
        private static readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Carries the delay chosen in one pass into the next pass's wait, and starts at the idle
        /// value.
        /// </summary>
        private static int waitTimer = SLEEP_TIMER;
        #endregion Fields

        #region Properties

        public static bool WorkerRunning { get; private set; } = false;
        private static Action<Exception, string> ExceptionHandler = null;
        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns false without starting anything while a worker is already running; otherwise it
        /// stores the handler and returns true before the loop has begun.
        /// </summary>
        public static bool Run(Action<Exception, string> exceptionHandler = null)
        {
            if (WorkerRunning) { return false; }
            ExceptionHandler = exceptionHandler;
            var task = Task.Run(() => RunWorker(cancellationTokenSource.Token));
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
                    // Waiting with the token lets CancelWorker interrupt even a 30-second sleep,
                    // which surfaces as OperationCanceledException.
                    Task.Delay(waitTimer, token).Wait(token);
                    token.ThrowIfCancellationRequested();

                    if (AuthenticationService.IsRegistered == false)
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDataService)}] - Optimo not registered yet! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    Trace.WriteLine($"[{typeof(UpgradeCentralDataService)}] - Checking if there is VU activity to report [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                    UpgradeCentralService upgradeCentralService = new UpgradeCentralService();
                    if (!upgradeCentralService.HasVUActivityLogs())
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDataService)}] - No VU Activity to report! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        waitTimer = SLEEP_TIMER;
                        continue;
                    }

                    // Set before the network check, so an offline device with pending logs checks
                    // again every 5 seconds.
                    waitTimer = ACTIVE_TIMER;

                    if (NetworkInterface.GetIsNetworkAvailable() == false)
                    {
                        Trace.WriteLine($"[{typeof(UpgradeCentralDataService)}] - Waiting for network! [{DateTime.Now:yyyy-MM-dd HH:mm}]");
                        continue;
                    }

                    bool result = false;
                    Trace.WriteLine($"[{typeof(UpgradeCentralDataService)}] - Posting VU activity! [{DateTime.Now:yyyy-MM-dd HH:mm}]");

                    var postTask = Task.Run(async () => result = await upgradeCentralService.PostOldestVUActivityLog());
                    postTask.Wait();

                    if (postTask.Exception != null)
                    {
                        throw postTask.Exception;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is the only way out of the loop; every other exception is
                    // handled and the loop continues.
                    break;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"[{nameof(UpgradeCentralDataService)}] - {ex}");
                    // The handler's own failures are traced here so a throwing handler cannot end
                    // the worker.
                    try
                    {
                        ExceptionHandler?.Invoke(ex, nameof(UpgradeCentralDataService));
                    }
                    catch (Exception exxx)
                    {
                        Trace.WriteLine($"Exception {exxx} occurred when logging {nameof(UpgradeCentralDataService)} exception!");
                    }
                }
            }
            WorkerRunning = false;
        }
        #endregion Methods
    }
}
