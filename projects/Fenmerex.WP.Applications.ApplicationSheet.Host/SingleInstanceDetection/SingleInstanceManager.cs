/*
 * Creates the WPF App and runs it; Run blocks until the application shuts down.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Host.SingleInstanceDetection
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
