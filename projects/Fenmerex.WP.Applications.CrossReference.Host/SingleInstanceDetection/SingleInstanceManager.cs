/*
 * Creates the App, keeps it in _app and runs it, blocking until the application shuts down.
 */
namespace Fenmerex.WP.Applications.CrossReference.Host.SingleInstanceDetection
{
    public class SingleInstanceManager
    {
        App _app;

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
