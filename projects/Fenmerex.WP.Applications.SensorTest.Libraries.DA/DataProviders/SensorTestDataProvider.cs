/*
 * Drives a live sensor test over the interface board and turns captured pulses into speed
 * readings. The constructor takes one port from the allocation manager, and every method shares
 * that comms object with its last received type and data. InitiateComms switches the sensor on.
 * BeginSensorTest starts pulse capture, then loops over the TestSensor, StartPulseCapture and
 * TestSensor1PulsePerKm states until cancelled. StopComms switches the sensor off and stops
 * capture. Results leave only through the two events, and loop failures leave through a published
 * message.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using System.Diagnostics;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders
{
    public class SensorTestDataProvider : CommsDisposableObject, ISensorTestDataProvider
    {
        #region Constants
        /// <summary>
        /// Length argument sent with every pulse capture setup message.
        /// </summary>
        private const int PULSE_CAPTURE_MESSAGE_LENGTH = 51;
        /// <summary>
        /// Number of pulses made by sensor per kilometre.
        /// </summary>
        private const int PULSES_IN_ONE_KILOMETRE = 8000;

        /// <summary>
        /// Number of microseconds in one hour.
        /// </summary>
        private const uint MICROSECONDS_IN_ONE_HOUR = 3600000000;

        /// <summary>
        /// If no pulses are received for this many seconds report speed is zero.
        /// </summary>
        private const int NO_PULSE_SPEED_RESET_DELAY = 2;
        /// <summary>
        /// Reply wait, in milliseconds, for switching the sensor on or off and for stopping
        /// capture.
        /// </summary>
        private const int COMMS_MESSAGE_WAIT_MS = 250;
        /// <summary>
        /// Capture interval sent when BeginSensorTest starts pulse capture; any non-zero value
        /// selects interval mode.
        /// </summary>
        private const int PULSE_CAPTURE_DELAY_MS = 1000;
        #endregion Constants

        private readonly IInterfaceComms _interfaceComms;
        public IInterfaceComms InterfaceComms
        {
            get { return _interfaceComms; }
        }

        private readonly Common.Services.Contracts.ComPort.IAllocationManager allocMan;

        /// <summary>
        /// Constructor
        /// </summary>
        public SensorTestDataProvider(
          Common.Services.Contracts.ComPort.IAllocationManager commsManager
          )
        {
            allocMan = commsManager;
            // Requested once here and used by every method; no method in this class releases it.
            _interfaceComms = allocMan.RequestComPort(this);
        }

        /// <summary>
        /// Raised synchronously on the thread running BeginSensorTest when a capture reply in
        /// StartPulseCapture shows at least one counted pulse.
        /// </summary>
        public event EventHandler<EventArgs> SensorTest_OnePulseReceived;

        private void onSensorTest1PulseReceived(EventArgs e)
        {
            if (SensorTest_OnePulseReceived != null)
                SensorTest_OnePulseReceived(this, e);
        }

        /// <summary>
        /// Raised on the same thread with each computed speed in km/h, or with 0 after the no-pulse
        /// deadline passes.
        /// </summary>
        public event EventHandler<SensorTestEventArgs> SensorTest_SpeedCalculated;

        private void onSensorTestSpeedCalculated(SensorTestEventArgs e)
        {
            if (SensorTest_SpeedCalculated != null)
                SensorTest_SpeedCalculated(this, e);
        }

        /// <summary>
        /// Throws if the board gives no PulseInput reply within COMMS_MESSAGE_WAIT_MS.
        /// </summary>
        public void InitiateComms()
        {
            setSensorState(true);
        }

        public void StopComms()
        {
            // The sensor is switched off first; if that throws, the capture stop message is never
            // sent.
            setSensorState(false);
            setPulseCaptureState(0);
        }

        /// <summary>
        /// Blocks the calling thread: again is never cleared, so the loop ends only when the token
        /// is cancelled or an exception is thrown. Each pass reads states.CurrentState and acts on
        /// that state alone.
        /// </summary>
        public void BeginSensorTest(CancellationToken cancellationToken, ThreadStates states)
        {
            if (cancellationToken.IsCancellationRequested)
                return;

            try
            {
                // Starting capture in interval mode does not wait for a reply; the loop instead
                // polls ReceivedMessageType on every pass.
                setPulseCaptureState(PULSE_CAPTURE_DELAY_MS);

                bool again = true;
                // Pulse time of the last reading used; starting at 0 lets the first reading with
                // any other time count as new.
                double newPulseTime = 0;
                // Deadline after which zero speed is reported; each new pulse moves it
                // NO_PULSE_SPEED_RESET_DELAY seconds ahead.
                DateTime timeout = System.DateTime.Now.AddSeconds(NO_PULSE_SPEED_RESET_DELAY);
                while (again == true)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    switch ((EnumSensorTestState)states.CurrentState)
                    {
                        // This state needs no board data and only advances.
                        case EnumSensorTestState.TestSensor:

                            states.MoveToNextStep();

                            break;

                        case EnumSensorTestState.StartPulseCapture:
                            {
                                // Until the latest message is a pulse capture reply, this pass
                                // does nothing and the loop goes round again.
                                if (_interfaceComms.ReceivedMessageType == MessageTypes.PulseCapture)
                                {
                                    _interfaceComms.Wait(50);            // Give us a chance to collect some data

                                    var data = _interfaceComms.GetPulseCaptureData();

                                    // Replies of one byte or less are skipped as too short to
                                    // decode.
                                    if (_interfaceComms.ReceivedData.Length > 1)
                                    {
                                        PulseCaptureData.CapturedPulseData receivedData = data.GetPulseData(_interfaceComms.ReceivedData);

                                        // Advances only once the w-factor counter is non-zero, so
                                        // the test stays in this state until a pulse is counted.
                                        if (receivedData.wFactorCount > 0)
                                        {
                                            states.MoveToNextStep();

                                            //Raise Event - 1 Pulse Received
                                            onSensorTest1PulseReceived(EventArgs.Empty);
                                        }
                                    }
                                }
                                break;
                            }

                        case EnumSensorTestState.TestSensor1PulsePerKm:
                            {
                                if (_interfaceComms.ReceivedMessageType == MessageTypes.PulseCapture)
                                {
                                    _interfaceComms.Wait(50);            // Give us a chance to collect some data

                                    var data = _interfaceComms.GetPulseCaptureData();

                                    if (_interfaceComms.ReceivedData.Length > 1)
                                    {
                                        PulseCaptureData.CapturedPulseData receivedData = data.GetPulseData(_interfaceComms.ReceivedData);

                                        // A reading is new only if pulses were counted and its
                                        // new-pulse time differs from the last one used. Repeated
                                        // replies about the same pulse therefore raise no extra
                                        // speed events.
                                        if (receivedData.wFactorCount > 0 && !newPulseTime.Equals(receivedData.wFactorNewPulseTime))
                                        {
                                            // For example, wFactorCount 8 and updateTime 1,500,000
                                            // give 8 / 8000 = 0.001, then 1,500,000 / 1.5 =
                                            // 1,000,000, and 0.001 / 1,000,000 × 3,600,000,000 =
                                            // 3.6 km/h.
                                            double kmPerHour = (receivedData.wFactorCount / (double)PULSES_IN_ONE_KILOMETRE) / (receivedData.updateTime / 1.5) * (double)MICROSECONDS_IN_ONE_HOUR;
                                            timeout = System.DateTime.Now.AddSeconds(NO_PULSE_SPEED_RESET_DELAY);
                                            newPulseTime = receivedData.wFactorNewPulseTime;

                                            //Raise Event - Speed Calculated
                                            onSensorTestSpeedCalculated(new SensorTestEventArgs(kmPerHour));
                                        }
                                        else
                                        {
                                            // With no new pulse, zero is reported once the
                                            // deadline is reached or has passed.
                                            if (timeout.CompareTo(System.DateTime.Now) <= 0)
                                            {
                                                //Raise Event - Zero Speed Received
                                                onSensorTestSpeedCalculated(new SensorTestEventArgs(0));
                                                timeout = System.DateTime.Now.AddHours(NO_PULSE_SPEED_RESET_DELAY);
                                            }
                                        }
                                    }
                                }
                                break;
                            }

                        // Any other state throws; the catch below publishes it, which ends the
                        // test.
                        default:
                            throw new System.InvalidOperationException("Unexpected EnumSensorTestState given in message_PulseCaptureMode ThreadStates.");
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the loop are traced and handed to EA.Publish in a
                // ThreadingExceptionMessage rather than rethrown, so this method's caller sees a
                // normal return.
                System.Diagnostics.Trace.WriteLine("Exception in capturePulses() " + e.Message);
                //Publish Event to accept exception in calling application
                EA.Publish(new Common.XCut.Messages.ThreadingExceptionMessage(this, e));
            }
        }

        private void setPulseCaptureState(UInt16 Interval)
        {
            // Interval 0 selects Stop and any other value selects interval mode. StopComms passes
            // 0 and BeginSensorTest passes PULSE_CAPTURE_DELAY_MS.
            PulseCaptureSetup.PulseCaptureStartTypes pulseCaptureStartType = (Interval > 0) ? PulseCaptureSetup.PulseCaptureStartTypes.Interval : PulseCaptureSetup.PulseCaptureStartTypes.Stop;
            PulseCaptureSetup.PulseCaptureMessage message = createPulseCaptureMessage(Interval, pulseCaptureStartType, 0, 0, 0, 0);           // 0 - Reset to default/start
            _interfaceComms.SendMessage(MessageTypes.PulseCapture, PULSE_CAPTURE_MESSAGE_LENGTH, message);
            _interfaceComms.Wait(10);            // Give us a chance to collect some data

            // Only stopping waits for a reply, expected as a PulseInput message; starting returns
            // after the 10 ms wait.
            if (Interval == 0)
            {
                _interfaceComms.WaitForResponse(MessageTypes.PulseInput, COMMS_MESSAGE_WAIT_MS);

                if (_interfaceComms.TimeoutState)
                    throw new SyleliaCommunicationException("setPulseCaptureState() timeout", EnumErrorCode.CommsInterfaceTimeout, new SyleliaAppExtendedExceptionInfo());

                if (_interfaceComms.ReceivedData == null)
                    throw new SyleliaCommunicationException("setPulseCaptureState() no data received", EnumErrorCode.CommsRxNoData, new SyleliaAppExtendedExceptionInfo());
            }
        }

        private void setSensorState(bool state)
        {
            // Cleared before sending, so a PulseCapture type left from an earlier exchange no
            // longer passes the checks in BeginSensorTest until a new type is recorded.
            _interfaceComms.ReceivedMessageType = MessageTypes.None;
            // Payload 0x01 switches the sensor on and 0x00 switches it off; the reply awaited is
            // PulseInput, not SensorTest.
            _interfaceComms.SendMessage(MessageTypes.SensorTest, 1, new byte[] { (byte)(state ? 0x01 : 0x00) });
            _interfaceComms.WaitForResponse(MessageTypes.PulseInput, COMMS_MESSAGE_WAIT_MS);

            if (_interfaceComms.TimeoutState)
                throw new SyleliaCommunicationException("message_SensorTest() timeout", EnumErrorCode.CommsInterfaceTimeout, new SyleliaAppExtendedExceptionInfo());

            if (_interfaceComms.ReceivedData == null)
                throw new SyleliaCommunicationException("message_SensorTest() no data received", EnumErrorCode.CommsRxNoData, new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// Enables only the w-factor channel, triggered on rising edges. The roller, both l-factor
        /// and the f8400 channels are set Disabled with zero counts and durations.
        /// </summary>
        internal PulseCaptureSetup.PulseCaptureMessage createPulseCaptureMessage(
          UInt16 interval, PulseCaptureSetup.PulseCaptureStartTypes type, Byte wFactorNumber, UInt32 wFactorDuration, Byte wFactorBuzzer, Byte wFactorBuzzerDuration)
        {
            return new PulseCaptureSetup.PulseCaptureMessage()
            {
                interval = interval,
                wFactorStart = type,
                wFactorOnPulse = (byte)PulseCaptureSetup.PulseCaptureOnPulseTypes.Rising,
                wFactorNumber = wFactorNumber,
                wFactorDuration = wFactorDuration,
                wFactorBuzzer = wFactorBuzzer,
                wFactorBuzzerDuration = wFactorBuzzerDuration,

                rollerFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                rollerFactor1Number = 0x00,
                rollerFactor1Duration = 0x00000000,

                rollerFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                rollerFactor2Number = 0x00,
                rollerFactor2Duration = 0x00000000,

                lFactor1Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                lFactor1OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Rising,
                lFactor1Number = 0x00,
                lFactor1Duration = 0x00000000,
                lFactor1Buzzer = 0x00,
                lFactor1BuzzerDuration = 0x00,

                lFactor2Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                lFactor2OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Rising,
                lFactor2Number = 0x00,
                lFactor2Duration = 0x00000000,
                lFactor2Buzzer = 0x00,
                lFactor2BuzzerDuration = 0x00,

                f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.Disabled,
                f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.Rising,
                f8400Number = 0x00,
                f8400Duration = 0x00000000
            };
        }

        #region ResourceDisposal
        /// <summary>
        /// Disposal adds nothing beyond the base class.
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
