using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Taximeter.Tests
{
    /// <summary>The taximeter's states as its pages move them: the rolling-road L-factor thread and the tariff check.</summary>
    [TestFixture]
    public class TaximeterStateTests
    {
        private sealed class On<T> : IHandle<T>
        {
            private readonly Action<T> action;
            public On(Action<T> action) { this.action = action; }
            public Task HandleAsync(T message, CancellationToken cancellationToken) { action(message); return Task.CompletedTask; }
        }

        private Double box;
        private EventAggregator ea;
        private TaximeterModel model;

        [SetUp]
        public void SetUp()
        {
            var comms = Double.Of<IInterfaceComms>(out box);
            box.Returns["get_ReceivedMessageType"] = a => MessageTypes.PulseCaptureReadDataMessageType;
            // A pulse-capture reply: update time 300, 20 roller pulses, 1 track pulse (big-endian at 0, 24, 56).
            var capture = new byte[104];
            capture[2] = 0x01; capture[3] = 0x2C; capture[27] = 20; capture[59] = 1;
            box.Returns["get_ReceivedData"] = a => capture;
            var allocation = Double.Of<IAllocationManager>(out var d);
            d.Returns["RequestComPort"] = a => comms;
            ea = new EventAggregator();
            IoC.GetInstance = (type, key) => type == typeof(IAllocationManager) ? allocation : type == typeof(IEventAggregator) ? (object)ea : null;
            var t = new DataTable();
            foreach (var c in new[] { "ID", "RollingRoadEnum", "RollingRoadType", "ResourceID", "AutoCorrFact" }) t.Columns.Add(c);
            t.Columns.Add("RoadTestSpeed", typeof(short));
            foreach (var c in new[] { "KFactor", "MultiFactor", "MaxLError", "NumLMeasures", "MaxDiscard", "LFactAutoCorrThresh" }) t.Columns.Add(c, typeof(int));
            model = new TaximeterModel(Double.Of<ITaximeterDataProvider>(out _,
                ("CurrentRollingRoadDetails", new RollingRoadDetails(t.Rows.Add("1", "", "Generic", "R1", "1.5", (short)40, 8000, 2, 3, 4, 5, 6)))));
        }

        /// <summary>
        /// The thread publishes the roller speed in the start-up state; the correcting page's start moves model and
        /// thread on to the service state, which measures the L-factor (20 roller pulses per track pulse at K 8000).
        /// </summary>
        [Test]
        public void RollingRoadLFactorIsMeasuredOnceThePageStartsIt()
        {
            var speed = new TaskCompletionSource<bool>();
            var lFactor = new TaskCompletionSource<ushort>();
            ea.SubscribeOnPublishedThread(new On<IRollingRoadSpeedMessage>(m => speed.TrySetResult(true)));
            ea.SubscribeOnPublishedThread(new On<IRollingRoadLFactorCalculatedMessage>(m => lFactor.TrySetResult(m.LFactor)));

            model.StartSpeedAndLFactorThread();
            Assert.IsTrue(speed.Task.Wait(5000), "no speed in the start-up state");

            // As TaximeterCorrectingLFactorViewModel.StartLCalculation does.
            model.CurrentTaximeterState += 1;
            model.IncrementThreadState();

            Assert.IsTrue(lFactor.Task.Wait(10000), "no L-factor in the service state");
            Assert.AreEqual(2500, lFactor.Task.Result);
            Assert.AreEqual(EnumTaximeterState.Service, model.CurrentTaximeterState);
        }

        /// <summary>One captured run per tariff, then done (the page is WPF).</summary>
        [Test, Category("WindowsOnly")]
        public void TariffCheckTakesOneRunPerTariffBeforeItIsDone()
        {
            model.NumberOfTariffs = 2;
            var page = new TaximeterMeasurementsViewModel(model);

            page.CaptureButton();
            Assert.AreEqual(EnumTaximeterState.Reference2, model.CurrentTaximeterState);
            page.CaptureButton();
            Assert.AreEqual(EnumTaximeterState.Done, model.CurrentTaximeterState);
        }
    }
}
