using System.Windows;
using System.Linq;
using System.Windows.Threading;


namespace Fenmerex.WP.Applications.GNSS.SingleInstanceDetection
{
	public class SingleInstanceManager
	{
		private App _app;

		/// <summary>
		/// The arguments are not passed on to App.
		/// </summary>
		public void Run(string[] commandLineArgs)
		{
            _app = new App();

			//'App' is our class, which derives from 'win.application'
			_app.Run();
		}

		public void ActivateWindow()
		{  
		}
	}
}
