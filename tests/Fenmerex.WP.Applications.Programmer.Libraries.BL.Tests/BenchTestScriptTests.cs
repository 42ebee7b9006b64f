using System;
using System.Linq;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>
    /// The bench-test scripts as the model hands them to the page: each row's step kind is the command the page's
    /// table (BenchTestViewModel.GetCommands) runs, and the model call that command makes with the row's arguments
    /// reaches the stand-in box.
    /// </summary>
    public partial class ProgrammerJobTests
    {
        /// <summary>An analogue unit of the database's tacho types, radio style or not.</summary>
        private ITachoDataProvider Analogue(string name, bool radio, EnumSupportedTachographModel id = default(EnumSupportedTachographModel))
        {
            bench.Sql["usp_TachoTypeByTachoNameId_Select"] = Bench.Row(("TachoNameId", name), ("TachoId", (int)id), ("EnumName", id.ToString()),
                ("TachoTypeImageFilePath", ""), ("IsDigital", "False"), ("IsAnalogue", "True"), ("IsRadioStyle", radio.ToString()), ("HasDilSwitches", "False"),
                ("KFactorMin", 2400), ("KFactorMax", 25000), ("LFactorMin", 2400), ("LFactorMax", 25000), ("WFactorMin", 2400), ("WFactorMax", 25000));
            var db = new Bench.TachoOnSql();
            db.GetTachoTypeFromDB(name);
            return db;
        }

        private BenchTestModel BenchModel(ITachoDataProvider tacho, short analogueBenchTestType = 0)
        {
            bench.Sql["usp_BenchTestType_Select"] = Bench.Row(("AnalogueBenchTestType_ID", analogueBenchTestType));
            bench.Sql["usp_WorkshopCalibrationSettings_Select"] = Bench.Row(("RoadTestSpeed", 50), ("TyreCorrectionFactor", 0), ("FixedDistanceTrackLength", 20),
                ("FixedDistanceRunTolerance", 2), ("FixedDistance1NumberOfRuns", 2), ("FixedDistance2NumberOfRuns", 2), ("RpmSensorTestRpm", 1000), ("DigitalBenchTestType", 0));
            var commands = new BenchTestTachoCommands(new KLineMessageRoutines(), tacho, Fingerprint, new ClockTestActionModel(new ClockTestActionDataProvider(Fingerprint), tacho));
            return new BenchTestModel(commands, Settings(tacho), new Bench.CustomBenchTestOnSql(), new Bench.ProgrammerOnSql(), new BenchTestFactory());
        }

        [Test]
        public void BenchTest_SwedishRadio2400IsLetGoForTheSpeedRunAndTakenBackForTheDuties()
        {
            Country(EnumSupportedCountry.Sweden, "S");
            var model = BenchModel(Analogue("2400", radio: true));
            model.Kfactor = 8000;
            var steps = model.GetSteps().ToList();

            // The rows the page runs by the unit's name (ConditionalCloseCommsStep, ConditionalOpenCommsStep).
            var close = steps.FindIndex(s => s.Command == EnumBenchTestCommand.CONDITIONAL_CLOSE_COMMS && s.CommandParams[0] == "2400");
            var open = steps.FindIndex(s => s.Command == EnumBenchTestCommand.CONDITIONAL_OPEN_COMMS && s.CommandParams[0] == "2400");
            var speeds = steps.FindAll(s => s.Command == EnumBenchTestCommand.SET_TACHO_SPEED && s.SpeedScaleFilter == 0).Select(s => steps.IndexOf(s)).ToList();
            Assert.That(close, Is.LessThan(speeds.Min()));
            Assert.That(open, Is.GreaterThan(speeds.Max()).And.LessThan(steps.FindLastIndex(s => s.Command == EnumBenchTestCommand.SET_DRIVER_DUTY)));

            // What those rows do for this unit: the session is stopped, then started again.
            Assert.IsTrue(model.OpenComms());
            bench.KLineRequests.Clear();
            model.CloseComms(false);
            CollectionAssert.Contains(bench.Services, KlineMessage.kline_SPR);
            bench.KLineRequests.Clear();
            Assert.IsTrue(model.OpenComms());
            Assert.AreEqual(KlineMessage.kline_SCR, bench.Services[0]);
        }

        [Test]
        public void BenchTest_BelgianRadioSpeedSearchSendsTheRowsSpeedAndItsStepsToTheBox()
        {
            Country(EnumSupportedCountry.Poland, "PL");
            var model = BenchModel(Analogue("1324", radio: true));
            model.Kfactor = 8000;
            var steps = model.GetSteps();

            // The row the search starts from (IncrementTachoSpeedStep), its display row with up/down/done buttons
            // (GetTachoSpeedKnownStep) and the rows those buttons reach, which change the start row by a tenth
            // (ChangeExpectedValueForStepIncrementStep); done holds the found speed (SetTachoSpeedFromPreviousStepStep).
            var start = steps.First(s => s.Command == EnumBenchTestCommand.SET_SPEED_INCREMENT_BELGIUM_TEST);
            var at = steps.IndexOf(start);
            var known = steps[at + 1];
            Assert.AreEqual(EnumBenchTestCommand.GET_TACHO_SPEED_KNOWN, known.Command);
            Assert.AreEqual(EnumBenchTestCommand.CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT, steps[at + 1 + known.UpButton].Command);
            Assert.AreEqual(at, at + 1 + known.UpButton + int.Parse(steps[at + 1 + known.UpButton].CommandParams[0]));
            Assert.AreEqual(EnumBenchTestCommand.SET_TACHO_SPEED_FROM_PREVIOUS_STEP, steps[at + 1 + known.JumpButton].Command);
            model.SetTachoSpeedIncrement((int)(start.ExpectedValue * 10));

            // Speed sensor configuration: 1, K-factor, then 39.0 km/h in tenths (390 = 0x0186).
            var sent = (byte[])bench.Comms.Call("SendMessage")[2];
            CollectionAssert.AreEqual(new byte[] { 1, 0x1F, 0x40, 0x01, 0x86 }, sent);
        }

        /// <summary>
        /// A radio script's drive rows run only in the group of the unit's speed scale (the page runs a row whose
        /// SpeedScaleFilter is 0 or the model's SpeedScale). The French script sets no scale: opening comms gives the
        /// model the 1324's (125 km/h), whose first row drives 125 km/h.
        /// </summary>
        [Test]
        public void BenchTest_RadioScriptDrivesTheSpeedGroupOfTheUnitsScale()
        {
            Country(EnumSupportedCountry.France, "F");
            var model = BenchModel(Analogue("1324", radio: true));
            model.Kfactor = 8000;
            var steps = model.GetSteps();
            Assert.IsFalse(steps.Any(s => s.Command == EnumBenchTestCommand.GET_SPEED_SCALE || s.Command == EnumBenchTestCommand.SET_SPEED_SCALE));

            Assert.IsTrue(model.OpenComms());
            var drive = steps.First(s => s.Command == EnumBenchTestCommand.SET_TACHO_SPEED && (s.SpeedScaleFilter == 0 || s.SpeedScaleFilter == model.SpeedScale));
            Assert.AreEqual(125, drive.SpeedScaleFilter);
            model.SetTachoSpeed(int.Parse(drive.CommandParams[0]), drive.Time, drive.StopPulses);

            CollectionAssert.AreEqual(new byte[] { 1, 0x1F, 0x40, 125 }, (byte[])bench.Comms.Call("SendMessage")[2]);
        }

        /// <summary>
        /// The fallback non-radio script (UK MK II, for a country without its own) runs its 0 km/h row with the
        /// pulses stopped, so the chart records standstill.
        /// </summary>
        [Test]
        public void BenchTest_FallbackNonRadioScriptStopsThePulsesForItsZeroSpeedRow()
        {
            Country(EnumSupportedCountry.Portugal, "P");
            var model = BenchModel(Analogue("1324", radio: false));
            model.Kfactor = 8000;
            var zero = model.GetSteps().Single(s => s.Command == EnumBenchTestCommand.SET_TACHO_SPEED && s.TextParams?[0] == "0");

            model.SetTachoSpeed(int.Parse(zero.CommandParams[0]), zero.Time, zero.StopPulses);

            // Pulse generation off (all zero), not on at a speed (1, K-factor, speed).
            CollectionAssert.AreEqual(new byte[4], (byte[])bench.Comms.Call("SendMessage")[2]);
        }

        [Test]
        public void BenchTest_CustomTestStopsThePulsesAfterTheLastDatabaseSpeed()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            bench.Sql["usp_BenchTestSteps_Select"] = Bench.Row(("Speed", 60), ("StepTime", 30), ("DriverActivity_ID", (byte)2),
                ("DriverActivityTypeDescription", "Work"), ("DriverResourceID", "Work"));
            var model = BenchModel(Analogue("1324", radio: false), analogueBenchTestType: 1);

            var steps = model.GetSteps();

            // The rows the database gives: the speed (run as SetTachoSpeedStep), then the duty sent, awaited and held.
            var speeds = steps.Where(s => s.Command == EnumBenchTestCommand.SET_TACHO_SPEED).ToList();
            Assert.AreEqual("60", speeds.Last().CommandParams[0]);
            Assert.IsTrue(speeds.Last().StopPulses);
            Assert.IsFalse(speeds.First().StopPulses);
            var duty = steps.First(s => s.Command == EnumBenchTestCommand.SET_DRIVER_DUTY && s.CommandParams[1] == "Work" && s.TextPositionIndex == 1);
            Assert.AreEqual(EnumBenchTestCommand.POLL_DRIVER_DUTY, steps[steps.IndexOf(duty) + 1].Command);
            Assert.AreEqual(30, steps[steps.IndexOf(duty) + 2].Time);
            Assert.AreEqual(EnumBenchTestCommand.WAIT, steps[steps.IndexOf(duty) + 2].Command);
        }

        /// <summary>The custom test's speed rows go eight to a screen, the lines of each screen numbered from 1.</summary>
        [Test]
        public void BenchTest_CustomTestNumbersEachScreenOfSpeedsFromLineOne()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var rows = Bench.Row(("Speed", 10), ("StepTime", 30), ("DriverActivity_ID", (byte)2), ("DriverActivityTypeDescription", "Work"), ("DriverResourceID", "Work"));
            for (var speed = 20; speed <= 100; speed += 10) rows.Rows.Add(speed, 30, (byte)2, "Work", "Work");
            bench.Sql["usp_BenchTestSteps_Select"] = rows;
            var model = BenchModel(Analogue("1324", radio: false), analogueBenchTestType: 1);

            var lines = model.GetSteps().Where(s => s.Command == EnumBenchTestCommand.SET_TACHO_SPEED && s.Time == 30).Select(s => s.TextPositionIndex);

            CollectionAssert.AreEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 1, 2 }, lines);
        }

        /// <summary>The 2400's clock read (the bootstrapper's BenchTest2400Model over BenchTest2400TachoCommands) keeps a leap day.</summary>
        [Test]
        public void BenchTest_2400ClockReadsTheLeapDay()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var tacho = Analogue("2400", radio: true);
            BenchModel(tacho); // Seeds the workshop rows the bench model reads.
            var commands = new BenchTest2400TachoCommands(new KLineMessageRoutines(), tacho, Fingerprint, new ClockTestActionModel(new ClockTestActionDataProvider(Fingerprint), tacho))
                { Kfactor = 8000, SpeedScale = 125 };
            var model = new BenchTest2400Model(commands, Settings(tacho), new Bench.CustomBenchTestOnSql(), new Bench.ProgrammerOnSql(), new BenchTestFactory());
            Assert.IsTrue(model.OpenComms());
            // Seconds x4, minutes, hours, month, day x4, years since 1985 (39: 2024), offsets + 125.
            bench.Payload = request => new byte[] { 0, 30, 14, 2, 29 * 4, 39, 125, 125 };

            Assert.AreEqual(new DateTime(2024, 2, 29, 14, 30, 0), model.GetTachoClock());
        }

        /// <summary>The Belgian distance row (ShowBelgiam8400DistanceStep) may be shown more than once after the pulses are collected.</summary>
        [Test]
        public void BenchTest_BelgianDistanceReadsTheSameEachTime()
        {
            Country(EnumSupportedCountry.Belguim, "B");
            var model = BenchModel(Analogue("1324", radio: true));
            model.Kfactor = 8000;
            // One capture of 8000 W pulses (word 2), 1 km at K 8000; then nothing more.
            var frames = new System.Collections.Concurrent.ConcurrentQueue<byte[]>(new[] { Bench.Capture((2, 8000)) });
            bench.Comms.Returns["get_ReceivedData"] = a => frames.TryDequeue(out var frame) ? frame : new byte[0];

            model.StartCollectingPulses();
            Assert.IsTrue(System.Threading.SpinWait.SpinUntil(() => frames.IsEmpty, 10000));
            model.StopCollectingPulses();

            Assert.AreEqual(1.0m, model.GetBelgianTestMileage());
            Assert.AreEqual(1.0m, model.GetBelgianTestMileage());
        }

        /// <summary>A digital unit's speed (GET_TACHO_SPEED rows) whose high byte is below 0x10: 0x05 0x80 is 5.5 km/h.</summary>
        [Test]
        public void BenchTest_DigitalSpeedKeepsAHighByteBelow0x10()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var model = BenchModel(Tacho("SE5000"));
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 0x05, 0x80, 0, 0 } : new byte[0];
            Assert.IsTrue(model.OpenComms());

            Assert.AreEqual(5.5, model.GetTachoSpeed());
        }

        /// <summary>The set-time row (SendTimeToTacho) on a unit an hour ahead: 0:30 is sent as 23:30 of the day before.</summary>
        [Test]
        public void BenchTest_TimeTheOffsetMovesAcrossMidnightIsSentWithItsDay()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var model = BenchModel(Tacho("SE5000"));
            // The unit's clock read: seconds x4, minutes, hours, month, day x4, years since 1985, offsets + 125 (+1:00).
            bench.Payload = request => request[0] == 0x22 ? new byte[] { 0, 0, 12, 1, 4, 39, 125, 126 } : new byte[0];
            Assert.IsTrue(model.OpenComms());

            model.SendTimeToTacho("0:30");

            var sent = DateTime.Today.AddMinutes(-30);
            CollectionAssert.AreEqual(new byte[] { 0, 30, 23, (byte)sent.Month, (byte)(sent.Day * 4), (byte)(sent.Year - 1985) },
                bench.KLineRequests.Last(r => r[0] == 0x2E).Skip(3).Take(6));
        }

        [Test]
        public void BenchTest_KFactorRowIsLeftOutOnlyForTheVisionDesktopInGermany()
        {
            Country(EnumSupportedCountry.Germany, "D");
            var model = BenchModel(Analogue("VDO", radio: false, EnumSupportedTachographModel.ContinentalVisionDESTOP));
            var kFactor = model.GetSteps().Single(s => s.Command == EnumBenchTestCommand.GET_K_FACTOR);

            Assert.IsFalse(model.CheckStepIsValid(kFactor));
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            Assert.IsTrue(BenchModel(Analogue("VDO", radio: false, EnumSupportedTachographModel.ContinentalVisionDESTOP)).CheckStepIsValid(kFactor));
        }
    }
}
