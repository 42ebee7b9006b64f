using System.ComponentModel.Composition.Hosting;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using MefContrib.Integration.Unity;
using NUnit.Framework;
using Unity;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.Programmer.Tests
{
    [TestFixture]
    public class CompositionTests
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

        /// <summary>
        /// uidebug: the stub catalog's settings export (161) is made by MEF over the host's tacho data provider, as the
        /// first page resolves it. Its part alone: under Mono the whole catalog does not load (WPF-typed page stubs).
        /// </summary>
        [Test]
        public void UiDebug_TheStubCatalogsSettingsProviderIsComposed()
        {
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance(Double.Of<ITachoDataProvider>(out _));
            unity.RegisterCatalog(new TypeCatalog(typeof(SettingsDataProviderStub)), false);

            Assert.IsInstanceOf<SettingsDataProviderStub>(unity.Resolve<ISettingsDataProvider>());
        }
    }
}
