/*
 * Drives a tachograph over K-Line for bench testing: opening and closing the session, reading a
 * speed scale from one character of the VIN, reading and writing each driver's duty, and reading
 * the clock. Duty reads and writes run inside retry loops that share _currentRetryCount with
 * ResetComms. After a failure, ResetComms closes comms or marks them closed, then reopens them
 * through OpenDutyComms. OpenDutyComms must succeed before the other calls, because they depend on
 * the Comms, _commsStatusOpen and _interfaceComms state it sets up. CloseComms clears
 * _commsStatusOpen and can dispose the object.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

// ReSharper disable once CheckNamespace
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    // ReSharper disable once InconsistentNaming
    public class BenchTest2400TachoCommands : BenchTestTachoCommands
    {
        /// <summary>
        /// Maximum attempts for one duty read or write. On the third failure ResetComms rethrows
        /// instead of reopening.
        /// </summary>
        private const int RETRY_LIMIT = 3;
        /// <summary>
        /// Written by both GetDriverDuty and SetDriverDuty, which zero it on entry, and by
        /// ResetComms, which zeroes it before rethrowing.
        /// </summary>
        private int _currentRetryCount = 0;

        //***********************************************************************
        //                          Constructor
        //***********************************************************************
        public BenchTest2400TachoCommands(IKLineMessageRoutines kline, ITachoDataProvider tdp,
            IKLineFingerprint fingerprint, IClockTestActionModel clockTestAction)
            : base(kline, tdp, fingerprint, clockTestAction)
        {
        }

        /* CONTROL METHODS */

        //***********************************************************************
        //                      Close Comms
        //***********************************************************************
        public override bool CloseComms(bool closeFlag)
        {
            var returnValue = false;
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Comms Status : " + Comms.status + "   -   Comms OPEN :" + _commsStatusOpen);
            try
            {
                // A full stop from write state happens only for a K-Line unit whose session is
                // open and reported successful. In every other case only the tester-present
                // messages are stopped.
                if (TachoType.KLine && Comms.status && _commsStatusOpen)
                {
                    try
                    {
                        Comms = _kLine.StopCommsResourcesFromWriteState(_interfaceComms, TachoType.TachoNameId);
                        _interfaceComms.Wait(150);
                        // The result is the status returned by the stop call, not whether comms
                        // remain open.
                        returnValue = Comms.status;
                        _kLine.StopTesterPresent();
                    }
                    catch (SyleliaCommunicationException ex)
                    {
                        Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Exception Error Message  : " + ex.Message);
                        Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Exception Error Code     : " + ex.ErrorCode);

                        //check errorcode = timeout
                        if (ex.ErrorCode != EnumErrorCode.TimeoutErrorState)
                            throw;

                        // A timeout while stopping counts as a successful close. Any other
                        // communication error propagates; the finally block still disposes when
                        // closeFlag is set, but _commsStatusOpen is then left as it was.
                        returnValue = true;
                    }
                }
                else
                {
                    _kLine.StopTesterPresent();
                }
            }
            finally
            {
                // ResetComms passes false, so the object survives a failed attempt and can be
                // reopened for the next one.
                if (closeFlag)
                {
                    Dispose();
                }
            }
            // This is reached only when nothing propagated, and it makes a later OpenDutyComms run
            // its setup steps again.
            _commsStatusOpen = false;
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Comms.status     : " + Comms.status);
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - _commsStatusOpen : " + _commsStatusOpen);
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Return Value     : " + returnValue);
            return returnValue;
        }


        //***********************************************************************
        //            Read Fingerprint information
        //***********************************************************************
        public override int GetSpeedScale()
        {
            Trace.WriteLine("[BenchTest2400TachoCommands][GetSpeedScale]");
            var speedScale = 0;
            byte speedScaleAsciiValue = 0;
            // When comms are down the scale stays 0, and that 0 is also stored in
            // CurrentSpeedScale.
            if (Comms.status)
            {
                var responseMessage = _kLine.ReadData(_interfaceComms,
                    TachoType.TachoNameId, KlineMessage.KlineRDITypes.VehicleIdentificationNumber, false);

                if (responseMessage.status)
                {
                    // Byte 20 of the VIN reply selects the scale band below.
                    speedScaleAsciiValue = responseMessage.receivedData[20];
                }
                else
                {
                    // The switch still runs on byte 0, which falls to the default and gives the
                    // same 125.
                    speedScale = 125; //default to a medium speed scale if unable to read the VIN.
                }

                //ASCII A to F is 65 - 70 
                //ASCII G to L is 71 - 76 
                //ASCII M to R is 77 - 82 
                //ASCII S to X is 83 - 88
                switch (speedScaleAsciiValue)
                {
                    // Each band of six capital letters maps to one scale. For example, 'H' (72)
                    // falls in 71-76 and gives 140, while any other byte, digits included, gives
                    // 125.
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                        speedScale = 125;
                        break;
                    case 71:
                    case 72:
                    case 73:
                    case 74:
                    case 75:
                    case 76:
                        speedScale = 140;
                        break;
                    case 77:
                    case 78:
                    case 79:
                    case 80:
                    case 81:
                    case 82:
                        speedScale = 160;
                        break;
                    case 83:
                    case 84:
                    case 85:
                    case 86:
                    case 87:
                    case 88:
                        speedScale = 180;
                        break;
                    default:
                        speedScale = 125; //default to a medium speed scale if out of range.
                        break;
                }
            }
            CurrentSpeedScale = speedScale;
            return speedScale;
        }

        //***********************************************************************
        //                          Get Driver Duty
        //***********************************************************************
        public override int GetDriverDuty(int driver)
        {
            // The loop exits either with a read value or through an exception from ResetComms, so
            // this -1 is always overwritten before a return.
            var dutyValue = -1;

            _currentRetryCount = 0;
            var retrySucceeded = false;

            // Trace: the first failure sets the count to 1 and reopens, and the second sets it to
            // 2 and reopens. The third raises it to 3, and ResetComms rethrows, so at most three
            // attempts are made.
            do
            {
                try
                {
                    dutyValue = GetDriverDutyAction(driver);
                    retrySucceeded = true;
                }
                catch (SyleliaException ex)
                {
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] - ex : " + ex.Message);
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] - ex : " + ex.ErrorCode);
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] Retry : " + _currentRetryCount);
                    _currentRetryCount = ResetComms(ex, _currentRetryCount);
                }
            } while (_currentRetryCount < RETRY_LIMIT && !retrySucceeded);

            return dutyValue;
        }

        private int GetDriverDutyAction(int driver)
        {
            //Select appropriate RDI
            var readRDI = GetDriverRDIType(driver);

            //Read Duty
            var rm = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, readRDI, true);
            _kLine.CheckForException(rm);
            // Only byte 6 of the reply is returned, after CheckForException has examined the
            // message.
            return rm.receivedData[6];
        }

        /// <summary>
        /// Counts a failed attempt and prepares the next one. A non-timeout error goes through
        /// CloseComms(false), which stops the session without disposing; a timeout only marks comms
        /// closed. Either way OpenDutyComms then repeats its full setup.
        /// </summary>
        private int ResetComms(SyleliaException sreEx, int currentRetryCount, bool programmingSessionRequired = false)
        {
            currentRetryCount++;

            if (sreEx.ErrorCode != EnumErrorCode.TimeoutErrorState)
            {
                CloseComms(false);
            }
            else
            {
                _commsStatusOpen = false;
            }

            if (currentRetryCount < RETRY_LIMIT)
            {
                OpenDutyComms(programmingSessionRequired);
            }
            else
            {
                Trace.WriteLine("[BenchTest2400TachoCommands][ResetComms] - throwing up");
                _currentRetryCount = 0;
                // The shared counter is zeroed first so the next duty call starts fresh; then the
                // last error is rethrown to the caller.
                throw sreEx;
            }
            return currentRetryCount;
        }

        private KlineMessage.KlineRDITypes GetDriverRDIType(int driver)
        {
           // Any driver number other than 1 selects driver 2.
           return driver == 1 ? KlineMessage.KlineRDITypes.Driver1Duty : KlineMessage.KlineRDITypes.Driver2Duty;
        }

        //***********************************************************************
        //                          Set Driver Duty
        //***********************************************************************
        public override void SetDriverDuty(int driver, int duty)
        {
            _currentRetryCount = 0;
            var retrySucceeded = false;

            do
            {
                try
                {
                    SetDriverDutyAction(driver, duty);
                    retrySucceeded = true;
                }
                catch (SyleliaException ex)
                {
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] - ex : " + ex.Message);
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] - ex : " + ex.ErrorCode);
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] Retry : " + _currentRetryCount);

                    // Unlike reads, writes reopen with a programming session.
                    _currentRetryCount = ResetComms(ex, _currentRetryCount, true);
                }
            } while (_currentRetryCount < RETRY_LIMIT && !retrySucceeded);
        }

        private void SetDriverDutyAction(int driver, int duty)
        {
            var dataWr = new byte[1];
            // Duties above 2 are logged and skipped without an exception, so SetDriverDuty treats
            // them as a success.
            if (duty > 2)
            {
                Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDutyAction] - Attempt To Write Invalid Duty : " + duty);
                return;
            }
            dataWr[0] = (byte) duty;

            _interfaceComms.Wait(50);
            // Read driver speed control byte.
            var rdi = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.DriverSpeedControl,
                true);
            _kLine.CheckForException(rdi);

            // Byte 6 of the driver speed control reply decides whether the write is allowed.
            byte dsc = rdi.receivedData[6];

            // A value of 0 allows either driver, and 1 allows driver 1 only. Any other value skips
            // the write silently, which also counts as a success.
            if (dsc == 0 || (dsc == 1 && driver == 1))
            {
                _interfaceComms.Wait(50);
                // Write the RDI
                var rm = _kLine.WriteData(_interfaceComms,
                    TachoType.TachoNameId, GetDriverRDIType(driver), dataWr, true);
                _kLine.CheckForException(rm);

                Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDutyAction] - Data Written OK");
            }
        }

        public bool OpenDutyComms(bool programmingSessionRequired)
        {
            if (_kLine == null) throw new SyleliaException("_kLine is Null", EnumErrorCode.ProgramError, new SyleliaAppExtendedExceptionInfo());
            if (_interfaceComms == null) throw new SyleliaException("_interfaceComms is Null", EnumErrorCode.ProgramError, new SyleliaAppExtendedExceptionInfo());

            // 6000 is passed to the K-Line start call, and a failed start is checked straight
            // away.
            Comms = _kLine.StartKlineComms(_interfaceComms, 6000);
            _kLine.CheckForException(Comms);
            _interfaceComms.Wait(50);

            // Setup runs only when a session is newly opened and is skipped if _commsStatusOpen is
            // already true. Kfactor and SpeedScale are fetched only while still 0, so values from
            // an earlier session carry over across retries.
            if (Comms.status && !_commsStatusOpen)
            {
                if (programmingSessionRequired)
                {
                    StartKlineProgrammingSession();
                }
                if (Kfactor == 0)
                {
                    Kfactor = GetKfactor();
                }
                if (SpeedScale == 0)
                {
                    SpeedScale = GetSpeedScale();
                }
            }
            
            _interfaceComms.Wait(200);
            Trace.WriteLine("[BenchTest2400TachoCommands][OpenComms]  ::::   End of Procedure  " +
                            "Comms Status : " + Comms.status + "   :::   Comms OPEN :" + _commsStatusOpen);

            // Set after setup, so GetKfactor and GetSpeedScale run while _commsStatusOpen is still
            // false. GetTachoClock needs this flag to be true.
            _commsStatusOpen = Comms.status;
            if (!Comms.status) _kLine.CheckForException(Comms);
            return Comms.status;
        }


        //***********************************************************************
        //GETTACHOCLOCK Gets the tachograph clock and date, returning a tuple of
        //the values as well as the communication status. If the communications
        //status is false DateTime.MinValue should be ignored. 
        //***********************************************************************
        public override Tuple<DateTime, byte> GetTachoClock()
        {
            var result = new DateTime();
            byte commsStatus = 0;
            // Status 2 means there is no usable clock, either because comms are closed or because
            // any time or date field reads 254. Status 0 means the result is valid.
            if (_commsStatusOpen.Equals(true))
            {
                var formatter = new FormatDisplayAnnex1bParameters();
                var commsValues = formatter.FormatTimeDate(_interfaceComms, TachoType.TachoNameId);
                if (commsValues[0] == 254
                    || commsValues[1] == 254
                    || commsValues[2] == 254
                    || commsValues[3] == 254
                    || commsValues[4] == 254
                    || commsValues[5] == 254)
                {
                    commsStatus = 2;
                }
                else
                {
                    var utcOffsetHours = 0;
                    var utcOffsetMinutes = 0;
                    // Offset bytes are signed 8-bit values, with byte 7 holding hours and byte 6
                    // minutes. So 254 gives -(255 - 254 + 1) = -2, and 3 gives +3.
                    if (commsValues[7] > 127)
                    {
                        utcOffsetHours -= (255 - commsValues[7] + 1);
                    }
                    else
                    {
                        utcOffsetHours += commsValues[7];
                    }
                    if (commsValues[6] > 127)
                    {
                        utcOffsetMinutes -= (255 - commsValues[6] + 1);
                    }
                    else
                    {
                        utcOffsetMinutes += commsValues[6];
                    }
                    var utcOffset = new TimeSpan(utcOffsetHours, utcOffsetMinutes, 0);
                    result = result.AddSeconds(commsValues[0]);
                    result = result.AddMinutes(commsValues[1]);
                    result = result.AddHours(commsValues[2]);
                    // Built up from DateTime.MinValue (year 1, Jan 1), so day and month are
                    // one-based and the year field counts from 1985. Example: fields 38/1/6 give
                    // 2023-01-06. The year and month go first, so 29 February is not clamped in the
                    // non-leap year 1.
                    result = result.AddYears(commsValues[5] + 1985 - 1);
                    result = result.AddMonths(commsValues[4] - 1);
                    result = result.AddDays(commsValues[3] - 1);
                    // The offset is added to the tachograph time, so an hour byte of 255 moves the
                    // result back by one hour.
                    result = result.Add(utcOffset);
                }
            }
            else
            {
                commsStatus = 2;
            }
            return new Tuple<DateTime, byte>(result, commsStatus);
        }
    }
}
