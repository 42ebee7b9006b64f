using System.Threading;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Calibration.Tests
{
    /// <summary>
    /// The program's start through its own ApplicationBootstrapper code (HostStart). Its plug-in loads the keyboard
    /// assembly by a Windows path (dir\file), so it does not run elsewhere.
    /// </summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<CalibrationWizardDefinition>("Fenmerex.WP.Applications.Calibration.Host", "BuildContainer");
        }
    }
}
