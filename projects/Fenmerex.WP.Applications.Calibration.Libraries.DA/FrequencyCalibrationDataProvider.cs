/*
 * Runs a tacho clock pulse-capture test over an interface board and writes calibration settings to
 * SQL through the base class. BeginTachoClockTest turns high speed mode on and sends the flexi
 * pulse-capture setup. It then blocks in a polling loop that raises PulseFired for each
 * VehicleData message, until the token is cancelled or _doWork is cleared. StopClockTest clears
 * that flag, sends a stop-and-clear setup and turns high speed mode off, so it must be called from
 * another thread while the loop runs. SetOscillatorPull and SaveCalibrationValues are independent
 * single-step operations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.EventArgs;
namespace Fenmerex.WP.Applications.Calibration.Libraries.DA.DataProviders
{
    /// <summary>
    /// The data provider where data can be modified depending or retrieved from a SQL database.  This class is unique for every parameter
    /// with which you want to interact with the data.
    /// </summary>
    public class FrequencyCalibrationDataProvider : DataProviderBase, IFrequencyCalibrationDataProvider
    {
        /// <summary>
        /// Loop flag shared between BeginTachoClockTest, which sets it true and polls it, and
        /// StopClockTest, which clears it to end the loop.
        /// </summary>
        bool _doWork = true;
        /// <summary>
        /// Raised once per pulse-capture message read by the polling loop, on the thread running
        /// BeginTachoClockTest.
        /// </summary>
        public event EventHandler<ClockPulseEventArgs> PulseFired;
        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencyCalibrationDataProvider"/> class.
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="databaseName"></param>
        public FrequencyCalibrationDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {

        }
        /// <summary>
        /// Commands the QUARIREX to start flexi clock pulse capture
        /// </summary>
        /// <param name="token"></param>
        /// <param name="interfaceComms"></param>
        public void BeginTachoClockTest(CancellationToken token, IInterfaceComms interfaceComms)
        {
            _doWork = true;
            // Checked before anything is sent, so a token that is already cancelled leaves the
            // board settings untouched.
            if (token.IsCancellationRequested) return;
            SetHighSpeedMode(interfaceComms, true);
            var clockTestMsg = GetClockTestMessage(true);
            // The flexi setup goes out as VehicleData with a count of 51, the same count
            // CleanUpPulseCapture uses for its stop message.
            interfaceComms.SendMessage(MessageTypes.VehicleData, 51, clockTestMsg);
            interfaceComms.WaitForResponse(MessageTypes.PositiveAck, 1000);
            while (_doWork)
            {
                // Cancellation returns straight from the loop without sending the stop message or
                // leaving high speed mode; only StopClockTest does those.
                if (token.IsCancellationRequested) return;
                if (interfaceComms.ReceivedMessageType == MessageTypes.VehicleData)
                {
                    var data = interfaceComms.GetPulseCaptureData();
                    PulseCaptureData.CapturedPulseData pulseData = data.GetPulseData(interfaceComms.ReceivedData);
                    Trace.WriteLine("Sending Flexi Pulse");
                    var args = new ClockPulseEventArgs(pulseData.flexiCount, pulseData.flexiNewPulseTime, pulseData.flexiOldPulseTime, pulseData.flexiTotalCount, "",true);
                    if (PulseFired != null)
                        PulseFired(this, args);
                    // Marks the message as handled so the next pass does not raise the same pulse
                    // data again.
                    interfaceComms.ReceivedMessageType = MessageTypes.NoAck;
                    interfaceComms.Wait(10);
                }
            }
        }
        public void StopClockTest(IInterfaceComms interfaceComms)
        {
            _doWork = false;
            CleanUpPulseCapture(interfaceComms);
            SetHighSpeedMode(interfaceComms, false);
        }

        /// <summary>
        /// With isFlexi true, only the f8400 fields and the roller debounce are set; with false,
        /// only the wFactor fields are set. Every caller in this class passes true.
        /// </summary>
        private PulseCaptureSetup.PulseCaptureMessage GetClockTestMessage(bool isFlexi)
        {
            PulseCaptureSetup.PulseCaptureMessage retVal = new PulseCaptureSetup.PulseCaptureMessage();

            if (isFlexi)
            {
                retVal.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.PulseCapture;
                retVal.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.TachoClockPulse;
                retVal.rollerDebounce = PulseCaptureSetup.PulseCaptureDebounce.DebounceRoller;
                retVal.f8400Number = 0;
                retVal.f8400Duration = 0;
            }
            else
            {
                retVal.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.PulseCapture;
                retVal.wFactorOnPulse = 1;
            }
            return retVal;



        }
        /// <summary>
        /// The count sent is the array's own length, so the board receives every byte given.
        /// </summary>
        public void SetOscillatorPull(IInterfaceComms interfaceComms, byte[] pullValue)
        {
            //calibration correction
            interfaceComms.SendMessage(MessageTypes.OscillatorPull, pullValue.Length, pullValue);
            interfaceComms.WaitForResponse(MessageTypes.PositiveAck, 1000);
        }

        public bool SaveCalibrationValues(byte adjustmentValue, DateTime nextCalibrationDueDate)
        {
            const string sqlProc = "usp_UnitCalibrationSettings_Update";
            List<SyleliaSqlParameter> param = new List<SyleliaSqlParameter> 
            {
                new SyleliaSqlParameter("@AdjustmentValue", SqlDbType.SmallInt, adjustmentValue, ParameterDirection.Input),
                new SyleliaSqlParameter("@NextCalibrationDueDate", SqlDbType.Date, nextCalibrationDueDate, ParameterDirection.Input)
            };
            
            // Returns true only when Execute reports exactly 1; any other result, including 0,
            // gives false.
            return (Execute(sqlProc, param) == 1);
        }

        private void CleanUpPulseCapture(IInterfaceComms interfaceComms)
        {
            var clockTestMsg = GetClockTestMessage(true);
            // Starts from the flexi setup, then sets both the wFactor and f8400 channels to
            // StopAndClearAll with zeroed counts, so whichever channel was running is stopped.
            clockTestMsg.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.StopAndClearAll;
            clockTestMsg.wFactorOnPulse = 0;
            clockTestMsg.f8400Start = PulseCaptureSetup.PulseCaptureStartTypes.StopAndClearAll;
            clockTestMsg.f8400OnPulse = PulseCaptureSetup.PulseCaptureOnPulseTypes.OnZeroPulse;
            clockTestMsg.f8400Number = 0;
            clockTestMsg.f8400Duration = 0;
            interfaceComms.SendMessage(MessageTypes.VehicleData, 51, clockTestMsg);
            interfaceComms.WaitForResponse(MessageTypes.PositiveAck, 1000);
        }

        /// <summary>
        /// True sends 1 and false sends 0. BeginTachoClockTest passes true before capture starts,
        /// and StopClockTest passes false after cleanup.
        /// </summary>
        public void SetHighSpeedMode(IInterfaceComms interfaceComms, bool isFlexi)
        {
            //sends the message that sets the high speed mode
            byte[] data = new byte[1];
            if (isFlexi)
                data[0] = 1;
            else
                data[0] = 0;
            interfaceComms.SendMessage(MessageTypes.HighSpeedMode, 1, data);
            interfaceComms.WaitForResponse(MessageTypes.PositiveAck, 1000);
        }


        /// <summary>
        /// Builds a new one-byte array holding 1 on each call, so callers can change it without
        /// affecting other calls.
        /// </summary>
        internal static byte[] CreatePulseCaptureStopAllMessage()
        {
            return new byte[] { 1 };
        }
    }
}
