/*
 * Runs a clock pulse test on a tachograph through the interface board and reports each captured
 * pulse through PulseFired. BeginTachoClockTest first decides between flexi capture (the f8400
 * counter fields) and factor capture (the wFactor fields) from the tacho name. It then optionally
 * opens K-Line comms with line break on, sets the input pulse mode, and sends a capture setup
 * message. After that it polls the shared comms object until _doWork is cleared or the token is
 * cancelled. StopClockTest clears _doWork, sends a stop-capture message, turns high-speed mode off
 * and, for K-Line tachos, restores normal IO and closes comms. Every step uses the base class's
 * _interfaceComms, which InheritComms sets only while it is still null.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Threading;

    using Interfaces;

    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine;
    using Common.Services.Libraries.KLine.Messaging;
    using Common.Services.Libraries.PulseCapture;
    using Common.XCut.Enum;
    using Common.Services.Contracts.KLine.Messaging;
    using Common.XCut.EventArgs;
    using Interfaces.DataModels;
    using Interfaces.DataProviders;

    public class ClockTestActionDataProvider : ClockTestDataProvider, IClockTestActionDataProvider
    {
        public ClockTestActionDataProvider(IKLineFingerprint fingerprint) : base(fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
        }

        /// <summary>
        /// Used as the response timeout for every WaitForResponse here, and also as the capture
        /// interval for the DragonFlyNonSoldered case.
        /// </summary>
        private const int DEFAULT_RESPONSE_DURATION = 1000;

        public event EventHandler<ClockPulseEventArgs> PulseFired;

        /// <summary>
        /// Loop flag. BeginTachoClockTest sets it true and StopClockTest sets it false; the polling
        /// loop ends only on false or on cancellation.
        /// </summary>
        private bool _doWork = true;

        /// <summary>
        /// Keeps the first comms object it is given. Later calls are ignored, so a different comms
        /// object cannot replace one already set.
        /// </summary>
        public override void InheritComms(IInterfaceComms comms)
        {
            if (_interfaceComms == null)
            {
                _interfaceComms = comms;
            }
        }

        /// <summary>
        /// Cancellation is checked between each setup step, so a cancelled token stops the capture
        /// message being sent. An early return leaves whichever steps already ran in place;
        /// StopClockTest undoes them.
        /// </summary>
        public void BeginTachoClockTest(CancellationToken token, ITachoType tachoType)
        {
            _doWork = true;

            // This flag selects both which counter set is armed and which set of fields
            // BuildClockPulse reads back.
            bool isFlexi = TachoRequiresFlexiPulses(tachoType.TachoNameId);

            if (CheckCancellationConditions(token))
                return;

            if (tachoType.KLine)
                InitialiseKLineComms(tachoType);

            if (CheckCancellationConditions(token))
                return;

            // Sends mode 1 for flexi and 0 otherwise, before the capture message goes out.
            SetHighSpeedMode(_interfaceComms, isFlexi);

            if (CheckCancellationConditions(token))
                return;
                
            PulseCaptureSetup.PulseCaptureMessage s = GetClockTestMessage(isFlexi);


            if (CheckCancellationConditions(token))
                return;


            // Applied on top of whichever message GetClockTestMessage built: it uses the internal
            // source, falling edges only, and an interval of 1000.
            if (tachoType.TachoId == EnumSupportedTachographModel.DragonFlyNonSoldered)
            {
                s.wSource = PulseCaptureSetup.PulseCapturePulseSource.Internal;
                s.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.NegativeEdgeOnly;
                s.interval = DEFAULT_RESPONSE_DURATION;
            }

            //*** Capture Pulse ****\\ 
            if (CheckCancellationConditions(token))
                return;
            
            _interfaceComms.SendMessage(MessageTypes.PulseCapture, 0x33, s);
            // The result of the wait is not inspected; the loop below starts whatever reply
            // arrived.
            _interfaceComms.WaitForResponse(MessageTypes.Response, DEFAULT_RESPONSE_DURATION, null, false);

            // Polls ReceivedMessageType without blocking and spins until a PulseCapture message
            // appears or the loop is stopped.
            while (_doWork)
            {
                if (CheckCancellationConditions(token))
                    return;

                if (_interfaceComms.ReceivedMessageType == MessageTypes.PulseCapture)
                {
                    //We have Pulse capture data
                    ProcessCapturedPulse(tachoType, isFlexi);
                }
            }
        }

        /// <summary>
        /// Decodes the last received data, builds the event args, raises PulseFired, and then
        /// resets ReceivedMessageType to None. Without that reset, the next pass of the loop would
        /// handle the same message again.
        /// </summary>
        private void ProcessCapturedPulse(ITachoType tachoType, bool isFlexi)
        {
            IPulseCaptureData capturedPulseData = _interfaceComms.GetPulseCaptureData();
            PulseCaptureData.CapturedPulseData theCapturedPulseData = capturedPulseData.GetPulseData(_interfaceComms.ReceivedData);

            ClockPulseEventArgs pulse = BuildClockPulse(tachoType, isFlexi, theCapturedPulseData);
            
            // With no subscribers the pulse is built and then dropped.
            if (PulseFired != null)
                PulseFired(this, pulse);

            //Set this again so we can capture others - Stop/Restarting needs this
            _interfaceComms.ReceivedMessageType = MessageTypes.None;

            _interfaceComms.Wait(10);
        }

        /// <summary>
        /// For flexi, the args take flexiCount, flexiNewPulseTime, flexiOldPulseTime and
        /// flexiTotalCount with the flag true; otherwise the matching wFactor fields with the flag
        /// false.
        /// </summary>
        private static ClockPulseEventArgs BuildClockPulse(ITachoType tachoType, bool isFlexi, PulseCaptureData.CapturedPulseData theCapturedPulseData)
        {
            ClockPulseEventArgs pulse;
            if (isFlexi)
            {
                pulse = new ClockPulseEventArgs(theCapturedPulseData.flexiCount, 
                                                    theCapturedPulseData.flexiNewPulseTime, 
                                                        theCapturedPulseData.flexiOldPulseTime
                                                        , theCapturedPulseData.flexiTotalCount, tachoType.TachoNameId, true);
            }
            else
            {
                pulse = new ClockPulseEventArgs(theCapturedPulseData.wFactorCount
                                                    , theCapturedPulseData.wFactorNewPulseTime, theCapturedPulseData.wFactorOldPulseTime, 
                                                     theCapturedPulseData.wFactorTotalCount, 
                                                tachoType.TachoNameId, false);
            }

            return pulse;
        }

        /// <summary>
        /// Starts comms only when CommsState is false, passing 10000 as the last argument. Line
        /// break on is sent only if comms ended up started, and its response is checked.
        /// </summary>
        private void InitialiseKLineComms(ITachoType tachoType)
        {
            if (!CommsState)
                CommsState = StartComms(_interfaceComms, DetermineMessageType(tachoType.TachoId), false, false, tachoType.IsDigital, 10000);

            if (CommsState)
            {
                KlineHeader.responseMesssage responseMesssage = _kLine.IoControl(_interfaceComms, tachoType.TachoNameId, KlineMessage.KlineIoControlTypes.KlineIoControlLineBreakOn);

                CheckResponseMessageStatus(responseMesssage);
            }
        }

       
        /// <summary>
        /// The flag is cleared first so the polling loop exits. If _interfaceComms is null, nothing
        /// else happens.
        /// </summary>
        public void StopClockTest(ITachoType tachoType)
        {
            _doWork = false;

            if (_interfaceComms != null)
            {
                CleanUpPulseCapture(_interfaceComms);

                SetHighSpeedMode(_interfaceComms, false);

                if (tachoType.KLine)
                {
                    _kLine.IoControl(_interfaceComms, tachoType.TachoNameId, KlineMessage.KlineIoControlTypes.KlineIoControlNormal);

                    CloseComms(_interfaceComms);
                }
            }
        }

        /// <summary>
        /// Starts from the flexi template and sets both start fields to StopPulseCapture, so both
        /// counter sets are stopped whichever one was armed.
        /// </summary>
        private void CleanUpPulseCapture(IInterfaceComms interfaceComms)
        {
            PulseCaptureSetup.PulseCaptureMessage s = GetClockTestMessage(true);
            s.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.StopPulseCapture;
            s.wFactorOnPulse = 0;
            s.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.StopPulseCapture;
            s.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.NegativeEdgeOnly;
            s.f8400Number = 0;
            s.f8400Duration = 0;

            interfaceComms.SendMessage(MessageTypes.PulseCapture, 0x33, s);
            interfaceComms.WaitForResponse(MessageTypes.Response, DEFAULT_RESPONSE_DURATION, null, false);
        }

        /// <summary>
        /// Flexi arms the f8400 counter on rising edges with no pulse-count or duration limit.
        /// Otherwise the wFactor counter is armed with the interval source.
        /// </summary>
        private PulseCaptureSetup.PulseCaptureMessage GetClockTestMessage(bool isFlexi)
        {
            PulseCaptureSetup.PulseCaptureMessage s = new PulseCaptureSetup.PulseCaptureMessage();

            if (isFlexi)
            {
                s.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Start;
                s.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.PositiveEdgeOnly;
                s.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.None;
                s.f8400Number = 0;  // Number of pulses - 0 means capture till interface gets reset
                s.f8400Duration = 0; // Duration of capture - 0 means capture till interface gets reset
            }
            else
            {
                s.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.Start;
                s.wFactorOnPulse = 1; // 0 is external pulse, 1 is interval pulse
            }

            return s;
        }

        /// <summary>
        /// The payload is one byte: 1 for flexi, 0 otherwise. The wait result is ignored.
        /// </summary>
        public void SetHighSpeedMode(IInterfaceComms interfaceComms, bool isFlexi)
        {
            byte[] f8400InPulseModeData = new byte[1];
            if (isFlexi)
                f8400InPulseModeData[0] = 1;
            else
                f8400InPulseModeData[0] = 0;
            
            //Set the 8400 I/O.
            interfaceComms.SendMessage(MessageTypes.Set8400InPulseMode, 1, f8400InPulseModeData);
            interfaceComms.WaitForResponse(MessageTypes.Response, DEFAULT_RESPONSE_DURATION, null, false);
        }

        /// <summary>
        /// An exact, case-sensitive match against six names; any other name, including null, gives
        /// false.
        /// </summary>
        private bool TachoRequiresFlexiPulses(string tachoName)
        {
            if (tachoName == "8400" || tachoName == "1314" || tachoName == "1319" || tachoName == "1318" || tachoName == "8300")
                return true;

            if (tachoName == "EGK100")
                return true;

            return false;
        }

        /// <summary>
        /// Returns a new one-byte array holding 1 on each call.
        /// </summary>
        internal static byte[] CreatePulseCaptureStopAllMessage()
        {
            return new byte[] { 1 };
        }

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
            // Do nothing...
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
            // Do nothing...
        }
    }
}
