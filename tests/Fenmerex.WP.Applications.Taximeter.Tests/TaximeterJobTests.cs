/*
 * Exercises TaximeterModel's rolling-road L-factor and wheel-distance jobs with the database
 * provider and the interface box replaced by doubles, the box reached through IoC. SetUp makes the
 * box always report a pulse-capture message and routes IoC to a fresh allocation manager and event
 * aggregator; each test then sets the box's ReceivedData to a frame built by Capture with the
 * pulse counts it needs. RollingRoad supplies the settings row from which the model reads its
 * K-factor and test speed.
 */
using System;
using System.Data;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Taximeter.Tests
{
    /// <summary>The Taximeter jobs through TaximeterModel, with the workshop database and the interface box replaced.</summary>
    [TestFixture]
    public partial class TaximeterJobTests
    {
        /// <summary>
        /// The box double; each test sets its get_ReceivedData for its own scenario.
        /// </summary>
        private Double box;
        private EventAggregator ea;
        private TaximeterModel model;

        private static RollingRoadDetails RollingRoad()
        {
            // Columns follow the stored settings row: text fields as strings, RoadTestSpeed as
            // short, the factors and limits as int.
            var t = new DataTable();
            foreach (var c in new[] { "ID", "RollingRoadEnum", "RollingRoadType", "ResourceID", "AutoCorrFact" }) t.Columns.Add(c);
            t.Columns.Add("RoadTestSpeed", typeof(short));
            foreach (var c in new[] { "KFactor", "MultiFactor", "MaxLError", "NumLMeasures", "MaxDiscard", "LFactAutoCorrThresh" }) t.Columns.Add(c, typeof(int));
            // RollingRoadType Generic maps to ROLLING_ROAD_GENERIC, with RoadTestSpeed 40 and
            // KFactor 8000, as the first test checks.
            return new RollingRoadDetails(t.Rows.Add("1", "", "Generic", "R1", "1.5", (short)40, 8000, 2, 3, 4, 5, 6));
        }

        /// <summary>A pulse-capture reply of the box: update time, roller and track (wheel) counts, big-endian at their offsets.</summary>
        private static byte[] Capture(uint time, uint roller, uint track)
        {
            // 104 zero bytes carrying three 32-bit counters: time at offset 0, roller at 24, track
            // at 56.
            var frame = new byte[104];
            // Each value goes most significant byte first: 300 at offset 0 gives 00 00 01 2C.
            foreach (var (offset, value) in new[] { (0, time), (24, roller), (56, track) })
                for (int i = 0; i < 4; i++) frame[offset + i] = (byte)(value >> (24 - 8 * i));
            return frame;
        }

        [SetUp]
        public void SetUp()
        {
            var comms = Double.Of<IInterfaceComms>(out box);
            box.Returns["get_ReceivedMessageType"] = a => MessageTypes.PulseCaptureReadDataMessageType;
            var allocation = Double.Of<IAllocationManager>(out var d);
            d.Returns["RequestComPort"] = a => comms;
            ea = new EventAggregator();
            // Only the allocation manager and the event aggregator resolve; any other type gets
            // null.
            IoC.GetInstance = (type, key) => type == typeof(IAllocationManager) ? allocation : type == typeof(IEventAggregator) ? (object)ea : null;
            model = new TaximeterModel(Double.Of<ITaximeterDataProvider>(out _, ("CurrentRollingRoadDetails", RollingRoad())));
        }

        [Test]
        public void RollingRoadDetails_ReadFromTheSettingsRow()
        {
            var details = RollingRoad();

            Assert.That(details.RollingRoadTypeId, Is.EqualTo(EnumRollingRoadType.ROLLING_ROAD_GENERIC));
            Assert.That(details.CurrentRollingRoadKFactor, Is.EqualTo(8000));
            Assert.That(details.CurrentRollingRoadTestSpeed, Is.EqualTo(40));
        }

        /// <summary>
        /// The L-factor is measured on the roller (20 roller pulses per wheel pulse at K 8000: 2500), then the
        /// entered track L-factor sets the correction that is applied to the measured one.
        /// </summary>
        [Test]
        public void CorrectsTheLFactorOnTheRollingRoad()
        {
            // Each capture reports update time 300, 20 roller pulses and 1 track pulse.
            box.Returns["get_ReceivedData"] = a => Capture(300, 20, 1);
            model.LFactorTrack = 2450;

            // The steps must run in this order: measure LFactorRoller, derive the correction
            // factor from it and LFactorTrack, then apply it to get CorrectedLFactor.
            model.LFactorRoller = model.CalculateLFactorWithSpeedMessages(model.GetRollingRoadKFactor, CancellationToken.None);
            model.CalculateCorrectionFactor();
            model.ApplyCorrectionFactor();

            Assert.That(model.LFactorRoller, Is.EqualTo(2500));
            Assert.That(model.LFactorCorrectionFactor, Is.EqualTo(2.0).Within(1e-9));
            Assert.That(model.CorrectedLFactor, Is.EqualTo(2450));
        }

        /// <summary>The tariff distance runs on the wheel pulses the box counts, each worth the L-factor.</summary>
        [Test]
        public void MeasuresTheTariffDistanceFromTheWheelPulses()
        {
            box.Returns["get_ReceivedData"] = a => Capture(300, 0, 3);

            // This first call's result is not checked; the assertion is on the second call, which
            // is expected to give 6 × 2450 = 14700 from the same 3-pulse reply.
            model.CalculateDistanceFromWheel(2450, CancellationToken.None);

            Assert.That(model.CalculateDistanceFromWheel(2450, CancellationToken.None), Is.EqualTo(6 * 2450));
        }
    }
}
