using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.SensorTest.Host.SingleInstanceDetection
{
    /// <summary>
    /// Entry class that runs before any WPF application exists, so the splash and the
    /// single-instance check both happen ahead of App startup.
    /// </summary>
    public class EntryPoint
    {
        /// <summary>
        /// Held in a static field so the owned mutex stays referenced for the life of the process
        /// and keeps other copies out.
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
            } // Success, running snother instance?

            // More that one instance.
            return false;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[SensorTest.EntryPoint.Main] entered ----------------------------------");

            try
            {
                SingleInstanceManager manager = new SingleInstanceManager();
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                {
                    // The splash is shown only when the primary screen is not taller than it is
                    // wide, so a portrait display gets no splash.
                    ss.Show(true, true);
                }

                // This check runs after the splash is shown, so a second copy may flash the splash
                // before it returns.
                if (!IsSingleInstance())
                {
                    Trace.WriteLine(
                        "OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                    return;
                }
                Trace.WriteLine("Starting SensorTest...");
                // Blocks until the application exits, while the static mutex stays held.
                manager.Run(args);
            }
            catch (Exception e)
            {
                //If an exception is caught here then it means we have exposed a critical error and have not caught it further back down the stack.
                Trace.WriteLine("EXCEPTION-SensorTest.EntryPoint.Main ----------------------------\nException details: message="+e.Message+"\nInner Exception message="+(e.InnerException != null ? e.InnerException.Message : string.Empty) );
            }
        }
        /// <summary>
        /// The image name is resolved as a resource of the entry assembly, so it must stay built
        /// into the host project.
        /// </summary>
        static SplashScreen ss = new SplashScreen("sensors.png");
    }
}
