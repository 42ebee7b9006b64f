/*
 * Starts the WPF application only when no other process holds the named system mutex. Main shows a
 * splash screen on a landscape or square primary screen and then calls IsSingleInstance. That call
 * either finds the mutex and reports another instance, or creates and owns the mutex in _m before
 * SingleInstanceManager.Run starts the App. Any exception in Main is traced and swallowed.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL;
using Unity;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.WorkshopSettings.Host.SingleInstanceDetection
{
    /// <summary>
    /// Interaction logic for EntryPoint
    /// This class serves the purpose of starting the Application in a single instance scenario
    /// </summary>
    public class EntryPoint
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays reachable, and the name stays visible to
        /// other processes, while this instance runs.
        /// </summary>
        private static Mutex _m;

        /// <summary>
        /// Created by the static initializer, before Main runs; only Main shows it.
        /// </summary>
        private static SplashScreen ss = new System.Windows.SplashScreen("workshopsettings.png");

        /// <summary>
        /// Test if the Mutex already exists (which means an instance of the application is running already)
        /// </summary>
        /// <returns>true if no other running instance is found. false if another instance is found.</returns>
        private static bool IsSingleInstance()
        {
            try
            {
                // Succeeds only if another process already created the name; the returned handle
                // is not kept.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");

            }
            catch
            {
                // Any exception from OpenExisting leads here, not only a missing name;
                // initiallyOwned true makes this process the owner.
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Application Entry point
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            System.Diagnostics.Trace.WriteLine("[WORKSHOP_SETTINGS.EntryPoint.Main] entered " + "----------------------------------");
            try
            {

                SingleInstanceManager manager = new SingleInstanceManager();
 
                // Shows the splash only when height is not greater than width: 1920x1080 shows it,
                // 1080x1920 skips it; autoClose closes it once the app starts, and topMost keeps
                // it above other windows.
                if (!(System.Windows.SystemParameters.PrimaryScreenHeight > System.Windows.SystemParameters.PrimaryScreenWidth))
                {
                    ss.Show(true, true);
                }

                // With another instance present, only a trace line is written and Main returns, so
                // this process ends without creating App.
                if (!IsSingleInstance())
                {
                    System.Diagnostics.Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - " +
                                                       "There is already an " + "OPTIMO" + " Application running, activating existing Window...");

                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Starting WORKSHOP_SETTINGS...");
                    manager.Run(args);
                }
            }
            catch (Exception e)
            {
                // Exceptions are traced rather than rethrown, so Main returns normally; only the
                // first inner exception's message is included.
                System.Diagnostics.Trace.WriteLine("EXCEPTION-WORKSHOP_SETTINGS.EntryPoint.Main " + "----------------------------\n" +
                                                "Exception details: message=" + e.Message + "\nInner Exception message=" + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
        }

  
    }
}
