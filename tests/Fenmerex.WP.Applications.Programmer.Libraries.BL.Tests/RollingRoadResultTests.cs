using System;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    public partial class ProgrammerJobTests
    {
        [Test]
        public void FrenchRollingRoad_OpensTheProgrammingSessionAndWritesTheFingerprint()
        {
            // A radio-style (K-line) unit that takes the W and L factors but not the K factor: the result is the
            // session, the fingerprint and the two writes.
            var tacho = Tacho("Intellic_1C", EnumSupportedTachographModel.INTELLIC1B);
            var settings = Settings(tacho, EnumSupportedCountry.France);
            var helper = new RollingRoadFrenchModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings);
            var model = new RollingRoadFrenchModel(settings, helper, new DilHandlerModel(), new Bench.ProgrammerOnSql()) { LFactor = 3000 };
            // The W factor the helper reports at the end of its runs.
            typeof(RollingRoadFrenchModelCommsHelper).GetMethod("OnAverageWFactorCalculated", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(helper, new object[] { new PulseCountEventArgs(8000, true) });

            model.SendResultsToTachograph();

            CollectionAssert.IsSubsetOf(new byte[] { 0x10, 0x2E }, bench.Services);
        }

        /// <summary>No L pulses from the rollers within the capture timeout: the run ends in a comms error, not an L factor of 0.</summary>
        [Test]
        public void FenmerexRollingRoad_NoLPulsesEndsInATimeoutNotAnLFactorOfZero()
        {
            bench.Sql["usp_CurrentRollingRoadDetails_Select"] = Bench.Row(("ID", 1), ("RollingRoadEnum", ""), ("RollingRoadType", ""), ("ResourceID", ""),
                ("RoadTestSpeed", (short)50), ("KFactor", 1000), ("MultiFactor", 1), ("MaxLError", 0), ("NumLMeasures", 1), ("MaxDiscard", 0),
                ("LFactAutoCorrThresh", 0), ("AutoCorrFact", "0"), ("GlobalFact", 0), ("LinearFact", "0"), ("RegisterSpeed", "False"), ("EnableCorrectionFactor", false));
            var tacho = Tacho("SE5000");
            var model = new FenmerexRollingRoadModel(Settings(tacho), new FenmerexRollingRoadModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint), new DilHandlerModel(), 0);
            Exception error = null;
            ThreadManager.ThreadManagerException caught = (thread, sender, e) => error = e;
            ThreadManager.Instance.ThreadException += caught;
            try
            {
                model.MustCalcLFactor();
                model.StartFenmerexRollingRoadTestCalculations();
                Assert.IsNotNull(bench.WaitFor<IRollingRoadWFactorCalculatedMessage>());
            }
            finally
            {
                ThreadManager.Instance.ThreadException -= caught;
            }

            Assert.IsInstanceOf<SyleliaCommunicationException>(error);
            CollectionAssert.IsEmpty(bench.Published.OfType<IRollingRoadLFactorCalculatedMessage>());
        }

        /// <summary>Only the rear wheels' L factors measured (the front pair left at 0): the average is the rear pair's.</summary>
        [Test]
        public void IxladexFixedDistance_RearPairAloneAveragesTheRearPair()
        {
            Country(EnumSupportedCountry.United_Kingdom, "UK");
            var tacho = Tacho("SE5000");
            BenchModel(tacho); // Seeds the workshop calibration row the comms helper reads.
            var settings = Settings(tacho);
            var model = new IxladexFixedDistanceModel(settings, new IxladexFixedDistanceModelCommsHelper(new KLineMessageRoutines(), tacho, Fingerprint, settings),
                new DilHandlerModel(), new Bench.ProgrammerOnSql()) { HaveMeasuredRearLFactors = true };
            model.LFactors.AddRange(new ushort[] { 0, 0, 800, 802 });

            Assert.AreEqual(801, model.CalculateAverageLFactor());
        }
    }
}
