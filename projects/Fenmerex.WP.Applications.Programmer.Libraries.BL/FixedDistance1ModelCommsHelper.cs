/*
 * Runs interface-board pulse captures for a two-point fixed-distance measurement on background
 * threads managed by ThreadManager. WaitForSingleWPulseCapture sends a capture command, waits for
 * the board to answer, then polls until a pulse-counter message arrives and raises
 * Point1PulseReceived. StartWPulseCapture resets a shared ThreadStates and runs a loop that
 * follows that state. The loop raises Point2FinalPulseMessageOfDriveReceived when a pulse-counter
 * message arrives, then waits for captured pulse data and reports a pulse number through
 * Point2PulseReceived. Both threads register CleanUpPulseCaptureAndIB as their clean-up. Both hand
 * any exception to ThreadManager.InvokeThreadException.
 */
using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance1ModelCommsHelper : ModelCommsHelperBase, IFixedDistance1ModelCommsHelper
    {
        /// <summary>
        /// Names given to the background threads created below.
        /// </summary>
        private const string wait_for_single_pulse_thread_name = "WaitForSinglePulse";
        private const string start_w_pulse_capture_thread_name = "StartWPulseCapture";

        public FixedDistance1ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {

        }


        public event EventHandler Point1PulseReceived;

        private void OnPoint1PulseReceived(EventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null invocation.
            var eh = Point1PulseReceived;
            if (eh != null) eh(this, e);
        }

        public event EventHandler Point2FinalPulseMessageOfDriveReceived;

        private void OnPoint2FinalPulseMessageOfDriveReceived(EventArgs e)
        {
            var eh = Point2FinalPulseMessageOfDriveReceived;
            if (eh != null) eh(this, e);
        }


        public event EventHandler<PulseCountEventArgs> Point2PulseReceived;

        private void OnPoint2PulseReceived(PulseCountEventArgs e)
        {
            var eh = Point2PulseReceived;
            if (eh != null) eh(this, e);
        }


        public void WaitForSingleWPulseCapture()
        {
            // No ThreadStates is passed (null); the single-pulse worker never reads it.
            ThreadManager.Instance.AddBackgroundThread(WaitForSingleWFactorPulse, CleanUpPulseCaptureAndIB, null, wait_for_single_pulse_thread_name);
        }


        public void StartWPulseCapture(ThreadStates theStates)
        {
            // The state is reset before the thread starts, so the loop begins from whatever state
            // ResetState gives rather than from a previous run.
            theStates.ResetState();
            ThreadManager.Instance.AddBackgroundThread(StartWPulseCapture, CleanUpPulseCaptureAndIB, theStates, start_w_pulse_capture_thread_name);
        }


        private void WaitForSingleWFactorPulse(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            System.Diagnostics.Trace.WriteLine("-->" + GetType().Name + ".WaitForSingleWFactorPulse() entered.");
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;
                // Starts from the all-stop template and asks for one W-factor pulse, triggered on
                // a pulse event, with the buzzer on for 20.
                PulseCaptureMessage m = CreatePulseCaptureMessageAllStop();
                m.interval = 0;
                m.wFactorStart = PulseCaptureStartTypes.OnPulseEvent;
                m.wFactorOnPulse = 0;
                m.wFactorNumber = 1;
                m.wFactorDuration = 0;
                m.wFactorBuzzer = 1;
                m.wFactorBuzzerDuration = 20;
                m.wSource = MyPulseCaptureSource;
                // Command 51 carries the capture message; the board must then answer with a Ping
                // within 3000.
                MyInterfaceComms.SendMessage(MessageTypes.CommandsTxRx, 51, m);
                if (MyInterfaceComms.WaitForResponse(MessageTypes.Ping, 3000, cancellationToken, "WaitForSingleWFactorPulse") != EnumWaitForResponseResult.ResponseOk)
                {
                    // A cancelled wait returns quietly; any other failure throws, and the catch
                    // below forwards the exception.
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.OperationAborted)
                        return;
                    throw new SyleliaCommunicationException("No response to pulse capture message", EnumErrorCode.COMUnableToSendPulseCaptureMsgToIFBoard, new SyleliaAppExtendedExceptionInfo());
                }
                bool loop = true;
                // Busy-polls with no sleep until the board reports PulseCounterInfo. Cancellation
                // is checked on every pass so the thread can be stopped.
                while (loop)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    if (MyInterfaceComms.ReceivedMessageType == MessageTypes.PulseCounterInfo)
                        loop = false;
                }
                // Resets the received type so a later poll does not see this same PulseCounterInfo
                // again.
                MyInterfaceComms.ReceivedMessageType = MessageTypes.Unknown;
                MyInterfaceComms.Wait(1);
                // Clean-up runs before the event, so handlers start only after the capture thread
                // has cleaned up.
                cleanUpWorkAndThread();
                OnPoint1PulseReceived(new System.EventArgs());
            }
            catch (Exception exception)
            {
                // The exception goes to ThreadManager together with the token source that owns
                // this thread's token.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, exception);
            }
        }
        

        private void StartWPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {

            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;
                PulseCaptureMessage m = CreatePulseCaptureMessageAllStop();
                // This message sets interval and leaves wFactorNumber at 0, where the single-pulse
                // request used 1. No Ping reply is awaited after sending it.
                m.interval = 592;
                m.wFactorStart = PulseCaptureStartTypes.OnPulseEvent;
                m.wFactorOnPulse = 0;
                m.wFactorNumber = 0;
                m.wFactorDuration = 0;
                m.wFactorBuzzer = 1;
                m.wFactorBuzzerDuration = 20;
                m.wSource = MyPulseCaptureSource;
                MyInterfaceComms.SendMessage(MessageTypes.CommandsTxRx, 51, m);
                bool loop = true;
                int pulseCount = 0;
                // Set only when a capture batch contains pulses; it stays 0 if the thread is
                // cancelled first.
                int absolutePulseCount = 0;
                while (loop)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    switch (theStates.CurrentState)
                    {
                        // This loop never advances out of this state, so it spins until another
                        // holder of theStates moves it on.
                        case (int)EnumFixedDistance1State.Point1MessageSent:
                            break;
                        case (int)EnumFixedDistance1State.Point2BeforeMessageSent:
                            // The received type is not reset here, unlike after the loop.
                            if (MyInterfaceComms.ReceivedMessageType == MessageTypes.PulseCounterInfo)
                            {
                                theStates.MoveToNextStep();
                                OnPoint2FinalPulseMessageOfDriveReceived(new System.EventArgs());
                            }
                            break;//next
                        case (int)EnumFixedDistance1State.AwaitTachoPulsesPoint2:
                            // Blocks for capture bytes; cancellation is checked again because the
                            // wait can end early.
                            byte[] capturedBytes = WaitForPulseCapture(true, cancellationToken);
                            if (cancellationToken.IsCancellationRequested)
                                return;
                            IPulseCaptureData pulseCaptureData = MyInterfaceComms.GetPulseCaptureData();
                            PulseCaptureData.CapturedPulseData capturedPulses = pulseCaptureData.GetPulseData(capturedBytes);
                            pulseCount = (int)capturedPulses.wFactorCount;
                            // Empty batches keep the loop in this state until a batch with pulses
                            // arrives.
                            if (pulseCount > 0)
                            {
                                // This gives the running-total number of the first pulse in this
                                // batch. For example, a total of 150 and a batch count of 3 gives
                                // 150 − 3 + 1 = 148.
                                absolutePulseCount = (int)capturedPulses.wFactorTotalCount - pulseCount + 1;
                                loop = false;
                            }
                            break;//loop
                        default:
                            // Any other state value ends the thread through the catch below.
                            throw new InvalidOperationException("Unexpected EnumFixedDistance1State given in StartWPulseCapture ThreadStates.");
                    }
                }
                MyInterfaceComms.ReceivedMessageType = MessageTypes.Unknown;
                MyInterfaceComms.Wait(10);
                cleanUpWorkAndThread();
                // Reports the computed pulse number, with the flag argument set to true.
                OnPoint2PulseReceived(new PulseCountEventArgs(absolutePulseCount, true));
            }
            catch (Exception exception)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, exception);
            }
        }

        /// <summary>
        /// Both disposal overrides only call the base class and add no clean-up of their own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
