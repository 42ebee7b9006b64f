/*
 * Runs a W pulse capture on a background thread and reports the W-factor total pulse count through
 * RunComplete. The public StartWPulseCapture resets the caller's ThreadStates and registers the
 * private worker with ThreadManager, with CleanUpPulseCaptureAndIB as its cleanup. The worker
 * sends a capture setup message and then loops on the shared ThreadStates. It goes around again in
 * any state except POLLING_RUNNING, where it waits for results, parses them and leaves the loop.
 * Cancellation, checked at each step, ends the worker without raising RunComplete, and exceptions
 * are handed to ThreadManager. On disposal, tester present is stopped before the base class
 * disposes.
 */
#region

#region

using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;

#endregion

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance1DutchModelCommsHelper : ModelCommsHelperBase, IFixedDistance1DutchModelCommsHelper
    {
        #region Constants

        /// <summary>
        /// Name under which the worker thread is registered with ThreadManager.
        /// </summary>
        private const string START_W_PULSE_CAPTURE_THREAD_NAME = "StartWPulseCapture";

        #endregion

        public FixedDistance1DutchModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #region Interace events
        /// <summary>
        /// Raised from the worker thread, so handlers run on that thread and not on the caller's.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> RunComplete;

        #endregion

        #region Inteface methods
        public void StartWPulseCapture(ThreadStates theStates)
        {
            // The state is reset before the thread is added, so the worker never sees a state left
            // over from an earlier run.
            theStates.ResetState();
            ThreadManager.Instance.AddBackgroundThread(StartWPulseCapture, CleanUpPulseCaptureAndIB, theStates, START_W_PULSE_CAPTURE_THREAD_NAME);
        }

        /// <summary>
        /// Worker invoked by ThreadManager with the cancellation token, the cleanup action and the
        /// states passed in at registration.
        /// </summary>
        private void StartWPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Starts from the base class's all-stop message, so any field not overridden below
                // keeps its all-stop value.
                PulseCaptureSetup.PulseCaptureMessage pulseSetup = ModelCommsHelperBase.CreatePulseCaptureMessageAllStop();

                pulseSetup.interval = 592;
                pulseSetup.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.atStart;
                pulseSetup.wFactorOnPulse = 0;
                pulseSetup.wFactorNumber = 0;
                pulseSetup.wFactorDuration = 0;
                pulseSetup.wFactorBuzzer = 1;
                pulseSetup.wFactorBuzzerDuration = 20;
                // The capture source comes from the base class's MyPulseCaptureSource.
                pulseSetup.wSource = MyPulseCaptureSource;

                // The setup is sent before polling begins, so the capture is running before any
                // result is awaited.
                MyInterfaceComms.SendMessage(MessageTypes.Transmit, 0x33, pulseSetup);

                bool pulseCaptureRunning = true;
                int wPulseCount = 0;

                // The loop ends only through the POLLING_RUNNING branch or cancellation;
                // POLLING_RUN_COMPLETE and any other state simply go around again.
                while (pulseCaptureRunning)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    switch ((EnumFixedDistance1State)theStates.CurrentState)
                    {
                        case EnumFixedDistance1State.POLLING_RUN_COMPLETE:
                            break;

                        case EnumFixedDistance1State.POLLING_RUNNING:

                            byte[] pulseResults = WaitForPulseCapture(true, cancellationToken);
                            // Checked again after the wait, so a cancelled run never parses
                            // results or raises RunComplete.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            Fenmerex.WP.Common.Services.Libraries.PulseCapture.IPulseCaptureData commsPulseData = MyInterfaceComms.GetPulseCaptureData();
                            PulseCaptureData.CapturedPulseData capturedData = commsPulseData.GetPulseData(pulseResults);

                            // Only the W-factor total is kept from the captured data; the other
                            // captured fields are not used.
                            wPulseCount = (int)capturedData.wFactorTotalCount;
                            pulseCaptureRunning = false;
                            break;
                    }
                }

                // Resets the received message type to None and pauses briefly before the thread is
                // cleaned up.
                MyInterfaceComms.ReceivedMessageType = MessageTypes.None;
                MyInterfaceComms.Wait(10);
                // The cleanup delegate runs before RunComplete is raised, and the event always
                // reports success as true.
                cleanUpWorkAndThread();
                OnRunComplete(new PulseCountEventArgs(wPulseCount, true));
            }
            catch (Exception e)
            {
                // Exceptions are passed to ThreadManager with the token's source instead of being
                // rethrown, and RunComplete is not raised in that case.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, e);
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// When no handler is attached, the count is dropped without error.
        /// </summary>
        private void OnRunComplete(PulseCountEventArgs e)
        {
            if (RunComplete != null)
            {
                RunComplete(this, e);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Adds nothing beyond the base disposal.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Stops the kline comms
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // Tester present is stopped before the base class releases its unmanaged resources.
            myKlineMessageRoutines.StopTesterPresent();
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
