/*
 * Starts the DSRC622 host through HostStart and checks which wizard opens first. It also checks
 * that the plug-in assembly found by pattern names the same wizard as its default.
 */
using System.Threading;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC622.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code and its wizard-definition plug-in (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        /// <summary>
        /// The host's start needs a single-threaded apartment, and the category keeps it to Windows
        /// runs.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<DSRC622WizardDefinition>("Fenmerex.WP.Applications.DSRC622.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            // The pattern finds the wizard-definition assembly by file name in the test output.
            Assert.AreEqual(typeof(DSRC622WizardDefinition), HostStart.PluginDefaultWizard("*DSRC622.Libraries.PL.WizardDefinitions.dll"));
        }
    }
}
