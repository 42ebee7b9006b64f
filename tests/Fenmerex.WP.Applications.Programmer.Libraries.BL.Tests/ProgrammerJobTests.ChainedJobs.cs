using System.Collections.Concurrent;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>
    /// The Programmer jobs the menu chains to, through each job's model and the comms helper the bootstrapper gives
    /// it, down to the stand-in box and database (<see cref="Bench"/>), asserting the state or value the job's page
    /// waits for (the pages themselves need WPF; their wizard definitions are followed on Windows in
    /// Fenmerex.WP.Applications.Programmer.Tests).
    /// </summary>
    public partial class ProgrammerJobTests
    {
        /// <summary>The settings of the country, with the language, calibration and rolling road the pages read.</summary>
        private ISettingsDataProvider Settings(ITachoDataProvider tacho, EnumSupportedCountry country)
        {
            Country(country, "XX");
            bench.Sql["usp_CurrentLangage_Select"] = Bench.Row(("LanguageId", 1), ("LanguageDesc", "English"), ("CultureCode", "en-GB"), ("ResourceId", ""), ("IsSupported", "True"));
            bench.Sql["usp_WorkshopCalibrationSettings_Select"] = Bench.Row(("RoadTestSpeed", 50), ("TyreCorrectionFactor", 1), ("FixedDistanceTrackLength", 20),
                ("FixedDistanceRunTolerance", 2), ("FixedDistance1NumberOfRuns", 2), ("FixedDistance2NumberOfRuns", 2), ("RpmSensorTestRpm", 1000), ("DigitalBenchTestType", 0));
            bench.Sql["usp_CurrentRollingRoadDetails_Select"] = Bench.Row(("ID", 1), ("RollingRoadEnum", ""), ("RollingRoadType", ""), ("ResourceID", ""),
                ("RoadTestSpeed", (short)50), ("KFactor", 1000), ("MultiFactor", 1), ("MaxLError", 0), ("NumLMeasures", 1), ("MaxDiscard", 0),
                ("LFactAutoCorrThresh", 0), ("AutoCorrFact", "0"), ("GlobalFact", 0), ("LinearFact", "0"), ("RegisterSpeed", "False"), ("EnableCorrectionFactor", true));
            return Settings(tacho);
        }

        [Test]
        public void FixedDistance1_NonRadioTachoOfTheSplittingCountryGetsTheWFactorPages()
        {
            var tacho = Tacho("SE5000", radioStyle: false);
            var model = new FixedDistance1Model(Settings(tacho, EnumSupportedCountry.Switzerland),
                new FixedDistance1ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());

            // The definition's case that adds FixedDistance1GetWFactorViewModel, the page that sets the existing W-factor.
            Assert.AreEqual(EnumFixedDistanceMethodType.SwedishNonRadio, model.GetFixedDistanceMethodType());
            model.SetExistingWFactor(8000);
            Assert.AreEqual(EnumFixedDistance1State.WaitingForStep, model.CurrentState);
            // The Dutch and Ixladex paths dispose this model before theirs asks for the port.
            model.Dispose();
            Assert.IsNotNull(bench.Alloc.Call("ReleaseComPort"));
        }

        [Test]
        public void FixedDistance2_NonRadioTachoOfTheSplittingCountryGetsTheWFactorPages()
        {
            var tacho = Tacho("SE5000", radioStyle: false);
            var model = new FixedDistance2Model(Settings(tacho, EnumSupportedCountry.Poland),
                new FixedDistance2ModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());

            Assert.AreEqual(EnumFixedDistanceMethodType.MK_3p1_SWED_NON_RADIO, model.GetFixedDistanceMethodType());
            model.SetExistingWFactor(8000);
            Assert.AreEqual(EnumFixedDistance2State.Testing, model.CurrentState);
        }

        [Test]
        public void Hartridge_StopThenTheTestCompleteThePageAdvancesOn()
        {
            bench.IfType = MessageTypes.TargetInitialStatusMessage;
            bench.IfData = Bench.Capture((2, 1000));
            var tacho = Tacho("SE5000");
            var model = new RollingRoadHartridgeModel(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new RollingRoadHartridgeModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel());
            var states = new BlockingCollection<EnumRollingRoadHartridgeState>();
            model.StateChanged += (s, e) => states.Add(model.CurrentState);
            EnumRollingRoadHartridgeState Next() => states.TryTake(out var state, 10000) ? state : (EnumRollingRoadHartridgeState)(-1);

            model.StartRollingRoadHartridgeTest();
            Assert.AreEqual(EnumRollingRoadHartridgeState.PulsesAccumulating, Next());
            model.StopStepCompleted();

            Assert.AreEqual(EnumRollingRoadHartridgeState.StopReached, Next());
            Assert.AreEqual(EnumRollingRoadHartridgeState.TestComplete, Next());
            // 1000 pulses over the 14.4 s at 50 km/h (200 m).
            Assert.AreEqual(5000, model.GetWFactor());
        }

        [Test]
        public void FenmerexRollingRoad_CalculationPageStartsFromIdleAndReadsBothFactors()
        {
            var tacho = Tacho("SE5000");
            var model = new FenmerexRollingRoadModel(Settings(tacho, EnumSupportedCountry.United_Kingdom),
                new FenmerexRollingRoadModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel(), 1.0);

            // FenmerexRollingRoadCalculateViewModel: Idle, then the L factor to be measured.
            model.CurrentState = EnumRollingRoadFenmerexState.Idle;
            model.MustCalcLFactor();
            model.myCommsHelper_LFactorCalculated(null, new PulseCountEventArgs(3000, true));
            // The page shows the L factor past Idle + 1 and calculates the W factor at Idle + 2.
            Assert.AreEqual(EnumRollingRoadFenmerexState.Idle + 2, model.CurrentState);
            model.myCommsHelper_WFactorCalculated(null, new PulseCountEventArgs(8000, true));

            Assert.AreEqual(3000, model.GetCalculatedLFactor());
            Assert.AreEqual(8000, model.GetCalculatedWFactor());
        }

        [Test]
        public void FrenchRollingRoad_AutomaticLFactorThenTheCorrectionFactorPanel()
        {
            var tacho = Tacho("SE5000");
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var model = new RollingRoadFrenchModel(settings, new RollingRoadFrenchModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings),
                new DilHandlerModel(), new Bench.ProgrammerOnSql());

            model.AutomaticLFactorConfirmed();
            // RollingRoadFrenchAcceptLFactorViewModel shows its automatic panel for this state.
            Assert.AreEqual(EnumRollingRoadFrenchState.AutomaticLFactorCalculation, model.CurrentState);
            model.LFactorVehicleConfirmed();

            // ... and its correction-factor panel for the state the model publishes next (correction factors on).
            Assert.AreEqual(EnumRollingRoadFrenchState.ChooseTyreFrench, bench.WaitFor<IRollingRoadFrenchStateMessage>().State);
        }

        [Test]
        public void IxladexRollingRoad_StoredWeightHasItsTextAndThePagesWeightItsCorrection()
        {
            bench.Sql["usp_CurrentIxladexVehicleWeightRange_Select"] = Bench.Row(("VehicleWeight", (byte)1));
            var tacho = Tacho("SE5000", radioStyle: false);
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var model = new RollingRoadIxladexModel(settings, new RollingRoadIxladexModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings),
                new DilHandlerModel(), new Bench.ProgrammerOnSql());

            // The weight page's text is looked up under this key.
            Assert.AreEqual(EnumIxladexVehicleWeight.LessThan3500Kg, model.VehicleWeight);
            // Its second button; the rear axle's L factor is raised by that weight's 0.4 %.
            model.VehicleWeight = EnumIxladexVehicleWeight.EnumIxladexVehicleWeight2;
            Assert.AreEqual(2510, model.CorrectLFactorForSpecifiedAxle(true, 2500));
        }

        // The odometer record counts 200 per km: an exact kilometre, and 1010 m recorded (1 % fast, still within 1 %).
        [TestCase(200u, 1000, 0)]
        [TestCase(202u, 1010, -0.99)]
        public void OneThousandMetres_TheOdometersCountsAreTheMetresPassed(uint counts, int metres, decimal accuracy)
        {
            var raw = 200000u;
            bench.Payload = r => r[0] != 0x22 ? new byte[0]
                : r[2] == 0x12 ? new[] { (byte)(raw >> 24), (byte)(raw >> 16), (byte)(raw >> 8), (byte)raw }
                : new byte[] { 0x1F, 0x40, 0, 0 };
            var tacho = Tacho("SE5000");
            bench.Register(Settings(tacho, EnumSupportedCountry.United_Kingdom));
            var annex = new FormatDisplayAnnex1bParameters();
            var model = new OneThousandMeterTestModel(new KLineMessageRoutines(), tacho, annex);
            model.InitialiseCommsForPulseInput();
            model.GatherInitalValuesAsync();
            var before = bench.WaitFor<IOneThousandMeterTestInitialValuesMessage>().OdometerBeforeTest;

            raw += counts;
            OneThousandMeterTestModel.PublishTestResults(before, annex.WirelessSafeReadOdometer(bench.Box, "SE5000"));

            var result = bench.WaitFor<IOneThousandMeterTestResultsMessage>();
            Assert.AreEqual(metres, result.DistanceTravelled);
            Assert.AreEqual(accuracy, result.Accuracy);
            Assert.IsTrue(result.PassedTest);
        }
    }
}
