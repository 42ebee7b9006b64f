/*
 * Starts the program through HostStart and checks which wizard it opens first. It also checks that
 * the plug-in assembly found by a file pattern names that wizard as the default.
 */
using System.Threading;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Tests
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
            HostStart.AssertStartsWith<CardAndVUDownloaderWizardDefinition>("Fenmerex.WP.Applications.CardAndVUDownloader.Host", "BuildContainer");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            // The pattern finds the plug-in assembly by file name in the test output.
            Assert.AreEqual(typeof(CardAndVUDownloaderWizardDefinition), HostStart.PluginDefaultWizard("*CardAndVUDownloader.Libraries.PL.dll"));
        }
    }
}
