/*
 * A custom Main lets the app run only when this process can take the named mutex. It shows a
 * splash screen on landscape or square screens, then runs the WPF App. Any exception that escapes
 * startup or the run is traced, and Main then returns.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;


namespace Fenmerex.WP.Applications.FieldFlash.Host.SingleInstanceDetection;

public class EntryPoint
{
    /// <summary>
    /// Created when the class is first used, with a request for initial ownership; if another
    /// process already holds the mutex, the WaitOne below reports that.
    /// </summary>
    static readonly Mutex singleton = new Mutex(true, "OPTIMO_APP_MUTEX");
    static readonly SplashScreen ss = new SplashScreen("fieldflash.png");

    [STAThread]
    public static void Main()
    {
        Trace.WriteLine("[FieldFlash.EntryPoint.Main] entered ----------------------------------");
        try
        {
            // A zero timeout tests ownership without waiting; an abandoned mutex is now owned by
            // this instance.
            bool isOnlyInstance;
            try { isOnlyInstance = singleton.WaitOne(TimeSpan.Zero, true); }
            catch (AbandonedMutexException) { isOnlyInstance = true; }
            if (!isOnlyInstance)
            {
                Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running");
                Application.Current?.Shutdown();
                return;
            }

            // The splash closes by itself once the app has loaded and is not kept topmost.
            if (SystemParameters.PrimaryScreenHeight <= SystemParameters.PrimaryScreenWidth)
                ss.Show(true, false);

            var app = new App();
            app.Run();
        }
        catch (Exception e)
        {
            Trace.WriteLine("EXCEPTION-Field Flash.EntryPoint.Main ----------------------------\n" +
                            "Exception details: message=" + e.Message + "\n" +
                            "Inner Exception message=" + e.InnerException?.Message);
        }
    }
}
