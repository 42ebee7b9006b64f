/*
 * Starts the ScreenCamCapture host through HostStart, puts SqlStandIn-backed settings in place of
 * the SQL store, and checks the main window view model resolves.
 */
using System.IO;
using System.Threading;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart), the SQL settings store replaced.</summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsMainWindow()
        {
            var unity = HostStart.Run("Fenmerex.WP.Applications.ScreenCamCapture.Host", "BuildContainer");
            // Registered after BuildContainer so it replaces the host's settings provider; the
            // stored save directory is the system temp path.
            unity.RegisterInstance<IScreenCamSettingsDataProvider>(ScreenCamCaptureJobTests.SettingsOnSql(Path.GetTempPath(), out _));
            // Resolving the interface must give the program's own ScreenCamCaptureViewModel.
            Assert.IsInstanceOf<ScreenCamCaptureViewModel>(unity.Resolve<IScreenCamCaptureViewModel>());
        }
    }
}
