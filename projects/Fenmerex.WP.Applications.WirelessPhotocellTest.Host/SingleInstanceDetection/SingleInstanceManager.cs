/*
 * Creates the App and runs it; Run blocks until the application shuts down.
 */
using Fenmerex.WP.Applications.WirelessPhotocellTest.Host;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Host.SingleInstanceDetection {
    public class SingleInstanceManager {
        private App _app;

        public void Run(string[] commandLineArgs) {
            _app = new App();
            _app.Run();
        }

        public void ActivateWindow() {
        }
    }
}
