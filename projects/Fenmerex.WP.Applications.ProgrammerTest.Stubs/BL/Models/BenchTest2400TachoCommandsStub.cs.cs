/*
 * Drives a tachograph over K-Line for bench tests. It opens and closes the communication session,
 * reads the speed scale, reads and writes driver duty, and reads the tacho clock. Comms and
 * _commsStatusOpen come from the base class with _kLine and _interfaceComms, and they record
 * whether the link is up. OpenDutyComms sets them, CloseComms clears the flag, and GetTachoClock
 * reads nothing unless the flag is set. Driver duty reads and writes run in a retry loop: each
 * failed attempt goes through ResetComms, which tears the session down and reopens it through
 * OpenDutyComms, and the third failure is rethrown to the caller.
 */
using System;
using System.Runtime.InteropServices;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    public class BenchTest2400TachoCommandsStub : BenchTestTachoCommandsStub
    {
        // declares & constants
        #region declarations & constructors
        const int RETRY_LIMIT = 3;
        const int FIFTYMILLISECONDS = 50;
        /// <summary>
        /// Shared by GetDriverDuty and SetDriverDuty and rewritten by ResetComms; each public call
        /// resets it to 0, so two loops running at once on this instance would share one count.
        /// </summary>
        int _currentRetryCount = 0;
        public BenchTest2400TachoCommandsStub(IKLineMessageRoutines kline, ITachoDataProvider tdp, IKLineFingerprint fingerprint) :
            base(kline, tdp, fingerprint)
        {

        }
        #endregion

        // methods
        #region methods

        public override bool CloseComms(bool closeFlag)
        {
            bool result = false;

            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Comms Status : " + Comms.status + "   -   Comms OPEN :" + _commsStatusOpen);

            try
            {
                // Only a K-Line tacho with a live, flagged-open session is stopped from write
                // state; in every other case only the tester-present messages are stopped.
                if (TachoType.KLine && Comms.status && _commsStatusOpen)
                {
                    try
                    {
                        Comms = _kLine.StopCommsResourcesFromWriteState(_interfaceComms, TachoType.TachoNameId);

                        // Waits FIFTYMILLISECONDS times three, 150, before the status returned by
                        // the stop call is read.
                        _interfaceComms.Wait(FIFTYMILLISECONDS * 3);

                        // The result reports Comms.status as returned by the stop call, not a
                        // fixed true.
                        result = Comms.status;
                        _kLine.StopTesterPresent();
                    }
                    catch (SyleliaCommunicationException ex)
                    {
                        Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Exception Error Message  : " + ex.Message);
                        Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Exception Error Code     : " + ex.ErrorCode);

                        // An invalid response while stopping counts as a successful close; any
                        // other communication error propagates after the finally block runs.
                        if (ex.ErrorCode == EnumErrorCode.KLineCommsErrorInvalidResponse)
                        {
                            result = true;
                        }

                        else
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    _kLine.StopTesterPresent();
                }
            }
            finally
            {
                // Dispose runs even when an exception escapes; ResetComms passes false so this
                // object stays usable for the reopen that follows.
                if (closeFlag == true)
                {
                    Dispose();
                }
            }

            // Reached only when no exception escapes, so a rethrown error leaves the flag as it
            // was.
            _commsStatusOpen = false;

            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Comms.status     : " + Comms.status);
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - _commsStatusOpen : " + _commsStatusOpen);
            Trace.WriteLine("[BenchTest2400TachoCommands][CloseComms] - Return Value     : " + result);
            return result;
        }

        public override int GetSpeedScale()
        {
            Trace.WriteLine("[BenchTest2400TachoCommands][GetSpeedScale]");
            int result = 0;
            byte scale = 0;
            // With no live Comms the result stays 0, and that 0 is also stored in
            // CurrentSpeedScale.
            if (Comms.status)
            {
                KlineHeader.responseMesssage data = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.readManfSpecDataRevLvl, false);
                if (data.status)
                {
                    // Byte 20 of the readManfSpecDataRevLvl response selects the scale.
                    scale = data.receivedData[20];
                }
                else
                {
                    // This 125 is overwritten by the range checks below, but since scale stays 0
                    // they fall through to the final else, which also gives 125.
                    result = 125;
                }
                // Maps four six-value bands of the byte to a scale, e.g. 74 falls in 71-76 and
                // gives 140; anything outside 65-88 falls back to 125.
                if (scale >= 65 && scale <= 70)
                {
                    result = 125;
                }
                else if (scale >= 71 && scale <= 76)
                {
                    result = 140;
                }
                else if (scale >= 77 && scale <= 82)
                {
                    result = 160;
                }
                else if (scale >= 83 && scale <= 88)
                {
                    result = 180;
                }
                else
                {
                    result = 125;
                }
            }

            // Stored on the base class as well as returned; OpenDutyComms also assigns the return
            // value to SpeedScale.
            CurrentSpeedScale = result;
            return result;
        }
        /// <summary>
        /// This methods gets the driver duty state for driver inserted, working or ot working
        /// </summary>
        /// <param name="driver">1 = Driver 1, 2 = Driver 2</param>
        /// <returns>0 = Not Inserted, 1 = Inserted, 2 = Working, -1 = Could Not Complete</returns>
        public override int GetDriverDuty(int driver)
        {
            int result = -1;

            // Reset so that a count left by an earlier call does not shorten this loop.
            _currentRetryCount = 0;
            bool done = false;

            do
            {
                try
                {
                    result = GetDriverDutyAction(driver);
                    done = true;
                }
                catch (SyleliaException ex)
                {
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] - ex : " + ex.Message);
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] - ex : " + ex.ErrorCode);
                    Trace.WriteLine("[BenchTest2400TachoCommands][GetDriverDuty] Retry : " + _currentRetryCount);

                    // Trace: the first failure gives count 1 and a reopen, the second gives 2 and
                    // a reopen, and the third makes ResetComms throw, so after three failures the
                    // exception reaches the caller rather than -1 being returned.
                    _currentRetryCount = ResetComms(ex, _currentRetryCount);
                }
            } while (_currentRetryCount < RETRY_LIMIT && !done);

            return result;
        }


        /// <summary>
        /// This methods gets the driver duty state for driver inserted, working or ot working
        /// </summary>
        /// <param name="driver">1 = Driver 1, 2 = Driver 2</param>
        /// <returns>0 = Not Inserted, 1 = Inserted, 2 = Working, -1 = Could Not Complete</returns>
        int GetDriverDutyAction(int driver)
        {
            KlineMessage.KlineRDITypes driverInserted = GetDriverRDIType(driver);

            KlineHeader.responseMesssage data = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, driverInserted, true);
            
            // Turns a failed response into an SyleliaException so the retry loop in the caller can see
            // it.
            _kLine.CheckForException(data);

            // Byte 6 of the response holds the duty value, which is returned as read with no range
            // check.
            return data.receivedData[6];
        }

        /// <summary>
        /// This methods handles the exceptions for GetDriverDuty and SetDriverDuty
        /// </summary>
        int ResetComms(SyleliaException sreEx, int currentRetryCount, bool programmingSessionRequired = false)
        {
            // Counts the failed attempt before deciding whether another one is allowed.
            currentRetryCount++;

            // An invalid response keeps the session, so only the open flag is cleared; other
            // errors go through CloseComms(false), which stops comms without disposing this
            // object.
            if (sreEx.ErrorCode != EnumErrorCode.KLineCommsErrorInvalidResponse)
            {
                CloseComms(false);
            }
            else
            {
                // Clearing the flag makes OpenDutyComms treat the next open as fresh and rerun its
                // session setup.
                _commsStatusOpen = false;
            }

            if (currentRetryCount < RETRY_LIMIT)
            {
                // An exception from reopening is not caught here and leaves the caller's loop at
                // once.
                OpenDutyComms(programmingSessionRequired);
            }
            else
            {
                Trace.WriteLine("[BenchTest2400TachoCommands][ResetComms] - throwing up");
                // Reset before throwing so the shared count starts at zero for the next call.
                _currentRetryCount = 0;
                throw sreEx;
            }

            return currentRetryCount;
        }


        /// <summary>
        /// Retrieving the driver type to be used for the RDIType to get the data as driver 1 or driver 2
        /// </summary>
        KlineMessage.KlineRDITypes GetDriverRDIType(int driver)
        {
            // Any value other than 1, such as 0 or 3, selects driver 2.
            return driver == 1 ? KlineMessage.KlineRDITypes.driver1Inserted : KlineMessage.KlineRDITypes.driver2Inserted;
        }

        public override void SetDriverDuty(int driver, int duty)
        {
            _currentRetryCount = 0;
            bool done = false;

            do
            {
                try
                {
                    SetDriverDutyAction(driver, duty);
                    done = true;
                }
                catch (SyleliaException ex)
                {
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] - ex : " + ex.Message);
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] - ex : " + ex.ErrorCode);
                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDuty] Retry : " + _currentRetryCount);

                    // Reopens with programmingSessionRequired true, so each reopen also starts a
                    // K-Line programming session.
                    _currentRetryCount = ResetComms(ex, _currentRetryCount, true);
                }
            } while (_currentRetryCount < RETRY_LIMIT && !done);
        }

        void SetDriverDutyAction(int driver, int duty)
        {
            byte[] writeValue = new byte[1];
            KlineHeader.responseMesssage data;

            // Duty values above 2 are only traced, not thrown, so the caller's loop treats the
            // call as done.
            if (duty <= 2)
            {
                writeValue[0] = (byte)duty;

                _interfaceComms.Wait(50);
                //line up behind a read message not new

                data = _kLine.ReadData(_interfaceComms, TachoType.TachoNameId, KlineMessage.KlineRDITypes.carMode, true);
                _kLine.CheckForException(data);

                byte carmode = data.receivedData[6];
                // Writes only when the car mode byte is Normal, or is Optional and the driver is
                // 1; in any other mode nothing is written and no error is raised.
                if (carmode == (byte)CarModeDuty.Normal || (carmode == (byte)CarModeDuty.Optional && driver == 1))
                {
                    _interfaceComms.Wait(50);
                    // Writes the single duty byte to the same driver RDI type that
                    // GetDriverDutyAction reads from.
                    KlineHeader.responseMesssage result = _kLine.WriteData(_interfaceComms, TachoType.TachoNameId, GetDriverRDIType(driver), writeValue, true);

                    _kLine.CheckForException(result);

                    Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDutyAction] - Data Written OK");
                }
            }
            else
            {
                Trace.WriteLine("[BenchTest2400TachoCommands][SetDriverDutyAction] - Attempt To Write Invalid Duty : " + duty);
            }
        }

        /// <summary>
        /// Opening the comms for the driver duty calls
        /// </summary>
        public bool OpenDutyComms(bool programmingSessionRequired)
        {
            if (_kLine == null)
                throw new SyleliaException("_kLine is Null", EnumErrorCode.KLineNullInstance);

            if (_interfaceComms == null)
                throw new SyleliaException("_interfaceComms is Null", EnumErrorCode.KLineNullInstance);

            // The 6000 is passed to StartKlineComms as given; the result is checked for an
            // exception before its status is used.
            Comms = _kLine.StartKlineComms(_interfaceComms, 6000);
            _kLine.CheckForException(Comms);
            _interfaceComms.Wait(50);

            // Setup runs only on a fresh open, so a call made while the flag is already set skips
            // the programming session and the value reads.
            if (Comms.status && !_commsStatusOpen)
            {
                if (programmingSessionRequired)
                {
                    StartKlineProgrammingSession();
                }
                // Kfactor and SpeedScale are read once and kept while nonzero; a zero value is
                // read again on every fresh open.
                if (Kfactor == 0)
                {
                    Kfactor = GetKfactor();
                }
                if (SpeedScale == 0)
                {
                    SpeedScale = GetSpeedScale();
                }
            }

            _interfaceComms.Wait(FIFTYMILLISECONDS * 4);

            Trace.WriteLine("[BenchTest2400TachoCommands][OpenComms]  ::::   End of Procedure  Comms Status : " + Comms.status + "   :::   Comms OPEN :" + _commsStatusOpen);

            // The flag mirrors Comms.status only here, after setup, which is why it was still
            // false during the check above.
            _commsStatusOpen = Comms.status;
            if (!Comms.status)
                _kLine.CheckForException(Comms);

            return Comms.status;
        }

        public override Tuple<DateTime, byte> GetTachoClock()
        {
            DateTime dateTime = new DateTime();
            byte status = 0;

            // Without an open session no read is made, and the default DateTime comes back with
            // status Erred.
            if(_commsStatusOpen)
            {
                FormatDisplayAnnex1bParameters clockParams = new FormatDisplayAnnex1bParameters();
                byte[] timedata = clockParams.FormatTimeDate(_interfaceComms, TachoType.TachoNameId);

                // Bytes 0 to 5 are used as seconds, minutes, hours, day, month and year; a 0xFE in
                // any of them marks the reading Erred.
                if(timedata[0] != 0xFE 
                    && timedata[1] != 0xFE
                    && timedata[2] != 0xFE
                    && timedata[3] != 0xFE
                    && timedata[4] != 0xFE
                    && timedata[5] != 0xFE)
                {
                    int hoursOffset = 0;
                    int minuteOffset = 0;

                    // Bytes 7 and 6 are signed offsets in two's complement: with the top bit set,
                    // 0xFF - b + 1 gives the magnitude, so 0xFE becomes -2 while 0x03 stays +3.
                    if((timedata[7] & 0x80) == 0x80)
                    {
                        hoursOffset -= (0xFF - timedata[7] + 0x01);
                    }
                    else
                    {
                        hoursOffset += timedata[7];
                    }

                    if ((timedata[6] & 0x80) == 0x80)
                    {
                        minuteOffset -= (0xFF - timedata[6] + 0x01);
                    }
                    else
                    {
                        minuteOffset += timedata[6];
                    }

                    // TimeSpan accepts negative parts, so -2 hours and 30 minutes gives -1:30 to
                    // add.
                    TimeSpan tacoOffset = new TimeSpan(hoursOffset, minuteOffset, 0);
                    dateTime = dateTime.AddSeconds((int)timedata[0]);
                    dateTime = dateTime.AddMinutes((int)timedata[1]);
                    dateTime = dateTime.AddHours((int)timedata[2]);
                    // Day and month are 1-based, so 1 is subtracted. The year byte counts from
                    // 1985, so 0 maps to 1985 when added to year 1. The year and month go first,
                    // so 29 February is not clamped in the non-leap year 1.
                    dateTime = dateTime.AddYears((int)timedata[5] + 1985 - 1);
                    // E.g. month byte 3 adds 2 months and day byte 5 adds 4 days to the first of
                    // January, landing on the fifth of March.
                    dateTime = dateTime.AddMonths(timedata[4] - 1);
                    dateTime = dateTime.AddDays(timedata[3] - 1);

                    // The offset is applied last, so a negative offset can move the result back
                    // into the previous day.
                    dateTime = dateTime.Add(tacoOffset);
                }
                else
                {
                    status = (byte)EnumOperationStatus.Erred;
                }
            }
            else
            {
                status = (byte)EnumOperationStatus.Erred;
           }

            // Status is 0 on success; whenever it is Erred the DateTime stays at its default.
            return new Tuple<DateTime, byte>(dateTime, status);
        }
        
        #endregion
    }
}
