using System.Threading;
using System;
using System.Diagnostics;
using Fenmerex.WP.Resources;
using System.Windows;

namespace Fenmerex.WP.Applications.TachographSwap.Host.SingleInstanceDetection
{
	/// <summary>
	/// Provides an entry point to the system and checks that there are not multiple instances
	/// of the application being launched simultaneously.
	/// </summary>
	public class EntryPoint
    {
        #region Splash Screen
        /// <summary>
        /// Created in the static initializer, so the splash image is loaded before Main runs; it is
        /// only shown when the screen is not taller than it is wide.
        /// </summary>
        static SplashScreen ss = new SplashScreen("tacho_swap.png");
        #endregion

        #region Detect Multiple Instances
        // Mutex to prevent there being multiple instances of the swap tool running at the same time.
        // Mutex declaration held in a static field to defeat the garbage collector
        private static Mutex _m;

        /// <summary>
        /// Determines if the tachograph swap tool is already running
        /// </summary>
        /// <returns>true if no other instance is running, false if one is</returns>
        static bool IsSingleInstance()
        {
            // Try to open existing mutex.
            try
            {
                // The handle is discarded here; only the absence of the named mutex matters, which
                // surfaces as an exception.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                // Open new mutex.
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                // This process now owns the named mutex for as long as _m stays reachable, which
                // blocks any later launch.
                return true;
            }
            // Another process already holds the mutex, so this launch must not start the app.
            return false;
        }
        #endregion

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[TachoSwap.EntryPoint.Main] entered ----------------------------------");

            try
            {
                // Created before the check but only used when this is the first instance.
                SingleInstanceManager sim = new SingleInstanceManager();
                    // Portrait screens skip the splash entirely; a square screen still shows it.
                    if(!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    {
                        ss.Show(autoClose: true,
                            topMost: true);
                    }
                
                // The splash is shown before the check, so a second launch still flashes it
                // briefly before exiting.
                if (IsSingleInstance())
                {

                    Trace.WriteLine("Starting TachoSwap...");
                    sim.Run(args);
                }
                else
                {
                    // Nothing is activated here; this branch only logs and lets Main return.
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
            }
            catch (Exception ex)
            {
                // Startup failures are only traced, so the process exits quietly with no message
                // box.
                Trace.WriteLine(string.Format("EXCEPTION-TachoSwap.EntryPoint.Main ----------------------------" + "\n" +
                                             "Exception details: message={0}" + "\n" +
                                             "Inner Exception message={1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : null));
            }
        }
    }
}
