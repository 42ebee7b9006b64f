namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Globalization;
  using Interfaces.DataModels;
  using Interfaces.DataProviders;
  using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
  using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
  using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
  using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
  using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
  using Fenmerex.WP.Common.XCut.DTO;
  using Fenmerex.WP.Common.XCut.EventArgs;
  using Fenmerex.WP.Common.XCut.SyleliaExceptions;
  using System.Threading;
  using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
  using Common.XCut.Enum;

  public class ClockTestDataProvider : TachoConnectDataProvider, IClockTestDataProvider
  {
    #region Fields

    private const byte DIGITAL_RDI_RESPONSE = 110;

    /// <summary>
    ///   RDI Response Message
    /// </summary>
    private const byte ANALOGUE_RDI_RESPONSE = 123;

    private const int DEFAULT_RESPONSE_DURATION = 1000;

    private const int DEFAULT_COMMS_TIMEOUT_DURATION = 6000; //6 seconds
    /// <summary>
    /// Time adjustment period duration
    /// </summary>
    private const int TIME_ADJUSTMENT_PERIOD_DURATION = 30;

    private const int MAXIMUM_OFFSET = 1440;

    /// <summary>
    ///   Contains the date formatting pattern used to convert dates to string and visa-versa
    /// </summary>
    private const string DATE_FORMAT_PATTERN = "dd MMM yyyy";

    private readonly IKLineFingerprint _fingerprint;

    /// <summary>
    /// Comms device that interacts with interface board
    /// </summary>
    protected IInterfaceComms _interfaceComms;

    #endregion

    #region OperationalHours

    /// <summary>
    /// The current tacho object.
    /// </summary>
    public ITachoType CurrentTacho { get; set; }

    #endregion //OperationalHours

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ClockTestDataProvider"/> class.
    /// </summary>
    /// <param name="fingerprint">The fingerprint written to the tacho.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public ClockTestDataProvider(IKLineFingerprint fingerprint)
      : base(fingerprint)
    {
      if (fingerprint == null)
      {
        throw new ArgumentNullException("fingerprint");
      }

      _fingerprint = fingerprint;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Configure comms object and select protocol details
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="SyleliaException"></exception>
    public void ConfigureComms()
    {
      if (_interfaceComms == null)
      {
        _interfaceComms = CommsAllocationManager.RequestComPort(this);
        // A newly allocated port has no session yet, so the next call must run StartComms.
        CommsState = false;
      }
    }

    /// <summary>
    /// Inherits an already allocated comms port
    /// </summary>
    public virtual void InheritComms(IInterfaceComms comms)
    {
      if (_interfaceComms == null)
      {
        _interfaceComms = comms;
      }
    }

    /// <summary>
    /// Closes the comms asset and releases it back so others can use it
    /// </summary>
    public void CloseInterfaceComms()
    {
      if (_interfaceComms != null)
      {
        if (CommsState)
        {
          CloseComms(_interfaceComms);
        }
      }
      // The state is reset and the port released even when no port was held, so this is safe to
      // call after a partial setup.
      CommsState = false;
      _interfaceComms = null;
      CommsAllocationManager.ReleaseComPort(this);
    }

    /// <summary>
    /// Gets the optimo PC date time.
    /// </summary>
    /// <returns></returns>
    public DateTimeWrapper GetOptimoDateTime()
    {
      DateTime currentDateTime = DateTime.UtcNow;
      // Hours and minutes are padded to two digits by hand, so 9:05 shows as "09:05"; the time is
      // UTC, not local.
      string currentMinutes = currentDateTime.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture).Length == 1 ?
           "0" + currentDateTime.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture) :
           currentDateTime.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture);

      string currentHours = currentDateTime.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture).Length == 1 ?
         "0" + currentDateTime.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture) :
         currentDateTime.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture);

      return new DateTimeWrapper()
      {
        Date = currentDateTime.Date.ToString(DATE_FORMAT_PATTERN),
        Time = currentHours + ":" + currentMinutes
      };
    }

    /// <summary>
    /// Gets the tacho Time And Date.
    /// </summary>
    /// <param name="tachoType">Type of the tacho.</param>
    /// <param name="token">The cancellation token source.</param>
    /// <returns>True if found otherwise false</returns>
    /// <exception cref="NotSupportedException"></exception>
    /// <exception cref="FormatException"></exception>
    /// <exception cref="OverflowException"></exception>
    /// <exception cref="Exception"></exception>
    public List<DateTimeWrapper> GetDateTimes(ITachoType tachoType, CancellationTokenSource token)
    {
      _currentTachoName = tachoType.TachoNameId;
      var pcDateTimes = new List<DateTimeWrapper>();

      if (tachoType.KLine == false)
      {
        // Tachos without a K-Line get an empty list, not null; null is kept to mean the read was
        // cancelled.
        return pcDateTimes;
      }

      var formatDisplayAnnex1BParameters = new FormatDisplayAnnex1bParameters();
      var tachoDateTimeWrapper = new DateTimeWrapper();

      // Cancellation is checked between every exchange with the tacho, and the port is closed and
      // released before returning null, so another user can take it.
      if (CheckCancellationConditions(token))
      {
        return null;
      }

      // Omnitacho models read over a diagnostic session and all other models over an
      // administrative session; this differs from DetermineMessageType, which picks a programming
      // message for the other models.
      KlineMessageTypes messageType = (tachoType.TachoId != EnumSupportedTachographModel.Fenmerex_SE5000_Omnitacho ?
                                            KlineMessageTypes.Kline_AdministrativeMessage_KWP8 :
                                            KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS);

      Trace.WriteLine("1");

      // Comms only start when a port has been allocated or inherited and no session is already
      // running, so repeated reads reuse an open line.
      if (CommsState == false && _interfaceComms != null) CommsState = StartComms(_interfaceComms, messageType, false, true, tachoType.IsDigital, DEFAULT_COMMS_TIMEOUT_DURATION);

      Trace.WriteLine("2");

      if (CommsState)
      {
        Trace.WriteLine("3");

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        tachoDateTimeWrapper.Time = ConvertTimeToOutput(formatDisplayAnnex1BParameters.FormatTime(_interfaceComms, tachoType.TachoNameId));

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        tachoDateTimeWrapper.Date = ConvertDateToOutput(formatDisplayAnnex1BParameters.FormatDate(_interfaceComms, tachoType.TachoNameId));

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        var pcTime = new DateTimeWrapper();
        // The reply is expected as "time date offset" separated by single spaces, for example "9:5
        // 03.07.2014 -01:30"; the three helpers below split it on the first two spaces.
        string offsetDateTimeStr = formatDisplayAnnex1BParameters.FormatTimeDateOffset(_interfaceComms, tachoType.TachoNameId);
        pcTime.Time = ConvertTimeToOutput(GetOffSetTime(offsetDateTimeStr));
        pcTime.Date = GetOffSetDate(offsetDateTimeStr);

        string offset = GetOffSet(offsetDateTimeStr);

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        // The offset is applied to the time and date read in the same reply, so the second entry
        // is that clock moved by the offset rather than the PC clock.
        DateTimeWrapper currentTimeOffset = AddOffset(pcTime.Time + " " + pcTime.Date, offset);

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        currentTimeOffset.Time = ConvertTimeToOutput(currentTimeOffset.Time);
        currentTimeOffset.Date = ConvertDateToOutput(currentTimeOffset.Date);

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }

        // The tacho clock always comes first and the offset-adjusted clock second; callers rely on
        // this order.
        pcDateTimes.Add(tachoDateTimeWrapper);
        pcDateTimes.Add(currentTimeOffset);

        if (CheckCancellationConditions(token))
        {
          CloseInterfaceComms();
          return null;
        }
      }
      else
      {
        // Reached when comms could not be started, including when no port was ever allocated, so
        // the caller sees an exception rather than an empty list.
        throw new Common.XCut.SyleliaExceptions.SyleliaCommunicationException("Unable to start comms or set session type",
                                                                      Common.XCut.Enum.EnumErrorCode.ERROR_VALID_PLATFORMID_INTERFACEBOARD_MISMATCH,
                                                                      new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
      }

      return pcDateTimes;
    }

    public string GetOffSetTime(string offsetDateTimeStr)
    {
      int offsetIdx = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
      // Throws when the string holds no space, because IndexOf then returns -1.
      return offsetDateTimeStr.Substring(0, offsetIdx);
    }

    public string GetOffSetDate(string offsetDateTimeStr)
    {
      int offsetIdx = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
      offsetDateTimeStr = offsetDateTimeStr.Remove(0, offsetIdx + 1);
      offsetIdx = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
      // Needs a second space after the date; without one IndexOf returns -1 and Substring throws.
      return offsetDateTimeStr.Substring(0, offsetIdx);
    }

    public string GetOffSet(string offsetDateTimeStr)
    {
      int offsetIdx = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
      offsetDateTimeStr = offsetDateTimeStr.Remove(0, offsetIdx + 1);
      offsetIdx = offsetDateTimeStr.IndexOf(" ", StringComparison.Ordinal);
      // Everything after the second space is returned, so any trailing text stays part of the
      // offset.
      return offsetDateTimeStr.Remove(0, offsetIdx + 1);
    }

    internal KlineMessageTypes DetermineMessageType(EnumSupportedTachographModel tachoId)
    {
      return (tachoId != EnumSupportedTachographModel.Fenmerex_SE5000_Omnitacho ?
                                            KlineMessageTypes.Kline_ProgrammingMessage_EXCEPTDIS_EXC8 :
                                            KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS);
    }

    /// <summary>
    /// Sends the Time To Tacho.
    /// </summary>
    /// <param name="timedate">The current Timeanddate sent from UI.</param>
    /// <param name="tachoType">Type of the tacho.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns>True if the send is successful otherwise false</returns>
    /// <remarks>First reset the Tacho to an unpowered state and then return the Tacho back to a powered state before checkResp message is sent or
    /// Due to the fact that timeAndDate should only be sent a few seconds before the unit is synched.
    /// The tacho will not ack this message until after it has received its 2nd 0x75 command</remarks>
    public ClockTestSendCurrentTimeEventArgs SendTimeToTacho(string timedate, ITachoType tachoType, CancellationTokenSource token, byte seconds = 0)
    {
      string formatTime = string.Empty;
      string timeDateWoOffset = string.Empty;
      bool success = false;

      if (tachoType.KLine)
      {
        if (CheckCancellationConditions(token)) return null;

        if (CommsState == false)
        {
          CommsState = StartComms(_interfaceComms, KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS, false, true, tachoType.IsDigital, DEFAULT_COMMS_TIMEOUT_DURATION);
        }

        // A programming session, with security and fingerprint write, is needed before time can be
        // written; it is skipped when the diagnostic session is already current.
        SetProgrammingSession(tachoType.TachoNameId, token);

        if (CommsState)
        {
          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return null;
          }

          var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();

          var formatDisplayAnnex1BParameters = new FormatDisplayAnnex1bParameters();
          // Only the current offset is read; the new time is sent with the tacho's own offset so
          // that writing the clock leaves the local offset unchanged.
          formatTime = formatDisplayAnnex1BParameters.FormatTimeOffset(_interfaceComms, tachoType.TachoNameId);

          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return null;
          }

          timeDateWoOffset = timedate + " " + formatTime;
          // Digital and analogue units acknowledge with different response bytes, so the expected
          // one is chosen from IsDigital.
          success = formatSendAnnex1bParameters.FormatTimeDate(_interfaceComms, timeDateWoOffset, tachoType.TachoNameId,
                              (tachoType.IsDigital ? DIGITAL_RDI_RESPONSE : ANALOGUE_RDI_RESPONSE));
        }
      }

      // Success stays false when the tacho has no K-Line or comms did not start; no exception is
      // raised in those cases.
      return new ClockTestSendCurrentTimeEventArgs(success, timedate, formatTime);
    }

    /// <summary>
    /// Edits the local Tacho Time.
    /// </summary>
    /// <param name="tachoType">Type of the tacho.</param>
    /// <param name="isIncrement">if set to <c>true</c> [is increment].</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns>True if the edit is successful otherwise false</returns>
    public bool EditLocalTachoTime(ITachoType tachoType, bool isIncrement, CancellationTokenSource token)
    {
      bool success = false;

      if (tachoType.KLine)
      {
        if (CheckCancellationConditions(token)) return false;

        if (CommsState == false)
        {
          CommsState = StartComms(_interfaceComms, KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS, false, true, tachoType.IsDigital, DEFAULT_COMMS_TIMEOUT_DURATION);
        }

        SetProgrammingSession(tachoType.TachoNameId, token);

        if (CommsState)
        {
          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return false;
          }

          var formatDisplayAnnex1BParameters = new FormatDisplayAnnex1bParameters();
          var tachoDateTimeWrapper = new DateTimeWrapper();
          string offsetDateTimeStr = formatDisplayAnnex1BParameters.FormatTimeDateOffset(_interfaceComms, tachoType.TachoNameId);
          // The clock is read back and sent again with only the offset changed, so it moves by at
          // most the few seconds taken by the exchange.
          tachoDateTimeWrapper.Time = ConvertTimeToOutput(GetOffSetTime(offsetDateTimeStr));

          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return false;
          }
          tachoDateTimeWrapper.Date = ConvertDateToOutput(GetOffSetDate(offsetDateTimeStr));
          bool offSetIsNegative = false;
          int totMins = GetTotalMinutes(GetOffSet(offsetDateTimeStr), ref offSetIsNegative);

          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return false;
          }

          // Each call moves the offset by exactly TIME_ADJUSTMENT_PERIOD_DURATION minutes in the
          // given direction.
          string newOffSetStr = GetNewOffSet(offSetIsNegative, isIncrement, totMins);

          if (CheckCancellationConditions(token))
          {
            CloseInterfaceComms();
            return false;
          }

          // Nothing is sent, and false is returned, when either part of the read failed to give a
          // value.
          if (tachoDateTimeWrapper.Time != null && tachoDateTimeWrapper.Date != null)
          {
            string wxString = FormatTimeDateForSending(tachoDateTimeWrapper.ToString());

            if (CheckCancellationConditions(token))
            {
              CloseInterfaceComms();
              return false;
            }

            var wxParam = new FormatSendAnnex1bParameters();
            if (tachoType.IsDigital)
            {
              success = wxParam.FormatTimeDate(_interfaceComms, wxString + " " + newOffSetStr, tachoType.TachoNameId, DIGITAL_RDI_RESPONSE);
            }
            else
            {
              // An analogue Omnitacho takes the offset through its own message; every other unit
              // gets the full time, date and offset.
              if (tachoType.TachoId == EnumSupportedTachographModel.Fenmerex_SE5000_Omnitacho)
              {
                success = wxParam.FormatTimeOffset(_interfaceComms, wxString + " " + newOffSetStr, tachoType.TachoNameId, ANALOGUE_RDI_RESPONSE);
              }
              else
              {
                success = wxParam.FormatTimeDate(_interfaceComms, wxString + " " + newOffSetStr, tachoType.TachoNameId, ANALOGUE_RDI_RESPONSE);
              }
            }
          }
        }
      }

      return success;
    }

    #endregion

    #region Methods

    private void SetProgrammingSession(string tachoNameId, CancellationTokenSource token)
    {
      // CurrentSessionType is set only after the session starts successfully, so a failed start is
      // retried on the next call.
      if (!CommsInProgrammingSession()) StartKLineProgrammingSession(tachoNameId, token);
    }

    private bool CommsInProgrammingSession()
    {
      return CurrentSessionType == KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS;
    }

    /// <summary>
    /// Starts the k line programming session.
    /// Runs the security process and writes the fingerprint to the tacho
    /// </summary>
    private void StartKLineProgrammingSession(string tachoNameId, CancellationTokenSource token)
    {
      // Each response is checked right away, so a failed step throws before later steps run on the
      // line.
      responseMesssage responseMessage = _kLine.StartKlineSession(_interfaceComms, (byte)KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS, true);
      CheckResponseMessageStatus(responseMessage);

      responseMessage = _kLine.SecurityProcess(_interfaceComms, tachoNameId, "");
      CheckResponseMessageStatus(responseMessage);

      responseMessage = _kLine.WriteFingerPrint(_interfaceComms, tachoNameId, _fingerprint);
      // The fingerprint write response is checked like the others.
      CheckResponseMessageStatus(responseMessage);
      CurrentSessionType = KlineMessageTypes.Kline_DiagnosticMessage_EXCEPTDIS;
    }

    /// <summary>
    /// Checks the response message status.
    /// </summary>
    /// <param name="responseMessage">The response message.</param>
    /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaCommunicationException"></exception>
    protected void CheckResponseMessageStatus(responseMesssage responseMessage)
    {
      if (responseMessage.status == false)
      {
        throw new Common.XCut.SyleliaExceptions.SyleliaCommunicationException("response message signals an error", _kLine.DetermineKlineResponseError(responseMessage, true),
        new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
      }
    }

    /// <summary>
    /// Checks the cancellation conditions.
    /// </summary>
    /// <param name="token">The cancellation token source.</param>
    /// <returns>True if cancellation has been requested otherwise false</returns>
    protected bool CheckCancellationConditions(CancellationTokenSource token)
    {
      // A released port counts as cancelled, so a read stops when another thread has closed comms.
      return token.Token.IsCancellationRequested || _interfaceComms == null;
    }

    /// <summary>
    /// Checks the cancellation conditions.
    /// </summary>
    /// <param name="token">The cancellation token.</param>
    /// <returns>True if cancellation has been requested otherwise false</returns>
    protected bool CheckCancellationConditions(CancellationToken token)
    {
      return token.IsCancellationRequested || _interfaceComms == null;
    }

    /// <summary>
    /// Gets the total minutes for a given offset string
    /// </summary>
    /// <param name="offSetStr">The off set STR.</param>
    /// <returns>Returns total minutes for offset string parameter</returns>
    private int GetTotalMinutes(string offSetStr, ref bool isMinus)
    {
      // A leading minus is removed and reported through isMinus; the flag is never cleared here,
      // so callers must pass it in as false.
      if (offSetStr[0].ToString(CultureInfo.InvariantCulture) == "-")
      {
        offSetStr = offSetStr.Remove(0, 1);
        isMinus = true;
      }
      string[] offSetVals = offSetStr.Split(':');
      // Expects "hh:mm" after the sign, for example "-01:30" gives 90 with isMinus true; a missing
      // colon throws IndexOutOfRange.
      int hours = int.Parse(offSetVals[0]);
      int minutes = int.Parse(offSetVals[1]);

      TimeSpan tspan = TimeSpan.FromMinutes(minutes);
      tspan = tspan.Add(TimeSpan.FromHours(hours));
      return (int)tspan.TotalMinutes;
    }

    /// <summary>
    /// Gets the new off set.
    /// </summary>
    /// <param name="offSetIsNegative">if set to <c>true</c> [off set is negative].</param>
    /// <param name="isIncrement">if set to <c>true</c> [is increment].</param>
    /// <param name="totMins">The tot mins.</param>
    /// <returns>Returns Negative offset string if offSetIsNegative is true otherwise positive offset string</returns>
    private string GetNewOffSet(bool offSetIsNegative, bool isIncrement, int totMins)
    {
      // The sign and size are kept apart, so crossing zero flips the sign: -00:15 incremented
      // gives 30 - 15 = 15, that is +00:15, and +00:00 decremented gives -00:30.
      if (offSetIsNegative)
      {
        //calculate offset
        if (isIncrement)
        {
          //if time is increaced subtract from offset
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
          //if decrease add to offset
          totMins += TIME_ADJUSTMENT_PERIOD_DURATION;
        }
      }
      else
      {
        //positive offset
        if (isIncrement)
        {
          //if increase Add to offset
          totMins += TIME_ADJUSTMENT_PERIOD_DURATION;
        }
        else
        {
          //if decrease subtract from offset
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

      // Only exactly 1440 minutes (24 hours) is rejected; steps of 30 from a whole half-hour reach
      // 1440 before going past it.
      if (totMins == MAXIMUM_OFFSET)
        throw new Common.XCut.SyleliaExceptions.SyleliaException("Offset out of range", Common.XCut.Enum.EnumErrorCode.ERROR_VALUE_IS_OUT_OF_RANGE,
        new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo()
        {
          SupportingData = "offsetIsNegative = " + offSetIsNegative + " : isIncrement = " + isIncrement
                           + " : totMins = " + totMins
        });

      TimeSpan tspan = TimeSpan.FromMinutes(totMins);
      // TimeSpan.Hours drops whole days, so only values under 1440 format correctly, for example
      // 90 gives "01:30".
      string offSetStr = Convert.ToString(tspan.Hours).PadLeft(2, '0') + ':' + Convert.ToString(tspan.Minutes).PadLeft(2, '0');
      return offSetIsNegative ? "-" + offSetStr : offSetStr;
    }

    /// <summary>
    /// Formats the time for sending.
    /// </summary>
    /// <param name="currentDateTime">The current date time.</param>
    /// <returns>returns a formatted time and date string</returns>
    private string FormatTimeDateForSending(string currentDateTime)
    {

      // DateTime.Parse uses the current culture to read the wrapper's text.
      DateTime dateTime = DateTime.Parse(currentDateTime);
      // Day, month, hour and minute are not padded, so 5 March 2014 at 09:05 becomes "9:5
      // 5.3.2014".
      string dateString = dateTime.Date.Day + "." + dateTime.Month + "." + dateTime.Year;
      string timeString = dateTime.Hour + ":" + dateTime.Minute;
      return timeString + " " + dateString;
    }

    /// <summary>
    /// converts the time to output. for instance 1:12 to 01:12.
    /// </summary>
    /// <param name="oldTime">This string containing old time</param>
    /// <returns>A formatted time string</returns>
    private string ConvertTimeToOutput(string oldTime)
    {
      string[] times = oldTime.Split(':');

      if (times.Length == 2)
      {
        if (times[0].Length == 1) times[0] = "0" + times[0];
        if (times[1].Length == 1) times[1] = "0" + times[1];

        return times[0] + ":" + times[1];
      }
      else return oldTime;
    }

    /// <summary>
    /// Converts time and date to output format
    /// </summary>
    /// <param name="oldDate">This is the string containing the old date</param>
    /// <returns>A formatted date string</returns>
    /// <exception cref="Exception">Cannot convert DateTime</exception>
    private string ConvertDateToOutput(string oldDate)
    {
      try
      {
        // Expects fixed "dd.MM.yyyy" positions, for example "03.07.2014" gives "03 Jul 2014"; an
        // unparsable number returns an empty string instead of throwing.
        string dayStr = oldDate.Substring(0, 2);
        string monthStr = oldDate.Substring(3, 2);
        string yearStr = oldDate.Substring(6);
        int day;
        int month;
        int year;
        if (int.TryParse(dayStr, out day) && int.TryParse(monthStr, out month) && int.TryParse(yearStr, out year))
        {
          var pcDate = new DateTime(year, month, day);
          return pcDate.Date.ToString(DATE_FORMAT_PATTERN);
        }
        return string.Empty;
      }
      catch (Exception ex)
      {
        // Short strings and invalid dates such as 31.02 throw and are wrapped here with the input
        // kept for diagnosis.
        throw new Common.XCut.SyleliaExceptions.SyleliaException("Cannot convert DateTime", ex, Common.XCut.Enum.EnumErrorCode.ERROR_VALUE_IS_INVALID_AN_UNDEFINED_REASON,
                new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo() { SupportingData = "oldDate = " + oldDate });
      }
    }

    /// <summary>
    /// Adds the off set.
    /// </summary>
    /// <param name="currentTime">The current time.</param>
    /// <param name="offsetData">The offset data from the tacho</param>
    /// <returns>A new date time wrapper object containing pc date time</returns>
    /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">Cannot convert DateTime</exception>
    private DateTimeWrapper AddOffset(string currentTime, string offsetData)
    {
      bool isNeg = false;
      if (offsetData[0].ToString(CultureInfo.InvariantCulture) == "-")
      {
        isNeg = true;
        offsetData = offsetData.Remove(0, 1);
      }

      string[] offsetDataparts = offsetData.Split(':');

      try
      {
        // Needs two-digit hour and minute, because the fixed positions would split "9:05" wrongly;
        // GetDateTimes pads the tacho time to two digits before passing it in.
        string timePart = currentTime.Substring(0, currentTime.IndexOf(" ")).Trim();
        string datePart = currentTime.Substring(currentTime.IndexOf(" ")).Trim();
        string dayStr = datePart.Substring(0, 2);
        string monthStr = datePart.Substring(3, 2);
        string yearStr = datePart.Substring(6);
        string hourStr = timePart.Substring(0, 2);
        string minutStr = timePart.Substring(3, 2);
        int datePartDay;
        int datePartMonth;
        int datePartYear;
        int datePartHour;
        int datePartMin;
        if (int.TryParse(dayStr, out datePartDay) && int.TryParse(monthStr, out datePartMonth) && int.TryParse(yearStr, out datePartYear)
            && int.TryParse(hourStr, out datePartHour) && int.TryParse(minutStr, out datePartMin))
        {
          var datetime = new DateTime(datePartYear, datePartMonth, datePartDay, datePartHour, datePartMin, 0);

          Trace.WriteLine(datetime.Date.ToLongDateString());

          int hourOffset = int.Parse(offsetDataparts[0]);
          int minOffeset = int.Parse(offsetDataparts[1]);

          if (isNeg)
          {
            // Hours and minutes are both subtracted for a negative offset, so -01:30 moves 12:00
            // to 10:30 and can roll back into the previous day.
            datetime = datetime.AddHours(-hourOffset);
            datetime = datetime.AddMinutes(-minOffeset);
          }
          else
          {
            datetime = datetime.AddHours(hourOffset);
            datetime = datetime.AddMinutes(minOffeset);
          }

          return new DateTimeWrapper()
               {
                 Date = datetime.Day.ToString().PadLeft(2, '0') + "." + datetime.Month.ToString().PadLeft(2, '0') + "." + datetime.Year.ToString(),
                 Time = datetime.Hour + ":" + datetime.Minute
               };
        }

        // Returns null when any part does not parse; GetDateTimes then dereferences it and fails.
        return null;
      }
      catch (Exception ex)
      {
        throw new Common.XCut.SyleliaExceptions.SyleliaException("Cannot convert DateTime", ex, Common.XCut.Enum.EnumErrorCode.ERROR_VALUE_IS_INVALID_AN_UNDEFINED_REASON,
                    new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo() { SupportingData = "currentTime = " + currentTime + " : offsetData = " + offsetData });
      }
    }

    /// <summary>
    /// Disposes of managed objects.
    /// </summary>
    protected override void DisposeOfManagedObjects()
    {
      base.DisposeOfManagedObjects();
    }

    #endregion

    /// <summary>
    /// Disposes of unmanaged objects.
    /// </summary>
    protected override void DisposeOfUnmanagedObjects()
    {
      base.DisposeOfUnmanagedObjects();
    }
  }
}
