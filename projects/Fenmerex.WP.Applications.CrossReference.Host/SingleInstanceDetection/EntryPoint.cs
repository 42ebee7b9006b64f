/*
 * Custom Main that shows a splash screen on screens that are not taller than wide. It then starts
 * the WPF app through SingleInstanceManager, but only if this process creates the named mutex. A
 * second instance just writes a trace line and returns from Main. Any exception during startup is
 * traced with its message and inner message, then swallowed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.CrossReference.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Created in the static initializer, so the image is loaded when EntryPoint is first used.
        /// </summary>
        private static readonly SplashScreen ss = new SplashScreen("cross_ref.png");

        #region Private Members

        /// <summary>
        /// Holds the created mutex for the life of the process, so it stays referenced while the
        /// app runs.
        /// </summary>
        static Mutex _m;
        /// <summary>
        /// Any exception from OpenExisting, not only a missing mutex, counts as "no other instance"
        /// and leads to creating and owning the mutex.
        /// </summary>
        static bool IsSingleInstance()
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
            //More than one instance.
            return false;
        }

        #endregion

        #region Entry Point

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[CROSS_REFERENCE.EntryPoint.Main] entered ----------------------------------");
            try
            {
                var singleInstanceManager = new SingleInstanceManager();

                // The splash shows only when height does not exceed width: 1920x1080 shows it,
                // 1080x1920 does not; both arguments set autoClose and topMost.
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    ss.Show(true,true);

                // Checking for single instance
                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting CROSS_REFERENCE...");
                    // App.Run blocks until the application shuts down, with the mutex still held.
                    singleInstanceManager.Run( args );
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EXCEPTION-CROSS_REFERENCE.EntryPoint.Main ----------------------------\n" +
                                    "Exception details: message=" + ex.Message + "\nInner Exception message=" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty));
            }
        }

        #endregion
    }
}
