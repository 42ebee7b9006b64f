using System.Threading;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.SensorTest.Tests
{
    /// <summary>
    /// The program's start through its own ApplicationBootstrapper code (HostStart). Under Mono not even its plug-in
    /// runs: it catalogs the BL assembly, whose parts MEF cannot read without PresentationFramework.
    /// </summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<SensorAndCableTestWizardDefinition>("Fenmerex.WP.Applications.SensorTest.Host", "DoAppContainerRegistrations");
        }
    }
}
