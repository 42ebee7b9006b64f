/*
 * Implements IFixedDistance2ModelCommsHelper on top of ModelCommsHelperBaseStub, talking to the
 * interface board through the base class's comms object. The photocell mode methods send a
 * six-byte ApplyPhotocellMode payload and wait for an acknowledge, except when the tachograph type
 * read from the database is KienzleKITAS64K. The capture worker sends a pulse-capture setup, waits
 * for its acknowledge, then walks a two-state machine kept in a shared ThreadStates. The first
 * Pulsecapture message raises Point1SensorPulseReceived; the second ends the loop, runs the
 * supplied clean-up and raises Point2SensorPulseReceived. Worker exceptions are handed to
 * ThreadManager instead of reaching the caller.
 */
#region Namespaces

using System;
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

#endregion

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    public class FixedDistance2ModelCommsHelperStub : ModelCommsHelperBaseStub, IFixedDistance2ModelCommsHelper
    {
        #region Private members

        private const string start_w_pulse_capture_thread_name = "StartWPulseCapture";
        /// <summary>
        /// Six-byte bodies for the ApplyPhotocellMode message, one per mode, sent unchanged with a
        /// length of 6.
        /// </summary>
        private readonly byte[] PHOTOCELL_WHEEL_MODE = { 0x36, 0x4D, 0x0, 0x1, 0x2, 0x85 };
        private readonly byte[] PHOTOCELL_FD_MODE = { 0x36, 0x4D, 0x0, 0x1, 0x1, 0x84 };
        private readonly byte[] PHOTOCELL_IDLE_MODE = { 0x36, 0x4D, 0x0, 0x1, 0x0, 0x83 };

        /// <summary>
        /// Queried on every photocell mode change to decide whether the mode message is sent at
        /// all.
        /// </summary>
        private readonly ITachoDataProvider myTachoProvider;

        #endregion

        #region Constructor

        public FixedDistance2ModelCommsHelperStub(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider,
            IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // The base constructor has already received the provider by the time this check runs;
            // a null provider still ends in ArgumentNullException here.
            if (tachoDataProvider == null)
            {
                throw new ArgumentNullException("tachoDataProvider");
            }
            myTachoProvider = tachoDataProvider;
        }

        #endregion

        #region Events

        /// <summary>
        /// Both events are raised synchronously on whichever thread runs the capture worker, so
        /// handlers block the capture loop while they run.
        /// </summary>
        public event EventHandler<SensorPulseEventArgs> Point1SensorPulseReceived;
        public event EventHandler<SensorPulseEventArgs> Point2SensorPulseReceived;

        #endregion

        #region Private event routine

        private void OnPoint1SensorPulseReceived(SensorPulseEventArgs e)
        {
            if (Point1SensorPulseReceived != null)
            {
                Point1SensorPulseReceived(this, e);
            }
        }


        private void OnPoint2SensorPulseReceived(SensorPulseEventArgs e)
        {
            if (Point2SensorPulseReceived != null)
            {
                Point2SensorPulseReceived(this, e);
            }
        }

        #endregion

        #region IFixedDistance2ModelCommsHelper methods

        /// <summary>
        /// Sends the FD mode payload and waits up to 1000 for an Acknowledge; nothing is sent for
        /// KienzleKITAS64K.
        /// </summary>
        public void SetPhotocellToFDMode()
        {
            // The tachograph type is read from the database on each call rather than cached.
            if (myTachoProvider.GetTachoTypeFromDB().TachoId !=
                EnumSupportedTachographModel.KienzleKITAS64K)
            {
                // Only 64k SE and both WD don't use the old protocol anymore at the initial mode. KITAS 64k SE will come to the new protocol at the new mode. So there is no need to change the mode here.
                myInterfaceComms.SendMessage(MessageTypes.ApplyPhotocellMode, 6, PHOTOCELL_FD_MODE);
                MyInterfaceComms.WaitForResponse(MessageTypes.Acknowledge, 1000,
                    "Waiting for ApplyPhotocellMode ack ", false);
            }
        }

        /// <summary>
        /// Same gate and acknowledge wait as the FD mode call, but with the idle payload.
        /// </summary>
        public void SetPhotocellToIdleMode()
        {
            if (myTachoProvider.GetTachoTypeFromDB().TachoId !=
                EnumSupportedTachographModel.KienzleKITAS64K)
            {
                myInterfaceComms.SendMessage(MessageTypes.ApplyPhotocellMode, 6, PHOTOCELL_IDLE_MODE);
                MyInterfaceComms.WaitForResponse(MessageTypes.Acknowledge, 1000,
                    "Waiting for ApplyPhotocellMode ack ", false);
            }
        }

        /// <summary>
        /// Only resets the shared ThreadStates; it sends nothing to the board.
        /// </summary>
        public void StartSensorPulseAndWPulseCapture(ThreadStates theStates)
        {
            theStates.ResetState();
        }

        /// <summary>
        /// Capture worker: the state machine in theStates decides which Pulsecapture message is
        /// being waited for, and cleanUpWorkAndThread runs once the second one has been read.
        /// </summary>
        private void StartSensorPulseAndWPulseCapture(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            try
            {
                // Cancellation before anything is sent returns without invoking the clean-up
                // action.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Starts from an all-stop setup so only the W-factor and roller-factor-1 fields
                // set below are enabled.
                var pulseCaptureMessage = CreatePulseCaptureMessageAllStop();

                pulseCaptureMessage.interval = 0;

                pulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.OnHigh;
                pulseCaptureMessage.wFactorOnPulse = 0;
                pulseCaptureMessage.wFactorNumber = 0;
                pulseCaptureMessage.wFactorDuration = 0;
                pulseCaptureMessage.wFactorBuzzer = 1;
                pulseCaptureMessage.wFactorBuzzerDuration = 20;
                // The W-factor source comes from the base class property, not from this method.
                pulseCaptureMessage.wSource = MyPulseCaptureSource;

                //rollerFactor1Start is the start marker for rolling radius pulse capture for Wheel Distance
                //sender is not registered for Wfactor Pulse Capture so ignored in check for pulse counter

                pulseCaptureMessage.rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.OnHigh;
                pulseCaptureMessage.rollerOnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.High;
                pulseCaptureMessage.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.High;
                pulseCaptureMessage.rollerFactor1Number = 2;
                pulseCaptureMessage.rollerFactor1Duration = 0;

                // The setup is sent as a 51-byte StartPulseCapture message and must be
                // acknowledged within 3000.
                MyInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, 51, pulseCaptureMessage);
                if (MyInterfaceComms.WaitForResponse(MessageTypes.Acknowledge, 3000, cancellationToken,
                    "StartSensorPulseAndWPulseCapture", false) != EnumWaitForResponseResult.CompletedSuccessfully)
                {
                    // A cancelled wait returns quietly; any other failure throws, is caught below
                    // and forwarded to ThreadManager.
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.CancelRequested)
                    {
                        return;
                    }
                    throw new SyleliaCommunicationException(EnumErrorCode.CommunicationErrorInterfaceBoard);
                }

                // Initialize start value to supress compiler warning. 
                // It should always be caught erlier in first loop by if (MyInterfaceComms.ReceivedMessageType == MessageTypes.Pulsecapture)
                // as long as pulses arrive in regular intervals.
                // Otherwise possible value, which is 0 will still compute OK, although not very nice.
                var wfactorOldPulseTime = 0;
                var wfactorNewPulseTime = 0;
                var rollerFactor1NewPulseTime = 0;
                var wfactorCount = 0;

                var result = true;

                // Polls ReceivedMessageType on every pass until the second capture is read or
                // cancellation is requested.
                while (result)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    IPulseCaptureData pulseCapture;
                    PulseCaptureData.CapturedPulseData capturedPulseData;

                    // Only StarttheCapture and StopTheCaptureAndReadValue are handled; any other
                    // state reaches the default case.
                    switch ((EnumFixedDistance2State) theStates.CurrentState)
                    {
                            #region Start WFactor pulse value

                        case EnumFixedDistance2State.StarttheCapture:

                            // If no Pulsecapture message has arrived yet, the case just breaks and
                            // the loop checks again.
                            if (MyInterfaceComms.ReceivedMessageType == MessageTypes.Pulsecapture)
                            {
                                MyInterfaceComms.Wait(1);
                                pulseCapture = MyInterfaceComms.GetPulseCaptureData();
                                capturedPulseData = pulseCapture.GetPulseData(MyInterfaceComms.ReceivedData);

                                wfactorOldPulseTime = (int) capturedPulseData.wFactorOldPulseTime;
                                wfactorNewPulseTime = (int) capturedPulseData.wFactorNewPulseTime;
                                rollerFactor1NewPulseTime = (int) capturedPulseData.rollerFactor1NewPulseTime;

                                // Clearing the message type stops the next state from consuming
                                // this same Pulsecapture message as its own.
                                MyInterfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                                MyInterfaceComms.Wait(10);

                                // The state advances before the event fires, so Point1 handlers
                                // already see StopTheCaptureAndReadValue.
                                theStates.MoveToNextStep();

                                // Passes the W-factor interval and the roller offset after it,
                                // with -1 as count; e.g. old 1000, new 1500, roller 1800 gives 500
                                // and 300.
                                OnPoint1SensorPulseReceived(new SensorPulseEventArgs(
                                    wfactorNewPulseTime - wfactorOldPulseTime,
                                    rollerFactor1NewPulseTime - wfactorNewPulseTime,
                                    -1));
                            }
                            break;

                            #endregion

                            #region Capture End Time

                        case EnumFixedDistance2State.StopTheCaptureAndReadValue:
                            if (MyInterfaceComms.ReceivedMessageType == MessageTypes.Pulsecapture)
                            {
                                MyInterfaceComms.Wait(1);
                                pulseCapture = MyInterfaceComms.GetPulseCaptureData();
                                capturedPulseData = pulseCapture.GetPulseData(MyInterfaceComms.ReceivedData);

                                wfactorOldPulseTime = (int) capturedPulseData.wFactorOldPulseTime;
                                wfactorNewPulseTime = (int) capturedPulseData.wFactorNewPulseTime;
                                rollerFactor1NewPulseTime = (int) capturedPulseData.rollerFactor1NewPulseTime;

                                // Only the second message supplies a pulse count; the first event
                                // always reports -1.
                                wfactorCount = (int) capturedPulseData.wFactorCount;

                                // Clearing result ends the while loop after this pass.
                                result = false; // Finished, exit loop                       
                            }
                            break;

                            #endregion

                        // The exception is caught by the outer handler and forwarded like a
                        // communication error.
                        default:
                            throw new InvalidOperationException(
                                "Unexpected EnumFixedDistance2State given in StartSensorPulseAndWPulseCapture ThreadStates.");
                    }
                }

                // Clears the second message so later readers of the comms object do not see it
                // again.
                MyInterfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                MyInterfaceComms.Wait(10);

                // Clean-up runs before Point2 handlers are called, so they see the worker already
                // cleaned up.
                cleanUpWorkAndThread.Invoke();

                // Same interval arithmetic as the first event, computed from the second message
                // plus its W-factor count.
                OnPoint2SensorPulseReceived(new SensorPulseEventArgs(
                    wfactorNewPulseTime - wfactorOldPulseTime,
                    rollerFactor1NewPulseTime - wfactorNewPulseTime,
                    wfactorCount));
            }
            catch (Exception e)
            {
                // The exception is reported together with the token source that belongs to this
                // worker's cancellation token.
                ThreadManager.Instance.InvokeThreadException(
                    CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, e);
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// No resources of its own; both dispose overrides only defer to the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Dispose of managed resources. 
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            // Dispose of unmanaged resources.	 
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
