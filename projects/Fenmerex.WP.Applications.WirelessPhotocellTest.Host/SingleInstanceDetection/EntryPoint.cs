/*
 * Process entry point. It shows a splash image on landscape screens, then starts the WPF
 * application only if no process already holds the named OPTIMO_APP_MUTEX. A second launch only
 * traces and returns. Any exception during startup or the run is traced and swallowed, after which
 * Main returns.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Host.SingleInstanceDetection {
    public class EntryPoint {
        private static SplashScreen ss = new SplashScreen("wireless-photocell.png");
        /// <summary>
        /// Held in a static field so the owned mutex stays alive, and other launches see it, for as
        /// long as this process runs.
        /// </summary>
        private static Mutex _m;

        private static bool IsSingleInstance() {
            try {
                // Success means another process created the mutex. Any exception, not only a
                // missing mutex, is taken to mean this is the first instance.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch {
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }

            return false;
        }

        [STAThread]
        public static void Main(string[] args) {
            Trace.WriteLine("[WirelessPhotocellTest.EntryPoint.Main] entered ----------------------------------");

            try {
                var instanceManager = new SingleInstanceManager();

                if (SystemParameters.PrimaryScreenWidth >= SystemParameters.PrimaryScreenHeight) //is it landscape
                    ss.Show(true, true);

                if (IsSingleInstance() == false) {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else {
                    Trace.WriteLine("Starting WirelessPhotcellTest...");
                    instanceManager.Run(args);
                }
            }
            catch (Exception e) {
                Trace.WriteLine("EXCEPTION-WirelessPhotocellTest.EntryPoint.Main ----------------------------\n" +
                                    "Exception details: message=" + e.Message +
                                    "\nInner Exception message=" + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
        }
    }
}
