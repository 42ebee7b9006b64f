namespace Fenmerex.WP.Applications.Taximeter.Host.SingleInstanceDetection
{
    using System.Windows;

    /// <summary>
    /// The main point of interaction between the app's startup logic and the 
    /// single-instance code.
    /// </summary>
    public class SingleInstanceManager
    {
        App _app;

        /// <summary>
        /// The method called to start the app up.
        /// Called on the first instance of the app only.
        /// </summary>
        /// <param name="commandLineArgs"></param>
        public void Run(string[] commandLineArgs)
        {
            // The App is constructed and run only in the process that acquired the mutex.
            _app = new App();

            // app is handling the initialization itself.
            _app.Run();
        }

        public void ActivateWindow()
        {
        }
    }
}
