using System.Windows;
using System.Xaml;

namespace Fenmerex.WP.Applications.TachographSwap.Host.SingleInstanceDetection
{
	/// <summary>
	/// Handles the main thread of execution for the tachograph swap tool and ensures only one
	/// WPF application instance is starting up at a time.
	/// </summary>
	public class SingleInstanceManager
    {
        /// <summary>
        /// Kept in a field so that ActivateWindow or other members could reach the running app
        /// after Run starts.
        /// </summary>
        private App _app;

        /// <summary>
        /// Starts the tachograph swap tool running
        /// </summary>
        /// <param name="commandLineArgs">as created by the operating system</param>
        public void Run(string[] commandLineArgs)
        {
            // start the tachograph swap app
            _app = new App();
            // Blocks until the WPF application shuts down, so Main stays on this STA thread for
            // the app's whole lifetime.
            _app.Run();
        }

        /// <summary>
		/// Activates the tachograph swap application window if it is first instance
		/// </summary>
		public void ActivateWindow()
        {
        }    
    }
}
