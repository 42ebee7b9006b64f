/*
 * Main traces its entry and shows the splash screen only when the primary screen is at least as
 * wide as it is tall. It then uses the named mutex to decide whether to start the App through
 * SingleInstanceManager. Any exception from these steps is traced and not rethrown, so Main
 * returns normally.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Threading;

namespace Fenmerex.WP.Applications.Calibration.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Mutex lock for single instance detection
        /// </summary>
        private static Mutex _m;

        /// <summary>
        /// Determines if there is another instance of the application already running.
        /// </summary>
        /// <returns></returns>
        private static bool IsSingleInstance()
        {
            // OpenExisting succeeds only when another process already created the named mutex,
            // which yields false; when it throws, the catch creates and owns the mutex and reports
            // this process as the single instance.
            try
            {
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                // Holding the mutex in a static field keeps it referenced while the app runs.
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        static SplashScreen ss = new SplashScreen("calibration.png");

        /// <summary>
        /// Main entry point
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[Calibration.EntryPoint.Main] entered ----------------------------------");
            try
            {
                var manager = new SingleInstanceManager();
                if (SystemParameters.PrimaryScreenHeight <= SystemParameters.PrimaryScreenWidth)
                {
                    // With autoClose true, WPF closes the splash once the application has loaded;
                    // with topMost true, it stays above other windows.
                    ss.Show(true, true);
                }

                if (!IsSingleInstance())
                {
                    // In this case only the trace is written, and Main returns without running an
                    // App.
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting Calibration...");
                    manager.Run(args);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EXCEPTION-Calibration.EntryPoint.Main ----------------------------\n" +
                                "Exception details: message=" + ex.Message +
                                "\nInner Exception message=" + (ex.InnerException != null ? ex.InnerException.Message : null));
            }
        }
    }
}
