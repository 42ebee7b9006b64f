/*
 * Run creates the WPF App and runs it, blocking until it exits; the command-line arguments are not
 * passed on.
 */
using System.IO.Pipes;
using System.Windows;

namespace Fenmerex.WP.Applications.DSRC622.Host.SingleInstanceDetection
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
