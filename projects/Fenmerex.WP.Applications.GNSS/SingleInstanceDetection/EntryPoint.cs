/*
 * Starts the GNSS application only when no other process holds the named mutex, and first shows a
 * splash screen on landscape or square primary screens. A second launch just writes a trace line
 * and exits, and any exception during startup is traced rather than rethrown.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.GNSS.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Holds the mutex created by the first instance; the static field keeps it referenced for
        /// the life of the process.
        /// </summary>
        private static Mutex _m;
        private static bool IsSingleInstance()
        {
            try
            {
                // Try to open existing mutex.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                // If exception occurred, there is no such mutex.
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                // Only one instance.
                return true;
            }
            // More than one instance.
            return false;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[Programmer.EntryPoint.Main] entered ----------------------------------");

            try
            {
                // A primary screen 1920 wide and 1080 high passes this test; the splash closes
                // automatically and stays topmost.
                if (System.Windows.SystemParameters.PrimaryScreenHeight <= System.Windows.SystemParameters.PrimaryScreenWidth)
                    ss.Show(true, true);
                var application = new SingleInstanceManager();
                if (IsSingleInstance())
                {
                    Trace.WriteLine("Starting GNSS...");
                    application.Run(args);
                }
                else
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine("EXCEPTION-Programmer.EntryPoint.Main ----------------------------\nException details: message=" + exception.Message + "\nInner Exception message=" + exception.InnerException + "");
            }
        }

        /// <summary>
        /// Constructed by the static initializer, so it exists before Main runs.
        /// </summary>
        private static System.Windows.SplashScreen ss = new System.Windows.SplashScreen("gnss.png");
    }
}
