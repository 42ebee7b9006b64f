/*
 * Starts the application only when no other process holds the named mutex; a second copy traces a
 * message and returns. The first copy shows a splash screen unless the screen is portrait, then
 * runs App. Any exception during start-up or the run is written to the trace, and Main ends.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Host.SingleInstanceDetection
{
    public class EntryPoint
    {
        /// <summary>
        /// Because the field is static, the mutex object lives as long as the process and ownership
        /// is kept until exit. Creating it with initiallyOwned is not what decides the outcome; the
        /// WaitOne result below does.
        /// </summary>
        readonly static Mutex singleton = new Mutex(true, "OPTIMO_APP_MUTEX");
        static readonly SplashScreen ss = new SplashScreen("dsrcconfigstation.png");
        [STAThread]
        public static void Main()
        {
            Trace.WriteLine($@"[FieldFlash.EntryPoint.Main] entered ----------------------------------");

            try
            {
                // A zero timeout makes a second copy exit at once instead of waiting for the first
                // to close. An abandoned mutex is now owned by this instance.
                bool isOnlyInstance;
                try { isOnlyInstance = singleton.WaitOne(TimeSpan.Zero, true); }
                catch (AbandonedMutexException) { isOnlyInstance = true; }
                if (!isOnlyInstance)
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running");

                    Application.Current?.Shutdown();
                    return;
                }

                // The splash screen is shown only when the screen height does not exceed its
                // width; autoClose true closes it once the app has loaded.
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    ss.Show(true);

                var app = new App();

                app.Run();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EXCEPTION-DSRCConfigStation.EntryPoint.Main ----------------------------" + "\n"
                                + "Exception details: message=" + ex.Message + "\n" + "Inner Exception message=" + ex.InnerException?.Message);
            }
        }
    }
}
