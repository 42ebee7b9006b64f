using System.Threading;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC622.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart).</summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<DSRC622WizardDefinition>("Fenmerex.WP.Applications.DSRC622.Host", "BuildContainer");
        }
    }
}
