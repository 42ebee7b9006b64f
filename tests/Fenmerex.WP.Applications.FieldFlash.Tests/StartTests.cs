using System.Threading;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.FieldFlash.Tests
{
    /// <summary>
    /// The program's start through its own ApplicationBootstrapper code (HostStart). Its container method initialises the
    /// interface box's USB chip through the chip's driver (FTD2XX.DLL). Without the WindowsDesktop runtime MEF cannot scan
    /// even the plug-in's assembly (*FieldFlash.Libraries.PL.dll): some of its types need WPF.
    /// </summary>
    [TestFixture, Category("WindowsOnly"), Category("NeedsInterfaceBox")]
    public class StartTests
    {
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<FieldFlashWizardDefinition>("Fenmerex.WP.Applications.FieldFlash.Host", "BuildContainer");
        }
    }
}
