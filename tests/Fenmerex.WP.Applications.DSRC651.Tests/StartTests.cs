/*
 * Checks how the DSRC651 program starts: one test starts the host through its BuildContainer
 * method and expects the DSRC651WizardDefinition root wizard, and the other expects the
 * wizard-definition plug-in to make that same type its default.
 */
using System.Threading;
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC651.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code and its wizard-definition plug-in (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<DSRC651WizardDefinition>("Fenmerex.WP.Applications.DSRC651.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            // The leading wildcard lets the pattern match the plug-in assembly's file name
            // whatever prefix it carries.
            Assert.AreEqual(typeof(DSRC651WizardDefinition), HostStart.PluginDefaultWizard("*DSRC651.Libraries.PL.WizardDefinitions.dll"));
        }
    }
}
