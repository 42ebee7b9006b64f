using System;
using System.Threading;
using S = System.Windows;
using System.Diagnostics;



namespace Fenmerex.WP.Applications.DSRC651.Host.SingleInstanceDetection
{
    /// <summary>
    /// Application entry point, this is required to ensure only singe instance of this
    /// application (exe) can run. You cant use a wpf xaml entry point as it does not allow
    /// main method. 
    /// </summary>
    public class EntryPoint
    {
        static Mutex _m;
        private static S.SplashScreen ss = new S.SplashScreen(@"dsrcSplash.png");                

        /// <summary>
        /// The named mutex is shared across processes. Only the first instance creates and owns it,
        /// and keeping it in a static field holds it for the whole run. Any failure to open it, not
        /// only "not found", counts as no other instance.
        /// </summary>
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
                return true;
            }

            // Other instance is running.
            return false;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine(@"[DSRC651.EntryPoint.Main] entered ----------------------------------");
            try
            {
                var instanceManager = new SingleInstanceManager();
               
                // The splash screen shows only when the primary screen is not taller than it is
                // wide, which matches the landscape layout the wizard sets.
                if (!(S.SystemParameters.PrimaryScreenHeight > S.SystemParameters.PrimaryScreenWidth))
                    ss.Show(true, true);
               
                
                // A second instance just logs and returns, so Main exits without starting the app.
                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    Trace.WriteLine("Starting DSRC651...");
                    instanceManager.Run(args);
                    
                }
            }
            catch (Exception e)
            {
                // Startup exceptions are only traced, and the process then exits quietly.
                Trace.WriteLine("EXCEPTION-PRODUCT_UPGRADE.EntryPoint.Main ----------------------------\nException details: message=" + e.Message + "\nInner Exception message=" + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
        }
    }
}
