/*
 * Creates the App and runs its message loop on the calling thread until the application shuts
 * down.
 */
namespace Fenmerex.WP.Applications.PowerManagementIcon.SingleInstanceDetection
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
