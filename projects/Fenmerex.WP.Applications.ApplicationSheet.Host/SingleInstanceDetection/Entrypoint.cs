/*
 * Starts the application from a custom Main. It shows a splash screen when the primary screen is
 * not taller than it is wide, then runs the app only if a named system-wide mutex does not already
 * exist. The first instance creates and owns the mutex; a later instance only writes a trace line
 * and exits. Exceptions during startup are traced rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.ApplicationSheet.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Created during type initialisation, before Main runs.
        /// </summary>
        private static SplashScreen ss = new SplashScreen("app_sheets.png");
        /// <summary>
        /// Held in a static field so the owned mutex stays alive as long as the process.
        /// </summary>
        private static Mutex _m;

        private static bool IsSingleInstance()
        {
            try
            {
                // Throws when no mutex of this name exists, and that exception path is the
                // first-instance case.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[APPLICATION_SHEET.EntryPoint.Main] entered ----------------------------------");
     
            try
            {

				SingleInstanceManager manager = new SingleInstanceManager();
                if (SystemParameters.PrimaryScreenHeight <= SystemParameters.PrimaryScreenWidth)
                    ss.Show(true,true);

                if (IsSingleInstance())
                {
                    Trace.WriteLine("Starting APPLICATION_SHEET...");
                    manager.Run(args);
                }
                else
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application running, activating existing Window...");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("EXCEPTION-APPLICATION_SHEET.EntryPoint.Main ----------------------------\n" +
                                  "Exception details: message=" + e.Message + "\n" +
                                  "Inner Exception message=" + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
        }
    }
}
