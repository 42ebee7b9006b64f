/*
 * Creates the App and runs it for the entry point, keeping the instance in _app.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Host.SingleInstanceDetection
{
    /// <summary>
    /// Creates and runs the application.
    /// </summary>
    public class SingleInstanceManager
    {
        private App _app;

        /// <summary>
        /// Creates/shows the main app UI.
        /// </summary>
        /// <param name="commandLineArgs">Command line args.</param>
        public void Run(string[] commandLineArgs)
        {
            _app = new App();
            // Blocks until the application shuts down, so the caller continues only after the app
            // has exited.
            _app.Run();
        }

        /// <summary>
        /// Application instance is being activated.
        /// </summary>
        public void ActivateWindow()
        {
        }
    }
}
