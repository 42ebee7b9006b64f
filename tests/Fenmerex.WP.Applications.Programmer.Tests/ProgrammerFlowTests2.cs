using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.Programmer.Tests
{
    [TestFixture]
    public class ProgrammerFlowTests2
    {
        /// <summary>
        /// The sensor settings press on a digital unit with no variant of its own chains to the digital variant. Windows
        /// only: under Mono WizardLocater's scan of the loaded assemblies stops at the Programmer's BL (WPF types).
        /// </summary>
        [Test, Category("WindowsOnly")]
        public void SensorSettings_ADigitalUnitGetsTheDigitalVariant()
        {
            var tacho = Double.Of<ITachoType>(out _, ("TachoId", EnumSupportedTachographModel.SyleliaSE5000), ("IsDigital", true), ("IsRadioStyle", true));

            Assert.AreEqual(typeof(SensorSettingDigitalWizardDefinition), WizardLocater.LocateFor<SensorSettingWizardDefinition>(tacho, "United Kingdom"));
        }
    }
}
