/*
 * Starts the SE5000CS host through HostStart and checks the root wizard it begins with, both from
 * a full start and from the wizard-definition plug-in alone.
 */
using System.Threading;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.SE5000CS.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code and its wizard-definition plug-in (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            // Builds the host's container with its BuildContainer and asserts the first wizard is
            // SE5000CSWizardDefinition; this runs on an STA thread and only on Windows.
            HostStart.AssertStartsWith<SE5000CSWizardDefinition>("Fenmerex.WP.Applications.SE5000CS.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            // The plug-in assembly is found by this file pattern, so renaming the DLL breaks the
            // lookup.
            Assert.AreEqual(typeof(SE5000CSWizardDefinition), HostStart.PluginDefaultWizard("*SE5000CS.Libraries.PL.WizardDefinitions.dll"));
        }
    }
}
