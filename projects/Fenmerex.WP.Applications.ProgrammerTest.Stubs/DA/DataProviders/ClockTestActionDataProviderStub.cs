/*
 * Runs a pulse-capture clock test on the interface board and raises PulseFired for each captured
 * pulse until the test is stopped or cancelled. BeginTachoClockTest picks flexi or wFactor
 * counting from the tacho name, opens K-Line comms when the tacho uses K-Line, and sets high-speed
 * timing mode. It then sends a pulse-capture command and polls the comms for the last received
 * message type. ProcessCapturedPulse turns each pulse message into event args and resets the
 * received type. StopClockTest clears _doWork to end the polling, sends a stop command, turns
 * high-speed mode off and closes K-Line comms. Comms come from the base class through
 * ConfigureComms or InheritComms; with none assigned, the test returns at its first cancellation
 * check.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System;
    using System.Threading;

    using Common.Services.Contracts.KLine.Messaging;
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine;
    using Common.Services.Libraries.PulseCapture;
    using static Common.Services.Libraries.PulseCapture.PulseCaptureData;
    using static Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
    using global::Fenmerex.WP.Common.XCut.Enum;
    using global::Fenmerex.WP.Common.XCut.EventArgs;

    using Programmer.Libraries.DA.Interfaces.DataModels;
    using Programmer.Libraries.DA.Interfaces.DataProviders;

    public class ClockTestActionDataProviderStub : ClockTestDataProviderStub, IClockTestActionDataProvider, IDisposable
    {
        /// <summary>
        /// Used as the wait for each MessageResult reply and, for one tacho model, as the capture
        /// message interval.
        /// </summary>
        private const int DEFAULT_RESPONSE_DURATION = 1000;

        public event EventHandler<ClockPulseEventArgs> PulseFired;

        /// <summary>
        /// Cleared by StopClockTest to end the polling loop in BeginTachoClockTest and set back to
        /// true at each start, so a stopped instance can run a new test.
        /// </summary>
        private bool _doWork = true;

        public ClockTestActionDataProviderStub(IKLineFingerprint fingerprint) : base(fingerprint)
        {
            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");
        }

        public void BeginTachoClockTest(CancellationToken token, ITachoType tachoType)
        {
            this._doWork = true;
            // Computed once and used for every step after it, so the start command, the high-speed
            // mode and the decoding of each pulse all use the same counter channel.
            var isFlexi = this.TachoRequiresFlexiPulses(tachoType.TachoNameId);

            // Returns when the token is cancelled and also when no comms have been assigned,
            // because _interfaceComms is then null.
            if (this.CheckCancellationConditions(token)) return;

            // Only K-Line tachos need a K-Line session before capture; other tachos go straight to
            // the pulse-capture setup.
            if (tachoType.KLine)
                this.InitialiseKLineComms(tachoType);

            if (this.CheckCancellationConditions(token)) return;

            this.SetHighSpeedMode(this._interfaceComms, isFlexi);

            if (this.CheckCancellationConditions(token)) return;

            var message = this.GetClockTestMessage(isFlexi);

            if (this.CheckCancellationConditions(token)) return;

            // For this one model the default message is changed to take pulses from the external
            // D0 source, with minimum-time on-pulse and a 1000 interval.
            if (tachoType.TachoId == EnumSupportedTachographModel.QUARIREXOptima1381)  
            {
                message.wSource = PulseCapturePulseSource.ExternalTachoD0;
                message.f8400OnPulse = PulseCaptureOnPulseTypes.MinimumTime;
                message.interval = DEFAULT_RESPONSE_DURATION;
            }

            if (this.CheckCancellationConditions(token)) return;

            // Sends the capture command and waits up to DEFAULT_RESPONSE_DURATION for the board's
            // result before polling begins.
            this._interfaceComms.SendMessage(MessageTypes.PulseCaptureCommand, 0x33, message);
            this._interfaceComms.WaitForResponse(MessageTypes.MessageResult, DEFAULT_RESPONSE_DURATION);

            // Polls without blocking. The loop ends when StopClockTest clears _doWork, when the
            // token is cancelled, or when CloseInterfaceComms sets the comms to null.
            while (this._doWork)
            {
                if (this.CheckCancellationConditions(token)) return;
                // Other message types are ignored, so only pulse-capture replies raise events.
                if (this._interfaceComms.ReceivedMessageType == MessageTypes.PulseCaptureCommand)
                    this.ProcessCapturedPulse(tachoType, isFlexi);
            }
        }

        private void ProcessCapturedPulse(ITachoType tachoType, bool isFlexi)
        {
            IPulseCaptureData pulseData = this._interfaceComms.GetPulseCaptureData();

            CapturedPulseData data = pulseData.GetPulseData(this._interfaceComms.ReceivedData);

            var args = BuildClockPulse(tachoType, isFlexi, data);

            if (this.PulseFired != null) this.PulseFired(this, args);

            // Resetting the received type stops the loop from handling the same pulse again on its
            // next pass. The 10 wait then spaces out the polls.
            this._interfaceComms.ReceivedMessageType = MessageTypes.INVALID_INTERNAL;
            this._interfaceComms.Wait(10);
        }

        /// <summary>
        /// Flexi tachos report the flexi counter fields and others the wFactor fields. The final
        /// flag records which set was used.
        /// </summary>
        private static ClockPulseEventArgs BuildClockPulse(ITachoType tachoType, bool isFlexi, CapturedPulseData theCapturedPulseData)
        {
            ClockPulseEventArgs pulse;
            if (isFlexi)
            {
                pulse = new ClockPulseEventArgs(theCapturedPulseData.flexiCount, theCapturedPulseData.flexiNewPulseTime, theCapturedPulseData.flexiOldPulseTime,
                                                        theCapturedPulseData.flexiTotalCount, tachoType.TachoNameId, true);
            }
            else
            {
                pulse = new ClockPulseEventArgs(theCapturedPulseData.wFactorCount, theCapturedPulseData.wFactorNewPulseTime, theCapturedPulseData.wFactorOldPulseTime,
                                                        theCapturedPulseData.wFactorTotalCount, tachoType.TachoNameId, false);
            }
            return pulse;
        }

        /// <summary>
        /// Starts comms only when CommsState is false, using Connection for Tacho8300 and Set32
        /// otherwise, with a 10000 timeout. If comms are up, it sends StartCommunication, and a
        /// failed reply throws SyleliaCommunicationException.
        /// </summary>
        private void InitialiseKLineComms(ITachoType tachoType)
        {
            if (!this.CommsState)
                this.CommsState = this.StartComms(this._interfaceComms, this.DetermineMessageType(tachoType.TachoId), false, false, tachoType.IsDigital, 10000);

            if (this.CommsState)
            {
                var responseMessage = this._kLine.IoControl(this._interfaceComms, tachoType.TachoNameId, KlineMessage.KlineIoControlTypes.StartCommunication);
                this.CheckResponseMessageStatus(responseMessage);
            }

        }

        /// <summary>
        /// _doWork is cleared first so the polling loop exits even if the board calls below fail.
        /// Cleanup is skipped when no comms are held, and the K-Line stop and close happen only for
        /// K-Line tachos.
        /// </summary>
        public void StopClockTest(ITachoType tachoType)
        {
            this._doWork = false;

            if (this._interfaceComms != null)
            {
                this.CleanUpPulseCapture(this._interfaceComms);
                this.SetHighSpeedMode(this._interfaceComms, false);
                if (tachoType.KLine)
                {
                    this._kLine.IoControl(this._interfaceComms, tachoType.TachoNameId, KlineMessage.KlineIoControlTypes.StopCommunication);
                    this.CloseComms(this._interfaceComms);
                }                
            }
        }

        /// <summary>
        /// Starts from the flexi message and sets both counter channels to StopFlexiPulseCount with
        /// zero counts, so capture stops on either channel.
        /// </summary>
        private void CleanUpPulseCapture(IInterfaceComms interfaceComms)
        {
            var messageContent = this.GetClockTestMessage(true);

            messageContent.wFactorStart = PulseCaptureStartTypes.StopFlexiPulseCount;
            messageContent.wFactorOnPulse = 0;

            messageContent.f8400Start = PulseCaptureStartTypes.StopFlexiPulseCount;
            messageContent.f8400OnPulse = PulseCaptureOnPulseTypes.MinimumTime;

            messageContent.f8400Number = 0;
            messageContent.f8400Duration = 0;

            interfaceComms.SendMessage(MessageTypes.PulseCaptureCommand, 0x33, messageContent);
            interfaceComms.WaitForResponse(MessageTypes.MessageResult, DEFAULT_RESPONSE_DURATION);
        }

        /// <summary>
        /// Flexi sets only the f8400 channel, with continuous on-pulse and 1 ms debounce. Non-flexi
        /// sets only the wFactor channel, with on-pulse 1. Fields that are not set keep their
        /// default values.
        /// </summary>
        private PulseCaptureMessage GetClockTestMessage(bool isFlexi)
        {
            PulseCaptureMessage message = new PulseCaptureMessage();

            if (isFlexi)
            {
                message.f8400Start = PulseCaptureStartTypes.StartFlexiPulseCount;

                message.f8400OnPulse = PulseCaptureOnPulseTypes.Continuous;

                message.rollerDebounce = PulseCaptureDebounce.Debounce1mS;

                message.f8400Number = 0;
                message.f8400Duration = 0;
            }
            else
            {
                message.wFactorStart = PulseCaptureStartTypes.StartFlexiPulseCount;
                message.wFactorOnPulse = 1;
            }

            return message;
        }

        /// <summary>
        /// An exact, case-sensitive match against the six listed names. Any other name, including a
        /// different case, gives false.
        /// </summary>
        private bool TachoRequiresFlexiPulses(string tachoName)
        {
            if (tachoName == "8400" || tachoName == "1314" || tachoName == "1319" || tachoName == "1318" || tachoName == "8300" || tachoName == "EGK100")
                return true;
            return false;
        }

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
