/*
 * Creates the WPF App and runs it; Run blocks until the application shuts down.
 */
using Caliburn.Micro;
using System.Windows;

using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA;

namespace Fenmerex.WP.Applications.SE5000CS.Host.SingleInstanceDetection
{
	public class SingleInstanceManager
	{
		private App _app;

		public void Run(string[] commandLineArgs)
		{
			_app = new App();
			_app.Run();
		}

		public void ActivateWindow()
		{
		}
	}
}
