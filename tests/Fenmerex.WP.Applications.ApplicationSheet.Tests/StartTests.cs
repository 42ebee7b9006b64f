using System.Threading;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.ApplicationSheet.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart).</summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<ApplicationSheetWizardDefinition>("Fenmerex.WP.Applications.ApplicationSheet.Host", "BuildContainer");
        }
    }
}
