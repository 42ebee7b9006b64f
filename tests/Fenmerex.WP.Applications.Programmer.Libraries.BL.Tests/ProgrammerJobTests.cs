using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>
    /// One test per Programmer job, through the model and the data providers the bootstrapper joins to it, down to
    /// the replaced interface box and the tachograph on its K-line (<see cref="Bench"/>). The SQL data providers
    /// (tacho type, settings) are doubles of their interfaces.
    /// </summary>
    [TestFixture]
    public class ProgrammerJobTests
    {
        private Bench bench;

        [SetUp]
        public void SetUp()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            bench = new Bench();
        }

        [TearDown]
        public void TearDown()
        {
            Common.XCut.ThreadManager.ThreadManager.Instance.CancelAllThreads();
            new KLineMessageRoutines().StopTesterPresent();
        }

        private static ITachoDataProvider Tacho(string name, EnumSupportedTachographModel id = default(EnumSupportedTachographModel))
        {
            var type = Double.Of<ITachoType>(out _, ("TachoNameId", name), ("TachoId", id), ("KLine", true), ("IsDigital", true),
                ("KFactorMin", 2400), ("KFactorMax", 25000), ("Version", "7.5"));
            var db = Double.Of<ITachoDataProvider>(out Double d);
            d.Returns["GetTachoTypeFromDB"] = a => type;
            return db;
        }

        private static ISettingsDataProvider Settings(params (string, object)[] values) => Double.Of<ISettingsDataProvider>(out _, values);

        private static IKLineFingerprint Fingerprint => Double.Of<IKLineFingerprint>(out _);

        [Test]
        public void KFactor_PulsesSentAgainstPulsesReceived()
        {
            var frames = new System.Collections.Generic.Queue<byte[]>(Enumerable.Repeat(Bench.Capture((22, 1)), 13));
            frames.Enqueue(Bench.Capture((1, 100), (4, 100), (5, 99), (22, 1), (24, 100), (25, 99)));
            var last = Bench.Capture((1, 100), (3, 8000), (4, 100), (5, 99), (22, 1), (23, 1000), (24, 100), (25, 99));
            bench.Comms.Returns["get_ResponseMessage"] = a => new ResponseMessageType
            {
                ReceivedMessageType = MessageTypes.PULSE_DATA_CAPTURE,
                ReceivedData = frames.Count > 0 ? frames.Dequeue() : last
            };
            var helper = new KFactorModelCommsHelper(new KLineMessageRoutines(), Tacho("8400"), Fingerprint);
            var model = new KFactorModel(Settings(("CurrentTachographHasDilSwitches", false)), helper, new DilHandlerModel());
            var done = new ManualResetEventSlim();
            model.StateChanged += (s, e) => done.Set();

            model.StartKFactorTest();

            Assert.IsTrue(done.Wait(10000));
            Assert.AreEqual(EnumKFactorState.TestCompletedPass, model.CurrentState);
            Assert.AreEqual(8000, model.KFactor);
            Assert.IsNotNull(bench.Comms.Calls.Find(c => c.Item1 == "SendMessage" && (MessageTypes)c.Item2[0] == MessageTypes.IF_PULSE_GENERATION));
        }

        [Test]
        public void SpeedVerification_RollerPulsesGiveTheRollerSpeed()
        {
            bench.IfType = MessageTypes.PulseCaptureMessage;
            bench.IfData = Bench.Capture((0, 150000), (6, 10));
            var helper = new SpeedVerificationModelCommsHelper(new KLineMessageRoutines(), Tacho("SE5000"), Fingerprint,
                Settings(("CurrentRollingRoadKFactor", 1000)));

            new SpeedVerificationModel(helper).StartRollerPulseCapture();

            Assert.AreEqual(3600f, bench.WaitFor<IRollingRoadSpeedMessage>().Speed);
        }

        [Test]
        public void OneThousandMetres_OpensPulseInputAndReadsTheKFactor()
        {
            bench.Register(Settings(("CurrentCountryId", EnumSupportedCountry.United_Kingdom)));
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 0x1F, 0x40, 0, 0 } : new byte[0];
            var model = new OneThousandMeterTestModel(new KLineMessageRoutines(), Tacho("SE5000"), new FormatDisplayAnnex1bParameters());

            model.InitialiseCommsForPulseInput();
            model.GatherInitalValuesAsync();

            Assert.AreEqual(8000, bench.WaitFor<IOneThousandMeterTestInitialValuesMessage>().KFactor);
            CollectionAssert.IsSubsetOf(new byte[] { 0x81, 0x10 }, bench.Services);
        }

        [Test]
        public void ClockTest_StableOneSecondPulsesPass()
        {
            bench.IfType = MessageTypes.PulseCapture;
            bench.IfData = Bench.Capture((2, 1), (4, 2500000), (5, 1000000));
            var model = new ClockTestActionModel(new ClockTestActionDataProvider(Fingerprint), Tacho("SE5000"));
            ClockTestResultsArgs result = null;
            var done = new ManualResetEventSlim();
            model.ClockTestCompleted += (s, e) => { result = e; done.Set(); };
            model.ConfigureComms();

            model.BeginTachoClockTest();

            Assert.IsTrue(done.Wait(10000));
            model.CancelClockTest();
            Assert.IsTrue(result.TestSuccess);
            Assert.AreEqual(0x81, bench.Services[0]);
        }

        [Test]
        public void BenchTest_UkDigitalStepsAndTheFirstSpeedGoToTheBox()
        {
            var country = Double.Of<ICountryType>(out _, ("AlphaRefTag", "UK"), ("CountryId", EnumSupportedCountry.United_Kingdom));
            var custom = Double.Of<ICustomBenchTestDataProvider>(out _);
            var commands = new BenchTestTachoCommands(new KLineMessageRoutines(), Tacho("SE5000"), Fingerprint, Double.Of<IClockTestActionModel>(out _));
            var model = new BenchTestModel(commands, Settings(("CurrentCountry", country)), custom,
                Double.Of<IProgrammerDataProvider>(out _), new BenchTestFactory());

            var steps = model.GetSteps();
            model.SetTachoSpeed(60, 600, false);

            Assert.IsNotEmpty(steps);
            var sent = (byte[])bench.Comms.Call("SendMessage")[2];
            Assert.AreEqual(60, sent[3]);
        }

        [Test]
        public void SpeedSimulator_StartSendsKFactorAndSpeedToTheBox()
        {
            bench.Register(Double.Of<IProgrammerDataProvider>(out _));
            var model = new SpeedSimulatorModel(new KLineMessageRoutines(), Tacho("SE5000"), new FormatDisplayAnnex1bParameters());

            model.StartSpeed(60, 8000);

            CollectionAssert.AreEqual(new byte[] { 1, 0x1F, 0x40, 60 }, (byte[])bench.Comms.Call("SendMessage")[2]);
        }

        [Test]
        public void ReadModify_ReadsTheFirstParameterGroupFromTheTacho()
        {
            bench.Payload = request => Enumerable.Repeat((byte)1, 16).ToArray();
            var model = new ReadModifyModel(Settings(("CurrentLanguageCultureCode", (object)"en-GB")), Tacho("SE5000", EnumSupportedTachographModel.MkIIIb), Fingerprint);

            var parameters = model.GetReadModifyParams();

            Assert.IsNotEmpty(parameters);
            Assert.Contains((byte)0x22, bench.Services);
        }

        [Test]
        public void TachographInformation_ReadsTheIdentificationFromTheTacho()
        {
            bench.Payload = request => request[0] == 0x22 ? System.Text.Encoding.ASCII.GetBytes("FENMEREX") : new byte[0];
            var model = new TachographInformationModel(new TachographInformationDataProvider(Tacho("Efkon")), Double.Of<IProgrammerDataProvider>(out _));

            var info = model.ReturnTachographInformation();

            Assert.IsFalse(info.Error);
            Assert.AreEqual("FENMEREX", info.SystemSupplierIdentifier);
            Assert.AreEqual("FENMEREX", info.EcuSerialNumber);
        }

        [Test]
        public void PinFunction_WorkshopCardFoundAndPinAccepted()
        {
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 2 } : new byte[0];
            bench.Register(ThreadTaskFactory.Instance);
            bench.Register<IPinFunctionDataProvider>(new PinFunctionDataProvider());
            var information = Double.Of<ITachographInformationModel>(out Double d);
            d.Returns["ReturnTachographInformation"] = a => new TachographInformation();
            var model = new PinFunctionModel(Tacho("SE5000_Connekt"), information);

            Assert.IsTrue(model.WorkshopCardDetected);
            Assert.IsTrue(model.VerifyPin("1234"));
            Assert.Contains((byte)0x27, bench.Services);
        }

        [Test]
        public void Dtc_ClearAllAsksTheTachoToClearEveryGroup()
        {
            var model = new DTCInformationModel(Settings(("CurrentTacographTachoNameId", "SE5000")), new DTCDataProvider());

            model.ClearAllDTCs(new CancellationTokenSource());

            CollectionAssert.AreEqual(new byte[] { 0x14, 0xFF, 0xFF, 0xFF }, bench.KLineRequests.Single(r => r[0] == 0x14));
        }

        [Test]
        public void TachoReset_StartSessionAndResetAreSentAndThePortReleased()
        {
            new TachoResetModel(new TachoResetDataProvider()).ResetTacho();

            CollectionAssert.AreEqual(new byte[] { 0x81, 0x10, 0x11 }, bench.Services);
            Assert.IsNotNull(bench.Alloc.Call("ReleaseComPort"));
        }

        [Test]
        public void SensorPairing_DigitalSenderPairs()
        {
            bench.Payload = request => request[0] == 0x31 ? new byte[] { 0x61 } : new byte[0];
            var model = new SensorPairDigitalModel(new SensorPairDigitalDataProvider(Fingerprint, bench.Box), Tacho("SE5000"));

            Assert.IsTrue(model.StartComms());
            Assert.IsTrue(model.PairSender(EnumSupportedTachographModel.SE5000, CancellationToken.None));
            Assert.IsTrue(model.CloseComms());
        }

        [Test]
        public void SerialData_TwelveBytesAreGpsData()
        {
            bench.IfType = MessageTypes.SERIAL_ACK_MESSAGE;
            bench.IfData = new byte[12];
            var model = new SerialDataTestModel(Tacho("SE5000"), new SerialTestDataProvider());
            var token = new CancellationTokenSource();

            model.RequestSerialData(token);

            Assert.AreEqual(EnumSerialDataType.Gps, model.GenerateContext(token).SerialDataType);
            Assert.AreEqual(MessageTypes.SERIAL_START_MESSAGE, bench.Comms.Calls.First(c => c.Item1 == "SendMessage").Item2[0]);
        }

        [Test]
        public void CanBus_Tco1FrameGivesTheVehicleSpeed()
        {
            bench.IfType = MessageTypes.BootloaderResetNextMode;
            bench.IfData = new byte[] { 0x67, 0xEA, 0x6C, 0xEE, 8, 0, 0, 0, 0, 0, 0, 0x00, 0x50 };
            var model = new CanBusDataTestModel(Tacho("SE5000"), new CanBusTestDataProvider());
            var token = new CancellationTokenSource();

            model.RequestCanBusData(token);

            Assert.AreEqual("80.0", model.GenerateContext(token).Speed);
        }

        [Test]
        public void CanLogging_CountsTheFramesOfEachReply()
        {
            bench.IfData = new byte[] { 0x20, 0x00, 0, 0, 2, 0xAA, 0xBB, 0x40, 0x20, 0, 0, 1, 0xCC };
            var model = new CanLoggingModel(Tacho("SE5000"), new CanLoggingProvider());

            Assert.AreEqual(2, model.GenerateContext(new CancellationTokenSource()));
        }

        [Test]
        public void Dil_WFactor8000On8400GivesKFactor8000()
        {
            var tacho = Double.Of<ITachoType>(out _, ("TachoNameId", "8400"), ("WFactorMin", 2400), ("WFactorMax", 25000));
            var model = new DILCalculateModel(Settings(("CurrentTacograph", tacho), ("CurrentTacographTachoNameId", "8400")), new DilHandlerModel());

            Assert.IsTrue(model.WFactorInRange(8000));
            model.GetDilSettings(8000);

            var message = bench.WaitFor<DilSettingsCalculatedMessage>();
            Assert.IsTrue(message.Valid);
            Assert.AreEqual(8000, message.KFactor);
        }
    }
}
