/*
 * Creates the WPF App and runs it, blocking until it exits. ActivateWindow does nothing.
 */
namespace Fenmerex.WP.Applications.SensorTest.Host.SingleInstanceDetection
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
