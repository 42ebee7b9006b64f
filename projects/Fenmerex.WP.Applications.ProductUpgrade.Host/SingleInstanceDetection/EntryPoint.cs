/*
 * Process entry point: it shows a splash screen on screens that are not portrait, checks a named
 * system mutex to see whether another instance is running, and starts the WPF application through
 * SingleInstanceManager only when no other instance is found. The mutex is created already owned
 * and is kept in a static field for the life of the process. Exceptions that escape startup are
 * traced with their message and inner message, and Main then returns normally.
 */
using Fenmerex.WP.Common.XCut.Messages;
using System;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.ProductUpgrade.Host.SingleInstanceDetection
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using Common.Helpers.CaliburnMicroExtensions;
    using Unity;
    using Fenmerex.WP.Common.XCut.Messages;

    public class EntryPoint
    {
        /// <summary>
        /// Keeping the created mutex in a static field holds a reference to it until the process
        /// exits, so later instances can open it.
        /// </summary>
        private static Mutex _m;

        private static SplashScreen ss = new SplashScreen("download.png");

        /// <summary>
        /// If OpenExisting succeeds, another process already holds the name; any exception, not
        /// just a missing mutex, is taken to mean no other instance and creates the mutex.
        /// </summary>
        private static bool IsSingleInstance()
        {
            try
            {
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        [
            System.STAThreadAttribute()]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[PRODUCT_UPGRADE.EntryPoint.Main] entered ----------------------------------");

            try
            {
                var manager = new SingleInstanceManager();

                // Shown when the height is not greater than the width, with auto-close and topmost
                // both set.
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    ss.Show(true, true);


                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting PRODUCT_UPGRADE...");
                    manager.Run(args);
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                string innerMessage = e.InnerException != null ? e.InnerException.Message : string.Empty;
                Trace.WriteLine("EXCEPTION-PRODUCT_UPGRADE.EntryPoint.Main ----------------------------\nException details: message=" + message + "\nInner Exception message=" + innerMessage);
            }

        }
    }
}
