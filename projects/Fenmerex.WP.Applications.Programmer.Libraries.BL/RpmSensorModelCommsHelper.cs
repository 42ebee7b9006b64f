/*
 * Runs an RPM sensor test on the interface board from a background thread. The worker sends a
 * pulse capture setup that counts pulses over 3000 ms and waits for the board's acknowledgement.
 * It then waits for the interrupt message carrying the count and reports it through TestCompleted.
 * The public StartRpmSensorTest only registers the worker with ThreadManager, passing
 * CleanUpPulseCaptureAndIB as its cleanup. The worker calls that cleanup itself before raising the
 * event, and hands any exception back to ThreadManager.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class RpmSensorModelCommsHelper : ModelCommsHelperBase, IRpmSensorModelCommsHelper
    {
        private const string start_rpm_sensor_test_thread_name = "StartRpmSensorTest";

        public RpmSensorModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint) : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #region Events

        public event EventHandler<PulseCountEventArgs> TestCompleted;

        #endregion

        /// <summary>
        /// Raises the event on the worker thread; with no subscribers the count is dropped.
        /// </summary>
        private void OnTestCompleted(PulseCountEventArgs e)
        {
            if (TestCompleted != null)
            {
                TestCompleted(this, e);
            }
        }

        public void StartRpmSensorTest(ThreadStates theStates)
        {
            ThreadManager.Instance.AddBackgroundThread(StartRpmSensorTest, CleanUpPulseCaptureAndIB, theStates, start_rpm_sensor_test_thread_name);
        }

        /// <summary>
        /// Each cancellation check returns early without calling the cleanup delegate or raising
        /// TestCompleted. Only the path that reads a count does both, cleanup first.
        /// </summary>
        private void StartRpmSensorTest(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Setup the standard 3000ms pulse count so it comes back in the interrupt message
                var theMessage = CreatePulseCaptureMessageAllStop();
                theMessage.wFactorStart = PulseCaptureStartTypes.Start;
                theMessage.wFactorOnPulse = 0; // zero mean measure on FALLING edge
                theMessage.wFactorNumber = 0;
                theMessage.wFactorDuration = 3000;
                theMessage.wFactorBuzzer = 0;
                theMessage.wFactorBuzzerDuration = 0;
                theMessage.wSource = MyPulseCaptureSource;

                // send the pulse capture message, with the pulse counting defined as the first param
                MyInterfaceComms.SendMessage(MessageTypes.InterfaceBoard, PulseCaptureMessageLength, theMessage);
                // Waits up to 2000 ms for the acknowledgement. A cancellation during the wait
                // returns quietly. Any other missing response throws
                // SyleliaCommunicationException, which the catch passes to ThreadManager.
                var ibResponse = MyInterfaceComms.WaitForResponse(MessageTypes.InterfaceBoardResponse, 2000, cancellationToken, start_rpm_sensor_test_thread_name);
                if (ibResponse != EnumWaitForResponseResult.ResponseReceived)
                {
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.Cancelled)
                    {
                        return;
                    }
                    // otherwise raise an error
                    throw new SyleliaCommunicationException("No acknowledgement to pulse capture message",
                        Common.XCut.Enum.EnumErrorCode.Comms_Pulse_Capture_No_IB_Ack, new SyleliaAppExtendedExceptionInfo());
                }

                // The outer loop reads one interrupt message and then sets finished, so it runs
                // once unless cancelled.
                var finished = false;

                var pulseCount = 0;

                while (!finished)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // Enter a loop until a pulse is received or error message.
                    while (MyInterfaceComms.ReceivedMessageType != MessageTypes.InterruptHandlerMessage)
                    {
                        // Polls continuously with no pause, so if no interrupt message arrives,
                        // cancellation is the only way out.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    // clear the trigger for the next pulse
                    MyInterfaceComms.ReceivedMessageType = MessageTypes.None;

                    // Allow the messages to be updated.
                    MyInterfaceComms.Wait(10);

                    var localPulseCaptureData = MyInterfaceComms.GetPulseCaptureData();

                    pulseCount = (int)localPulseCaptureData.GetPulseData(MyInterfaceComms.ReceivedData).wFactorCount;
                    finished = true;
                }

                cleanUpWorkAndThread();
                // The success flag in the event args is set to true only on this path.
                OnTestCompleted(new PulseCountEventArgs(pulseCount, true));
            }
            catch (Exception exception)
            {
                // The exception goes to ThreadManager together with the token source found for
                // this token; the cleanup delegate is not called here.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, exception);
            }
        }

        #region Disposable Implementation

        /// <summary>
        /// Both disposal overrides only forward to the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
