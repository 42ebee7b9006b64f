using W = System.Windows;

namespace Fenmerex.WP.Applications.DSRC651.Host.SingleInstanceDetection
{
    /// <summary>
    /// This class manages single instance application creation and its progress. It starts the application by
    /// loading the WPF App instance
    /// </summary>
    public class SingleInstanceManager
    {
        private App _app;

        public void Run(string[] commandLineArgs)
        {          
            // App is created here, inside the STA Main, and Run blocks until the application shuts
            // down.
            _app = new App();           
            _app.Run();
        }

        public void ActivateWindow()
        {
        }

        
    }
}
