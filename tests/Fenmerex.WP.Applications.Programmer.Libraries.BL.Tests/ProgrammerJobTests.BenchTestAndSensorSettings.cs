using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using NUnit.Framework;
using Unity;
using Unity.Injection;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        /// <summary>
        /// The bench-test page's duty rows (SetDriverDutyStep, PollDriverDutyStep) and speed read (GetTachoSpeedStep)
        /// reach the drivers' working-state and speed records: the French radio script's first duty row (both drivers
        /// to rest) writes 0x03 and 0x04, the UK digital script's polls read 0xF903 and 0xF904.
        /// </summary>
        [Test]
        public void BenchTest_DutyRowsSetAndPollTheDriversWorkingStateRecords()
        {
            // The drivers' duties read 2 (work); speed 60 km/h analogue, 0x3C80 / 256 = 60.5 km/h digital.
            bench.Payload = r => r[0] == 0x21 ? new byte[] { 60 } : r[0] != 0x22 ? new byte[0] : r[2] == 0x02 ? new byte[] { 0x3C, 0x80 } : new byte[] { 2 };
            Country(EnumSupportedCountry.France, "F");
            var analogue = BenchModel(Analogue("1324", radio: true));
            var set = analogue.GetSteps().First(s => s.Command == EnumBenchTestCommand.SET_DRIVER_DUTY);
            CollectionAssert.AreEqual(new[] { "Both", "Rest" }, set.CommandParams);
            Assert.IsTrue(analogue.OpenComms());
            analogue.SetDriverDuty(1, 0);
            analogue.SetDriverDuty(2, 0);
            Assert.AreEqual(60, analogue.GetTachoSpeed());

            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var digital = BenchModel(Tacho("SE5000"));
            Assert.IsTrue(digital.GetSteps().Any(s => s.Command == EnumBenchTestCommand.POLL_DRIVER_DUTY));
            Assert.IsTrue(digital.OpenComms());
            Assert.AreEqual(2, digital.GetDriverDuty(1));
            Assert.AreEqual(2, digital.GetDriverDuty(2));
            Assert.AreEqual(60.5, digital.GetTachoSpeed());

            var requests = bench.KLineRequests.Select(r => BitConverter.ToString(r)).ToList();
            CollectionAssert.IsSubsetOf(new[] { "3B-03-00", "3B-04-00", "21-02", "22-F9-03", "22-F9-04", "22-F9-02" }, requests);
        }

        /// <summary>
        /// The French radio script's timed holds are the page's WAIT rows (WaitStep), which go on to the next row when
        /// the row's time has passed.
        /// </summary>
        [Test]
        public void BenchTest_FrenchRadioTimedHoldIsAWaitRowThatGoesOnAfterItsTime()
        {
            Country(EnumSupportedCountry.France, "F");
            var model = BenchModel(Analogue("1324", radio: true));
            var hold = model.GetSteps().First(s => s.Time > 0 && s.Command != EnumBenchTestCommand.SET_TACHO_SPEED);
            Assert.AreEqual(EnumBenchTestCommand.WAIT, hold.Command);

            var done = new ManualResetEventSlim();
            var started = DateTime.Now;
            model.SetWaitTime(hold.Time, done.Set);
            Assert.IsTrue(done.Wait((hold.Time + 5) * 1000));
            Assert.That(DateTime.Now - started, Is.GreaterThanOrEqualTo(TimeSpan.FromSeconds(hold.Time - 0.1)));
        }

        /// <summary>
        /// The digital sensor settings page's read (SensorSettingsDigitalViewModel: StartComms and ReturnSensorSettings,
        /// then ConnectedTachographSupportsSecondSourceOfMotion and the sensor type's text), over the providers the host
        /// registers and the TachoHardwareType.xml it ships.
        /// </summary>
        [Test]
        public void SensorSettingsDigital_SettingsAreReadAgainstTheShippedHardwareListAndTheSensorHasItsText()
        {
            bench.Payload = r => r[0] == 0x22 ? new byte[] { 1 } : new byte[0];
            bench.Register(Fingerprint);
            bench.Container.RegisterType<ISensorSettingsDigitalDataProvider, SensorSettingsDigitalDataProvider>(new InjectionConstructor(typeof(IKLineFingerprint)));
            bench.Container.RegisterType<ISensorPairDigitalDataProvider, SensorPairDigitalDataProvider>(new InjectionConstructor(typeof(IKLineFingerprint), typeof(IInterfaceComms)));
            bench.Container.RegisterType<ISensorPairDigitalModel, SensorPairDigitalModel>(new InjectionConstructor(typeof(ISensorPairDigitalDataProvider), typeof(ITachoDataProvider)));
            bench.Container.RegisterType<ISensorSettings, SensorSettings>();
            bench.Container.RegisterType<ISecondSourceOfMotion, SecondSourceOfMotion>();
            var model = new SensorSettingsDigitalModel(Tacho("SE5000", EnumSupportedTachographModel.TYPE_DTCO_SE5000));

            Assert.IsTrue(model.StartComms());
            var settings = model.ReturnSensorSettings();

            Assert.AreEqual(EnumSecondSourceOfMotionSupported.SupportedACAN, settings.SecondSourceOfMotion.SecondSourceOfMotionEnabled);
            // The source lists no hardware part numbers: the second source row stays hidden, and nothing is thrown.
            Assert.IsFalse(model.ConnectedTachographSupportsSecondSourceOfMotion());
            CollectionAssert.IsEmpty(bench.Published.OfType<ThreadingExceptionMessage>());
            Assert.AreEqual("Encrypted", KLineSensorTypesResource.ReturnKLineSensorTypesResource(settings.SensorType));
        }
    }
}
