/*
 * Starts the process: Main shows the splash screen on a landscape or square screen, then uses a
 * named system mutex to decide whether this is the first instance. Only the first instance starts
 * the app through SingleInstanceManager.Run, and any other traces a message and exits.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.Taximeter.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        private static SplashScreen ss = new SplashScreen("taximeter.png"); 

        /// <summary>
        /// Holds the created mutex in a static field for the life of the process, so the name stays
        /// taken while this instance runs.
        /// </summary>
        private static Mutex _m;

        private static bool IsSingleInstance()
        {
            try
            {
                // Success means another process already created the mutex; any exception leads to
                // the catch, which creates the mutex and owns it.
                var m = Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        /// <summary>
        /// WPF requires the startup thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[Taximeter.EntryPoint.Main] entered ----------------------------------");
            try
            {
                var manager = new SingleInstanceManager();

                //If Horizontal - display splash screen
                if (SystemParameters.PrimaryScreenHeight <= SystemParameters.PrimaryScreenWidth) ss.Show(true, true);

                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting Taximeter...");
                    manager.Run(args);
                }
                
            }
            catch (Exception exp)
            {
                // Only the message and the inner message are traced; Main then returns and the
                // process ends.
                Trace.WriteLine("EXCEPTION-Taximeter.EntryPoint.Main ----------------------------\n" +
                    "Exception details: message=" + exp.Message + "\nInner Exception message=" + (exp.InnerException != null ? exp.InnerException.Message : string.Empty));
            }
        }
    }
}
