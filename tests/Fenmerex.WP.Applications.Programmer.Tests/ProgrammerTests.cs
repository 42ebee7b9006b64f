using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Tests.Shared;
using Fenmerex.WP.Themes;
using NUnit.Framework;
using Unity;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Programmer.Tests
{
    /// <summary>The program's start through its own ApplicationBootstrapper code and its wizard-definition plug-in (HostStart).</summary>
    [TestFixture]
    public class StartTests
    {
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void StartsWithItsRootWizard()
        {
            HostStart.AssertStartsWith<ProgrammerWizardDefinition>("Fenmerex.WP.Applications.Programmer.Host", "DoAppContainerRegistrations");
        }

        [Test]
        public void PluginMakesItsRootWizardTheDefault()
        {
            Assert.AreEqual(typeof(ProgrammerWizardDefinition), HostStart.PluginDefaultWizard("*Programmer.Libraries.PL.WizardDefinitions.dll"));
        }
    }

    /// <summary>
    /// The menu as TachoModel builds it from the [TachoMenu] wizards of the loaded assemblies, the buttons the menu
    /// page disables, and a press, which releases the port, re-initialises the box and chains to the variant
    /// WizardLocater picks for the unit and country. The unit is a generation-one SE5000, whose box is not reset
    /// (the FTDI driver is not here); the workshop settings and calibration (SQL) are doubles. Windows only: under
    /// Mono the scan of the loaded assemblies stops at the Programmer's BL, which holds WPF types.
    /// </summary>
    [TestFixture, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
    public class MenuTests
    {
        private readonly List<object> published = new List<object>();
        private Double port;
        private ITachoType tacho;
        private ISettingsDataProvider settings;

        private TachoModel Menu(string country)
        {
            published.Clear();
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance(Double.Of<IAllocationManager>(out port));
            unity.RegisterInstance<ICalibrationModel>(new CalibrationModel(Double.Of<ICalibrationDataProvider>(out _),
                new System.Lazy<ICalibrationModelCommsHelper>(() => Double.Of<ICalibrationModelCommsHelper>(out _))));
            unity.RegisterInstance(Double.Of<IEventAggregator>(out var ea));
            ea.Returns["PublishAsync"] = a => { published.Add(a[0]); return Task.CompletedTask; };
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            settings = Double.Of<ISettingsDataProvider>(out _,
                ("CurrentCountry", Double.Of<ICountryType>(out _, ("Description", country), ("CountryId", EnumSupportedCountry.France))),
                ("CurrentRollingRoadDetails", Double.Of<IRollingRoadDetails>(out _, ("RollingRoadTypeId", EnumRollingRoadType.Spidex))));
            tacho = Double.Of<ITachoType>(out _, ("TachoNameId", "SE5000"), ("TachoId", EnumSupportedTachographModel.SyleliaSE5000),
                ("IsDigital", true), ("Version", "6.3"));
            return new TachoModel(settings) { TachoType = tacho };
        }

        [Test]
        public void DigitalTachoMenuHasEachJobsButton()
        {
            var buttons = Menu("France").GetMenuOptions().Where(o => o.Attribute.GroupName == string.Empty).Select(o => o.Attribute.Name);

            CollectionAssert.AreEquivalent(new[] { "READAndMODIFYDATA", "TACHOINFORMATION", "BENCHTEST", "FIXEDDIST1", "SpeedSimulatorButton",
                "C3RPMTEST", "Dtcs", "KFactorTest", "DILCalculate", "FIXEDDIST2", "WPRollingRoad", "ClockTest", "PIN", "SERIALDATA",
                "CANBUSDATA", "Str1000MTest", "WPSensorSettings", "TACHORESET" }, buttons);
        }

        [Test]
        public void PageDisablesTheTachosButtonsAndTheRollingRoadOnASpidex()
        {
            var model = Menu("France");
            if (Application.Current == null)
                new Application();
            var t5 = new ResourceDictionary();
            SharedResources.AddResourceDictionary(t5, "/Images/T5/T5", "Fenmerex.WP.Themes");
            Application.Current.Resources.MergedDictionaries.Add(t5);
            var db = Double.Of<ITachoDataProvider>(out var d);
            d.Returns["GetTachoTypeFromDB"] = a => tacho;
            var page = new TachoProgrammerMenuViewModel(model, new TachoProgrammerMenuModel(db), settings);

            page.Populate();

            Assert.AreEqual(18, page.Options.Count);
            // SE5000: K-factor (8), DIL (9) and tacho reset (18); the rolling road (11) on a Spidex.
            // The lambdas take object: a closure typed with a WPF button would keep the test assembly from loading under Mono.
            CollectionAssert.AreEquivalent(new[] { "8", "9", "11", "18" },
                page.Options.Cast<object>().Where(b => !((WizardMenuButton)b).IsEnabled).Select(b => ((WizardMenuButton)b).Content));
        }

        [TestCase("France", typeof(OneThousandMeterTestFranceItalyWizardDefinition))]
        [TestCase("Portugal", typeof(OneThousandMeterTestPortugalWizardDefinition))]
        [TestCase("United Kingdom", typeof(OneThousandMeterTestWizardDefinition))]
        public void PressChainsToTheVariantForTheCountry(string country, System.Type variant)
        {
            Menu(country).NextWizard("1000 m", typeof(OneThousandMeterTestWizardDefinition));

            Assert.IsNotNull(port.Call("EnsureComPortIsFree"));
            var chain = published.OfType<IProgrammerMenuChainNextWizardMessage>().Single();
            Assert.AreEqual(variant, chain.NextWizardType);
            Assert.IsTrue(chain.AutoAdvance);
        }
    }
}
