using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Taximeter.Tests
{
    /// <summary>The taximeter's states as its pages move them: the rolling-road L-factor thread and the tariff check.</summary>
    public partial class TaximeterJobTests
    {
        private sealed class On<T> : IHandle<T>
        {
            private readonly Action<T> action;
            public On(Action<T> action) { this.action = action; }
            public Task HandleAsync(T message, CancellationToken cancellationToken) { action(message); return Task.CompletedTask; }
        }

        /// <summary>
        /// The thread publishes the roller speed in the start-up state; the correcting page's start moves model and
        /// thread on to the service state, which measures the L-factor (20 roller pulses per track pulse at K 8000).
        /// </summary>
        [Test]
        public void RollingRoadLFactorIsMeasuredOnceThePageStartsIt()
        {
            box.Returns["get_ReceivedData"] = a => Capture(300, 20, 1);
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
            box.Returns["get_ReceivedData"] = a => Capture(300, 20, 1);
            model.NumberOfTariffs = 2;
            var page = new TaximeterMeasurementsViewModel(model);

            page.CaptureButton();
            Assert.AreEqual(EnumTaximeterState.Reference2, model.CurrentTaximeterState);
            page.CaptureButton();
            Assert.AreEqual(EnumTaximeterState.Done, model.CurrentTaximeterState);
        }
    }
}
