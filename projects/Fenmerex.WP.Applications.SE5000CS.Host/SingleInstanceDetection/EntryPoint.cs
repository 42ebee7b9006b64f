/*
 * Starts the process by possibly showing a splash image, then checks a named system mutex. Only
 * the first instance hands control to SingleInstanceManager to run the WPF application; later
 * instances log a message and return. Any exception during startup is traced, not rethrown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.Services.Contracts;
using System.Windows;
using Unity;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;

namespace Fenmerex.WP.Applications.SE5000CS.Host.SingleInstanceDetection
{
	public class EntryPoint
	{
		/// <summary>
		/// Keeps the mutex created by the first instance referenced for the life of the process.
		/// </summary>
		private static Mutex _m;
        private static readonly SplashScreen ss = new SplashScreen("se5000cs.png");
		/// <summary>
		/// Opening the mutex succeeds only when another process already created it; the failure
		/// path creates it with initial ownership and returns true.
		/// </summary>
		private static bool IsSingleInstance()
		{
			try
			{
				Mutex.OpenExisting("OPTIMO_APP_MUTEX");
			}
			catch
			{
				// first instance since mutex does not already exist
				_m = new Mutex(true, "OPTIMO_APP_MUTEX");
				return true;
			}
			return false;
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Trace.WriteLine(
				"[SE5000CS.EntryPoint.Main] entered ----------------------------------");
			try
			{
				var instanceManager = new SingleInstanceManager();

                // The splash appears unless the primary screen is taller than it is wide, so it
                // shows at 1920x1080 but not at 1080x1920.
                if (!(SystemParameters.PrimaryScreenHeight > SystemParameters.PrimaryScreenWidth))
                    ss.Show(true, true);

                if (!IsSingleInstance())
                {
					Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
				}
				else
				{
					Trace.WriteLine("Starting SE5000CS...");
					instanceManager.Run(args);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("EXCEPTION-SE5000CS.EntryPoint.Main ----------------------------\n" + 
               		"Exception details: message=" + ex.Message + "\n" +
               		"Inner Exception message=" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty));
			}
		}
	}
}
