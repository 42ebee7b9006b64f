/*
 * Starts the ProductUpgrade host through HostStart, and checks that its plug-in assembly makes
 * ProductUpgradeWizardDefinition the default wizard.
 */
using System.Threading;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.ProductUpgrade.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code and its wizard-definition plug-in (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            // HostStart is given the host assembly's name and its container-building method; the
            // test runs in an STA apartment because WPF objects need one.
            HostStart.AssertStartsWith<ProductUpgradeWizardDefinition>("Fenmerex.WP.Applications.ProductUpgrade.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            Assert.AreEqual(typeof(ProductUpgradeWizardDefinition), HostStart.PluginDefaultWizard("*ProductUpgrade.Libraries.PL.WizardDefinitions.dll"));
        }
    }
}
