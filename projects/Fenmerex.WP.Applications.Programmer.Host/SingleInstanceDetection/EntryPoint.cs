/*
 * Main decides whether this process is the first running instance by checking a named system
 * mutex, then starts the WPF App through SingleInstanceManager only in that case; a later instance
 * only logs and returns. A splash screen is shown first on a landscape primary screen, and any
 * startup exception is traced rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        #region track the current instance
        /// <summary>
        /// Keeps the mutex this process created, and owns, referenced from a static field while the
        /// app runs.
        /// </summary>
        private static Mutex _m;
        private static bool IsSingleInstance()
        {
            try
            {
                // Opening succeeds only when another process already created the name; the
                // exception thrown for a missing name marks this process as first.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                _m = new Mutex(true, "OPTIMO_APP_MUTEX"); //should only be one
                return true;
            }
            return false;
        }
        #endregion

        // Displays the window first before spending all that time loading the assembly

        // the file must also be added as a resource
        private static SplashScreen ss = new SplashScreen("programmer.png");

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[Programmer.EntryPoint.Main] entered ----------------------------------");
            try
            {   
                
                // Example: a 1080-high, 1920-wide screen is landscape, so the splash shows,
                // closing automatically and staying topmost.
                bool isportrait = SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth;
                if (!isportrait)
                    ss.Show(true, true);

                var i = new SingleInstanceManager();

                if (IsSingleInstance() == false)
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting Programmer...");

                    // Blocks inside Application.Run until the app's message loop ends.
                    i.Run(args);
                }
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is logged.
                Trace.WriteLine("EXCEPTION-Programmer.EntryPoint.Main ----------------------------\n"+
                    "Exception details: message=" + ex.Message +
                    "\nInner Exception message=" + (ex.InnerException != null ?
                    ex.InnerException.Message : null));
            }

        }
    }
} // namespace Fenmerex.WP.Applications.Programmer.Host.SingleInstanceDetection
