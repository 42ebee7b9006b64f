using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Programmer.Tests
{
    /// <summary>
    /// Jobs from the wizard definition the menu chains to, resolved from the host's own registrations (HostStart),
    /// with the outside things replaced: the workshop database under the program's own providers and the interface
    /// box (Bench, of the BL tests). The host's start is Windows only: its bootstrapper needs WPF (the models' side of
    /// these jobs runs under Mono in the BL tests' ProgrammerJobTests.ChainedJobs).
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ChainedJobTests
    {
        private IUnityContainer Start(EnumSupportedCountry country)
        {
            var bench = new Bench();
            var unity = HostStart.Run("Fenmerex.WP.Applications.Programmer.Host", "DoAppContainerRegistrations");
            bench.Sql["usp_TachoTypeByTachoNameId_Select"] = Bench.Row(("TachoNameId", "SE5000"), ("TachoId", 0), ("EnumName", default(EnumSupportedTachographModel).ToString()),
                ("TachoTypeImageFilePath", ""), ("IsDigital", "True"), ("IsAnalogue", "False"), ("IsRadioStyle", "False"), ("HasDilSwitches", "False"),
                ("KFactorMin", 2400), ("KFactorMax", 25000), ("LFactorMin", 2400), ("LFactorMax", 25000), ("WFactorMin", 2400), ("WFactorMax", 25000));
            bench.Sql["usp_CurrentCountry_Select"] = Bench.Row(("CountryId", (int)country), ("AlphaRefTag", "XX"), ("CountryDesc", country.ToString()), ("IsSupported", "True"));
            bench.Sql["usp_CurrentLangage_Select"] = Bench.Row(("LanguageId", 1), ("LanguageDesc", "English"), ("CultureCode", "en-GB"), ("ResourceId", ""), ("IsSupported", "True"));
            bench.Sql["usp_WorkshopCalibrationSettings_Select"] = Bench.Row(("RoadTestSpeed", 50), ("TyreCorrectionFactor", 0), ("FixedDistanceTrackLength", 20),
                ("FixedDistanceRunTolerance", 2), ("FixedDistance1NumberOfRuns", 2), ("FixedDistance2NumberOfRuns", 2), ("RpmSensorTestRpm", 1000), ("DigitalBenchTestType", 0));
            var tachos = new Bench.TachoOnSql();
            tachos.GetTachoTypeFromDB("SE5000");
            unity.RegisterInstance<ITachoDataProvider>(tachos);
            unity.RegisterInstance<ISettingsDataProvider>(new Bench.SettingsOnSql(tachos));
            unity.RegisterInstance<IKLineFingerprint>(new Bench.FingerprintOnSql());
            unity.RegisterInstance(bench.Container.Resolve<IAllocationManager>());
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            return unity;
        }

        /// <summary>The pages the menu's chained wizard builds for the country (the first page is shown first).</summary>
        private static IList<Lazy<IPageViewModel>> Pages(Type wizard)
        {
            var definition = IoC.GetWizard(wizard, "previousDefinition", new ProgrammerWizardDefinition());
            return (IList<Lazy<IPageViewModel>>)typeof(WizardDefinitionBase).GetProperty("Pages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(definition);
        }

        [Test, Category("WindowsOnly")]
        public void FixedDistance1_NonRadioTachoOfTheSplittingCountryIsAskedTheWFactor()
        {
            var unity = Start(EnumSupportedCountry.Switzerland);

            var pages = Pages(typeof(FixedDistance1WizardDefinition));

            Assert.IsInstanceOf<FixedDistance1GetWFactorViewModel>(pages[1].Value);
            StringAssert.Contains(WPResources.GNSSFixDisclaimer, unity.Resolve<IWarningMessagesModel>().Message);
        }

        [Test, Category("WindowsOnly")]
        public void FixedDistance2_NonRadioTachoOfTheSplittingCountryIsAskedTheWFactor()
        {
            Start(EnumSupportedCountry.Poland);

            var pages = Pages(typeof(FixedDistance2WizardDefinition));

            Assert.IsInstanceOf<FixedDistance2GetWFactorViewModel>(pages[0].Value);
        }

        [Test]
        public void SpeedVerification_PageShowsTheTenthsItIsSentAsKmPerHour()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var page = new SpeedVerificationViewModel();

            page.HandleAsync(Double.Of<IRollingRoadSpeedMessage>(out _, ("Speed", 396f)), CancellationToken.None);

            Assert.AreEqual("39.6", page.Speed);
        }

        /// <summary>The digital radio-style tachograph selected from the database's tacho types.</summary>
        private static Bench.TachoOnSql Tacho(Bench bench, string name, EnumSupportedTachographModel id)
        {
            bench.Sql["usp_TachoTypeByTachoNameId_Select"] = Bench.Row(("TachoNameId", name), ("TachoId", (int)id), ("EnumName", id.ToString()),
                ("TachoTypeImageFilePath", ""), ("IsDigital", "True"), ("IsAnalogue", "False"), ("IsRadioStyle", "True"), ("HasDilSwitches", "False"),
                ("KFactorMin", 2400), ("KFactorMax", 25000), ("LFactorMin", 2400), ("LFactorMax", 25000), ("WFactorMin", 2400), ("WFactorMax", 25000));
            var tachos = new Bench.TachoOnSql();
            tachos.GetTachoTypeFromDB(name);
            return tachos;
        }

        /// <summary>Unity as the wizards resolve from it, with an event aggregator that records what is published.</summary>
        private static IUnityContainer Wizards(List<object> published)
        {
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance(Double.Of<IEventAggregator>(out var ea));
            ea.Returns["PublishAsync"] = a => { published.Add(a[0]); return Task.CompletedTask; };
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            return unity;
        }

        /// <summary>
        /// The DTC page over the program's own DTC model and provider on the box shows two codes a page: with five codes
        /// from a smart reader (no per-code detail request), Next on the first of three pages shows the second and stays.
        /// </summary>
        [Test]
        public void Dtcs_NextShowsTheNextPageOfCodesAndStaysOnThePage()
        {
            var bench = new Bench();
            // 0x19 0x01: the number of codes (format, count 00 05); 0x19 0x02: five codes of 3 bytes and a status.
            bench.Payload = request => request[0] != 0x19 ? new byte[0]
                : request[1] == 0x01 ? new byte[] { 0x01, 0x00, 0x05 } : Enumerable.Range(1, 5).SelectMany(i => new byte[] { 0, 0x23, (byte)i, 0x08 }).ToArray();
            bench.Sql["usp_CurrentCountry_Select"] = Bench.Row(("CountryId", (int)EnumSupportedCountry.United_Kingdom), ("AlphaRefTag", "UK"), ("CountryDesc", "UK"), ("IsSupported", "True"));
            var tachos = Tacho(bench, "SmartReader", EnumSupportedTachographModel.TACHO_SMART_READER);
            var page = new DTCInformationViewModel(new DTCInformationModel(new Bench.SettingsOnSql(tachos), new DTCDataProvider()));

            page.Populate();
            Assert.IsTrue(SpinWait.SpinUntil(() => page.Options != null, 10000));

            Assert.IsFalse(page.CanWizardMoveForward());
            Assert.AreEqual(1, page.Options.CurrentPage);
            Assert.IsTrue(page.CanNext);
        }

        /// <summary>
        /// A K-factor repeat reaching a K-factor wizard whose page was never built still starts the new K-factor
        /// wizard, on its page.
        /// </summary>
        [Test]
        public void KFactor_ARepeatBeforeThePageIsBuiltStartsTheNewKFactorWizard()
        {
            var bench = new Bench();
            bench.Sql["usp_CurrentCountry_Select"] = Bench.Row(("CountryId", (int)EnumSupportedCountry.United_Kingdom), ("AlphaRefTag", "UK"), ("CountryDesc", "UK"), ("IsSupported", "True"));
            var tachos = new Bench.TachoOnSql();
            IKFactorModel model = new KFactorModel(new Bench.SettingsOnSql(tachos), new KFactorModelCommsHelper(new KLineMessageRoutines(), tachos, new Bench.FingerprintOnSql()), new DilHandlerModel());
            var published = new List<object>();
            var unity = Wizards(published);
            unity.RegisterInstance(model);
            unity.RegisterInstance(Double.Of<IPageViewContext>(out _));
            // Unity's scan of the page's members loads WPF, which Mono lacks: the page is made as Unity would.
            unity.RegisterFactory<KFactorViewModel>(c => new KFactorViewModel(model));

            new KFactorWizardDefinition(new ProgrammerWizardDefinition()).HandleAsync(new InvokeKFactorChainedWizardMessage(), CancellationToken.None);

            var invoked = published.OfType<WizardInvokedMessage>().Single().Wizard;
            Assert.IsInstanceOf<KFactorWizardDefinition>(invoked.Item1);
            Assert.IsInstanceOf<KFactorViewModel>(invoked.Item2);
        }

        /// <summary>
        /// The serial data page rebuilds its rows only for a frame that differs from the last one
        /// (TachoAgnosticSerialDataComparer): the first VIN, after frames that had none, is a difference.
        /// </summary>
        [Test]
        public void SerialData_TheFirstVinReadIsADifference()
        {
            var last = new TachoAgnosticSerialData();
            var frame = (TachoAgnosticSerialData)last.Clone();
            frame.SetVin(Encoding.Default.GetBytes(new string(' ', 27) + "VF1AB000012345678 "));

            Assert.IsFalse(new TachoAgnosticSerialDataComparer(last, frame).CompareSerialData());
        }

        /// <summary>
        /// The clock test's send page (ClockTestSendToTachoViewModel) over the program's own clock model and provider
        /// on the box: the PC's UTC time is sent to a digital tachograph without asking only when the tachograph's UTC
        /// clock is within 20 minutes of it, either way; its local time, UTC plus the unit's offset, does not count.
        /// </summary>
        [TestCase(0, 1, true)]
        [TestCase(-65, 0, false)]
        [TestCase(30, 0, false)]
        public void ClockTestSend_TheTimeIsSentWithoutAskingOnlyWhenTheTachographsUtcClockIsRight(int utcMinutes, int offsetHours, bool sentWithoutAsking)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var bench = new Bench();
            var utc = DateTime.UtcNow.AddMinutes(utcMinutes);
            // The time record: seconds x4, minutes, hours, month, day x4, years since 1985, offset minutes and hours + 125.
            bench.Payload = request => request[0] == 0x22
                ? new byte[] { (byte)(utc.Second * 4), (byte)utc.Minute, (byte)utc.Hour, (byte)utc.Month, (byte)(utc.Day * 4), (byte)(utc.Year - 1985), 125, (byte)(125 + offsetHours) }
                : new byte[0];
            var tachos = Tacho(bench, "SE5000", EnumSupportedTachographModel.SyleliaSE5000);
            var page = new ClockTestSendToTachoViewModel(new ClockTestModel(new ClockTestDataProvider(new Bench.FingerprintOnSql()), tachos, new Bench.SettingsOnSql(tachos)));

            ((IActivate)page).ActivateAsync().Wait();

            // The page ends asking (Yes/No shown) or having sent (the send's result shown).
            Assert.IsTrue(SpinWait.SpinUntil(() => page.ShowBtns == "Visible" || page.Message.StartsWith(WPResources.WPSendingCurrentTime) || page.ShowSuccess == "Visible", 10000));
            Assert.AreEqual(sentWithoutAsking, page.ShowBtns != "Visible");
        }
    }
}
