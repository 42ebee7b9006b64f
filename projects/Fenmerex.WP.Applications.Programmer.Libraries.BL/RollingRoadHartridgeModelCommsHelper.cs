namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.XCut;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.XCut.ThreadManager;
    using Fenmerex.WP.Common.XCut.ThreadingExtensions;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using System.Threading;
    using Fenmerex.WP.Common.Services.Contracts.KLine;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;

    /// <summary>
    /// The <see cref="RollingRoadHartridgeModelCommsHelper"/> implements the communication activities required to perform rolling road procedures for Kline tachographs.
    /// </summary>
    public class RollingRoadHartridgeModelCommsHelper : ModelCommsHelperBase, IRollingRoadHartridgeModelCommsHelper
    {
        #region thread names
        private const string start_rolling_road_hartridge_test_thread_name = "StartRollingRoadHartridgeTest";
        #endregion

        #region event handlers
        /// <summary>
        /// Event handler for use to notify that pulse capture has started.
        /// </summary>
        public event EventHandler PulsesBeingReceived;

        private void OnPulsesBeingReceived(EventArgs e)
        {
            if (PulsesBeingReceived != null)
            {
                PulsesBeingReceived(this, e);
            }
        }
        /// <summary>
        /// Event handler for use to notify that pulse capture has stopped, and to provide the pulse count.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> TestCompleted;

        private void OnTestCompleted(PulseCountEventArgs e)
        {
            if (TestCompleted != null)
            {
                TestCompleted(this, e);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initialises a new instance of the <see cref="RollingRoadHartridgeModelCommsHelper"/> class.
        /// </summary>
        /// <param name="klineMessageRoutines">An instance of <see cref="IKLineMessageRoutines"/> to use for KLine message functionality.</param>
        /// <param name="tachoDataProvider">An instance of <see cref="ITachoDataProvider"/> that implements the data provider.</param>
        /// <param name="fingerprint">An instance of <see cref="IKLineFingerprint"/> to use for KLine fingerprint functionality.</param>
        public RollingRoadHartridgeModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // Do nothing
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Performs the work required to perform the Hartridge rolling road test. This involves talking to the interface board.
        /// </summary>
        /// <param name="theStates">The states supported by rolling road hartridge test.</param>
        public void StartRollingRoadHartridgeTest(ThreadStates theStates)
        {
            // Runs the test on a background thread; CleanUpPulseCaptureAndIB is handed over as the
            // clean-up action and is also called on normal completion.
            ThreadManager.Instance.AddBackgroundThread(StartRollingRoadHartridgeTest, CleanUpPulseCaptureAndIB, theStates, start_rolling_road_hartridge_test_thread_name);
        }
        #endregion

        #region Private & protected methods
        private void StartRollingRoadHartridgeTest(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                PulseCaptureSetup.PulseCaptureMessage aCaptureMsg = CreatePulseCaptureMessageAllStop();
                // First request: a capture with no duration limit and the buzzer on, kept running
                // until the user stops the test.
                aCaptureMsg.interval = 0;
                aCaptureMsg.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Immediate10ms;
                aCaptureMsg.wFactorOnPulse = 0;
                aCaptureMsg.wFactorNumber = 1;
                aCaptureMsg.wFactorDuration = 0;    // Indefinitely
                aCaptureMsg.wFactorBuzzer = 1;      // On
                aCaptureMsg.wFactorBuzzerDuration = 20;
                aCaptureMsg.wSource = MyPulseCaptureSource;

                MyInterfaceComms.SendMessage(MessageTypes.RequestMessage, 51, aCaptureMsg);

                EnumWaitForResponseResult result = MyInterfaceComms.WaitForResponse(MessageTypes.Response, 3000, cancellationToken, start_rolling_road_hartridge_test_thread_name);

                if (result != EnumWaitForResponseResult.ResponseRequiredOutcomeOK)
                {
                    // A cancelled wait ends quietly; any other failed acknowledgement is raised
                    // through the thread manager.
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.ThreadCancelled)
                    {
                        return;
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("No acknowledgement to Pulse Capture message", EnumErrorCode.KLineNoResponseFromComms, new SyleliaAppExtendedExceptionInfo());
                    }
                }

                // The name reads the opposite way: true means the loop keeps running, and it is
                // set false only after the pulse count has been read.
                bool finished = true;        // Test is now in progress
                int pulseCount = 0;

                while (finished)            // Process states until test is finished
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;  // Test has been cancelled, therefore return
                    }

                    EnumRollingRoadHartridgeState currentState = (EnumRollingRoadHartridgeState)theStates.CurrentState;

                    switch (currentState)
                    {
                        // Polls without sleeping until the board reports its initial status.
                        case EnumRollingRoadHartridgeState.StateOneStart:
                            // Wait for notification that pulses are being received and then can proceed.
                            if (MyInterfaceComms.ReceivedMessageType == MessageTypes.TargetInitialStatusMessage)
                            {
                                // Move state
                                theStates.MoveToNextStep();
                                
                                // Move next
                                OnPulsesBeingReceived(new EventArgs());
                                // Cleared so the same status message is not taken later as the
                                // end-of-capture signal.
                                MyInterfaceComms.ReceivedMessageType = MessageTypes.NotSet;   // Clear receipt indicator so can't be detected every time round
                                MyInterfaceComms.Wait(10);
                            }

                            break;

                        // Stays here until StopStepCompleted on the model moves the shared states
                        // on.
                        case EnumRollingRoadHartridgeState.StateTwoPulsesReceived:
                            break;      // Don't do anything until allowed to move forward

                        case EnumRollingRoadHartridgeState.StateThreeCompleted:
                            // Can now dump data and ensure that the interface board finishes with Pulse Capture and returns to standard types

                            aCaptureMsg = CreatePulseCaptureMessageAllStop();
                            aCaptureMsg.interval = 0;
                            aCaptureMsg.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Immediate10ms;
                            aCaptureMsg.wFactorOnPulse = 0;
                            aCaptureMsg.wFactorNumber = 0;
                            // A fixed 14.4 s window; CalculateWFactor assumes exactly this
                            // duration.
                            aCaptureMsg.wFactorDuration = 14400;  // 14.4s
                            aCaptureMsg.wFactorBuzzer = 10;
                            aCaptureMsg.wFactorBuzzerDuration = 20;
                            aCaptureMsg.wSource = MyPulseCaptureSource;

                            MyInterfaceComms.SendMessage(MessageTypes.RequestMessage, 51, aCaptureMsg);

                            result = MyInterfaceComms.WaitForResponse(MessageTypes.Response, 3000, cancellationToken, "StartRollingRoadHartridgeTest 14.4s");

                            if (result != EnumWaitForResponseResult.ResponseRequiredOutcomeOK)
                            {
                                if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.ThreadCancelled)
                                {
                                    return;
                                }
                                else
                                {
                                    throw new SyleliaCommunicationException("No acknowledgement to pulse capture message", EnumErrorCode.KLineNoResponseFromComms, new SyleliaAppExtendedExceptionInfo());
                                }
                            }

                            // Busy-waits with no timeout; only cancellation ends the wait if the
                            // board never replies.
                            while (MyInterfaceComms.ReceivedMessageType != MessageTypes.TargetInitialStatusMessage)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;  // Test has been cancelled, therefore return
                                }
                            }

                            MyInterfaceComms.ReceivedMessageType = MessageTypes.NotSet;   // Clear receipt indicator
                            MyInterfaceComms.Wait(10);

                            IPulseCaptureData data = MyInterfaceComms.GetPulseCaptureData();

                            pulseCount = (int)data.GetPulseData(MyInterfaceComms.ReceivedData).wFactorCount;

                            finished = false;   // Exits testing
                            break;

                        default:
                            throw new InvalidOperationException("Unexpected EnumRollingRoadHartridgeState given in StartRollingRoadHartridgeTest ThreadStates.");
                    }
                }

                // Clean-up runs before the completion event, so handlers see the board already
                // released.
                cleanUpWorkAndThread();

                // The test has been completed, notify application of completion and provide the pulse count.
                OnTestCompleted(new PulseCountEventArgs(pulseCount, true));
            }
            catch (Exception e)
            {
                // Exceptions are passed to the thread manager instead of being rethrown, because
                // this runs on a background thread.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, e);
            }
        }

        /// <summary>
        /// Forces the release of managed resources inherent to this class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Forces the release of unmanaged resources inherent to this class.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
