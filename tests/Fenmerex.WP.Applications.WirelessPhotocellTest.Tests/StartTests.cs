/*
 * Checks that the WirelessPhotocellTest host starts with its root wizard through HostStart, and
 * that the plug-in assembly found by its file pattern makes the same wizard its default.
 */
using System.Threading;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        /// <summary>
        /// Only the host start needs Windows and an STA thread; the plug-in check runs everywhere.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<WirelessPhotocellTestWizardDefinition>("Fenmerex.WP.Applications.WirelessPhotocellTest.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            Assert.AreEqual(typeof(WirelessPhotocellTestWizardDefinition), HostStart.PluginDefaultWizard("*WirelessPhotocellTest.Libraries.PL.WizardDefinitions.dll"));
        }
    }
}
