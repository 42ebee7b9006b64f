/*
 * Starts the application only when no other process already has the named mutex that
 * IsSingleInstance looks for. Main creates a SingleInstanceManager and shows the splash screen on
 * a landscape or square primary screen. It then either logs that another instance exists or passes
 * the arguments to the manager's Run. Any exception from these steps is written to trace output
 * and swallowed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Fenmerex.WP.Applications.DSRC622.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        #region Properties

        /// <summary>
        /// Held in a static field so the owned mutex stays referenced while the process runs.
        /// </summary>
        static Mutex m_oMutex;

        private static SplashScreen ss = new SplashScreen("dsrcSplash.png");

        #endregion Properties

        #region SingleInstance methods

        /// <summary>
        /// Returns false when the named mutex can already be opened; if opening throws for any
        /// reason, creates the mutex owned by this thread and returns true.
        /// </summary>
        private static bool IsSingleInstance()
        {
            try
            {
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                // running 1st instance
                m_oMutex = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true; // 1st instance
            }

            // an application instance is already running
            return false;
        }

        #endregion SingleInstance methods

        /// <summary>
        /// Application Entry Point
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[DSRC622.EntryPoint.Main] entered ----------------------------------");

            try
            {
                SingleInstanceManager manager = new SingleInstanceManager();

                if (SystemParameters.PrimaryScreenHeight <= SystemParameters.PrimaryScreenWidth)  //make sure it's not in the portrait mode
                   ss.Show(true, true);
                
                // A second instance only writes a trace line, and Main then returns.
                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                   
                    Trace.WriteLine("Starting DSRC622...");
                    manager.Run(args);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EXCEPTION-PRODUCT_UPGRADE.EntryPoint.Main ----------------------------\n" +
                    "Exception details: message=" + ex.Message + "\nInner Exception message=" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty));
            }
        }
    }
}
