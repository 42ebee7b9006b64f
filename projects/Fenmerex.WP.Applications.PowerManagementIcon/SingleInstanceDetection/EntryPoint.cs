/*
 * Program entry point that checks for a named system-wide mutex. Only when that mutex does not
 * exist yet does it create and hold it and start the WPF application through
 * SingleInstanceManager. A later launch finds the mutex, traces a message and returns without
 * starting anything.
 */
#region

using System;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.Enum;
using Action = System.Action;

#endregion

namespace Fenmerex.WP.Applications.PowerManagementIcon.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced for the life of the process.
        /// </summary>
        static System.Threading.Mutex _m;

        #region Methods

        static bool IsSingleInstance()
        {
            try
            {
                // Succeeds only when another process already holds the name; any exception, such
                // as the mutex not existing, is taken to mean this is the first instance.
                System.Threading.Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                _m = new System.Threading.Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        #endregion

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[POWER_MANAGEMENT_ICON.EntryPoint.Main] entered ----------------------------------");

            try
            {
                var manager = new SingleInstanceManager();

                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting POWER_MANAGEMENT_ICON...");
                    manager.Run(args);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(
                                "EXCEPTION-POWER_MANAGEMENT_ICON.EntryPoint.Main ----------------------------\n" +
                                "Exception details: " + "message=" + ex.Message + "\n" +
                                "Inner Exception message=" + (ex.InnerException != null ? ex.InnerException.Message : ""));
            }
        }
    }
}
