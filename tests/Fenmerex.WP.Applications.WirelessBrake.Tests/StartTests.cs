/*
 * Checks, on an STA thread and only in the WindowsOnly category, that the WirelessBrake host, set
 * up through DoAppContainerRegistrations, starts with WirelessBrakeWizardDefinition as its root
 * wizard, using HostStart.
 */
using System.Threading;
using Fenmerex.WP.Applications.WirelessBrake.Host;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.WirelessBrake.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart).</summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<WirelessBrakeWizardDefinition>("Fenmerex.WP.Applications.WirelessBrake.Host", "DoAppContainerRegistrations");
        }
    }
}
