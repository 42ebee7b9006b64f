/*
 * Gives the clock test its tachograph time operations: reading the current UTC time, sending a
 * date and time with the tacho's existing offset, and moving the tacho's time offset up or down by
 * 30 minutes over K-Line. Comms are assigned by ConfigureComms, which takes a port from
 * CommsAllocationManager, or by InheritComms, and CloseInterfaceComms closes and releases them.
 * SendTimeToTacho and EditLocalTachoTime each start comms when CommsState is false and open a
 * programming session before reading or writing. Cancellation checks between their steps close
 * comms and return null or false. Offsets pass between the methods as "[-]H:M" strings, parsed by
 * GetTotalMinutes and rebuilt by GetNewOffSet.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    using Common.Services.Contracts.KLine.Messaging;
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine;
    using Common.Services.Libraries.KLine.Parameters.Legal;
    using Common.XCut.DTO;
    using Common.XCut.Enum;
    using Common.XCut.EventArgs;
    using Common.XCut.SyleliaExceptions;

    using Programmer.Libraries.DA.Interfaces.DataModels;
    using Programmer.Libraries.DA.Interfaces.DataProviders;
    using Programmer.Libraries.DA.DataProviders;

    public class ClockTestDataProviderStub : TachoConnectDataProvider, IClockTestDataProvider
    {
        /// <summary>
        /// Expected response byte passed when writing time to digital tachos; ANALOGUE_RDI_RESPONSE
        /// is used for analogue ones.
        /// </summary>
        private const byte DIGITAL_RDI_RESPONSE = 0x6E;

        private const byte ANALOGUE_RDI_RESPONSE = 0x7B;

        private const int DEFAULT_RESPONSE_DURATION = 1000;

        /// <summary>
        /// Timeout passed to StartComms when a K-Line connection is opened for time reads and
        /// writes.
        /// </summary>
        private const int DEFAULT_COMMS_TIMEOUT_DURATION = 6000;

        /// <summary>
        /// Step, in minutes, by which EditLocalTachoTime moves the offset each time it is called.
        /// </summary>
        private const int TIME_ADJUSTMENT_PERIOD_DURATION = 30;

        /// <summary>
        /// 1440 minutes is 24 hours. GetNewOffSet throws when a new offset equals this value.
        /// </summary>
        private const int MAXIMUM_OFFSET = 1440;

        /// <summary>
        /// Day, abbreviated month and four-digit year. The month name follows the current culture.
        /// </summary>
        private const string DATE_FORMAT_PATTERN = "dd MMM yyyy";

        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// Null means no comms are held. Both CheckCancellationConditions overloads treat null as a
        /// reason to stop.
        /// </summary>
        protected Common.Services.Libraries.IFBoardComms.IInterfaceComms _interfaceComms;

        private ITachoType currentTacho;

        public ITachoType CurrentTacho
        {
            get
            {
                return currentTacho;
            }

            set
            {
                currentTacho = value;
            }
        }

        public ClockTestDataProviderStub(IKLineFingerprint fingerprint) : base(fingerprint)
        {
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            this._fingerprint = fingerprint;
        }

        /// <summary>
        /// Allocates a port only when none is held, and resets CommsState so the next K-Line call
        /// starts comms on the new port.
        /// </summary>
        public void ConfigureComms()
        {
            if (this._interfaceComms == null)
            {
                this._interfaceComms = this.CommsAllocationManager.RequestComPort(this);
                this.CommsState = false;
            }
        }

        /// <summary>
        /// Keeps comms that are already held, so an inherited port never replaces an allocated one.
        /// </summary>
        public void InheritComms(Common.Services.Libraries.IFBoardComms.IInterfaceComms comms)
        {
            if (this._interfaceComms == null)
            {
                this._interfaceComms = comms;
            }
        }

        /// <summary>
        /// Closes the link only when comms exist and CommsState is true. The state, the field and
        /// the port allocation are cleared in every case, even when no comms were held.
        /// </summary>
        public void CloseInterfaceComms()
        {
            // close comms if we do have them
            if (this._interfaceComms != null)
            {
                if (this.CommsState)
                {
                    this.CloseComms(this._interfaceComms);
                }
            }

            this.CommsState = false;
            this._interfaceComms = null;
            this.CommsAllocationManager.ReleaseComPort(this);
        }

        /// <summary>
        /// Uses UTC. Hours and minutes are padded to two digits, so 9:05 gives "09:05".
        /// </summary>
        public DateTimeWrapper GetOptimoDateTime()
        {
            var now = DateTime.UtcNow;
            var minutes = now.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture).Length == 1
                              ? "0" + now.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture)
                              : now.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture);
            var hours = now.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture).Length == 1
                            ? "0" + now.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture)
                            : now.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture);

            return new DateTimeWrapper
                    {
                        Date = now.Date.ToString(DATE_FORMAT_PATTERN),
                        Time = hours + ":" + minutes
                    };
        }

        /// <summary>
        /// Records the tacho name for later use and returns two fixed entries; the token is not
        /// read.
        /// </summary>
        public List<DateTimeWrapper> GetDateTimes(ITachoType tachoType, CancellationTokenSource token)
        {
            this._currentTachoName = tachoType.TachoNameId;
            return new List<DateTimeWrapper> { new DateTimeWrapper{Date = "14 January 2016",Time = "16:50"} ,new DateTimeWrapper{Date = "14 January 2016",Time = "16:50"} };
        }

        /// <summary>
        /// Expects "time date offset" separated by single spaces and returns the part before the
        /// first space. Without a space, IndexOf gives -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetOffSetTime(string offsetDateTimeStr)
        {
            int indexOfSpace = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
            return offsetDateTimeStr.Substring(0, indexOfSpace);
        }

        /// <summary>
        /// Drops the text up to the first space and returns the part up to the next space, which is
        /// the date. It needs at least two spaces.
        /// </summary>
        public string GetOffSetDate(string offsetDateTimeStr)
        {
            int indexOfSpace = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
            offsetDateTimeStr = offsetDateTimeStr.Remove(0, indexOfSpace + 1);

            indexOfSpace = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
            return offsetDateTimeStr.Substring(0, indexOfSpace);
        }

        /// <summary>
        /// Drops the first two space-separated parts and returns everything after the second space,
        /// which is the offset.
        /// </summary>
        public string GetOffSet(string offsetDateTimeStr)
        {
            int indexOfSpace = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
            offsetDateTimeStr = offsetDateTimeStr.Remove(0, indexOfSpace + 1);

            indexOfSpace = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
            return offsetDateTimeStr.Remove(0, indexOfSpace + 1);
        }

        /// <summary>
        /// Tacho8300 uses the Connection message type, and every other model uses Set32.
        /// </summary>
        internal KlineMessage.KlineMessageTypes DetermineMessageType(EnumSupportedTachographModel tachoId)
        {
            return tachoId == EnumSupportedTachographModel.Tacho8300 ? KlineMessage.KlineMessageTypes.Connection : KlineMessage.KlineMessageTypes.Set32;
        }

        /// <summary>
        /// Non-K-Line tachos get args with a false status and an empty offset. Otherwise it reads
        /// the tacho's current offset, appends it to timedate after a space, and writes the result
        /// with the response byte for digital or analogue. The first cancellation check returns
        /// null without closing comms; the later ones close comms first.
        /// </summary>
        public ClockTestSendCurrentTimeEventArgs SendTimeToTacho(string timedate, ITachoType tachoType, CancellationTokenSource token, byte seconds = 0)
        {
            var sendTime = string.Empty;
            string offsetData = string.Empty;
            var sendStatus = false;

            if (tachoType.KLine)
            {
                if (this.CheckCancellationConditions(token)) return null;
                if (!this.CommsState)
                {
                    this.CommsState = this.StartComms(this._interfaceComms, KlineMessage.KlineMessageTypes.Connection, false, true, tachoType.IsDigital, DEFAULT_COMMS_TIMEOUT_DURATION);
                }

                this.SetProgrammingSession(tachoType.TachoNameId, token);

                if (this.CommsState)
                {
                    if (this.CheckCancellationConditions(token))
                    {
                        this.CloseInterfaceComms();
                        return null;
                    }

                    var send = new FormatSendAnnex1bParameters();
                    var format = new FormatDisplayAnnex1bParameters();
                    offsetData = format.FormatTimeOffset(this._interfaceComms, tachoType.TachoNameId);
                    if (this.CheckCancellationConditions(token))
                    {
                        this.CloseInterfaceComms();
                        return null;
                    }

                    // The tacho keeps its own offset, so only the time and date change.
                    sendTime = timedate + " " + offsetData;

                    sendStatus = send.FormatTimeDate(this._interfaceComms, sendTime, tachoType.TachoNameId, tachoType.IsDigital ? DIGITAL_RDI_RESPONSE : ANALOGUE_RDI_RESPONSE);
                }
            }

            return new ClockTestSendCurrentTimeEventArgs(sendStatus, timedate, offsetData);
        }

        /// <summary>
        /// Reads the tacho's time, date and offset, moves the offset by 30 minutes and writes back
        /// the same time and date with the new offset. Returns false for non-K-Line tachos, when
        /// comms do not start, on cancellation, or when time or date is null. Each cancellation
        /// after comms are up closes them.
        /// </summary>
        public bool EditLocalTachoTime(ITachoType tachoType, bool isIncrement, CancellationTokenSource token)
        {
            var timeEdited = false;
            if (tachoType.KLine)
            {
                if (CheckCancellationConditions(token))
                    return false;
                if (!this.CommsState)
                {
                    this.CommsState = this.StartComms(this._interfaceComms, KlineMessage.KlineMessageTypes.Connection, false, true, tachoType.IsDigital, DEFAULT_COMMS_TIMEOUT_DURATION);
                }

                this.SetProgrammingSession(tachoType.TachoNameId, token);

                if (this.CommsState)
                {
                    if (CheckCancellationConditions(token))
                    { 
                        this.CloseInterfaceComms();
                        return false;
                    }
                    var format = new FormatDisplayAnnex1bParameters();
                    var returnedData = new DateTimeWrapper();

                    var displayData = format.FormatTimeDateOffset(this._interfaceComms, tachoType.TachoNameId);
                    // Pads the hour and minute read from the tacho to two digits.
                    returnedData.Time = this.ConvertTimeToOutput(this.GetOffSetTime(displayData));

                    if (CheckCancellationConditions(token))
                    {
                        this.CloseInterfaceComms();
                        return false;
                    }

                    returnedData.Date = this.ConvertDateToOutput(this.GetOffSetDate(displayData));
                    var isOffSetNegative = false;

                    // isOffSetNegative starts false and is set to true by reference only when the
                    // offset begins with '-'.
                    var totMins = this.GetTotalMinutes(this.GetOffSet(displayData), ref isOffSetNegative);

                    if (CheckCancellationConditions(token))
                    {
                        this.CloseInterfaceComms();
                        return false;
                    }

                    var newOffSet = this.GetNewOffSet(isOffSetNegative, isIncrement, totMins);

                    if (CheckCancellationConditions(token))
                    {
                        this.CloseInterfaceComms();
                        return false;
                    }

                    if (returnedData.Time != null && returnedData.Date != null)
                    {
                        // Rebuilds the read values as an unpadded "H:M d.M.yyyy" string for
                        // sending.
                        var currentDateTime = this.FormatTimeDateForSending(returnedData.ToString());
                        if (CheckCancellationConditions(token))
                        {
                            this.CloseInterfaceComms();
                            return false;
                        }

                        var send = new FormatSendAnnex1bParameters();
                        // Digital tachos are written with FormatTimeDate. Analogue Tacho8300 is
                        // written with FormatTimeOffset, and other analogue models with
                        // FormatTimeDate and the analogue response byte.
                        if (tachoType.IsDigital)
                        {
                            timeEdited = send.FormatTimeDate(this._interfaceComms, currentDateTime + " " + newOffSet, tachoType.TachoNameId, DIGITAL_RDI_RESPONSE);
                        }
                        else
                        {

                            if (tachoType.TachoId == EnumSupportedTachographModel.Tacho8300)
                            {
                                timeEdited = send.FormatTimeOffset(this._interfaceComms, currentDateTime + " " + newOffSet, tachoType.TachoNameId, ANALOGUE_RDI_RESPONSE);
                            }
                            else
                            {
                                timeEdited = send.FormatTimeDate(this._interfaceComms, currentDateTime + " " + newOffSet, tachoType.TachoNameId, ANALOGUE_RDI_RESPONSE);
                            }
                        }
                    }
                }
            }

            return timeEdited;
        }

        #region Private Helper Methods
        /// <summary>
        /// Skips the session setup when CurrentSessionType is already Connection, so repeated calls
        /// don't repeat the security and fingerprint steps.
        /// </summary>
        private void SetProgrammingSession(string tachoNameId, CancellationTokenSource token)
        {
            if (!this.CommsInProgrammingSession())
                this.StartKLineProgrammingSession(tachoNameId, token);
        }

        private bool CommsInProgrammingSession()
        {
            return this.CurrentSessionType == KlineMessage.KlineMessageTypes.Connection;
        }

        /// <summary>
        /// Runs three steps in a fixed order: start the session, run the security process, then
        /// write the fingerprint. A failed reply at any step throws, and the steps after it are not
        /// run.
        /// </summary>
        private void StartKLineProgrammingSession(string tachoNameId, CancellationTokenSource token)
        {
            var responseMessage = this._kLine.StartKlineSession(this._interfaceComms, (byte)KlineMessage.KlineMessageTypes.Connection, true);
            this.CheckResponseMessageStatus(responseMessage);

            responseMessage = this._kLine.SecurityProcess(this._interfaceComms, tachoNameId, string.Empty);
            this.CheckResponseMessageStatus(responseMessage);

            responseMessage = this._kLine.WriteFingerPrint(this._interfaceComms, tachoNameId, this._fingerprint);
            this.CheckResponseMessageStatus(responseMessage);

            // The session type is marked as Connection only once every step has passed, so a step
            // that throws leaves the next call to start the session again.
            this.CurrentSessionType = KlineMessage.KlineMessageTypes.Connection;
        }

        /// <summary>
        /// Converts a failed K-Line reply into an exception whose text comes from
        /// DetermineKlineResponseError.
        /// </summary>
        protected void CheckResponseMessageStatus(Common.Services.Libraries.KLine.KlineHeader.responseMesssage responseMessage)
        {
            if (!responseMessage.status)
            {
                throw new SyleliaCommunicationException(this._kLine.DetermineKlineResponseError(responseMessage, true));
            }
        }

        /// <summary>
        /// Returns true when cancellation has been requested or when no comms are held.
        /// </summary>
        protected bool CheckCancellationConditions(CancellationTokenSource token)
        {
            return token.Token.IsCancellationRequested || this._interfaceComms == null;
        }

        protected bool CheckCancellationConditions(CancellationToken token)
        {
            return token.IsCancellationRequested || this._interfaceComms == null;
        }

        /// <summary>
        /// Strips a leading '-' and sets isMinus, then adds the hours and minutes. For example,
        /// "-01:30" sets isMinus and returns 90. An empty string throws IndexOutOfRangeException,
        /// and a part that is not numeric makes int.Parse throw.
        /// </summary>
        private int GetTotalMinutes(string offSetStr, ref bool isMinus)
        {
            if (offSetStr[0].ToString(CultureInfo.InvariantCulture) == "-")
            {
                offSetStr = offSetStr.Remove(0, 1);
                isMinus = true;
            }

            var offSet = offSetStr.Split(new[] { ':' });

            var hours = int.Parse(offSet[0]);
            var mins = int.Parse(offSet[1]);
            var offSetTs = TimeSpan.FromMinutes(mins);
            offSetTs = offSetTs.Add(TimeSpan.FromHours(hours));

            return (int)offSetTs.TotalMinutes;
        }

        /// <summary>
        /// Works on a size and a sign. When a step would cross zero, the sign flips and the size
        /// becomes 30 minus the old size. For example, -00:20 incremented gives 00:10, and 00:10
        /// decremented gives -00:20. Otherwise 30 is added to or taken from the size, so 01:00
        /// incremented gives 01:30.
        /// </summary>
        private string GetNewOffSet(bool offSetIsNegative, bool isIncrement, int totMins)
        {
            if (offSetIsNegative)
            {
                if (isIncrement)
                {
                    if (totMins < TIME_ADJUSTMENT_PERIOD_DURATION)
                    {
                        offSetIsNegative = false;
                        totMins = TIME_ADJUSTMENT_PERIOD_DURATION - totMins;
                    }
                    else
                    {
                        totMins -= TIME_ADJUSTMENT_PERIOD_DURATION;
                    }
                }
                else
                {
                    totMins += TIME_ADJUSTMENT_PERIOD_DURATION;
                }
            }
            else
            {
                if (isIncrement)
                {
                    totMins += TIME_ADJUSTMENT_PERIOD_DURATION;
                }
                else
                {
                    if (totMins < TIME_ADJUSTMENT_PERIOD_DURATION)
                    {
                        offSetIsNegative = true;
                        totMins = TIME_ADJUSTMENT_PERIOD_DURATION - totMins;
                    }
                    else
                    {
                        totMins -= TIME_ADJUSTMENT_PERIOD_DURATION;
                    }
                }
            }

            // For example, 23:30 incremented gives 1440, which throws
            // Tacho31ErrorOffsetOutOfRange.
            if (totMins == MAXIMUM_OFFSET)
                throw new SyleliaException(EnumErrorCode.Tacho31ErrorOffsetOutOfRange);

            var newOffset = TimeSpan.FromMinutes(totMins);

            // Hours and minutes are padded to two digits, so 90 minutes gives "01:30".
            var newOffSetStr = Convert.ToString(newOffset.Hours).PadLeft(2, '0') + ':' + Convert.ToString(newOffset.Minutes).PadLeft(2, '0');

            return offSetIsNegative ? "-" + newOffSetStr : newOffSetStr;
        }

        #endregion

        /// <summary>
        /// Sends one TimingRequest byte, 1 for flexi and 0 otherwise, and waits up to
        /// DEFAULT_RESPONSE_DURATION for the result.
        /// </summary>
        public void SetHighSpeedMode(Common.Services.Libraries.IFBoardComms.IInterfaceComms interfaceComms, bool isFlexi)
        {
            var messageContent = new byte[1];
            if (isFlexi)
                messageContent[0] = 1;
            else
                messageContent[0] = 0;

            interfaceComms.SendMessage(MessageTypes.TimingRequest, 1, messageContent);
            interfaceComms.WaitForResponse(MessageTypes.MessageResult, DEFAULT_RESPONSE_DURATION);
        }

        private string FormatTimeDateForSending(string currentDateTime)
        {
            // DateTime.Parse uses the current culture. The output puts the time first and leaves
            // every field unpadded, so a time of 09:05 becomes "9:5".
            var standardDateTime = DateTime.Parse(currentDateTime);
            var date = standardDateTime.Date.Day + "." + standardDateTime.Month + "." + standardDateTime.Year;
            var time = standardDateTime.Hour + ":" + standardDateTime.Minute;
            return time + " " + date;
        }

        /// <summary>
        /// Pads each part to two digits only when the text splits into exactly two parts on ':', so
        /// "9:5" gives "09:05". Any other text is returned unchanged.
        /// </summary>
        private string ConvertTimeToOutput(string oldTime)
        {
            var hourMinArray = oldTime.Split(new[]{ ':' });
            if (hourMinArray.Length == 2)
            {
                if (hourMinArray[0].Length == 1)
                    hourMinArray[0] = "0" + hourMinArray[0];
                if (hourMinArray[1].Length == 1)
                    hourMinArray[1] = "0" + hourMinArray[1];
                return hourMinArray[0] + ":" + hourMinArray[1];
            }

            return oldTime;
        }

        /// <summary>
        /// Expects "dd.MM.yyyy" with two-digit fields. Text that is not numeric returns an empty
        /// string, and an invalid date or text that is too short is wrapped in SyleliaException.
        /// </summary>
        private string ConvertDateToOutput(string oldDate)
        {
            try
            {
                var dayStr = oldDate.Substring(0, 2);
                var monthStr = oldDate.Substring(3, 2);
                var yearStr = oldDate.Substring(6);

                int day, month, year;
                if (int.TryParse(dayStr, out day) && int.TryParse(monthStr, out month) && int.TryParse(yearStr, out year))
                {
                    var newDateTime = new DateTime(year, month, day);

                    return newDateTime.Date.ToString(DATE_FORMAT_PATTERN);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new SyleliaException("Cannot convert DateTime", ex, EnumErrorCode.ERROR_VALUE_IS_INVALID_AN_UNDEFINED_REASON);
            }
        }

        /// <summary>
        /// Expects "HH:MM dd.MM.yyyy". Despite its name, the local day holds the time and time
        /// holds the date. It adds or subtracts the offset hours and minutes, so the date rolls
        /// over when the result passes midnight. It returns a padded date and an unpadded time,
        /// returns null for text that is not numeric, and wraps other failures in SyleliaException.
        /// </summary>
        private DateTimeWrapper AddOffset(string currentTime, string offsetData)
        {
            var isNegative = false;
            if (offsetData[0].ToString(CultureInfo.InvariantCulture) == "-")
            {
                isNegative = true;
                offsetData = offsetData.Remove(0, 1);
            }

            var offSet = offsetData.Split(new[] { ':' });
            try
            {
                var day = currentTime.Substring(0, currentTime.IndexOf(" ")).Trim();
                var time = currentTime.Substring(currentTime.IndexOf(" ")).Trim();
                
                var dayStr = time.Substring(0, 2);
                var monthStr = time.Substring(3, 2);
                var yearStr = time.Substring(6);

                var hourStr = day.Substring(0, 2);
                var minStr = day.Substring(3, 2);

                int day1, month, year, hour, min;
                if (int.TryParse(dayStr, out day1) && int.TryParse(monthStr, out month) && int.TryParse(yearStr, out year) && int.TryParse(hourStr, out hour) && int.TryParse(minStr, out min))
                {
                    var currentDateTime = new DateTime(year, month, day1, hour, min, 0);
                    System.Diagnostics.Trace.WriteLine(currentDateTime.Date.ToLongDateString());
                    
                    var offsetHours = Int32.Parse(offSet[0]);
                    var offsetMinutes = Int32.Parse(offSet[1]);
                    if (isNegative)
                    {
                        currentDateTime = currentDateTime.AddHours(-offsetHours);
                        currentDateTime = currentDateTime.AddMinutes(-offsetMinutes);
                    }
                    else
                    {
                        currentDateTime = currentDateTime.AddHours(offsetHours);
                        currentDateTime = currentDateTime.AddMinutes(offsetMinutes);
                    }

                    return new DateTimeWrapper { Date = currentDateTime.Day.ToString().PadLeft(2, '0') + "." + currentDateTime.Month.ToString().PadLeft(2, '0') + "." + currentDateTime.Year, Time = currentDateTime.Hour + ":" + currentDateTime.Minute };
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new SyleliaException("Cannot convert DateTime", ex, EnumErrorCode.ERROR_VALUE_IS_INVALID_AN_UNDEFINED_REASON);
            }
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
