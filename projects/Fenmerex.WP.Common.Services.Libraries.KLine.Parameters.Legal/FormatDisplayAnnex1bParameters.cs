using System;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    /// <summary>
    /// Class used to implement the specific K-line parameters for the Annex 1B display (Digital and Analogue).
    /// Format methods converts the data to the correct format
    /// Read methods reads directly from the board/tacho
    /// </summary>
    public class FormatDisplayAnnex1bParameters : IFormatDisplayAnnex1bParameters
    {
        /// <summary>
        /// K-line message routines
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Response structure
        /// </summary>
        private KlineHeader.responseMesssage initResponse = new KlineHeader.responseMesssage();

        /// <summary>
        /// Digital RDI first data byte
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        /// <summary>
        /// Formats the time, date and offset from UTC
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>time, date and offset from UTC as string</returns>
        public string FormatTimeDateOffset(IInterfaceComms boardComms, string tacho)
        {
            // The three parts are filled separately in each tacho branch, and any of them can end
            // up null when the tacho reports its unavailable marker.
            string time;
            string date;
            string timeOffset;

            // The "1324" branch makes two separate reads, one for the date/time count and one for
            // the offset. Every other tacho value goes through FormatTimeDate, whose single 8-byte
            // result carries time, date and offset together.
            if (tacho == "1324")
            {
                // Only the hours, minutes, days, months and years fields of the struct returned by
                // DateFromSeconds are used below.
                DateTimeConversion.DateTimeConversion dateConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                // Bytes 5 to 8 of the response are combined little-endian. The reader throws on a
                // failed read, so nothing below runs in that case.
                uint tachoTimeDate = FormatTimeDate1324(boardComms, tacho);

                // This code treats 0xFEFFFFFF as "not available": time and date both become null
                // and that count is never converted into a calendar value.
                if (tachoTimeDate == 0xFEFFFFFF)
                {
                    time = null;
                    date = null;
                }
                else
                {
                    timeStruct = dateConversion.DateFromSeconds(tachoTimeDate);

                    // Hours and minutes are padded to two digits, so hours 7 and minutes 5 give
                    // "07:05".
                    time = Convert.ToString(timeStruct.hours).PadLeft(2, '0') + ":" + Convert.ToString(timeStruct.minutes).PadLeft(2, '0');
                    // Day and month are padded but the year is written as returned, so days 3 and
                    // months 9 give "03.09." followed by the year.
                    date = Convert.ToString(timeStruct.days).PadLeft(2, '0') + "." + Convert.ToString(timeStruct.months).PadLeft(2, '0') + "." + Convert.ToString(timeStruct.years);
                }

                // Starting empty means a positive offset gets no sign; the string becomes "-" only
                // in the negative branch below.
                timeOffset = string.Empty;
                // This second, independent read returns a signed seconds count held in a uint.
                uint tachoTimeOffset = FormatTimeOffset1324(boardComms, tacho);

                // The unavailable marker is tested before the sign test, so 0xFEFFFFFF is never
                // shown as a negative offset.
                if (tachoTimeOffset == 0xFEFFFFFF)
                {
                    timeOffset = null;
                }
                else
                {
                    // Values above 0x7FFFFFFF have the top bit set and are read as
                    // two's-complement negatives.
                    if (tachoTimeOffset > 0x7FFFFFFF)
                    {
                        // This gives the magnitude of the negative value: 0xFFFFE3E0 gives
                        // 0xFFFFFFFF - 0xFFFFE3E0 + 1 = 7200 seconds. For any value in this branch
                        // the sum stays within uint.
                        tachoTimeOffset = uint.MaxValue - tachoTimeOffset + 1;
                        timeOffset = "-";
                    }

                    // Only hours and whole minutes are shown, and leftover seconds are dropped:
                    // 7200 gives "-02:00" and 5400 gives "01:30". Hours are padded to at least two
                    // digits but are not capped.
                    timeOffset = timeOffset + Convert.ToString(tachoTimeOffset / 3600).PadLeft(2, '0') + ":" 
                        + Convert.ToString((tachoTimeOffset % 3600) / 60).PadLeft(2, '0');
                }
            }
            else
            {
                // For any tacho other than "1324", digital ones included, FormatTimeDate chooses
                // the RDI and throws on a failed read.
                byte[] timeDateTimeOffsetBuffer = FormatTimeDate(boardComms, tacho);

                // A 0xFE in any of the six time and date bytes marks the whole reading
                // unavailable, and the offset is dropped with it. Offset bytes 6 and 7 are not
                // tested.
                if (timeDateTimeOffsetBuffer[0] == 0xFE
                    || timeDateTimeOffsetBuffer[1] == 0xFE
                    || timeDateTimeOffsetBuffer[2] == 0xFE
                    || timeDateTimeOffsetBuffer[3] == 0xFE
                    || timeDateTimeOffsetBuffer[4] == 0xFE
                    || timeDateTimeOffsetBuffer[5] == 0xFE)
                {
                    time = null;
                    date = null;
                    timeOffset = null;
                }
                else
                {
                    // populate string version of the RDIs
                    time = Convert.ToString(timeDateTimeOffsetBuffer[2]).PadLeft(2, '0') + ":" + Convert.ToString(timeDateTimeOffsetBuffer[1]).PadLeft(2, '0');
                    // Byte 5 counts years from 1985, so a byte value n is shown as 1985 + n.
                    date = Convert.ToString(timeDateTimeOffsetBuffer[3]).PadLeft(2, '0') + "." + Convert.ToString(timeDateTimeOffsetBuffer[4]).PadLeft(2, '0') +
                        "." + Convert.ToString((timeDateTimeOffsetBuffer[5] + 1985));

                    // offsetMinutes holds only the magnitude; the sign is carried by the string
                    // prefix.
                    short offsetMinutes = 0;
                    timeOffset = string.Empty;

                    // FormatTimeDate has already removed 125 and wrapped the result into a byte,
                    // so values above 127 stand for negative amounts (raw 124 becomes 255, meaning
                    // -1). A minus sign is used if either the hours byte or the minutes byte is
                    // negative.
                    if ((timeDateTimeOffsetBuffer[7] > 127) ||  (timeDateTimeOffsetBuffer[6] > 127))
                    {
                        timeOffset = "-";
                    }
                    if (timeDateTimeOffsetBuffer[7] > 127)
                    {
                        // This is the two's-complement magnitude of the hours byte, in minutes:
                        // 255 gives (255 - 255 + 1) * 60 = 60.
                        offsetMinutes = (short)((255 - timeDateTimeOffsetBuffer[7] + 1) * 60);
                    }
                    else
                    {
                        offsetMinutes = (short)(timeDateTimeOffsetBuffer[7] * 60);
                    }
                    if (timeDateTimeOffsetBuffer[6] > 127)
                    {
                        // The minutes magnitude is added to the hours magnitude: hours 255 and
                        // minutes 226 give 60 + 30 = 90, which is shown as "-01:30".
                        offsetMinutes += (short)(255 - timeDateTimeOffsetBuffer[6] + 1);
                    }
                    else
                    {
                        // Positive minutes are added as they are: hours 2 and minutes 15 give 135,
                        // which is shown as "02:15".
                        offsetMinutes += timeDateTimeOffsetBuffer[6];
                    }
                    //convert to string
                    timeOffset = timeOffset + Convert.ToString(offsetMinutes / 60).PadLeft(2, '0') + ":" + Convert.ToString(offsetMinutes % 60).PadLeft(2, '0');
                }
            }
            // C# concatenation treats null as an empty string, so unavailable parts leave only
            // their separating spaces. With all three parts null the result is two spaces.
            return time + " " + date + " " + timeOffset;
        }

        /// <summary>
        /// Formats the time in format hh:mm
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>time in hh:mm</returns>
        public string FormatTime(IInterfaceComms boardComms, string tacho)
        {
            // This is the same decoding as the time part of FormatTimeDateOffset, but only one
            // read is made: the date/time read for "1324", or FormatTimeDate otherwise.
            string time;

            if (tacho == "1324")
            {
                DateTimeConversion.DateTimeConversion dateConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                uint tachoTimeDate = FormatTimeDate1324(boardComms, tacho);

                // The unavailable marker yields null instead of a string.
                if (tachoTimeDate == 0xFEFFFFFF)
                {
                    time = null;
                }
                else
                {
                    timeStruct = dateConversion.DateFromSeconds(tachoTimeDate);

                    // Only the hours and minutes of the converted struct are used.
                    time = Convert.ToString(timeStruct.hours).PadLeft(2, '0') + ":" + Convert.ToString(timeStruct.minutes).PadLeft(2, '0');
                }
            }
            else
            {
                byte[] timeDateTimeOffsetBuffer = FormatTimeDate(boardComms, tacho);

                // Any 0xFE in bytes 0 to 5 makes the time null, even when the marker is only in a
                // date byte.
                if (timeDateTimeOffsetBuffer[0] == 0xFE
                    || timeDateTimeOffsetBuffer[1] == 0xFE
                    || timeDateTimeOffsetBuffer[2] == 0xFE
                    || timeDateTimeOffsetBuffer[3] == 0xFE
                    || timeDateTimeOffsetBuffer[4] == 0xFE
                    || timeDateTimeOffsetBuffer[5] == 0xFE)
                {
                    time = null;
                }
                else
                {
                    // populate string version of the RDIs
                    time = Convert.ToString(timeDateTimeOffsetBuffer[2]).PadLeft(2, '0') + ":" + Convert.ToString(timeDateTimeOffsetBuffer[1]).PadLeft(2, '0');
                }
            }

            // The result may be null, and callers must handle that.
            return time;
        }

        /// <summary>
        /// Formats the date in format dd:mm:yyyy
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>date in dd:mm:yyyy</returns>
        public string FormatDate(IInterfaceComms boardComms, string tacho)
        {
            // The result uses dots between day, month and year.
            string date;

            if (tacho == "1324")
            {
                DateTimeConversion.DateTimeConversion dateConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                uint tachoTimeDate = FormatTimeDate1324(boardComms, tacho);

                // With the unavailable marker the date is null.
                if (tachoTimeDate == 0xFEFFFFFF)
                {
                    date = null;
                }
                else
                {
                    timeStruct = dateConversion.DateFromSeconds(tachoTimeDate);

                    // The year comes from the struct unpadded, while day and month are padded to
                    // two digits.
                    date = Convert.ToString(timeStruct.days).PadLeft(2, '0') + "." + Convert.ToString(timeStruct.months).PadLeft(2, '0') + "." + Convert.ToString(timeStruct.years);
                }
            }
            else
            {
                byte[] timeDateTimeOffsetBuffer = FormatTimeDate(boardComms, tacho);

                // The same six-byte 0xFE check is used, so a marker in a time byte also makes the
                // date null.
                if (timeDateTimeOffsetBuffer[0] == 0xFE
                    || timeDateTimeOffsetBuffer[1] == 0xFE
                    || timeDateTimeOffsetBuffer[2] == 0xFE
                    || timeDateTimeOffsetBuffer[3] == 0xFE
                    || timeDateTimeOffsetBuffer[4] == 0xFE
                    || timeDateTimeOffsetBuffer[5] == 0xFE)
                {
                    date = null;
                }
                else
                {
                    // populate string version of the RDIs
                    date = Convert.ToString(timeDateTimeOffsetBuffer[3]).PadLeft(2, '0') + "." + Convert.ToString(timeDateTimeOffsetBuffer[4]).PadLeft(2, '0') +
                        "." + Convert.ToString((timeDateTimeOffsetBuffer[5] + 1985));
                }
            }

            // Null when the tacho reports the reading as unavailable.
            return date;
        }

        /// <summary>
        /// Formats the time offset in format hh:mm
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>time offset in hh:mm</returns>
        public string FormatTimeOffset(IInterfaceComms boardComms, string tacho)
        {
            // Only the offset is decoded, so for "1324" just the offset read is made and the
            // date/time read is skipped.
            string timeOffset;

            if (tacho == "1324")
            {
                // An empty prefix means positive; the negative branch below switches it to "-".
                timeOffset = string.Empty;
                uint tachoTimeOffset = FormatTimeOffset1324(boardComms, tacho);

                // The marker test comes before the sign test, as in FormatTimeDateOffset.
                if (tachoTimeOffset == 0xFEFFFFFF)
                {
                    timeOffset = null;
                }
                else
                {
                    if (tachoTimeOffset > 0x7FFFFFFF)
                    {
                        // The value is negated in uint: 0xFFFFFF10 gives 0xEF + 1 = 240 seconds,
                        // which is shown as "-00:04".
                        tachoTimeOffset = uint.MaxValue - tachoTimeOffset + 1;
                        timeOffset = "-";
                    }

                    // Integer division drops the seconds, so 3599 gives "00:59".
                    timeOffset = timeOffset + Convert.ToString(tachoTimeOffset / 3600).PadLeft(2, '0') + ":"
                        + Convert.ToString((tachoTimeOffset % 3600) / 60).PadLeft(2, '0');
                }
            }
            else
            {
                // The non-1324 path still fetches the full 8-byte time, date and offset block from
                // FormatTimeDate.
                byte[] timeDateTimeOffsetBuffer = FormatTimeDate(boardComms, tacho);

                // An offset is shown only when the time and date bytes are valid, because the
                // marker test covers bytes 0 to 5 alone.
                if (timeDateTimeOffsetBuffer[0] == 0xFE
                    || timeDateTimeOffsetBuffer[1] == 0xFE
                    || timeDateTimeOffsetBuffer[2] == 0xFE
                    || timeDateTimeOffsetBuffer[3] == 0xFE
                    || timeDateTimeOffsetBuffer[4] == 0xFE
                    || timeDateTimeOffsetBuffer[5] == 0xFE)
                {
                    timeOffset = null;
                }
                else
                {
                    short offsetMinutes = 0;
                    timeOffset = string.Empty;

                    // The sign is taken from either byte, and both magnitudes are then added
                    // together.
                    if ((timeDateTimeOffsetBuffer[7] > 127) || (timeDateTimeOffsetBuffer[6] > 127))
                    {
                        timeOffset = "-";
                    }
                    if (timeDateTimeOffsetBuffer[7] > 127)
                    {
                        // An hours byte of 254 means -2 hours: (255 - 254 + 1) * 60 = 120 minutes.
                        offsetMinutes = (short)((255 - timeDateTimeOffsetBuffer[7] + 1) * 60);
                    }
                    else
                    {
                        offsetMinutes = (short)(timeDateTimeOffsetBuffer[7] * 60);
                    }
                    if (timeDateTimeOffsetBuffer[6] > 127)
                    {
                        // A minutes byte of 226 adds 30, so together with hours 254 the result is
                        // 150 minutes, shown as "-02:30".
                        offsetMinutes += (short)(255 - timeDateTimeOffsetBuffer[6] + 1);
                    }
                    else
                    {
                        offsetMinutes += timeDateTimeOffsetBuffer[6];
                    }
                    //convert to string
                    timeOffset = timeOffset + Convert.ToString(offsetMinutes / 60).PadLeft(2, '0') + ":" + Convert.ToString(offsetMinutes % 60).PadLeft(2, '0');
                }
            }

            // Null when the reading is unavailable; otherwise "hh:mm" with an optional leading
            // "-".
            return timeOffset;
        }

        /// <summary>
        /// Reads the time date and time offset from the tacho
        /// </summary>
        /// <remarks>
        /// Format
        /// Byte 0 Seconds
        /// Byte 1 Minutes
        /// Byte 2 Hours
        /// Byte 3 Day
        /// Byte 4 Month
        /// Byte 5 Years from 1985
        /// Byte 6 Minutes Offset
        /// Byte 7 Hours Offset
        /// </remarks>
        /// <param name="boardComms">Communications interface</param>
        /// <returns>8 byte array containing the time, date and time offset</returns>
        public byte[] FormatTimeDate(IInterfaceComms boardComms, string tacho)
        {
            // Both branches either fill all eight bytes or throw, so the initial zeros are never
            // returned.
            byte[] tachoData = new byte[8];

            // Analogue "2400" and "2200" data starts at response index 6. Every other tacho value,
            // "1324" included, takes the digital read, whose data starts at
            // DIGITAL_FIRST_DATA_BYTE.
            if (tacho == "2400" || tacho == "2200")
            {
                // rdi_Current_Date_Time is read through the analogue overload of ReadData with a
                // final argument of true, as most analogue reads here use.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Current_Date_Time, true);

                if (tachoResponse.status)
                {
                    //Offsets are sent with 125 added so that negative offsets can be represented
                    tachoData[0] = (byte)(tachoResponse.receivedData[6] / 4); //Seconds
                    // The response orders the fields as seconds, minutes, hours, month, day, year,
                    // minute offset and hour offset. The output swaps day and month to match the
                    // documented layout.
                    tachoData[1] = tachoResponse.receivedData[7]; //Minutes
                    tachoData[2] = tachoResponse.receivedData[8]; //Hours
                    // The raw day value is divided by four and rounded up, so 60 gives 15 and 61
                    // gives 16.
                    if ((tachoResponse.receivedData[10] % 4) == 0) //Day
                    {
                        tachoData[3] = (byte)(tachoResponse.receivedData[10] / 4);
                        tachoData[4] = tachoResponse.receivedData[9]; //Month
                        tachoData[5] = tachoResponse.receivedData[11]; //Year
                    }
                    else
                    {
                        // Any remainder raises the day by one; month and year are copied the same
                        // way in both branches.
                        tachoData[3] = (byte)((tachoResponse.receivedData[10] / 4) + 1);
                        tachoData[4] = tachoResponse.receivedData[9]; //Month
                        tachoData[5] = tachoResponse.receivedData[11]; //Year
                    }

                    // The subtraction happens in int and the cast back to byte wraps, so raw 124
                    // becomes 255 and raw 125 becomes 0. The format methods then read values above
                    // 127 as negative.
                    tachoData[6] = (byte)(tachoResponse.receivedData[12] - 125);
                    // The hours offset goes into byte 7, and the format methods multiply it by 60
                    // before adding the minutes from byte 6.
                    tachoData[7] = (byte)(tachoResponse.receivedData[13] - 125);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    // The analogue branch passes false to DetermineKlineResponseError and the
                    // digital branch passes true; the resulting code is carried in the exception.
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    // The SupportingData tag tells the failing reads apart, and the digital branch
                    // uses a different tag.
                    _exceptionInfo.SupportingData = "analogue_RDI_TD";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                // The EnumKLineDigital value is cast to KlineDigitalRDITypes to select the digital
                // ReadData overload. An enum cast keeps the numeric value, so the read depends on
                // the two enums having matching numbers.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Time_Date);

                if (tachoResponse.status)
                {
                    //Offsets are sent with 125 added so that negative offsets can be represented
                    tachoData[0] = (byte)(tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] / 4); //Seconds
                    // The field order matches the analogue layout shifted to start at index 7:
                    // minutes at 8, hours at 9, month at 10, day at 11, year at 12, and the
                    // offsets at 13 and 14.
                    tachoData[1] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]; //Minutes
                    tachoData[2] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2]; //Hours
                    // The raw day value is again divided by four and rounded up, so both 121 and
                    // 124 give 31.
                    if ((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] % 4) == 0) //Day
                    {
                        tachoData[3] = (byte)(tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4);
                        tachoData[4] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3]; //Month
                        tachoData[5] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 5]; //Year
                    }
                    else
                    {
                        tachoData[3] = (byte)((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4) + 1);
                        tachoData[4] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3]; //Month
                        tachoData[5] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 5]; //Year
                    }

                    // As in the analogue branch, 125 is removed and the result wraps into a byte.
                    tachoData[6] = (byte)(tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 6] - 125);
                    tachoData[7] = (byte)(tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 7] - 125);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    // The error path mirrors the analogue one but passes true and uses the digital
                    // tag.
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_TD";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            // Callers check only bytes 0 to 5 for the 0xFE marker before they use bytes 6 and 7.
            return tachoData;
        }

        /// <summary>
        /// Reads the time date 1324 type
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>time and date unsigned int</returns>
        public uint FormatTimeDate1324(IInterfaceComms boardComms, string tacho)
        {
            // The value stays 0 when tacho is not "1324", because no read is made then. The
            // callers in this class call it only in their "1324" branches.
            uint time_date = 0;

            if (tacho == "1324")
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Current_Date_Time, true);

                if (tachoResponse.status)
                {
                    // Bytes 5 to 8 are combined little-endian, so 10 27 00 00 gives 0x2710 =
                    // 10000. Bytes FF FF FF FE give 0xFEFFFFFF, which the format methods treat as
                    // unavailable.
                    time_date = (uint)(tachoResponse.receivedData[5] + (tachoResponse.receivedData[6] << 8) + (tachoResponse.receivedData[7] << 16) + (tachoResponse.receivedData[8] << 24));
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    // A failed read throws instead of returning the marker, so callers get either
                    // a value or an exception.
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_TD";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return time_date;
        }

        /// <summary>
        /// Reads the time date time offset 1324 type
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>time date time offset unsigned int</returns>
        public uint FormatTimeOffset1324(IInterfaceComms boardComms, string tacho)
        {
            // For tachos other than "1324" the method returns 0 without making any read.
            uint time_date_offset = 0;

            if (tacho == "1324")
            {
                // This reads rdi_Current_Offset, which is a different RDI from the date/time read
                // above.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Current_Offset, true);

                if (tachoResponse.status)
                {
                    // The layout is the same little-endian one as the date/time value. The result
                    // is a two's-complement seconds count, so 0xFFFFE3E0 means -7200.
                    time_date_offset = (uint)(tachoResponse.receivedData[5] + (tachoResponse.receivedData[6] << 8) + (tachoResponse.receivedData[7] << 16) + (tachoResponse.receivedData[8] << 24));
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    // The tag differs from the date/time read's, so the two failures can be told
                    // apart.
                    _exceptionInfo.SupportingData = "analogue_RDI_TD_OFF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return time_date_offset;
        }

        /// <summary>
        /// Reads the characteristic coefficient from the tacho
        /// </summary>
        /// <remarks>
        /// ω = w coefficient
        /// </remarks>
        /// <param name="boardComms">Communications interface</param>
        /// <returns>ω factor that is an unsigned int</returns>
        public ushort FormatWfactor(IInterfaceComms boardComms, string tacho)
        {
            // Every branch below either assigns this value or throws.
            ushort W_factor = 0;

            // All three analogue types share the rdi_Characteristic_Coefficient read, and the byte
            // layout is then chosen per type.
            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Characteristic_Coefficient, true);

                if (tachoResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // The value is two bytes big-endian from index 6, so 0x1F 0x40 gives 8000.
                        W_factor = (ushort)((tachoResponse.receivedData[6] * 256) + tachoResponse.receivedData[7]);
                    }
                    else
                    {
                        // The 1324 data is little-endian from index 5. In C#'s default unchecked
                        // context the cast to ushort keeps only the low 16 bits, so only bytes 5
                        // and 6 reach the result: 40 1F 00 00 gives 8000.
                        W_factor = (ushort)((tachoResponse.receivedData[8] << 24) + 
                            (tachoResponse.receivedData[7] << 16) +
                            (tachoResponse.receivedData[6] << 8) +
                            tachoResponse.receivedData[5]);
                    }
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    // Analogue failures pass false here, and the digital branch below passes true.
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_WVCF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                // Digital tachos read the W RDI, and the enum cast selects the digital ReadData
                // overload.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.W);

                if (tachoResponse.status)
                {
                    // The value is big-endian from index 7, so 0x1F 0x40 gives 8000.
                    W_factor = (ushort)((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] * 256) + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_WVCF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return W_factor;
        }

        /// <summary>
        /// Reads the vehicle characteristic from the tacho
        /// </summary>
        /// <remarks>
        /// K = k factor
        /// </remarks>
        /// <returns>K factor that is an unsigned int</returns>
        public ushort FormatKfactor(IInterfaceComms boardComms, string tacho)
        {
            ushort K_factor = 0;

            // The dispatch is the same as in FormatWfactor: analogue types read
            // rdi_Vehicle_Characteristic and all others read the digital K RDI.
            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Vehicle_Characteristic, true);

                if (tachoResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // The value is two bytes big-endian from index 6.
                        K_factor = (ushort)((tachoResponse.receivedData[6] * 256) + tachoResponse.receivedData[7]);
                    }
                    else
                    {
                        // For 1324 the byte order is reversed, with byte 6 high and byte 5 low, so
                        // 40 1F gives 8000.
                        K_factor = (ushort)((tachoResponse.receivedData[6] * 256) + tachoResponse.receivedData[5]);
                    }
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_KF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.K);

                if (tachoResponse.status)
                {
                    // Digital K uses the same big-endian pair as W, starting at index 7.
                    K_factor = (ushort)((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] * 256) + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_KF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return K_factor;
        }

        /// <summary>
        /// Reads the accumulated distance from the tacho
        /// </summary>
        /// <returns>odometer reading that is an unsigned int</returns>
        public uint FormatOdometer(IInterfaceComms boardComms, string tacho)
        {
            // This is an unsigned 32-bit raw count, built with uint multipliers so the arithmetic
            // below is done in uint.
            uint odo = 0;

            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                // This is the analogue odometer read, and the byte layout is chosen per type
                // below.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Odometer, true);

                if (tachoResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // The value is four bytes big-endian from index 6, so 00 01 E2 41 gives
                        // 123457.
                        odo = tachoResponse.receivedData[6] * 16777216u + tachoResponse.receivedData[7] * 65536u + tachoResponse.receivedData[8] * 256u + tachoResponse.receivedData[9];
                    }
                    else
                    {
                        // 1324 uses bytes 5 to 8 little-endian, the same order as its date/time
                        // value, so 41 E2 01 00 gives 123457.
                        odo = tachoResponse.receivedData[8] * 16777216u + tachoResponse.receivedData[7] * 65536u + tachoResponse.receivedData[6] * 256u + tachoResponse.receivedData[5];
                    }
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_HRTVD";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                // Digital tachos read the high-resolution total distance RDI.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.High_Res_Total_Vehicle_Distance);

                if (tachoResponse.status)
                {
                    // The value is big-endian over indices 7 to 10, so 00 01 E2 41 gives 123457.
                    odo = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] * 16777216u + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] * 65536u + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2] * 256u + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3];
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_HRTVD";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return odo;
        }

        /// <summary>
        /// Converts Odometer Reading to Km
        /// </summary>
        /// <returns>Odometer Reading in Km</returns>
        public decimal FormatOdometerToKm(IInterfaceComms boardComms, string tacho)
        {
            // The raw count is 200 per km, so this gives tenths of a km: 123457 becomes 6172.850 (617.285 km).
            decimal odoKmReading = FormatOdometer(boardComms, tacho);

            // Only DivideByZeroException is caught here, so a failed read inside FormatOdometer
            // still reaches the caller as a communication exception.
            try
            {
                // The division is done in decimal and then rounded to three places with midpoints
                // going away from zero, so a raw 7 gives 0.35 and a raw 1 gives 0.05.
                odoKmReading = Math.Round((odoKmReading / 20), 3, MidpointRounding.AwayFromZero);
            }
            catch (DivideByZeroException)
            {
                odoKmReading = 0;
            }

            return odoKmReading;
        }

        /// <summary>
        /// Reads the tyre effective circumference from the tacho
        /// </summary>
        /// <remarks>
        /// l = l factor
        /// </remarks>
        /// <returns>l factor that is an unsigned int</returns>
        public ushort FormatLFactor(IInterfaceComms boardComms, string tacho)
        {
            ushort L_factor = 0;

            // Analogue types read rdi_Tyre_Circumference, and all others use the digital L RDI.
            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Tyre_Circumference, true);

                if (tachoResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // 2400 and 2200 divide the big-endian value by 8 with integer division, so
                        // 0x41A0 = 16800 gives 2100 and 16807 also gives 2100.
                        L_factor = (ushort)((tachoResponse.receivedData[6] * 256 + tachoResponse.receivedData[7]) / 8);
                    }
                    else
                    {
                        // 1324 keeps the little-endian value from bytes 5 and 6 without dividing
                        // it by 8.
                        L_factor = (ushort)((tachoResponse.receivedData[6] * 256) + tachoResponse.receivedData[5]); //measurement in mm
                    }
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_LF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.L);

                if (tachoResponse.status)
                {
                    // The digital scaling matches 2400 and 2200: the value is big-endian from
                    // index 7, divided by 8 and truncated.
                    L_factor = (ushort)(((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] * 256) + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]) / 8); //measurement in mm
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_LF";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return L_factor;
        }

        /// <summary>
        /// Reads the tyre size from the tacho
        /// </summary>
        /// <returns>Tyre size in 15 character string, returns null if not readable</returns>
        public string FormatTyreSize(IInterfaceComms boardComms, string tacho)
        {
            // The tacho argument is not consulted, and the digital Tyre_Size RDI is read for every
            // tacho type.
            string tyreSize = null;

            KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Tyre_Size);

            if (tachoResponse.status)
            {
                // ConvertToAscii receives the whole response along with the start index of the
                // data bytes.
                tyreSize = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {
                string LogMessage = "Error reading RDI";
                EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                _exceptionInfo.SupportingData = "digital_RDI_TS";
                throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
            }

            return tyreSize;
        }

        /// <summary>
        /// Reads the next calibration date and time
        /// </summary>
        /// <returns>next calibration date 3 bytes [0] days (0-31), [1] months (1-12), [2] years from 1985 (0-255)</returns>
        public byte[] FormatNextCalDate(IInterfaceComms boardComms, string tacho)
        {
            // The three output bytes are in day, month, year order, although the response carries
            // the month first.
            byte[] nextCalDate = new byte[3];

            KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Next_Calibration_Date);

            if (tachoResponse.status)
            {
                // The day is the byte at index 8 divided by four and truncated, so 61 gives 15.
                nextCalDate[0] = (byte)(tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] / 4);
                // The month at index 7 is copied unchanged. The year at index 9 stays a count from
                // 1985, and the caller adds that base.
                nextCalDate[1] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                nextCalDate[2] = tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2];
            }
            else
            {
                string LogMessage = "Error reading RDI";
                EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                _exceptionInfo.SupportingData = "digital_RDI_NCD";
                throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
            }

            return nextCalDate;
        }

        /// <summary>
        /// Reads the vehicle registration number and nation from the tacho
        /// </summary>
        /// <returns>vehicle registration number and nation as a string</returns>
        public string FormatVehRegNation(IInterfaceComms boardComms, string tacho)
        {
            // As with FormatTyreSize, the read is digital for every tacho type.
            string VRN_nation = null;

            KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Vehicle_Registration_Number_and_Nation);

            if (tachoResponse.status)
            {
                // The text starts at index 7, while FormatVrn reads its own RDI and starts one
                // byte later.
                VRN_nation = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {
                string LogMessage = "Error reading RDI";
                EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                _exceptionInfo.SupportingData = "digital_RDI_RMS";
                throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
            }

            return VRN_nation;
        }

        /// <summary>
        /// Reads the vehicle registration number from the tacho
        /// </summary>
        /// <returns>vehicle registration number as a string</returns>
        public string FormatVrn(IInterfaceComms boardComms, string tacho)
        {
            string _vrn = null;

            KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Vehicle_Registration_Number);

            if (tachoResponse.status)
            {
                // Conversion starts at index 8, skipping the first data byte of this RDI.
                _vrn = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, DIGITAL_FIRST_DATA_BYTE+1);
            }
            else
            {
                string LogMessage = "Error reading RDI";
                EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                _exceptionInfo.SupportingData = "digital_RDI_VRN";
                throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
            }

            return _vrn;
        }

        /// <summary>
        /// Formats the maximum authorised speed of vehicle
        /// </summary>
        /// <param name="boardComms">Communications interface</param>
        /// <param name="tacho">tacho</param>
        /// <returns>speed in km/h</returns>
        public ushort FormatSpeedAuthorised(IInterfaceComms boardComms, string tacho)
        {
            ushort speed = 0;

            // Only 2400 and 2200 take the analogue rdi_SpeedLimit read; "1324" and every other
            // value go to the digital Speed_Authorised RDI.
            if (tacho == "2400" || tacho == "2200")
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_SpeedLimit, true);

                if (tachoResponse.status)
                {
                    // Only byte 6 is used, multiplied by 256, so a byte of 90 gives 23040.
                    speed = (ushort)(tachoResponse.receivedData[6] * 256);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_SA";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Speed_Authorised);

                if (tachoResponse.status)
                {
                    // The digital speed is two bytes big-endian from index 7, so 0x00 0x5A gives
                    // 90.
                    speed = (ushort)((tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] * 256) + tachoResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_SA";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return speed;
        }

        /// <summary>
        /// Reads the vehicle identification number
        /// </summary>
        /// <returns>vehicle id as string</returns>
        public string FormatVin(IInterfaceComms boardComms, string tacho)
        {
            string VIN = null;

            if (tacho == "2400" || tacho == "2200" || tacho == "1324")
            {
                // Unlike the other analogue reads in this class, the last ReadData argument here
                // is false.
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.rdi_Vehicle_Identification_Number, false);

                if (tachoResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // For 2400 and 2200 the text starts at index 7, one past the usual
                        // analogue data start of 6.
                        VIN = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, 7);
                    }
                    else
                    {
                        // For 1324 the text starts at index 6, one past its usual data start of 5.
                        VIN = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, 6);
                    }
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, false);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "analogue_RDI_VIN";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }
            else
            {
                KlineHeader.responseMesssage tachoResponse = _klineRoutine.ReadData(boardComms, (Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes)EnumKLineDigital.Vehicle_ID_Number);

                if (tachoResponse.status)
                {
                    // The digital VIN text starts at the normal digital data index of 7.
                    VIN = _klineRoutine.ConvertToAscii(tachoResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(tachoResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_VIN";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return VIN;
        }

        /// <summary>
        /// Reads the sensor serial number
        /// </summary>
        /// <remarks>
        /// 8 byte serial number is formatted from a iButton structure
        /// </remarks>
        /// <returns>serial number</returns>
        public string FormatDsrcSerialNumber(IInterfaceComms boardComms, string tacho)
        {
            // The string stays empty for tacho types that no branch handles, and after a failed
            // Intellic_1C read.
            string serialNumber = string.Empty;
            // Eight bytes are copied out of the response: bytes 0 to 3 form the number, bytes 4 to
            // 6 become two characters each, and byte 7 is labelled as the CRC.
            byte[] responseBuffer = new byte[8];
            uint serialNum = 0;
            int outValue;

            // SE5000_Connekt and Intellic_1C share the formatting below, but they read different
            // RDIs and handle a failed read differently. 1381_1C is handled in the else branch.
            if (tacho == "SE5000_Connekt" || tacho == "Intellic_1C")
            {
                if (tacho == "SE5000_Connekt")
                {
                    // Read the data read from the tacho.
                    initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRC_Serial_Number);
                }
                else
                {
                    initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRC_Serial_Number_OLD_MSG);
                }
                // initResponse is a field, so it still holds this response after the method
                // returns.
                if (initResponse.status)
                {
                    // Array.Copy throws if the response holds fewer than 15 bytes, because eight
                    // bytes are taken from index 7.
                    Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, responseBuffer, 0, 8);

                    //Serial number
                    serialNum = ((uint)responseBuffer[0] << 24);
                    // Bytes 0 to 3 form a big-endian number, so 00 00 30 39 gives 12345.
                    serialNum += ((uint)responseBuffer[1] << 16);
                    serialNum += (uint)(responseBuffer[2] << 8);
                    serialNum += (uint)(responseBuffer[3]);
                    // D10 pads to ten digits, so 12345 becomes "0000012345". The largest uint also
                    // has ten digits, so this part is always ten characters long.
                    serialNumber = serialNum.ToString("D10");

                    //First 2 hex bytes
                    outValue = ((responseBuffer[4] & 0xF0) >> 4) + 48;
                    // 48 is the code of '0', so each nibble of bytes 4 and 5 becomes '0' plus its
                    // value with no letter step, and 0x12 gives "12".
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[4] & 0x0F) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Next 2 hex bytes
                    outValue = ((responseBuffer[5] & 0xF0) >> 4) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[5] & 0x0F) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Next 2 hex bytes
                    outValue = ((responseBuffer[6] & 0xF0) >> 4) + 48;
                    // A code above 57 ('9') is moved up by 7 to land on 'A' (65), so nibble 0xC
                    // gives 60 and then 67, which is 'C'.
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[6] & 0x0F) + 48;
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Crc
                    outValue = ((responseBuffer[7] & 0xF0) >> 4) + 48;
                    // The same hex step is applied to both nibbles of byte 7, the byte labelled as
                    // the CRC.
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[7] & 0x0F) + 48;
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    // The finished string has 18 characters, ten digits plus eight from bytes 4 to
                    // 7; bytes 00 00 30 39 12 34 AB 5F give "00000123451234AB5F".
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                }
                else
                {
                    // A failed read throws for SE5000_Connekt but leaves Intellic_1C with an empty
                    // string.
                    if (tacho != "Intellic_1C")
                    {
                        string LogMessage = "Error reading RDI";
                        EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                        SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                        _exceptionInfo.SupportingData = "digital_RDI_DSRCSN";
                        throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                    }
                    else// set to blank if can't read the data from a 1c device.
                    { serialNumber = string.Empty; }
                }
            }
            else
            {
                // 1381_1C reads the OLD_MSG RDI like Intellic_1C, but a failed read throws with
                // its own tag. Any other tacho skips every read and returns an empty string.
                if (tacho == "1381_1C")
                {
                    initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRC_Serial_Number_OLD_MSG);
                    if (initResponse.status)
                    {
                        // This uses the same copy from index 7 and the same 18-character layout as
                        // the branch above.
                        Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, responseBuffer, 0, 8);

                        //Serial number
                        serialNum = ((uint)responseBuffer[0] << 24);
                        serialNum += ((uint)responseBuffer[1] << 16);
                        serialNum += (uint)(responseBuffer[2] << 8);
                        serialNum += (uint)(responseBuffer[3]);
                        // This produces ten zero-padded digits from the big-endian bytes 0 to 3.
                        serialNumber = serialNum.ToString("D10");

                        //First 2 hex bytes
                        outValue = ((responseBuffer[4] & 0xF0) >> 4) + 48;
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        outValue = (responseBuffer[4] & 0x0F) + 48;
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        //Next 2 hex bytes
                        outValue = ((responseBuffer[5] & 0xF0) >> 4) + 48;
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        outValue = (responseBuffer[5] & 0x0F) + 48;
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        //Next 2 hex bytes
                        outValue = ((responseBuffer[6] & 0xF0) >> 4) + 48;
                        // The hex step works as above, so nibble 0xA gives 58 and then 65, which
                        // is 'A'.
                        if (outValue > 57)
                        {
                            outValue = outValue + 7;
                        }
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        outValue = (responseBuffer[6] & 0x0F) + 48;
                        if (outValue > 57)
                        {
                            outValue = outValue + 7;
                        }
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        //Crc
                        outValue = ((responseBuffer[7] & 0xF0) >> 4) + 48;
                        if (outValue > 57)
                        {
                            outValue = outValue + 7;
                        }
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                        outValue = (responseBuffer[7] & 0x0F) + 48;
                        if (outValue > 57)
                        {
                            outValue = outValue + 7;
                        }
                        serialNumber = serialNumber + Convert.ToChar(outValue);
                    }
                    else
                    {
                        string LogMessage = "Error reading RDI";
                        EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                        SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                        _exceptionInfo.SupportingData = "digital_RDI_QUARIREX_DSRCSN";
                        throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                    }
                }
            }

            // The result is an empty string for unhandled types or a failed Intellic_1C read, and
            // the 18-character form otherwise.
            return serialNumber;
        }

        /// <summary>
        /// Reads the motion sensor serial number
        /// </summary>
        /// <remarks>
        /// 8 byte serial number is formatted from a iButton structure
        /// </remarks>
        /// <returns>serial number</returns>
        public string FormatMotionSensorSerialNumber(IInterfaceComms boardComms, string tacho)
        {
            // Only SE5000_Connekt is read; for any other tacho the empty string is returned
            // without a read.
            string serialNumber = string.Empty;
            byte[] responseBuffer = new byte[8];
            uint serialNum = 0;
            int outValue;

            if (tacho == "SE5000_Connekt")
            {
                // Read the data read from the tacho.
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.Motion_Sensor_Serial_Number);

                // The response overwrites the shared initResponse field, as in
                // FormatDsrcSerialNumber.
                if (initResponse.status)
                {
                    // The layout is the same eight bytes from index 7 as the DSRC serial number,
                    // and a short response makes Array.Copy throw.
                    Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, responseBuffer, 0, 8);

                    //Serial number
                    serialNum = ((uint)responseBuffer[0] << 24);
                    serialNum += ((uint)responseBuffer[1] << 16);
                    serialNum += (uint)(responseBuffer[2] << 8);
                    serialNum += (uint)(responseBuffer[3]);
                    // This produces ten zero-padded digits from the big-endian bytes 0 to 3, so 00
                    // 00 30 39 gives "0000012345".
                    serialNumber = serialNum.ToString("D10");

                    //First 2 hex bytes
                    outValue = ((responseBuffer[4] & 0xF0) >> 4) + 48;
                    // Bytes 4 and 5 are mapped nibble by nibble to '0' plus the value, without the
                    // letter step.
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[4] & 0x0F) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Next 2 hex bytes
                    outValue = ((responseBuffer[5] & 0xF0) >> 4) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[5] & 0x0F) + 48;
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Next 2 hex bytes
                    outValue = ((responseBuffer[6] & 0xF0) >> 4) + 48;
                    // Bytes 6 and 7 get the letter step, so nibble 0xF gives 63 and then 70, which
                    // is 'F'.
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[6] & 0x0F) + 48;
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    //Crc
                    outValue = ((responseBuffer[7] & 0xF0) >> 4) + 48;
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                    outValue = (responseBuffer[7] & 0x0F) + 48;
                    if (outValue > 57)
                    {
                        outValue = outValue + 7;
                    }
                    serialNumber = serialNumber + Convert.ToChar(outValue);
                }
                else
                {
                    string LogMessage = "Error reading RDI";
                    // A failed read throws here, and no tacho type in this method falls back to an
                    // empty string.
                    EnumErrorCode errorResponse = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                    SyleliaAppExtendedExceptionInfo _exceptionInfo = new SyleliaAppExtendedExceptionInfo();
                    _exceptionInfo.SupportingData = "digital_RDI_MSESN";
                    throw new SyleliaCommunicationException(LogMessage, errorResponse, _exceptionInfo);
                }
            }

            return serialNumber;
        }
    }
}
