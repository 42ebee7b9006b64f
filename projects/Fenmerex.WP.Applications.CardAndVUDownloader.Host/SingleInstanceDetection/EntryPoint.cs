using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Host.SingleInstanceDetection
{
    /// <summary>
    /// Utility class to manage the mutex name.
    /// </summary>
    public class EntryPoint
    {
        /// <summary>
        /// The mutex is named, so any process using the same name, not only this tool, blocks a
        /// second start.
        /// </summary>
        private static readonly Mutex singleton = new Mutex(true, "OPTIMO_APP_MUTEX");
        private static readonly SplashScreen ss = new SplashScreen("cardandvudownloader.png");

        /// <summary>
        ///  DON'T change the name of this function.  It must be named Main.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Trace.WriteLine("[FieldFlash.EntryPoint.Main] entered ----------------------------------");

            try
            {
                // A zero timeout checks ownership without waiting; if another process holds the
                // mutex, this one exits before any window is created. An abandoned mutex is now
                // owned by this instance.
                bool isOnlyInstance;
                try { isOnlyInstance = singleton.WaitOne(TimeSpan.Zero, true); }
                catch (AbandonedMutexException) { isOnlyInstance = true; }
                if (!isOnlyInstance)
                {
                    Trace.WriteLine(
                        @"OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running");

                    Application.Current?.Shutdown();
                    return;
                }

                // The splash screen shows only when the primary screen is not taller than it is
                // wide, and closes itself automatically.
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    ss.Show(true, false);

                var app = new Host.App();

                app.Run();
            }
            catch (Exception exException)
            {
                // Start-up failures are only traced; the process then ends without a message to
                // the user.
                Trace.WriteLine(@"EXCEPTION-CardAndVUDownloader.EntryPoint.Main ----------------------------
Exception details: message=" + exException.Message + @"
Inner Exception message=" + exException.InnerException?.Message);
            }
        }
    }
}
