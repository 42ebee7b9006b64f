using System;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Host.SingleInstanceDetection
{
    /// <summary>
    /// Default SingleInstance management across application.
    /// </summary>
    public class SingleInstanceManager
    {
         private App _app;

        /// <summary>
        /// The arguments are accepted but not passed to the application.
        /// </summary>
        public void Run(String[] commandLineArgs)
        {
            _app = new App();
            // Blocks until the application shuts down.
            _app.Run();
        }

        /// <summary>
        /// Reactivate the first instance of the application window when
        /// any other instance of the process is launched.
        /// </summary>
        public void ActivateWindow()
        {
        }
    } // class SingleInstanceManager
}
