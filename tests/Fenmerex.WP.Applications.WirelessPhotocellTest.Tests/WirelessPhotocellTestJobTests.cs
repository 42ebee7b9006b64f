/*
 * Drives WirelessPhotocellTestModel against doubles of the interface box and the allocation
 * manager, with an EventAggregator whose status messages this fixture collects as their handler.
 * Photocell builds each model so that the manager hands out the box double. The tests then script
 * WaitForResponse for each call. They check the SendMessage arguments recorded in order, the
 * statuses published, and how often the COM port is given back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using NUnit.Framework;
using Unity;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Tests
{
    /// <summary>The photocell jobs on a stand-in interface box, and the wizard plug-in the host's MEF step loads.</summary>
    [TestFixture]
    public class WirelessPhotocellTestJobTests : IHandle<IWirelessPhotocellTestStatusMessage>
    {
        /// <summary>
        /// This is the mode payload a release must send. Both the run's last message and the
        /// release test's first message are compared to it.
        /// </summary>
        private static readonly byte[] IdleMode = { 0x36, 0x4D, 0x00, 0x01, 0x00, 0x84 };
        /// <summary>
        /// HandleAsync fills this in publish order and Photocell clears it, so each test sees only
        /// its own model's statuses.
        /// </summary>
        private readonly List<IWirelessPhotocellTestStatusMessage> statuses = new List<IWirelessPhotocellTestStatusMessage>();
        /// <summary>
        /// Photocell sets these doubles. Returns scripts a member by name, and Calls records each
        /// call's name and arguments.
        /// </summary>
        private Double comms, alloc;

        public Task HandleAsync(IWirelessPhotocellTestStatusMessage message, CancellationToken cancellationToken)
        {
            statuses.Add(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a fresh model and doubles per test. The manager hands out a box that reports
        /// reply as ReceivedData. IoC.GetInstance is set before the model is built: it gives the
        /// aggregator for IEventAggregator and the manager for any other type.
        /// </summary>
        private WirelessPhotocellTestModel Photocell(byte[] reply)
        {
            var box = Double.Of<IInterfaceComms>(out comms, ("ReceivedData", reply));
            var manager = Double.Of<IAllocationManager>(out alloc);
            alloc.Returns["RequestComPort"] = a => box;
            statuses.Clear();
            var ea = new EventAggregator();
            ea.SubscribeOnPublishedThread(this);
            IoC.GetInstance = (type, key) => type == typeof(IEventAggregator) ? ea : (object)manager;
            return new WirelessPhotocellTestModel(new DatabaseProvider("server", "db"), new SettingsDataProvider("server", "db"));
        }

        [Test]
        public void RunTest_PutsTheBoxInPhotocellModeAndPassesOnAWheelPulse()
        {
            var reply = new byte[104];
            reply[27] = 1; // one roller pulse captured
            var model = Photocell(reply);
            // Only the overload whose third argument is a CancellationToken reports a matched
            // message. The other overload gets false, which the release test shows means its ack
            // came.
            comms.Returns["WaitForResponse"] = a => a[2] is CancellationToken ? (object)EnumWaitForResponseResult.MessageMatched : false;
            var done = new ManualResetEventSlim();
            // The second port release marks the end of the run, which goes on after
            // RunWirelessPhotocellTest returns; the test waits for it here.
            alloc.Returns["ReleaseComPort"] = a => { if (alloc.Calls.Count(c => c.Item1 == "ReleaseComPort") == 2) done.Set(); return null; };

            model.RunWirelessPhotocellTest();

            Assert.IsTrue(done.Wait(5000));
            var sent = comms.Calls.Where(c => c.Item1 == "SendMessage").Select(c => c.Item2).ToList();
            Assert.That(sent[0], Is.EqualTo(new object[] { MessageTypes.ApplyWirelessPhotocellMode, 6, new byte[] { 0x36, 0x4D, 0x00, 0x01, 0x02, 0x86 } })); // wheel mode
            Assert.That(sent[1][0], Is.EqualTo(MessageTypes.ApplyWheelPulseCapture));
            Assert.That(((PulseCaptureSetup.PulseCaptureMessage)sent[1][2]).rollerFactor1Start, Is.EqualTo(PulseCaptureSetup.PulseCaptureStartTypes.WHEEL_SPEED2_SM));
            Assert.That(sent.Last()[2], Is.EqualTo(IdleMode));
            // The one pulse set at reply byte 27 shows in every status after the first.
            Assert.That(statuses.Select(s => s.PulsesCaptured), Is.EqualTo(new byte[] { 0, 1, 1 }));
            Assert.IsFalse(statuses.Last().TestInProgress);
            Assert.IsTrue(statuses.Last().TestPassed);
        }

        [Test]
        public void Dispose_EndsAPulseCaptureOnAUnitThatNeverPulses()
        {
            var model = Photocell(null);
            var waiting = new ManualResetEventSlim();
            // Each cancellable wait signals that the capture is waiting, then polls every 10 ms.
            // It answers TimedOut while the token is live and Stopped once it is cancelled.
            comms.Returns["WaitForResponse"] = a =>
            {
                if (!(a[2] is CancellationToken token)) return false;
                waiting.Set();
                Thread.Sleep(10);
                return token.IsCancellationRequested ? EnumWaitForResponseResult.Stopped : EnumWaitForResponseResult.TimedOut;
            };
            // Runs on the thread pool so the test thread is free to dispose the model while the
            // capture waits.
            var capture = Task.Run(() => model.StartPhotocellWheelPulseCapture());
            Assert.IsTrue(waiting.Wait(5000));

            model.Dispose(); // the page leaving

            // Dispose has to cancel that token; otherwise the scripted wait keeps answering
            // TimedOut and this wait runs out.
            Assert.IsTrue(capture.Wait(5000), "capture still waiting for a pulse");
            Assert.IsFalse(capture.Result);
        }

        [Test]
        public void ReleaseWheelModeAndComms_SendsIdleModeWaitsForItsAckAndGivesThePortBack()
        {
            var model = Photocell(null);

            // Before any WaitForResponse is scripted, the release succeeds and its wait is for the
            // mode ack.
            Assert.IsTrue(model.ReleaseWirelessPhotocellWheelMode());
            Assert.That(comms.Call("SendMessage"), Is.EqualTo(new object[] { MessageTypes.ApplyWirelessPhotocellMode, 6, IdleMode }));
            Assert.That(comms.Call("WaitForResponse")[0], Is.EqualTo(MessageTypes.WirelessPhotocellModeAck));
            comms.Returns["WaitForResponse"] = a => true; // no ack within the second
            Assert.IsFalse(model.ReleaseWirelessPhotocellWheelMode());
            model.ReleaseComms();
            // Three port returns are counted over the two releases and ReleaseComms together.
            Assert.That(alloc.Calls.FindAll(c => c.Item1 == "ReleaseComPort"), Has.Count.EqualTo(3));
        }
    }
}
