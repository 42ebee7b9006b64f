/*
 * Run creates an App, keeps it in a field and blocks in App.Run until the application shuts down.
 */
using Fenmerex.WP.Applications.Calibration.Host;

namespace Fenmerex.WP.Applications.Calibration.Host.SingleInstanceDetection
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
