/*
 * Drives each Programmer job's model, and for read/modify one of its pages, against a fresh Bench
 * that stands in for the interface box, the tachograph's K-line and the workshop database. Each
 * test first scripts what the fake answers: SQL rows in bench.Sql, K-line replies in bench.Payload
 * keyed on the request's first byte, box replies in IfType/IfData, or overrides in Comms.Returns.
 * It then calls the model as its page would and checks the published messages through
 * bench.WaitFor, or the requests and calls the bench recorded. The helpers Tacho, Settings,
 * Country, ReadModify and Pick seed the rows the providers read, so they must run before a model
 * is built.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using DataCaptureForThirdParty;
using System.Linq;
using System.Threading;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using WorkshopCountry = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels.Country;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>
    /// One test per Programmer job, through the model and the data providers the bootstrapper joins to it, down to
    /// the replaced interface box, the tachograph on its K-line and the workshop database (<see cref="Bench"/>).
    /// </summary>
    [TestFixture]
    public partial class ProgrammerJobTests
    {
        /// <summary>
        /// Replaced in SetUp before every test, so scripted replies, recorded requests and
        /// registrations never carry over between tests; the partial files share this field.
        /// </summary>
        private Bench bench;

        [SetUp]
        public void SetUp()
        {
            // Expected strings such as "80.0" and "1234567.8" use a dot for the decimal point, so
            // the culture is pinned to keep the assertions valid on machines that format decimals
            // differently.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            bench = new Bench();
        }

        [TearDown]
        public void TearDown()
        {
            // Cancels background threads a model started, such as capture loops or tester-present
            // polling, so they cannot keep running into the next test's fresh bench.
            Common.XCut.ThreadManager.ThreadManager.Instance.CancelAllThreads();
            new KLineMessageRoutines().StopTesterPresent();
        }

        /// <summary>The tachograph selected from the database's tacho types: a digital unit (or an analogue one), version 7.5, radio style (K-line) or not.</summary>
        private ITachoDataProvider Tacho(string name, EnumSupportedTachographModel id = default(EnumSupportedTachographModel), bool radioStyle = true, bool analogue = false)
        {
            // Seeds the row the tacho provider loads by name: digital unless analogue, K-line when
            // radioStyle. All three factor ranges run 2400 to 25000, so a W factor of 8000 (as in
            // Dil_WFactor8000On8400GivesKFactor8000) is in range.
            bench.Sql["usp_TachoTypeByTachoNameId_Select"] = Bench.Row(("TachoNameId", name), ("TachoId", (int)id), ("EnumName", id.ToString()),
                ("TachoTypeImageFilePath", ""), ("IsDigital", (!analogue).ToString()), ("IsAnalogue", analogue.ToString()), ("IsRadioStyle", radioStyle.ToString()), ("HasDilSwitches", "False"),
                ("KFactorMin", 2400), ("KFactorMax", 25000), ("LFactorMin", 2400), ("LFactorMax", 25000), ("WFactorMin", 2400), ("WFactorMax", 25000));
            // Version 7.5 is set on the type the provider returns for this name, once the row
            // above has been seeded.
            var db = new Bench.TachoOnSql();
            ((TachoType)db.GetTachoTypeFromDB(name)).Version = "7.5";
            return db;
        }

        /// <summary>
        /// Builds on whatever country, language and calibration rows the test has already put in
        /// bench.Sql, so those rows must be set first.
        /// </summary>
        private static ISettingsDataProvider Settings(ITachoDataProvider tachos) => new Bench.SettingsOnSql(tachos);

        /// <summary>
        /// The tag is stored as both the reference tag and the description, so one string, such as
        /// "UK" or "FR", names the country everywhere it is read.
        /// </summary>
        private void Country(EnumSupportedCountry country, string tag)
            => bench.Sql["usp_CurrentCountry_Select"] = Bench.Row(("CountryId", (int)country), ("AlphaRefTag", tag), ("CountryDesc", tag), ("IsSupported", "True"));

        /// <summary>
        /// A property rather than a field, so every model or helper that asks for it gets its own
        /// instance.
        /// </summary>
        private static IKLineFingerprint Fingerprint => new Bench.FingerprintOnSql();

        [Test]
        public void KFactor_PulsesSentAgainstPulsesReceived()
        {
            // Thirteen capture frames carry only field 22, then one frame carries the counts
            // without fields 3 and 23. Once the queue is empty, every later read returns last, the
            // frame with 8000 in field 3 and 1000 in field 23.
            var frames = new System.Collections.Generic.Queue<byte[]>(Enumerable.Repeat(Bench.Capture((22, 1)), 13));
            frames.Enqueue(Bench.Capture((1, 100), (4, 100), (5, 99), (22, 1), (24, 100), (25, 99)));
            var last = Bench.Capture((1, 100), (3, 8000), (4, 100), (5, 99), (22, 1), (23, 1000), (24, 100), (25, 99));
            // Each read of the box's response dequeues the next scripted frame, so the model sees
            // the frames in order, one per read.
            bench.Comms.Returns["get_ResponseMessage"] = a => new ResponseMessageType
            {
                ReceivedMessageType = MessageTypes.PULSE_DATA_CAPTURE,
                ReceivedData = frames.Count > 0 ? frames.Dequeue() : last
            };
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var tacho = Tacho("8400");
            var helper = new KFactorModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint);
            var model = new KFactorModel(Settings(tacho), helper, new DilHandlerModel());
            // Set on the first state change only. The wait below therefore ends as soon as the
            // test leaves NotStarted.
            var done = new ManualResetEventSlim();
            model.StateChanged += (s, e) => done.Set();
            Assert.AreEqual(EnumKFactorState.NotStarted, model.CurrentState);

            model.StartKFactorTest();

            // Ten seconds bounds the background test, so a model that never changes state fails
            // here instead of hanging the run.
            Assert.IsTrue(done.Wait(10000));
            Assert.AreEqual(EnumKFactorState.TestCompletedPass, model.CurrentState);
            // KFactorViewModel stores the K-factor and offers Repeat on this state only.
            Assert.AreEqual(EnumKFactorState.KFactorAvailable, model.CurrentState);
            Assert.AreEqual(8000, model.KFactor);
            // The pulse-generation command has to reach the box; without it the frames above would
            // not stand for pulses the box sent.
            Assert.IsNotNull(bench.Comms.Calls.Find(c => c.Item1 == "SendMessage" && (MessageTypes)c.Item2[0] == MessageTypes.IF_PULSE_GENERATION));
        }

        /// <summary>The box's totals already run (500 received, 4000 sent) when the test starts: they are the baseline.</summary>
        [Test]
        public void KFactor_TotalsRunningAtTheStartAreTheBaseline()
        {
            // Here fields 3 and 23 already hold 4000 and 500 from the first frame on. The final
            // frame holds 12000 and 1500, so the test's own counts are 12000 - 4000 = 8000 and
            // 1500 - 500 = 1000. The K factor is asserted as 8000, not 12000.
            var frames = new System.Collections.Generic.Queue<byte[]>(Enumerable.Repeat(Bench.Capture((3, 4000), (22, 1), (23, 500)), 13));
            frames.Enqueue(Bench.Capture((1, 100), (3, 4000), (4, 100), (5, 99), (22, 1), (23, 500), (24, 100), (25, 99)));
            var last = Bench.Capture((1, 100), (3, 12000), (4, 100), (5, 99), (22, 1), (23, 1500), (24, 100), (25, 99));
            bench.Comms.Returns["get_ResponseMessage"] = a => new ResponseMessageType
            {
                ReceivedMessageType = MessageTypes.PULSE_DATA_CAPTURE,
                ReceivedData = frames.Count > 0 ? frames.Dequeue() : last
            };
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var tacho = Tacho("8400");
            var model = new KFactorModel(Settings(tacho), new KFactorModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            var done = new ManualResetEventSlim();
            model.StateChanged += (s, e) => done.Set();

            model.StartKFactorTest();

            Assert.IsTrue(done.Wait(10000));
            Assert.AreEqual(8000, model.KFactor);
        }

        [Test]
        public void SpeedVerification_RollerPulsesGiveTheRollerSpeed()
        {
            // The box answers every request with this pulse capture frame. From its fields the
            // roller speed the model publishes is expected to come out as 3600.
            bench.IfType = MessageTypes.PulseCaptureMessage;
            bench.IfData = Bench.Capture((0, 150000), (6, 10));
            // EnableCorrectionFactor is false here, unlike the row Settings(tacho, country) seeds.
            bench.Sql["usp_CurrentRollingRoadDetails_Select"] = Bench.Row(("ID", 1), ("RollingRoadEnum", ""), ("RollingRoadType", ""), ("ResourceID", ""),
                ("RoadTestSpeed", (short)50), ("KFactor", 1000), ("MultiFactor", 1), ("MaxLError", 0), ("NumLMeasures", 1), ("MaxDiscard", 0),
                ("LFactAutoCorrThresh", 0), ("AutoCorrFact", "0"), ("GlobalFact", 0), ("LinearFact", "0"), ("RegisterSpeed", "False"), ("EnableCorrectionFactor", false));
            var tacho = Tacho("SE5000");
            var helper = new SpeedVerificationModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, Settings(tacho));

            // The model is not kept; the assertion reads the speed message the helper publishes.
            new SpeedVerificationModel(helper).StartRollerPulseCapture();

            Assert.AreEqual(3600f, bench.WaitFor<IRollingRoadSpeedMessage>().Speed);
        }

        [Test]
        public void OneThousandMetres_OpensPulseInputAndReadsTheKFactor()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var tacho = Tacho("SE5000");
            // Registered so that code which resolves the settings provider gets the one built on
            // this bench.
            bench.Register(Settings(tacho));
            // Every 0x22 request is answered with 0x1F40 first, which is 8000 read high byte
            // first, and every other request with an empty reply. That is the K factor the
            // initial-values message must carry.
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 0x1F, 0x40, 0, 0 } : new byte[0];
            var model = new OneThousandMeterTestModel(new KLineMessageRoutines(), tacho, new FormatDisplayAnnex1bParameters());

            model.InitialiseCommsForPulseInput();
            model.GatherInitalValuesAsync();

            Assert.AreEqual(8000, bench.WaitFor<IOneThousandMeterTestInitialValuesMessage>().KFactor);
            // Both service bytes have to appear among the K-line requests, so the pulse-input
            // setup has opened a session on the tacho.
            CollectionAssert.IsSubsetOf(new byte[] { 0x81, 0x10 }, bench.Services);
        }

        /// <summary>Leaving the rolling road 1000 m page before its test started stops at once.</summary>
        [Test]
        public void OneThousandMetresRollingRoad_StopBeforeTheStartReturns()
        {
            Country(EnumSupportedCountry.France, "FR");
            var model = new OneThousandMeterTestFranceItalyPortugalRollingRoadModel(new KLineMessageRoutines(), Settings(Tacho("SE5000")),
                new FormatDisplayAnnex1bParameters(), new Bench.ProgrammerOnSql());

            // Run on a worker and given two seconds, so a StopTest that waits for a test that
            // never started fails the assertion instead of blocking the fixture.
            Assert.IsTrue(System.Threading.Tasks.Task.Run(model.StopTest).Wait(2000));
        }

        [Test]
        public void ClockTest_StableOneSecondPulsesPass()
        {
            bench.IfType = MessageTypes.PulseCapture;
            // A steady pulse capture the clock test reads as a passing result.
            bench.IfData = Bench.Capture((2, 1), (4, 2500000), (5, 1000000));
            var model = new ClockTestActionModel(new ClockTestActionDataProvider(Fingerprint), Tacho("SE5000"));
            ClockTestResultsArgs result = null;
            var done = new ManualResetEventSlim();
            model.ClockTestCompleted += (s, e) => { result = e; done.Set(); };
            model.ConfigureComms();

            model.BeginTachoClockTest();

            Assert.IsTrue(done.Wait(10000));
            // The test is cancelled before the asserts so its capture loop does not outlive the
            // result.
            model.CancelClockTest();
            Assert.IsTrue(result.TestSuccess);
            // The first K-line service sent has to be 0x81, the start of communication.
            Assert.AreEqual(0x81, bench.Services[0]);
        }

        [Test]
        public void BenchTest_UkDigitalStepsAreKindsThePageRunsAndTheFirstSpeedGoesToTheBox()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var model = BenchModel(Tacho("SE5000"));

            var steps = model.GetSteps();
            // The first step's parameter is its speed in text, parsed and sent with that step's
            // time and stop pulses, as the page does for a SET_TACHO_SPEED row.
            model.SetTachoSpeed(int.Parse(steps[0].CommandParams[0]), steps[0].Time, steps[0].StopPulses);

            // The kinds the page's command table (BenchTestViewModel.GetCommands) runs these rows by.
            CollectionAssert.IsSubsetOf(steps.Select(s => s.Command).Distinct(), new[] { EnumBenchTestCommand.None,
                EnumBenchTestCommand.SET_TACHO_SPEED, EnumBenchTestCommand.POLL_DRIVER_DUTY, EnumBenchTestCommand.WAIT });
            // The third argument of the first SendMessage call is the payload sent to the box.
            var sent = (byte[])bench.Comms.Call("SendMessage")[2];
            // The fourth byte carries the first step's speed, 40 for the UK digital steps.
            Assert.AreEqual(40, sent[3]);
        }

        [Test]
        public void SpeedSimulator_StartSendsKFactorAndSpeedToTheBox()
        {
            // The simulator resolves the programmer provider from the bench, so it has to be
            // registered before the model is built.
            bench.Register<IProgrammerDataProvider>(new Bench.ProgrammerOnSql());
            var model = new SpeedSimulatorModel(new KLineMessageRoutines(), Tacho("SE5000"), new FormatDisplayAnnex1bParameters());

            model.StartSpeed(60, 8000);

            // The payload is a leading 1, then the K factor high byte first (8000 = 0x1F40), then
            // the speed 60.
            CollectionAssert.AreEqual(new byte[] { 1, 0x1F, 0x40, 60 }, (byte[])bench.Comms.Call("SendMessage")[2]);
        }

        /// <summary>A box that sends no capture data when the pulse capture starts does not leave the start waiting for ever.</summary>
        [Test]
        public void SpeedSimulator_StartTestReturnsWhenThePulseCaptureCannotStart()
        {
            bench.Register<IProgrammerDataProvider>(new Bench.ProgrammerOnSql());
            // The old handler is kept so that every message type except Capture still gets the
            // bench's usual answer.
            var wait = bench.Comms.Returns["WaitForResponse"];
            // Waits for Capture report success, yet no capture data ever arrives. StartTest has to
            // return within five seconds all the same.
            bench.Comms.Returns["WaitForResponse"] = a => (MessageTypes)a[0] == MessageTypes.Capture ? true : wait(a);
            var model = new SpeedSimulatorModel(new KLineMessageRoutines(), Tacho("SE5000"), new FormatDisplayAnnex1bParameters());

            Assert.IsTrue(System.Threading.Tasks.Task.Run(() => model.StartTest(60, 8000)).Wait(5000));
        }

        /// <summary>
        /// The speed simulator starts from the K factor the workshop stored (a K-line 2400) or the one the unit's own
        /// provider reads through the box (an EGK100), with no Annex 1B read over the K-line.
        /// </summary>
        [TestCase("2400", EnumSupportedTachographModel.Sylelia2400, true, 9000)]
        [TestCase("EGK100", EnumSupportedTachographModel.EGK100, false, 12000)]
        public void SpeedSimulator_InitialKFactorIsTheStoredOneOrTheOneTheUnitsProviderReads(string name, EnumSupportedTachographModel id, bool radioStyle, int kFactor)
        {
            bench.Register<IProgrammerDataProvider>(new Bench.ProgrammerOnSql());
            bench.Sql["usp_CurrentKFactor_Select"] = Bench.Row(("KFactor", (short)9000));
            // The EGK100's parameter reply: K 12000 (0x2EE0), low byte first.
            bench.IfData = new byte[] { 0xE0, 0x2E, 0, 0, 0, 0, 0, 0 };
            // A radio-style unit takes the stored K factor. The EGK100 case is not radio style and
            // takes the K factor its provider reads from the box reply above.
            var model = new SpeedSimulatorModel(new KLineMessageRoutines(), Tacho(name, id, radioStyle), new FormatDisplayAnnex1bParameters());

            model.GetInitialValues();

            Assert.AreEqual(kFactor, bench.WaitFor<IKFactorMessage>().KFactor);
            // Neither source issues a 0x22 read over the K-line.
            CollectionAssert.DoesNotContain(bench.Services, (byte)0x22);
        }

        /// <summary>
        /// The group page lists the unit's groups (the TachoId its database row gives), and the shell's Next on each
        /// group's last page (ReadModifyViewModel.CanWizardMoveForward) reads the next group from the tacho.
        /// </summary>
        [TestCase("SE5000", EnumSupportedTachographModel.SyleliaSE5000, 8)]
        [TestCase("SE5000_Connekt", EnumSupportedTachographModel.SyleliaSE5000_Connekt, 10)]
        public void ReadModify_EachGroupOfTheUnitIsReadFromTheTacho(string name, EnumSupportedTachographModel id, int groups)
        {
            // Every K-line request gets sixteen bytes of 1, so each record in each group reads
            // back a value.
            bench.Payload = request => Enumerable.Repeat((byte)1, 16).ToArray();
            var model = ReadModify(Tacho(name, id));

            Assert.AreEqual(groups, model.Groups.Count);
            // The first group is read before GetNextGroup is asked. The loop then reads each
            // following group until GetNextGroup returns false, so every group is read once.
            do Assert.IsNotNull(model.GetReadModifyParams()); while (model.GetNextGroup());
            // At least one 0x22 read reached the tacho.
            Assert.Contains((byte)0x22, bench.Services);
        }

        /// <summary>
        /// Read/modify builds the groups written for each unit the database names: one tachograph-specific group on an
        /// 8400, M1N1, 1319 or EGK100, and the Actia's three. The group is read where the box answers its provider
        /// (all but the M1N1, whose reply carries a checksum).
        /// </summary>
        [TestCase("8400", EnumSupportedTachographModel.Sylelia8400, ReadModifyParameterGroupType.TachoSpecificParameter)]
        [TestCase("M1N1", EnumSupportedTachographModel.SyleliaM1N1, ReadModifyParameterGroupType.TachoSpecificParameter)]
        [TestCase("1319", EnumSupportedTachographModel.Quarirex1319, ReadModifyParameterGroupType.TachoSpecificParameter)]
        [TestCase("EGK100", EnumSupportedTachographModel.EGK100, ReadModifyParameterGroupType.TachoSpecificParameter)]
        [TestCase("Smartach", EnumSupportedTachographModel.Actia, ReadModifyParameterGroupType.Annex1B,
            ReadModifyParameterGroupType.CanBusParameters, ReadModifyParameterGroupType.SettingsandServicesParameters)]
        public void ReadModify_EachUnitGetsTheGroupsWrittenForIt(string name, EnumSupportedTachographModel id, params ReadModifyParameterGroupType[] groups)
        {
            // K-line replies are sixteen bytes of 1, and the box answers with 128 ASCII '1's.
            bench.Payload = request => Enumerable.Repeat((byte)1, 16).ToArray();
            // The box reply serves the units whose provider reads through the box instead of the
            // K-line.
            bench.IfData = Enumerable.Repeat((byte)'1', 128).ToArray();
            var tacho = Tacho(name, id);
            // Registered for the providers that resolve the settings themselves rather than taking
            // them from ReadModifyModel.
            bench.Register(Settings(tacho));
            var model = ReadModify(tacho);

            // The group types have to match in order, not just as a set.
            CollectionAssert.AreEqual(groups, model.Groups.Select(g => g.Type));
            // The M1N1's group is left unread, because this box reply carries no valid checksum
            // for it.
            if (id != EnumSupportedTachographModel.SyleliaM1N1) CollectionAssert.IsNotEmpty(model.GetReadModifyParams());
        }

        /// <summary>
        /// A value picked from a row's list (ReadModifyViewModel.ValueListSelected) is written under the record the
        /// row was read from, and the row reads it back: the CAN group's ACAN type, the output group's D4 pin and the
        /// illumination group's offset typed on the pad.
        /// </summary>
        [Test]
        public void ReadModify_APickedValueIsWrittenToItsRecordAndReadBack()
        {
            // A tiny tacho memory keyed by the two record-identifier bytes, so a write is what the
            // next read of the same record returns.
            var records = new System.Collections.Generic.Dictionary<int, byte>();
            bench.Payload = request =>
            {
                // The identifier is bytes 1 and 2, high byte first. For example "2E-FD-4F-01"
                // stores 1 under 0xFD4F, and a later 0x22 read of 0xFD4F returns sixteen bytes of
                // 1.
                var id = request.Length > 2 ? request[1] << 8 | request[2] : 0;
                if (request[0] == 0x2E) records[id] = request[3];
                // A record never written reads as sixteen zero bytes, and requests other than
                // reads get an empty reply.
                return request[0] == 0x22 ? Enumerable.Repeat(records.TryGetValue(id, out var value) ? value : (byte)0, 16).ToArray() : new byte[0];
            };
            var model = ReadModify(Tacho("SE5000"));

            // Each pick sets one row, saves, and checks both the exact bytes written and that the
            // row reads the option back.
            Pick(model, ReadModifyParameterGroupType.CanBusParameters, ReadModifyParameterType.ACANType, WPResources.WPCANFAST, "2E-FD-4F-01");
            Pick(model, ReadModifyParameterGroupType.OutputParameters, ReadModifyParameterType.D4PinFunction, WPResources.LowSpeed, "2E-FD-08-02");
            // The illumination offset is typed as text, and its value 5 travels as the last
            // written byte.
            Pick(model, ReadModifyParameterGroupType.IlluminationParameters, ReadModifyParameterType.IlluminationOffset, "5", "2E-FF-AB-05");
        }

        /// <summary>The output group's card support, read and shown on a Connekt only, is written there and read back.</summary>
        [Test]
        public void ReadModify_AConnektCardSupportPickIsWrittenAndReadBack()
        {
            var records = new System.Collections.Generic.Dictionary<int, byte>();
            bench.Payload = request =>
            {
                var id = request.Length > 2 ? request[1] << 8 | request[2] : 0;
                if (request[0] == 0x2E) records[id] = request[3];
                return request[0] == 0x22 ? Enumerable.Repeat(records.TryGetValue(id, out var value) ? value : (byte)0, 16).ToArray() : new byte[0];
            };
            // The Connekt name and id are needed because card support is only read and shown on
            // that unit.
            var model = ReadModify(Tacho("SE5000_Connekt", EnumSupportedTachographModel.SyleliaSE5000_Connekt));

            Pick(model, ReadModifyParameterGroupType.OutputParameters, ReadModifyParameterType.CardSupport, WPResources.WPGen2Cards, "2E-FD-B2-01");
        }

        /// <summary>
        /// A pad edit on an analogue 1319 is written to the IF block (the check read [2], then [3] with the block)
        /// and read back; its odometer row keeps the tenth the unit holds.
        /// </summary>
        [Test]
        public void ReadModify_A1319KEditIsWrittenToTheBlockAndReadBack()
        {
            // A 256-byte block of ASCII '0's stands for the unit's IF block. It opens with the
            // digits the odometer row is expected to show as 1234567.8.
            var block = Enumerable.Repeat((byte)'0', 256).ToArray();
            System.Text.Encoding.ASCII.GetBytes("78563412").CopyTo(block, 0);
            var send = bench.Comms.Returns["SendMessage"];
            // Wraps the bench's SendMessage so the block follows what the model sends before the
            // bench's own handling runs.
            bench.Comms.Returns["SendMessage"] = a =>
            {
                if (a[2] is byte[] data)
                {
                    // A command 3 copies everything after the command byte over the start of the
                    // block, as the write does.
                    if (data[0] == 3) Array.Copy(data, 1, block, 0, data.Length - 1);
                    // A command 2, the check read, is answered with the block's last sixteen
                    // bytes. Any other command gets the whole block.
                    bench.IfData = data[0] == 2 ? block.Skip(240).ToArray() : block;
                }
                return send(a);
            };
            // The positional false and true ask for a unit that is not radio style and is
            // analogue.
            var model = ReadModify(Tacho("1319", EnumSupportedTachographModel.Quarirex1319, false, true));
            var rows = model.GetReadModifyParams();
            Assert.AreEqual("1234567.8", rows.Find(p => p.Type == ReadModifyParameterType.Odometer).Value);

            rows.Find(p => p.Type == ReadModifyParameterType.WPKFactor).Value = "9200";

            Assert.IsTrue(model.SaveReadModifyParams(rows));
            // A fresh read has to return the edited K factor. That proves the write went into the
            // block and not only into the row.
            Assert.AreEqual("9200", model.GetReadModifyParams().Find(p => p.Type == ReadModifyParameterType.WPKFactor).Value);
        }

        /// <summary>
        /// An Actia Annex 1B edit opens the write session and is written; leaving the group (ReadModifyViewModel.Cancel)
        /// returns the unit to the default session before the link is stopped.
        /// </summary>
        [Test]
        public void ReadModify_AnActiaKEditIsWrittenAndLeavingTheGroupEndsInTheDefaultSession()
        {
            // Reads return sixteen bytes of 1; every other request, writes and session changes
            // included, gets an empty reply.
            bench.Payload = request => Enumerable.Repeat((byte)1, request[0] == 0x22 ? 16 : 0).ToArray();
            var model = ReadModify(Tacho("Smartach", EnumSupportedTachographModel.Actia));
            var rows = model.GetReadModifyParams();
            rows.Find(p => p.Type == ReadModifyParameterType.kFactor).Value = "8100";

            Assert.IsTrue(model.SaveReadModifyParams(rows));
            // 8100 is 0x1FA4, written high byte first to the record after 0x2E F9 18.
            Assert.IsTrue(bench.KLineRequests.Exists(r => BitConverter.ToString(r) == "2E-F9-18-1F-A4"));
            // Cleared so the next assertion sees only the requests SaveChangedData sends.
            bench.KLineRequests.Clear();
            model.SaveChangedData(rows);
            // Exactly two requests, in order: the switch back to the default session, then
            // stopping the link.
            CollectionAssert.AreEqual(new[] { "10-81", "82" }, bench.KLineRequests.Select(r => BitConverter.ToString(r)));
        }

        /// <summary>
        /// An EGK100 save (ReadModifyModel.SaveChangedData) is checked against the unit's whole echo: a unit that
        /// echoes its old economy band has not taken the edit, and the save fails.
        /// </summary>
        [Test]
        public void ReadModify_AnEgk100SaveFailsWhenTheEchoedEconomyBandDiffers()
        {
            // K 12000, pulses per rev 25.5, low power 1000, economy 1500, poor economy 1800; the box echoes it unchanged.
            bench.IfData = new byte[] { 0xE0, 0x2E, 0xFF, 0x80, 0x3E, 0xDC, 0x85, 0x70 };
            // The final false makes the EGK100 not radio style, so its parameters go through the
            // box reply above.
            var model = ReadModify(Tacho("EGK100", EnumSupportedTachographModel.EGK100, false));
            var rows = model.GetReadModifyParams();
            rows.Find(p => p.Type == ReadModifyParameterType.EconomyBand).Value = "1600";

            // The box echoes the economy band unchanged from the scripted data, not 1600, so the
            // save has to throw rather than report success.
            Assert.Throws<Common.XCut.SyleliaExceptions.SyleliaException>(() => model.SaveChangedData(rows));
        }

        /// <summary>
        /// A calibration edit on a unit whose single save is NotSupported (a Kienzle 4070) writes nothing, so the row
        /// stays edited instead of being marked saved.
        /// </summary>
        [Test]
        public void ReadModify_ACalibrationEditTheUnitCannotSaveStaysEdited()
        {
            // The tacho type is built from the database row for a Kienzle 4070 and handed straight
            // to the calibration provider.
            var tacho = Tacho("2400", EnumSupportedTachographModel.Kienzle_4070_ActiveTacho, analogue: true).GetTachoTypeFromDB();
            var provider = new ReadModifyCalibrationParametersDataProvider(tacho, bench.Box, Fingerprint, new ReadModifyComms());
            var k = new Common.XCut.DTO.ReadModify(ReadModifyParameterType.Kfactor, WPResources.WPKFactor, "8000");
            k.Value = "8100";

            // The save still reports true even though the unit cannot save.
            Assert.IsTrue(provider.SaveReadModifyParams(new System.Collections.Generic.List<Common.XCut.DTO.ReadModify> { k }));
            // IsDirty stays true, so the row is still shown as edited.
            Assert.IsTrue(k.IsDirty);
            // Not one K-line request was sent.
            Assert.IsEmpty(bench.KLineRequests);
        }

        /// <summary>
        /// A 2400's settings group writes an edited service delay (the row as read, 0 shown for raw 125), offset by
        /// 125, and the save succeeds.
        /// </summary>
        [Test]
        public void ReadModify_A2400ServiceDelayEditIsWritten()
        {
            var tacho = Tacho("2400", EnumSupportedTachographModel.Tacho2400, analogue: true).GetTachoTypeFromDB();
            var provider = new ReadModifySettingsAndServiceParametersDataProvider(tacho, bench.Box, Fingerprint, new ReadModifyComms());
            // The row as read shows 0, and the edit makes it 5.
            var delay = new Common.XCut.DTO.ReadModify(ReadModifyParameterType.ReadModifyParameterTypeServiceDelay, WPResources.ServiceDelay, "0");
            delay.Value = "5";

            Assert.IsTrue(provider.SaveReadModifyParams(new System.Collections.Generic.List<Common.XCut.DTO.ReadModify> { delay }));
            // A 0x3B write whose last byte is 130, that is the edited 5 plus the offset of 125.
            Assert.IsTrue(bench.KLineRequests.Exists(r => r[0] == 0x3B && r[r.Length - 1] == 130));
        }

        /// <summary>
        /// Cancel on the group page before any group was opened writes the page's capture files, marks the comms
        /// closed and goes back to the menu (AutoPrevious).
        /// </summary>
        [Test]
        public void ReadModify_CancelBeforeAnyGroupWasOpenedGoesBackToTheMenu()
        {
            // The workshop's country normally comes from SQL Server.
            typeof(XmlBuilder).GetField("GetCurrentCountry", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, (Func<ICountry>)(() => new WorkshopCountry { CountryDescription = "France", CountryRef = 2 }));
            // The XmlBuilder country was replaced above, so the capture file Cancel writes is
            // named after France.
            var tacho = Tacho("SE5000");
            var page = new ReadModifyGroupSelectionViewModel(ReadModify(tacho), Settings(tacho));
            try
            {
                // Cancel returns false, and the page's move back arrives as an
                // AutoPreviousWizardMessage instead.
                Assert.IsFalse(page.Cancel());
                Assert.IsNotNull(bench.WaitFor<AutoPreviousWizardMessage>());
            }
            finally
            {
                // Removes the capture file Cancel wrote in the working directory, even when an
                // assertion failed, so later runs start without it.
                File.Delete(Path.GetFullPath("OptimoData_France_" + XmlBuilder.ProcessName.WP190 + ".xml"));
            }
        }

        private ReadModifyModel ReadModify(ITachoDataProvider tacho)
        {
            // Every read/modify test needs the current language row, so the helper seeds it before
            // building the model.
            bench.Sql["usp_CurrentLangage_Select"] = Bench.Row(("LanguageId", 1), ("LanguageDesc", "English"), ("CultureCode", "en-GB"), ("ResourceId", ""), ("IsSupported", "True"));
            return new ReadModifyModel(Settings(tacho), tacho, Fingerprint);
        }

        /// <summary>The group's button on the group page, then the row's value list.</summary>
        private void Pick(ReadModifyModel model, ReadModifyParameterGroupType group, ReadModifyParameterType type, string option, string written)
        {
            // Selects the group as its button on the group page would, by the group's index in
            // model.Groups.
            model.CurrentGroupIndex = model.Groups.FindIndex(g => g.Type == group);
            var rows = model.GetReadModifyParams();
            // The option is the text shown in the row's value list. The provider maps it to the
            // byte it writes.
            rows.Find(p => p.Type == type).Value = option;

            Assert.IsTrue(model.SaveReadModifyParams(rows));
            Assert.IsTrue(bench.KLineRequests.Exists(r => BitConverter.ToString(r) == written));
            // A fresh read returns the same option text, so the written byte maps back to it.
            Assert.AreEqual(option, model.GetReadModifyParams().Find(p => p.Type == type).Value);
        }

        [Test]
        public void TachographInformation_ReadsTheIdentificationFromTheTacho()
        {
            // Every 0x22 read returns the same eight ASCII bytes, so each identification field
            // read this way shows that text.
            bench.Payload = request => request[0] == 0x22 ? System.Text.Encoding.ASCII.GetBytes("FENMEREX") : new byte[0];
            var model = new TachographInformationModel(new TachographInformationDataProvider(Tacho("Efkon")), new Bench.ProgrammerOnSql());

            var info = model.ReturnTachographInformation();

            Assert.IsFalse(info.Error);
            Assert.AreEqual("FENMEREX", info.SystemSupplierIdentifier);
            Assert.AreEqual("FENMEREX", info.EcuSerialNumber);
        }

        [Test]
        public void PinFunction_WorkshopCardFoundAndPinAccepted()
        {
            // Byte 0 is the inserted card's type (2, workshop); the rest is what the information read takes. The unit
            // sends a seed that is not zero: the key it checks is the PIN.
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 2, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11 }
                : request[0] == 0x27 && request[1] == 0x7D ? new byte[] { 0x12, 0x34 } : new byte[0];
            // The thread factory and PIN provider are resolved from the bench by the PIN model, so
            // they are registered before it is built.
            bench.Register(ThreadTaskFactory.Instance);
            bench.Register<IPinFunctionDataProvider>(new PinFunctionDataProvider());
            var tacho = Tacho("SE5000_Connekt");
            var information = new TachographInformationModel(new TachographInformationDataProvider(tacho), new Bench.ProgrammerOnSql());
            // The card check runs during construction or on first access, with the tachograph
            // information model reading byte 0 as the card type.
            var model = new PinFunctionModel(tacho, information);

            Assert.IsTrue(model.WorkshopCardDetected);
            Assert.IsTrue(model.VerifyPin("1234"));
            // The key request is 0x27 0x7E followed by the PIN's four ASCII digits, answering the
            // nonzero seed 0x12 0x34 the 0x7D request returned.
            CollectionAssert.AreEqual(new byte[] { 0x27, 0x7E, (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, bench.KLineRequests.Single(r => r[0] == 0x27 && r[1] == 0x7E));
        }

        [Test]
        public void Dtc_ClearAllAsksTheTachoToClearEveryGroup()
        {
            var model = new DTCInformationModel(Settings(Tacho("SE5000")), new DTCDataProvider());

            model.ClearAllDTCs(new CancellationTokenSource());

            // A single 0x14 request with group FF FF FF, so all groups are cleared in one request.
            CollectionAssert.AreEqual(new byte[] { 0x14, 0xFF, 0xFF, 0xFF }, bench.KLineRequests.Single(r => r[0] == 0x14));
        }

        [Test]
        public void TachoReset_StartSessionAndResetAreSentAndThePortReleased()
        {
            new TachoResetModel(new TachoResetDataProvider()).ResetTacho();

            // Exactly these three services are sent, in order: start communication, session,
            // reset.
            CollectionAssert.AreEqual(new byte[] { 0x81, 0x10, 0x11 }, bench.Services);
            // The COM port is released even though no reply was scripted.
            Assert.IsNotNull(bench.Alloc.Call("ReleaseComPort"));
        }

        /// <summary>A session reply that fails (a frame whose checksum is wrong) is an error, not a reset: no reset is sent.</summary>
        [Test]
        public void TachoReset_AFailedSessionReplyIsAnErrorAndNoResetIsSent()
        {
            // The bench's own reply handler is kept, so this override only alters replies and
            // never invents them.
            var received = bench.Comms.Returns["get_ReceivedData"];
            bench.Comms.Returns["get_ReceivedData"] = a =>
            {
                // The reply is cloned first, so the bump below cannot change a buffer the bench
                // hands out again.
                var data = (byte[])((byte[])received(a)).Clone();
                // Only the reply to the 0x10 session request gets its last byte, the checksum,
                // raised by one.
                if (bench.Services.Last() == 0x10) data[data.Length - 1]++;
                return data;
            };

            Assert.Throws<Common.XCut.SyleliaExceptions.SyleliaCommunicationException>(() => new TachoResetModel(new TachoResetDataProvider()).ResetTacho());
            // The sequence stops after 0x10, so the 0x11 reset is never sent.
            CollectionAssert.AreEqual(new byte[] { 0x81, 0x10 }, bench.Services);
        }

        [Test]
        public void SensorPairing_DigitalSenderPairs()
        {
            // A 0x31 request is answered with 0x61, and every other request with an empty reply.
            bench.Payload = request => request[0] == 0x31 ? new byte[] { 0x61 } : new byte[0];
            var model = new SensorPairDigitalModel(new SensorPairDigitalDataProvider(Fingerprint, bench.Box), Tacho("SE5000"));

            // Comms are opened, the sender paired and comms closed, in the order the page uses;
            // each step must return true.
            Assert.IsTrue(model.StartComms());
            Assert.IsTrue(model.PairSender(EnumSupportedTachographModel.SE5000, CancellationToken.None));
            Assert.IsTrue(model.CloseComms());
        }

        [TestCase(16, EnumSerialDataType.RslAnalog)]
        [TestCase(12, EnumSerialDataType.ExtAnalog)]
        public void SerialData_FramesAreTheRowKindsThePageShowsAndAreDecoded(int length, EnumSerialDataType rows)
        {
            // The box answers with a serial acknowledgement whose data is all zero except byte 1,
            // set to 80.
            bench.IfType = MessageTypes.SERIAL_ACK_MESSAGE;
            // The reply's length alone decides the row kind: 16 bytes give RslAnalog and 12 give
            // ExtAnalog.
            bench.IfData = new byte[length];
            bench.IfData[1] = 80;
            var model = new SerialDataTestModel(Tacho("SE5000"), new SerialTestDataProvider());
            var token = new CancellationTokenSource();

            model.RequestSerialData(token);

            var context = model.GenerateContext(token);
            Assert.AreEqual(rows, context.SerialDataType);
            // Byte 1, 80, is shown as the speed "80.0" in both layouts.
            Assert.AreEqual("80.0", context.Speed);
            // The first message sent to the box has to be the serial start.
            Assert.AreEqual(MessageTypes.SERIAL_START_MESSAGE, bench.Comms.Calls.First(c => c.Item1 == "SendMessage").Item2[0]);
        }

        [Test]
        public void CanBus_Tco1FrameGivesTheVehicleSpeed()
        {
            bench.IfType = MessageTypes.BootloaderResetNextMode;
            // The frame's data bytes end in 0x00 0x50, which is 80, and that shows as the speed
            // "80.0".
            bench.IfData = new byte[] { 0x67, 0xEA, 0x6C, 0xEE, 8, 0, 0, 0, 0, 0, 0, 0x00, 0x50 };
            var model = new CanBusDataTestModel(Tacho("SE5000"), new CanBusTestDataProvider());
            var token = new CancellationTokenSource();

            model.RequestCanBusData(token);

            Assert.AreEqual("80.0", model.GenerateContext(token).Speed);
        }

        [Test]
        public void CanDsrc_ReplyOverThreeFollowingFramesGivesTheWholeHardwareNumber()
        {
            // A first frame (length 24: 0x62, identifier 0xF192, three text bytes), then three following frames of seven.
            var text = "ABCDEFGHIJKLMNOPQRSTU\0\0\0".Select(c => (byte)c).ToArray();
            // The first frame opens with 0x10 and length 24, which covers 0x62, the two identifier
            // bytes and 21 text bytes. The three following frames, 0x21 to 0x23, carry seven text
            // bytes each.
            var frames = new[] { new byte[] { 0x10, 24, 0x62, 0xF1, 0x92 }.Concat(text.Take(3)) }
                .Concat(Enumerable.Range(0, 3).Select(i => new[] { (byte)(0x21 + i) }.Concat(text.Skip(3 + 7 * i).Take(7))));
            // Each frame is prefixed with the same five bytes, the last of which is 8. The frames
            // are then joined into one box reply.
            bench.IfData = frames.SelectMany(f => new byte[] { 0xC6, 0xCA, 0xF0, 0x7E, 8 }.Concat(f)).ToArray();
            var model = new CanDsrcDataTestModel(Settings(Tacho("SE5000")), new CanDsrcTestDataProvider());

            // The twenty-one letters survive as the hardware number, and the zero padding does not
            // appear.
            Assert.AreEqual("ABCDEFGHIJKLMNOPQRSTU", model.GenerateContext(new CancellationTokenSource()).HardwareNumber);
        }

        [Test]
        public void CanLogging_CountsTheFramesOfEachReply()
        {
            // Two records, each with four header bytes and a length byte followed by that many
            // data bytes: two bytes (AA, BB), then one (CC).
            bench.IfData = new byte[] { 0x20, 0x00, 0, 0, 2, 0xAA, 0xBB, 0x40, 0x20, 0, 0, 1, 0xCC };
            var model = new CanLoggingModel(Tacho("SE5000"), new CanLoggingProvider());

            // The context reports 2 for this data.
            Assert.AreEqual(2, model.GenerateContext(new CancellationTokenSource()));
        }

        [Test]
        public void Dil_WFactor8000On8400GivesKFactor8000()
        {
            // The 8400 row seeded by Tacho gives a W range of 2400 to 25000, so 8000 passes
            // WFactorInRange.
            var model = new DILCalculateModel(Settings(Tacho("8400")), new DilHandlerModel());

            Assert.IsTrue(model.WFactorInRange(8000));
            model.GetDilSettings(8000);

            // The DIL result arrives as a published message, not as a return value.
            var message = bench.WaitFor<DilSettingsCalculatedMessage>();
            Assert.IsTrue(message.Valid);
            Assert.AreEqual(8000, message.KFactor);
        }
    }
}
