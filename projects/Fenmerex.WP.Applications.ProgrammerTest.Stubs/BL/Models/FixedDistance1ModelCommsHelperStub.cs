/*
 * Simulates fixed-distance pulse capture: each public call queues a named background worker
 * through ThreadManager, with CleanUpPulseCaptureAndIB as its cleanup action, and workers report
 * results only by raising events. WaitForSingleWPulseCapture's worker sends a single-pulse capture
 * message, waits for an acknowledgement and then for a DLC_PULSE_CAPTURE reply, and raises
 * Point1PulseReceived. StartWPulseCapture resets the shared ThreadStates before queuing its
 * worker, which polls that state object and moves through the capture steps until a pulse count
 * arrives. Both workers return quietly on cancellation and pass any other exception to
 * ThreadManager.InvokeThreadException.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Takes the same three collaborators as the base class and forwards them unchanged; the comms
    /// objects used below (MyInterfaceComms, MyPulseCaptureSource, PulseCaptureMessageLength) come
    /// from that base.
    /// </summary>
    public class FixedDistance1ModelCommsHelperStub : ModelCommsHelperBaseStub, IFixedDistance1ModelCommsHelper
    {
        /// <summary>
        /// Names passed to ThreadManager so each worker thread can be told apart.
        /// </summary>
        private const string wait_for_single_pulse_thread_name = "WaitForSinglePulse";
        private const string start_w_pulse_capture_thread_name = "StartWPulseCapture";


        public FixedDistance1ModelCommsHelperStub(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint) : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {}

        public event EventHandler Point1PulseReceived;

        private void OnPoint1PulseReceived(EventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a null invocation.
            var handler = Point1PulseReceived;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler Point2FinalPulseMessageOfDriveReceived;

        private void OnPoint2FinalPulseMessageOfDriveReceived(EventArgs e)
        {
            var handler = Point2FinalPulseMessageOfDriveReceived;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<PulseCountEventArgs> Point2PulseReceived;

        private void OnPoint2PulseReceived(PulseCountEventArgs e)
        {
            var handler = Point2PulseReceived;
            if (handler != null)
                handler(this, e);
        }

        public void WaitForSingleWPulseCapture()
        {
              // No ThreadStates is passed here, so the worker receives null and must not read
              // theStates.
              ThreadManager.Instance.AddBackgroundThread(WaitForSingleWFactorPulse, CleanUpPulseCaptureAndIB, null,wait_for_single_pulse_thread_name);
        }

        public void StartWPulseCapture(ThreadStates theStates)
        {
            // Resetting before the thread is queued means the worker's first poll sees the initial
            // state rather than one left over from an earlier run.
            theStates.ResetState();
            ThreadManager.Instance.AddBackgroundThread(StartWPulseCapture, CleanUpPulseCaptureAndIB, theStates, start_w_pulse_capture_thread_name);
        }

        private void WaitForSingleWFactorPulse(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            Trace.WriteLine("-->" + GetType().Name + ".WaitForSingleWFactorPulse() entered.");
            
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Starts from an all-stop message, and only the fields set below are changed.
                PulseCaptureSetup.PulseCaptureMessage message = CreatePulseCaptureMessageAllStop();

                // Setup the data for the pulse capture               
                message.interval = 0;
                message.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.PULSE_CAPTURE_START_IMMEDIATELY;
                message.wFactorOnPulse = 0;
                message.wFactorNumber = 1;
                message.wFactorDuration = 0;
                message.wFactorBuzzer = 1;
                message.wFactorBuzzerDuration = 20;
                message.wSource = MyPulseCaptureSource;

                // Send message     
                MyInterfaceComms.SendMessage(MessageTypes.DLC_PULSE_CAPTURE, PulseCaptureMessageLength, message);

                // Waits up to 3 seconds (3 * 1000 ms) for the acknowledgement; any result other
                // than Success is either a cancellation, which returns quietly, or a missing
                // message, which is thrown as a communication error.
                if (MyInterfaceComms.WaitForResponse(MessageTypes.TACH_CONV_MANUALLY_OPERATED_CALIBRATION, 3 * 1000,
                                                cancellationToken, "WaitForSingleWFactorPulse", false) !=
                    EnumWaitForResponseResult.Success)
                {
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.Cancel)
                        return;

                    throw new SyleliaCommunicationException(EnumErrorCode.CommunicationMessageNotReceived);
                }


                // Wait for the data. 
                bool wait = true;
                // Busy-waits with no sleep, checking cancellation on each pass, until the comms
                // layer records a DLC_PULSE_CAPTURE reply.
                while (wait)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    if (MyInterfaceComms.ReceivedMessageType == MessageTypes.DLC_PULSE_CAPTURE)
                        wait = false;
                }

                // Clearing the received type stops a later wait from being satisfied by this
                // reply.
                MyInterfaceComms.ReceivedMessageType = MessageTypes.UNDEFINED;

                // Wait for the buzz to stop on the DLC.
                MyInterfaceComms.Wait(1);

                // Cleanup runs before the event, so subscribers get the event only after this
                // capture has been torn down.
                cleanUpWorkAndThread();
                OnPoint1PulseReceived(new EventArgs());

            }
            catch (Exception ex)
            {
                // Passes the token source for this worker's token to ThreadManager, along with the
                // exception, instead of letting the exception escape the background thread.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }

        private void StartWPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            

            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                PulseCaptureSetup.PulseCaptureMessage message = CreatePulseCaptureMessageAllStop();

                // Setup the data for the pulse capture                              
                message.interval = 592;
                message.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.PULSE_CAPTURE_START_IMMEDIATELY;
                message.wFactorOnPulse = 0;
                // Unlike the single-pulse request, which sets this to 1, this capture sets it to 0
                // and uses a non-zero interval.
                message.wFactorNumber = 0;
                message.wFactorDuration = 0;
                message.wFactorBuzzer = 1;
                message.wFactorBuzzerDuration = 20;
                message.wSource = MyPulseCaptureSource;


                // Send message     
                MyInterfaceComms.SendMessage(MessageTypes.DLC_PULSE_CAPTURE, PulseCaptureMessageLength, message);

                // Wait for the message.
                bool wait = true;
                int pulseCountToReturn = 0;
                int currentPulse = 0;
                // Each pass acts on the current value of the shared ThreadStates, so another
                // caller can change the outcome mid-loop by moving the state.
                while (wait)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    switch (((EnumFixedDistance1State)theStates.CurrentState))
                    {
                        // Nothing in this loop leaves this state; the loop keeps spinning until
                        // theStates is advanced from outside.
                        case EnumFixedDistance1State.WCaptureCalibratingDriving:
                            break;
                        // A DLC_PULSE_CAPTURE reply here advances to the next step and raises the
                        // drive-finished event. The received type is not cleared, so later passes
                        // can still see it.
                        case EnumFixedDistance1State.WCaptureFirstBunchOfPulses:
                            if (MyInterfaceComms.ReceivedMessageType == MessageTypes.DLC_PULSE_CAPTURE)
                            {
                                theStates.MoveToNextStep();
                                OnPoint2FinalPulseMessageOfDriveReceived(new EventArgs());
                            }
                            break;
                        case EnumFixedDistance1State.WCaptureSecondBunchOfPulses:
                            {
                                // Blocks inside WaitForPulseCapture, so cancellation is checked
                                // again straight after it returns.
                                byte[] pulseCapturedData = WaitForPulseCapture(true, cancellationToken);

                                if (cancellationToken.IsCancellationRequested)
                                    return;

                                IPulseCaptureData pulseData = MyInterfaceComms.GetPulseCaptureData();

                                PulseCaptureData.CapturedPulseData pulseCapture = pulseData.GetPulseData(pulseCapturedData);

                                currentPulse = (int)pulseCapture.wFactorCount;

                                // A zero count keeps the loop going and another capture is read;
                                // only a positive count ends the wait.
                                if (currentPulse > 0)
                                {
                                    // Example: with wFactorTotalCount 120 and wFactorCount 5, the
                                    // reported count is 120 - 5 + 1 = 116.
                                    pulseCountToReturn = (int)pulseCapture.wFactorTotalCount - currentPulse + 1;

                                    wait = false;
                                }
                                break;
                            }
                        default:
                            // Any state outside the three handled here ends the worker through the
                            // catch block below.
                            throw new InvalidOperationException("Unexpected EnumFixedDistance1State given in StartWPulseCapture ThreadStates.");
                    }
                }

                // Clearing the received type keeps a later wait from reacting to a message left
                // over from this capture.
                MyInterfaceComms.ReceivedMessageType = MessageTypes.UNDEFINED;

                // Wait for the buzz to stop on the DLC.
                MyInterfaceComms.Wait(10);

                // As in the single-pulse worker, cleanup runs before the result event is raised.
                cleanUpWorkAndThread();

                // If the loop was left early by cancellation, this line is never reached, so
                // Point2PulseReceived fires only when a count has been computed.
                OnPoint2PulseReceived(new PulseCountEventArgs(pulseCountToReturn,true));

            }
            catch (Exception ex)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }

        /// <summary>
        /// Adds nothing of its own and only defers to the base cleanup.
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
