/*
 * Creates the WPF App and runs it, once EntryPoint's single-instance check passes.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.ComponentModel.Composition;
using System.Windows.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.WorkshopSettings.Host.SingleInstanceDetection
{
    public class SingleInstanceManager
    {
        private App _app;

        /// <summary>
        /// Runs the application.
        /// </summary>
        /// <param name="commandLineArgs">Command line arguments.</param>
        public void Run(string[] commandLineArgs)
        {
            // App.Run blocks this thread until the application shuts down; the instance stays
            // referenced in _app.
            _app = new App();
            _app.Run();
        }

        public void ActivateWindow()
        {
        }
    }
}
