/*
 * Reads calibration and identity values from a tachograph over K-Line and turns the raw reply
 * bytes into numbers, strings or small byte arrays. Each public method chooses a request from the
 * tacho string: "1324" and "1391" (and in most methods "2400" and "2200") use the analogue
 * ReadData overload, and other values use the digital overload. Each method then takes its fields
 * from fixed byte offsets in the reply. The time, date and offset formatters are built on
 * FormatTimeDate, FormatTimeDate1324 and FormatTimeOffset1324, so one formatter call can issue one
 * or two reads. Every read overwrites the shared initResponse field except in the pulses-per-rev
 * method, which keeps its reply local. Failed reads mostly throw SyleliaCommunicationException
 * with a short SupportingData tag, but several string readers return an empty string instead and
 * the pulses-per-rev method returns an error code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    /// <summary>
    /// Reads and formats a calibration parameter from Tacho via RDI
    /// request messages
    /// </summary>
    public class FormatDisplayCalibrationParameters : FormatDisplayParameters, IFormatDisplayCalibrationParameters
    {
        /// <summary>
        /// One message-routine instance per object. Every read, every error-code lookup and every
        /// ASCII conversion in the class goes through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Holds the reply of the most recent read made by any method. Each method checks status
        /// and receivedData straight after its own ReadData call, so a value taken from this field
        /// later reflects whichever read ran last.
        /// </summary>
        private KlineHeader.responseMesssage initResponse;

        /// <summary>
        /// Shared converter used by FormatProgrammingDate and FormatCalibrationDate. The other date
        /// methods create their own local converter instead.
        /// </summary>
        private DateTimeConversion.DateTimeConversion dateConversion = new DateTimeConversion.DateTimeConversion();


        /// <summary>
        /// Format the Time Date Offsets
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatTimeDateOffset(IInterfaceComms boardComms, string tacho)
        {
            // Each of the three parts stays null when its data is unavailable. The final
            // concatenation turns each null into an empty string, so a digital reply with no data
            // returns just two spaces.
            string time;
            string date;
            string offset;

            // check if it's an analogue tacho, this needs special handling
            if ((tacho == "1324") || (tacho == "1391"))
            {
                // Analogue branch for "1324" and "1391". The clock and the offset come from two
                // separate reads, each a 32-bit value assembled by the 1324 helpers further down.
                string hours;
                string minutes;
                DateTimeConversion.DateTimeConversion dateTimeConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct dateTimeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                uint offsetSeconds;

                // Raw clock value in seconds, read little-endian from reply bytes 5 to 8. A failed
                // read throws here, before anything is formatted.
                uint rawTimeDate = FormatTimeDate1324(boardComms, tacho);

                // The code treats 0xFEFFFEFF as "no data". In that case time and date stay null,
                // but the offset is still read and formatted on its own.
                if (rawTimeDate == 0xFEFFFEFF)
                {
                    time = null;
                    date = null;
                }
                else
                {
                    // The helper splits the raw second count into days, months, years, hours and
                    // minutes. Only hours and minutes are used for the time, so seconds are not
                    // shown.
                    dateTimeStruct = dateTimeConversion.DateFromSeconds(rawTimeDate);

                    hours = Convert.ToString(dateTimeStruct.hours).PadLeft(2, '0');
                    minutes = Convert.ToString(dateTimeStruct.minutes).PadLeft(2, '0');
                    // Day and month are zero-padded to two digits and the parts are joined with
                    // dots. The year is appended exactly as the helper returns it, without
                    // padding.
                    date = Convert.ToString(dateTimeStruct.days).PadLeft(2, '0') + "." + Convert.ToString(dateTimeStruct.months).PadLeft(2, '0') + "." + Convert.ToString(dateTimeStruct.years);

                    time = hours + ":" + minutes;
                }

                // Starts empty so that a minus sign can be placed in front before the hours and
                // minutes are appended.
                offset = string.Empty;

                // Second read, this time of the CLOCK_OFFSET RDI. It uses the same 0xFEFFFEFF
                // no-data value as the clock read.
                offsetSeconds = FormatTimeOffset1324(boardComms, tacho);
                if (offsetSeconds == 0xFEFFFEFF)
                {
                    offset = null;
                }
                else
                {
                    // Values above 0x7fffffff are treated as negative two's-complement numbers,
                    // and the magnitude is 0xffffffff - x + 1. For x = 0xFFFFF1F0 that is 0xE0F +
                    // 1 = 3600 seconds, which prints as -01:00.
                    if (offsetSeconds > 0x7fffffff)
                    {
                        offsetSeconds = 0xffffffff - offsetSeconds;
                        offsetSeconds++;
                        offset = "-";
                    }

                    // Whole hours come first, then the whole minutes of the remainder. Leftover
                    // seconds are dropped, so 5430 seconds prints 01:30. More than 99 hours simply
                    // makes the field wider than two digits.
                    hours = Convert.ToString(offsetSeconds / 3600).PadLeft(2, '0');
                    offsetSeconds = offsetSeconds % 3600;
                    minutes = Convert.ToString(offsetSeconds / 60).PadLeft(2, '0');
                    offset = offset + hours + ":" + minutes;
                }
            }

            // otherwise it's digital tacho
            else
            {
                // Digital branch. It also handles "2400" and "2200", because FormatTimeDate picks
                // the request itself. One read returns the 8-byte layout with time, date and
                // offset together.
                byte[] buffer = FormatTimeDate(boardComms, tacho);

                // check for 0xFE (Data Not Available)
                if (buffer[0] == 0xFE || buffer[1] == 0xFE || buffer[2] == 0xFE || buffer[3] == 0xFE || buffer[4] == 0xFE || buffer[5] == 0xFE)
                {
                    // Only the first six fields (seconds through years) are tested for 0xFE; the
                    // two offset bytes are not. If any tested field is unavailable, all three
                    // parts become null together.
                    time = null;
                    date = null;
                    offset = null;
                }
                else
                {
                    // Buffer layout from FormatTimeDate: 0 seconds, 1 minutes, 2 hours, 3 days, 4
                    // months, 5 years, 6 minute offset, 7 hour offset. Index 2 = 9 and index 1 = 5
                    // give 09:05.
                    time = Convert.ToString(buffer[2]).PadLeft(2, '0') + ":" + Convert.ToString(buffer[1]).PadLeft(2, '0');
                    // The years byte counts from 1985, so a value of n prints as n + 1985. Day and
                    // month are padded to two digits.
                    date = Convert.ToString(buffer[3]).PadLeft(2, '0') + "." + Convert.ToString(buffer[4]).PadLeft(2, '0') + "." + Convert.ToString(buffer[5] + 1985);

                    // Total offset in minutes. Bytes 6 and 7 are signed values held in unsigned
                    // bytes, so anything above 0x7f stands for a negative number.
                    short offsetMinutes;
                    offsetMinutes = 0;

                    offset = string.Empty;
                    // A single minus sign is written if either byte is negative. The two
                    // magnitudes are then added together.
                    if (buffer[7] > 0x7f || buffer[6] > 0x7f)
                    {
                        offset = "-";
                    }

                    if (buffer[7] > 0x7f) // hours byte was negative
                    {
                        // Two's-complement magnitude 0xFF - b + 1. For example, 0xFE is 2 hours,
                        // which is 120 minutes.
                        offsetMinutes = (short)(((0xFF - buffer[7]) + 1) * 60);
                    }
                    else
                    {
                        offsetMinutes = (short)(buffer[7] * 60);
                    }
                    if (buffer[6] > 0x7f) // minutes byte was negative
                    {
                        // Minutes use the same magnitude rule, so 0xE2 becomes 30. An hours byte
                        // of 0xFE with a minutes byte of 0xE2 totals 150 minutes and prints
                        // -02:30.
                        offsetMinutes = (short)(offsetMinutes + (0xFF - buffer[6]) + 1);
                    }
                    else
                    {
                        offsetMinutes = (short)(offsetMinutes + buffer[6]);
                    }

                    // Integer division and remainder by 60 split the minute total back into hh:mm,
                    // each part padded to two digits.
                    offset = offset + Convert.ToString(offsetMinutes / 60).PadLeft(2, '0') + ":" + Convert.ToString(offsetMinutes % 60).PadLeft(2, '0');
                }
            }
            // The parts are joined by single spaces in the order time, date, offset. An
            // unavailable part leaves an empty slot between the spaces.
            return time + " " + date + " " + offset;
        }

        /// <summary>
        /// Format the Time
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatTime(IInterfaceComms boardComms, string tacho)
        {
            // Returns hh:mm, or null when the data is unavailable. Each call makes its own read,
            // so calling FormatTime and then FormatDate reads the clock twice.
            string time;

            // check if it's an analogue tacho, this needs special handling
            if ((tacho == "1324") || (tacho == "1391"))
            {
                string hours;
                string minutes;
                DateTimeConversion.DateTimeConversion dateTimeConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct dateTimeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();

                // Same little-endian clock read and no-data value as in FormatTimeDateOffset. Only
                // the hours and minutes of the converted struct are kept.
                uint rawTimeDate = FormatTimeDate1324(boardComms, tacho);

                // check for 0xFEFFFEFF (Data Not Available)
                if (rawTimeDate == 0xFEFFFEFF)
                {
                    time = null;
                }
                else
                {
                    dateTimeStruct = dateTimeConversion.DateFromSeconds(rawTimeDate);

                    hours = Convert.ToString(dateTimeStruct.hours).PadLeft(2, '0');
                    minutes = Convert.ToString(dateTimeStruct.minutes).PadLeft(2, '0');

                    time = hours + ":" + minutes;
                }
            }
            else
            {
                // Every other tacho string goes through FormatTimeDate, which chooses the analogue
                // or the digital request itself.
                byte[] buffer = FormatTimeDate(boardComms, tacho);

                // check for 0xFE (Data Not Available)
                if (buffer[0] == 0xFE || buffer[1] == 0xFE || buffer[2] == 0xFE || buffer[3] == 0xFE || buffer[4] == 0xFE || buffer[5] == 0xFE)
                {
                    // The time is reported as unavailable if any of the six time and date fields
                    // is 0xFE, even when hours and minutes are valid.
                    time = null;
                }
                else
                {
                    // In the buffer from FormatTimeDate, index 2 holds the hours and index 1 the
                    // minutes.
                    time = Convert.ToString(buffer[2]).PadLeft(2, '0') + ":" + Convert.ToString(buffer[1]).PadLeft(2, '0');
                }
            }

            return time;
        }

        /// <summary>
        /// Format the Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatDate(IInterfaceComms boardComms, string tacho)
        {
            // Returns dd.mm.yyyy, or null when the data is unavailable. Decoding matches the date
            // part of FormatTimeDateOffset.
            string date;

            // check if it's an analogue tacho, this needs special handling
            if ((tacho == "1324") || (tacho == "1391"))
            {
                string days;
                string months;
                string years;
                DateTimeConversion.DateTimeConversion dateTimeConversion = new DateTimeConversion.DateTimeConversion();
                DateTimeConversion.DateTimeConversion.TimeStruct dateTimeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();

                uint rawTimeDate = FormatTimeDate1324(boardComms, tacho);
                // check for 0xFEFFFEFF (Data Not Available)
                if (rawTimeDate == 0xFEFFFEFF)
                {
                    date = null;
                }
                else
                {
                    // The year is used as the helper returns it and is not padded; day and month
                    // are padded to two digits.
                    dateTimeStruct = dateTimeConversion.DateFromSeconds(rawTimeDate);

                    days = Convert.ToString(dateTimeStruct.days).PadLeft(2, '0');
                    months = Convert.ToString(dateTimeStruct.months).PadLeft(2, '0');
                    years = Convert.ToString(dateTimeStruct.years);
                    date = days + "." + months + "." + years;
                }
            }
            else
            {
                // Buffer index 3 is the day and index 4 the month, even though FormatTimeDate
                // reads them from reply offsets +4 and +3.
                byte[] buffer = FormatTimeDate(boardComms, tacho);

                // check for 0xFE (Data Not Available)
                if (buffer[0] == 0xFE || buffer[1] == 0xFE || buffer[2] == 0xFE || buffer[3] == 0xFE || buffer[4] == 0xFE || buffer[5] == 0xFE)
                {
                    date = null;
                }
                else
                {
                    // The date is built from buffer indexes 3, 4 and 5, and the years byte has
                    // 1985 added to it.
                    date = Convert.ToString(buffer[3]).PadLeft(2, '0') + "." + Convert.ToString(buffer[4]).PadLeft(2, '0') + "." + Convert.ToString(buffer[5] + 1985);
                }
            }
            return date;
        }

        /// <summary>
        /// Format the Time Offset
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatTimeOffset(IInterfaceComms boardComms, string tacho)
        {
            // Returns a signed hh:mm offset, or null when the data is unavailable. For 1324/1391
            // only the CLOCK_OFFSET read is made. For other tachos the whole clock record is read
            // and only its two offset bytes are formatted.
            string timeOffset;

            // check if it's an analogue tacho, this needs special handling
            if ((tacho == "1324") || (tacho == "1391"))
            {
                string hours;
                string minutes;

                timeOffset = string.Empty;

                uint offsetSeconds = FormatTimeOffset1324(boardComms, tacho);

                // The 0xFEFFFEFF value is the only no-data case here; every other value is
                // formatted, including 0, which prints 00:00.
                if (offsetSeconds == 0xFEFFFEFF)
                {
                    timeOffset = null;
                }
                else
                {
                    // Negative two's-complement seconds: 0xFFFFFE98 gives 0x167 + 1 = 360 seconds,
                    // which prints -00:06.
                    if (offsetSeconds > 0x7fffffff)
                    {
                        offsetSeconds = 0xffffffff - offsetSeconds;
                        offsetSeconds++;
                        timeOffset = "-";
                    }
                    // Whole hours first, then the remainder converted to whole minutes; any
                    // remaining seconds are cut off.
                    hours = Convert.ToString(offsetSeconds / 3600).PadLeft(2, '0');
                    offsetSeconds = offsetSeconds % 3600;
                    minutes = Convert.ToString(offsetSeconds / 60).PadLeft(2, '0');

                    timeOffset = timeOffset + hours + ":" + minutes;
                }
            }
            else
            {
                byte[] buffer = FormatTimeDate(boardComms, tacho);

                // check for 0xFE (Data Not Available)
                if (buffer[0] == 0xFE || buffer[1] == 0xFE || buffer[2] == 0xFE || buffer[3] == 0xFE || buffer[4] == 0xFE || buffer[5] == 0xFE)
                {
                    // The availability test checks the time and date fields, not the offset bytes
                    // that this method actually formats.
                    timeOffset = null;
                }
                else
                {
                    short offsetMinutes;
                    offsetMinutes = 0;

                    timeOffset = string.Empty;
                    // The sign and magnitude are built exactly as in FormatTimeDateOffset, so the
                    // 0xFE/0xE2 example there also gives -02:30 here.
                    if (buffer[7] > 0x7f || buffer[6] > 0x7f)
                    {
                        timeOffset = "-";
                    }

                    if (buffer[7] > 0x7f) // hours byte was negative
                    {
                        offsetMinutes = (short)(((0xFF - buffer[7]) + 1) * 60);
                    }
                    else
                    {
                        offsetMinutes = (short)(buffer[7] * 60);
                    }
                    if (buffer[6] > 0x7f) // minutes byte was negative
                    {
                        offsetMinutes = (short)(offsetMinutes + (0xFF - buffer[6]) + 1);
                    }
                    else
                    {
                        offsetMinutes = (short)(offsetMinutes + buffer[6]);
                    }

                    // The minute total is already a positive magnitude, so / 60 and % 60 both give
                    // non-negative parts.
                    timeOffset = timeOffset + (Convert.ToString(offsetMinutes / 60)).PadLeft(2, '0') + ":" + Convert.ToString(offsetMinutes % 60).PadLeft(2, '0');
                }
            }
            return timeOffset;
        }

        /// <summary>
        /// Index of the first payload byte in a digital reply. The digital decoders read their
        /// fields relative to it, for example hours at +2 and years at +5.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;                 // first byte of real data
        /// <summary>
        /// Payload start for analogue replies in FormatTimeDate, the VIN read and the
        /// installation-date read. It is one lower than the digital start.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;        // first byte of real data - note this one does not include the length byte
        /// <summary>
        /// Used only as an anchor in the two 1324 helpers, which read the four bytes from index 5
        /// (this value minus 2) up to index 8.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;       // first byte of real data, for RDIs that are formatted to be handled as a type FF type RDI (or those
                                                                        // that have a "Clock value" including 4 bytes of Date Time Info
        /// <summary>
        /// Format the Time Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public byte[] FormatTimeDate(IInterfaceComms boardComms, string tacho)
        {
            // Returns an 8-byte layout used by the time, date and offset formatters: seconds,
            // minutes, hours, days, months, years, minute offset, hour offset. It never returns
            // null, because a failed read throws.
            byte[] replyData = new byte[8];
            // for analogue tacho's, the request is handled differently
            if (tacho == "2400" || tacho == "2200")
            {
                // Only "2400" and "2200" send the analogue CLOCK request here. Every other string,
                // "1324" and "1391" included, falls to the digital TIME_OFFSET request, and the
                // formatters handle those two before calling this method.
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.CLOCK, true);

                // Analogue payload from index 6: +0 seconds divided by 4, +1 minutes, +2 hours, +3
                // months, +4 days divided by 4 and rounded up, +5 years, +6 and +7 offsets minus
                // 125. A raw seconds byte of 100 gives 25.
                if (initResponse.status)
                {
                    // Manipulate the received time/date
                    replyData[0] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE] / 4); // seconds (analogue)
                    replyData[1] = initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1]; // minutes (analogue)
                    replyData[2] = initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 2]; // hours (analogue)

                    // The days byte is divided by 4 and rounded up: 8 gives 2 and 9 gives 3.
                    if (initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 4] % 4 == 0)
                        replyData[3] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 4] / 4); // days (analogue)
                    else
                        replyData[3] = (byte)((initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 4] / 4) + 1); // days (analogue)

                    // Month and day come from the reply in the opposite order to the output: the
                    // month is at payload +3 and the day at +4.
                    replyData[4] = initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 3]; // months (analogue)
                    replyData[5] = initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 5]; // years (analogue)
                    // The offsets subtract 125 using byte arithmetic, which wraps below zero. 127
                    // becomes 2, and 120 becomes 251, which the offset formatters later read as
                    // -5.
                    replyData[6] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 6] - 125); //(analogue)
                    replyData[7] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 7] - 125); //(analogue)

                    return replyData;
                }
                else
                {
                    // A failed read becomes an exception. It carries the code from
                    // DetermineKlineResponseError with the flag false and the tag analogue_RDI_TD.
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_TD" });
                }
            }
            else
            {
                // Digital path. The payload starts at index 7, so each field sits one byte later
                // than in the analogue reply.
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.TIME_OFFSET);

                if (initResponse.status)
                {
                    // manipulate the received time/date
                    replyData[0] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] / 4); // seconds (digital)
                    replyData[1] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]; // minutes (digital)
                    replyData[2] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2]; // hours (digital)
                    
                    // Same round-up division of the days byte as in the analogue branch.
                    if (initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] % 4 == 0)
                        replyData[3] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4); // days (digital)
                    else
                        replyData[3] = (byte)((initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4) + 1); // days (digital)

                    replyData[4] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3]; // months (digital)
                    replyData[5] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 5]; // years (digital)
                    replyData[6] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 6] - 125); //(digital)
                    replyData[7] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 7] - 125); //(digital)

                    return replyData;
                }
                else
                {
                    // Digital failures pass true to DetermineKlineResponseError and use the tag
                    // digital_RDI_TD.
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_TD" });
                }
            }
        }

        // 1324 Specific Date Time Functions
        /// <summary>
        /// Format the 1324 Time Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public uint FormatTimeDate1324(IInterfaceComms boardComms, string tacho)
        {
            // Returns the raw clock as a 32-bit second count for "1324" and "1391". Any other
            // tacho string gets 0 without a read being sent.
            uint seconds = 0;

            // for analogue tacho's, the request is handled differently
            if (tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.CLOCK, true);
                if (initResponse.status)
                {
                    // Little-endian assembly of reply bytes 5 to 8: bytes 10 0E 00 00 give 0x0E10
                    // = 3600. The result can equal 0xFEFFFEFF, which the callers treat as no data.
                    seconds = initResponse.receivedData[(ANALOGUE_FIRST_DATA_BYTE_LONG_RDI - 2)];
                    seconds = seconds + ((uint)initResponse.receivedData[(ANALOGUE_FIRST_DATA_BYTE_LONG_RDI - 1)] << 8);
                    seconds = seconds + ((uint)initResponse.receivedData[(ANALOGUE_FIRST_DATA_BYTE_LONG_RDI)] << 16);
                    seconds = seconds + ((uint)initResponse.receivedData[(ANALOGUE_FIRST_DATA_BYTE_LONG_RDI + 1)] << 24);
                    return seconds;
                }
                else
                {
                    // Read failures throw instead of returning, so a return value of 0 means
                    // either a tacho string that did not match or a clock that really reads zero.
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_TD" });
                }
            }

            return seconds;
        }


        /// <summary>
        /// Format 1324 OffSet Date Time
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public uint FormatTimeOffset1324(IInterfaceComms boardComms, string tacho)
        {
            // Same byte layout as FormatTimeDate1324 but reads the CLOCK_OFFSET RDI. The uint
            // holds a signed offset, and callers reinterpret it as negative when it is above
            // 0x7fffffff.
            uint offsetSeconds = 0;

            // for analogue tacho's, the request is handled differently
            if (tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.CLOCK_OFFSET, true);

                if (initResponse.status)
                {
                    // Bytes 5 to 8, least significant byte first, each shifted into place by a
                    // multiple of 8 bits.
                    offsetSeconds = initResponse.receivedData[(ANALOGUE_FIRST_DATA_BYTE_LONG_RDI - 2)];

                    offsetSeconds = offsetSeconds + ((uint)initResponse.receivedData[((ANALOGUE_FIRST_DATA_BYTE_LONG_RDI - 1))] << 8);
                    offsetSeconds = offsetSeconds + ((uint)initResponse.receivedData[((ANALOGUE_FIRST_DATA_BYTE_LONG_RDI))] << 16);
                    offsetSeconds = offsetSeconds + ((uint)initResponse.receivedData[((ANALOGUE_FIRST_DATA_BYTE_LONG_RDI + 1))] << 24);
                    return offsetSeconds;
                }
                else
                {
                    // The tag analogue_RDI_TD_OFF tells this failure apart from a failure of the
                    // clock read.
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_TD_OFF" });
                }
            }

            // Reached only for tacho strings that the formatters above never pass to this method.
            return offsetSeconds;
        }

        /// <summary>
        /// Format the WFactor
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public ushort FormatWfactor(IInterfaceComms boardComms, string tacho)
        {
            // Returns the factor as a 16-bit value. Analogue tachos send the W_FACTOR request and
            // all other tacho strings the digital WFACT request.
            ushort dpar = 0;

            // check if it's an analogue tacho, this needs special handling
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.W_FACTOR, true);
               
                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200") // this is a DC-05 Analogue tacho
                    {
                        // Big-endian from bytes 6 and 7: 0x1F 0x40 gives 8000.
                        dpar = (ushort)(initResponse.receivedData[6] * 256 + initResponse.receivedData[7]);
                    }
                    else    // it's the 1324TH-2 Tachograph
                    {
                        dpar = (ushort)((initResponse.receivedData[8] << 24) + (initResponse.receivedData[7] << 16) + (initResponse.receivedData[6] << 8) + (initResponse.receivedData[5]));
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_WVCF" });
                }
            }
            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.WFACT);

                if (initResponse.status)
                {
                    // The digital payload starts at 7, so the big-endian pair is bytes 7 and 8.
                    dpar = (ushort)(initResponse.receivedData[7] * 256 + initResponse.receivedData[8]);
                }
                else
                {
                    // Each failure throws with a tag that names the analogue or digital read; for
                    // this factor both tags end in WVCF.
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_WVCF" });
                }
            }
            return dpar;

        }
        /// <summary>
        /// Format the Kfactor
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public ushort FormatKfactor(IInterfaceComms boardComms, string tacho)
        {
            // Same routing as FormatWfactor. The 1324/1391 branch reads only bytes 5 and 6.
            ushort dpar = 0;

            // check if it's an analogue tacho, this needs special handling
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.K_FACTOR, true);

                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200") // this is a DC-05 Analogue tacho
                    {
                        // Big-endian: byte 6 is the high byte and byte 7 the low byte.
                        dpar = (ushort)(initResponse.receivedData[6] * 256 + initResponse.receivedData[7]);
                    }
                    else    // it's the 1324TH-2 Tachograph
                    {
                        // Little-endian: byte 6 is the high byte and byte 5 the low byte, so 0x40
                        // at index 5 and 0x1F at index 6 give 8000.
                        dpar = (ushort)(initResponse.receivedData[6] * 256 + initResponse.receivedData[5]);
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_KF" });
                }
            }
            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.KFACT);

                if (initResponse.status)
                {
                    // Digital: big-endian from bytes 7 and 8.
                    dpar = (ushort)(initResponse.receivedData[7] * 256 + initResponse.receivedData[8]);
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_KF" });
                }
            }
            return dpar;
        }

        /// <summary>
        /// Format the Odometer
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public uint FormatOdometer(IInterfaceComms boardComms, string tacho)
        {
            // Returns the raw 32-bit counter. The digital branch reads the HANDLETOGGLECOUNTER
            // RDI, and FormatOdometerToKm scales the result.
            uint dpar = 0;

            // check if it's an analogue tacho, this needs special handling
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.ODOMETER, true);

                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200") // this is a DC-05 Analogue tacho
                    {

                        // Big-endian across bytes 6 to 9: 00 00 30 39 gives 12345.
                        dpar = ((uint)initResponse.receivedData[6] * 0x1000000) +
                             ((uint)initResponse.receivedData[7] * 0x10000) +
                             ((uint)initResponse.receivedData[8] * 0x100) +
                             (uint)initResponse.receivedData[9];
                    }
                    else    // it's the 1324TH-2 Tachograph
                    {
                        // The same four-byte width in reverse order: index 8 is the most
                        // significant byte and index 5 the least.
                        dpar = ((uint)initResponse.receivedData[8] * 0x1000000) +
                             ((uint)initResponse.receivedData[7] * 0x10000) +
                             ((uint)initResponse.receivedData[6] * 0x100) +
                             (uint)initResponse.receivedData[5];
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_HRTVD" });
                }
            }
            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.HANDLETOGGLECOUNTER);

                if (initResponse.status)
                {
                    // Digital: big-endian across bytes 7 to 10.
                    dpar = ((uint)initResponse.receivedData[7] * 0x1000000) +
                         ((uint)initResponse.receivedData[8] * 0x10000) +
                         ((uint)initResponse.receivedData[9] * 0x100) +
                         (uint)initResponse.receivedData[10];
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_HRTVD" });
                }
            }
            return dpar;

        }

        /// <summary>
        /// Format the OdometerToKm
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public decimal FormatOdometerToKm(IInterfaceComms boardComms, string tacho)
        {
            // Any read failure in FormatOdometer is thrown straight through this method.
            decimal dpar = FormatOdometer(boardComms, tacho);

            try
            {
                // Divides the raw counter by 20 in decimal and rounds halves away from zero: 12345
                // gives 617.25 and 1 gives 0.05.
                dpar = Math.Round((dpar / 20), 3, MidpointRounding.AwayFromZero);//round to three decimal places
            }
            catch (DivideByZeroException)
            {
                dpar = 0;
            }

            return dpar;
        }

        /// <summary>
        /// Format the LFactor
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public ushort FormatLFactor(IInterfaceComms boardComms, string tacho)
        {
            // For the DC analogue types and for digital tachos, the 16-bit big-endian value is
            // divided by 8 with integer truncation. The 1324/1391 value is returned without
            // division.
            ushort dpar = 0;

            // check if it's an analogue tacho, this needs special handling
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.L_FACTOR, true);

                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200") // this is a DC-05 Analogue tacho
                    {
                        // Example: 0x01 0x44 gives 324, which divided by 8 and truncated is 40.
                        dpar = (ushort)((initResponse.receivedData[6] * 256 + initResponse.receivedData[7]) / 8);
                    }
                    else    // it's the 1324TH-2 Tachograph
                    {
                        // Little-endian pair with byte 6 high and byte 5 low, and no division.
                        dpar = (ushort)(initResponse.receivedData[6] * 256 + initResponse.receivedData[5]);
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_LF" });
                }
            }
            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.LFACT);

                if (initResponse.status)
                {
                    // Digital payload bytes 7 and 8, then divided by 8 as for the DC analogue
                    // types.
                    dpar = (ushort)((initResponse.receivedData[7] * 256 + initResponse.receivedData[8]) / 8);
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_LF" });
                }
            }
            return dpar;
        }

        /// <summary>
        /// Format the Tyre Size
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string FormatTyreSize(IInterfaceComms boardComms, string tacho)
        {
            // Always sends the digital TYRE_SIZE request; the tacho argument plays no part.
            string tyreSize = null;
            // This RDI is Digital Tacho's Only
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.TYRE_SIZE);

            if (initResponse.status)
            {
                // ConvertToAscii builds the string from payload index 7 onward.
                tyreSize = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {
                // A failure here throws, unlike the repair-shop, certificate and equipment string
                // readers further down.
                throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_TS" });
            }
            return tyreSize;
        }


        /// <summary>
        /// Format the Next Cal Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public byte[] FormatNextCalDate(IInterfaceComms boardComms, string tacho)
        {
            // Returns three bytes in this order: payload +1 divided by 4, payload +0, payload +2,
            // which are reply bytes 8, 7 and 9.
            byte[] nextCalDate = new byte[3];
            // This RDI is Digital Tacho's Only
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.NEXT_CAL_DATE);
            if (initResponse.status)
            {

                // Plain integer division truncates here, unlike the rounded-up days byte in
                // FormatTimeDate: a raw 9 gives 2.
                nextCalDate[0] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] / 4);
                nextCalDate[1] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                nextCalDate[2] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2];

                return nextCalDate;
            }
            else
            {
                // A failure throws, so no partially filled array is ever returned.
                throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_NCD" });
            }
        }

        /// <summary>
        /// Format the Veh Reg Send
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string FormatVehRegNation(IInterfaceComms boardComms, string tacho)
        {

            // Sends the digital VEHICLE_REG_NATION request whatever the tacho argument is, and
            // converts the payload from index 7 with ConvertToAscii.
            string Vrn = null;

            // This RDI is Digital Tacho's Only
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VEHICLE_REG_NATION);

            if (initResponse.status)
            {
                Vrn = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {
                throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_RMS" });
            }
            return Vrn;
        }


        /// <summary>
        /// Format the Vrm
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string FormatVrn(IInterfaceComms boardComms, string tacho, string encoding = "iso-8859-1")
        {

            // Sends the digital WHOLE_REGISTRATION_NUMBER request whatever the tacho argument is,
            // and decodes with the named encoding, iso-8859-1 by default.
            string Vrn = null;

            // This RDI is Digital Tacho's Only
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.WHOLE_REGISTRATION_NUMBER);

            if (initResponse.status)
            {
                // Encoding.GetEncoding throws for an encoding name the runtime does not support,
                // before any text is decoded.
                Encoding enc = Encoding.GetEncoding(encoding);
                // The reply is copied into a new array, and the whole array, header bytes
                // included, is decoded.
                byte[] received = new byte[initResponse.receivedData.Length];
                initResponse.receivedData.CopyTo(received, 0);
                // Takes 13 characters starting at character 8; with a single-byte encoding these
                // are reply bytes 8 to 20. Substring throws ArgumentOutOfRangeException if the
                // decoded text is shorter than 21 characters.
                Vrn = enc.GetString(received).Substring(8, 13);
                // Only trailing whitespace padding is removed; leading characters are kept.
                Vrn = Vrn.TrimEnd();
            }
            else
            {
                throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_VRN" });
            }
            return Vrn;
        }

        /// <summary>
        /// Format the Speed Authorised
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public ushort FormatSpeedAuthorised(IInterfaceComms boardComms, string tacho)
        {
            // Only "2400" and "2200" send the analogue S_A request. Every other string, "1324" and
            // "1391" included, goes to the digital SPEED_AUTHORIZED request.
            ushort speedAuthorised = 0;

            if (tacho == "2400" || tacho == "2200")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.S_A, true);

                if (initResponse.status)
                {
                    speedAuthorised = (ushort)(initResponse.receivedData[6] * 256);
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_SA" });
                }
            }
            // This RDI is Digital Tacho's Only
            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SPEED_AUTHORIZED);

                if (initResponse.status)
                {
                    // Digital: big-endian from bytes 7 and 8.
                    speedAuthorised = (ushort)((initResponse.receivedData[7] * 256) + initResponse.receivedData[8]);
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_SA" });
                }
            }

            return speedAuthorised;
        }

        /// <summary>
        /// Format the Vin
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string FormatVin(IInterfaceComms boardComms, string tacho)
        {
            // Analogue tachos send the VIN request with the last argument false, where the factor
            // reads pass true. Digital tachos send VIN_DIGITAL.
            string Vin = null;

            // Analogue tacho's are handled differently
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.VIN, false);

                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // For the DC types the text starts one byte later, at index 7, than for
                        // the 1324/1391 types, which start at index 6.
                        Vin = _klineRoutine.ConvertToAscii(initResponse.receivedData, ANALOGUE_FIRST_DATA_BYTE + 1);
                    }
                    else
                    {
                        Vin = _klineRoutine.ConvertToAscii(initResponse.receivedData, ANALOGUE_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, false), new SyleliaAppExtendedExceptionInfo { SupportingData = "analogue_RDI_VIN" });
                }
            }

            else
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VIN_DIGITAL);

                if (initResponse.status)
                {
                    // The digital text also starts at payload index 7.
                    Vin = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_VIN" });
                }
            }
            return Vin;
        }


        /// <summary>
        /// Format the DsrcSerialNumber
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public string FormatDsrcSerialNumber(IInterfaceComms boardComms, string tacho)
        {
            // Returns an 18-character string. The first ten characters are a decimal number and
            // the last eight come from the nibbles of bytes 4 to 7 of an 8-byte field at payload
            // index 7. Tacho strings that are not handled return an empty string without a read.
            string serialNumber = string.Empty;
            byte[] encryptedSn = new byte[8];
            uint decryptedSn = 0;
            int snChar;
            // This RDI is Digital Tacho's Only
            if (tacho == "SE5000_Connekt" || tacho == "Intellic_1C")
            {
                // Each of the two accepted strings has its own DSRC serial-number RDI; the
                // decoding after the read is the same for both.
                if(tacho=="SE5000_Connekt")
                    initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRCSERIALNO_SE);
                else
                    initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRCSERIALNO_INTELLIC);
                if (initResponse.status)
                {
                    // Copies 8 bytes starting at reply index 7. Array.Copy throws
                    // ArgumentException if the reply is shorter than 15 bytes.
                    Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, encryptedSn, 0, 8);

                    // Bytes 0 to 3 form a big-endian uint, so 00 00 30 39 gives 12345. The "D10"
                    // format below pads this to 0000012345; the largest uint, 4294967295, already
                    // has ten digits.
                    decryptedSn = (uint)encryptedSn[0] << 24;
                    decryptedSn = decryptedSn + ((uint)encryptedSn[1] << 16);
                    decryptedSn = decryptedSn + ((uint)encryptedSn[2] << 8);
                    decryptedSn = decryptedSn + (encryptedSn[3]);

                    // decryptedSn now has the message decrypted with the MSB first

                    serialNumber = decryptedSn.ToString("D10");

                    // Manipulate the encrypted message
                    snChar = (((encryptedSn[4] & 0xF0) >> 4) + 0x30);
                    // Each nibble of bytes 4 and 5 is added to 0x30 ('0') with no letter
                    // adjustment, so a nibble from 0 to 9 gives the matching digit character.
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[4] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[5] & 0xF0) >> 4) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[5] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[6] & 0xF0) >> 4) + 0x30);
                    // Bytes 6 and 7 are written as hex digits. A nibble above 9 is moved 7
                    // further, past the characters between '9' and 'A': 0xB gives 0x3B + 7 = 0x42,
                    // which is 'B'.
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[6] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[7] & 0xF0) >> 4) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[7] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                }
                else
                {
                    // For the string tested here, a failed read gives an empty string. The other
                    // accepted string throws with the tag digital_RDI_DSRCSN.
                    if (tacho == "Intellic_1C")
                    {
                        serialNumber = string.Empty;
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_DSRCSN" });
                    }

                }
            }
            else if (tacho == "1381_1C")
            {
                // "1381_1C" reads the same RDI as the else-branch request above and decodes the
                // bytes the same way, but every read failure throws.
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRCSERIALNO_INTELLIC);
                if (initResponse.status)
                {
                    Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, encryptedSn, 0, 8);

                    decryptedSn = (uint)encryptedSn[0] << 24;
                    decryptedSn = decryptedSn + ((uint)encryptedSn[1] << 16);
                    decryptedSn = decryptedSn + ((uint)encryptedSn[2] << 8);
                    decryptedSn = decryptedSn + (encryptedSn[3]);

                    // decryptedSn now has the message decrypted with the MSB first

                    serialNumber = decryptedSn.ToString("D10");

                    // Manipulate the encrypted message
                    snChar = (((encryptedSn[4] & 0xF0) >> 4) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[4] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[5] & 0xF0) >> 4) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[5] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[6] & 0xF0) >> 4) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[6] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[7] & 0xF0) >> 4) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[7] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_QUARIREX_DSRCSN" });
                }
            }
            // Empty when no branch matched or when a failed read was tolerated.
            return serialNumber;
        }


        /// <summary>
        /// Format the MotionSensorSerialNumber
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatMotionSensorSerialNumber(IInterfaceComms boardComms, string tacho)
        {
            // Only one tacho string is handled, and all others return an empty string without a
            // read. The decoding matches FormatDsrcSerialNumber: a ten-digit decimal from bytes 0
            // to 3, then eight nibble characters from bytes 4 to 7.
            string serialNumber = string.Empty;
            byte[] encryptedSn = new byte[8];
            uint decryptedSn = 0;
            int snChar;
            // This RDI is Digital Tacho's Only
            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.MSESERIALNO_SE);

                if (initResponse.status)
                {
                    // Array.Copy throws ArgumentException if the reply holds fewer than 15 bytes.
                    Array.Copy(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, encryptedSn, 0, 8);

                    decryptedSn = (uint)encryptedSn[0] << 24;
                    decryptedSn = decryptedSn + ((uint)encryptedSn[1] << 16);
                    decryptedSn = decryptedSn + ((uint)encryptedSn[2] << 8);
                    decryptedSn = decryptedSn + (encryptedSn[3]);

                    // decryptedSn now has the message decrypted with the MSB first

                    serialNumber = decryptedSn.ToString("D10");

                    // Manipulate the encrypted message
                    snChar = (((encryptedSn[4] & 0xF0) >> 4) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[4] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[5] & 0xF0) >> 4) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[5] & 0x0F) + 0x30);
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    // As in the DSRC decode, the hex-letter adjustment applies only to bytes 6 and
                    // 7.
                    snChar = (((encryptedSn[6] & 0xF0) >> 4) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[6] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = (((encryptedSn[7] & 0xF0) >> 4) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();

                    snChar = ((encryptedSn[7] & 0x0F) + 0x30);
                    if (snChar > 0x39) snChar = snChar + 0x07;
                    serialNumber = serialNumber + (Convert.ToChar(snChar)).ToString();
                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_MSESN" });
                }
            }
            return serialNumber;
        }

        /// <summary>
        /// Format the Ecu Installation Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatEcuInstallationDate(IInterfaceComms boardComms, string tacho, string tachoVersion, bool isDC)
        {
            // Returns a date string from one of three converter helpers (ASCII, BCD or an 8-byte
            // time-date form). The helper is chosen by tacho type and, for the DC types, by
            // version. Tacho strings that are not listed return an empty string.
            string replyData = string.Empty;
            DateTimeConversion.DateTimeConversion dateTimeConversion = new DateTimeConversion.DateTimeConversion();
            
            // Analogue tacho's are handled differently
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                // Analogue request with the last argument false, as for the VIN.
                initResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.E_I_D, false);
                if (initResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // The version is compared with "23" as text, not as a number, and must
                        // give exactly 1; "24" and "3" pass but "100" does not. The & operator
                        // always evaluates both sides, and tachoVersion must not be null on this
                        // path.
                        if ((tachoVersion.CompareTo("23") == 1) & isDC)
                        {
                            // 1395 returns dd/mm/yyyy in BCD
                            byte[] dateTime = new byte[3];
                            // Three bytes starting at reply index 7, which is the payload start
                            // plus 1.
                            for (byte i = 0; i < 3; i++)
                                dateTime[i] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1 + i]);
                            replyData = dateTimeConversion.getDateStringFromBCD(dateTime);
                        }
                        else
                        {
                            // versions other than 1395 return dd/mm/yy in Ascii
                            byte[] dateTime = new byte[6];
                            // Six ASCII bytes starting at reply index 7.
                            for (byte i = 0; i < 6; i++)
                                dateTime[i] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1 + i]);
                            replyData = dateTimeConversion.getDateStringFromASCII(dateTime);
                        }

                    }
                    else
                    {
                        // returns dd/mm/yyyy in BCD
                        byte[] dateTime = new byte[3];
                        // The 1324/1391 reply starts its three BCD bytes at index 6, one byte
                        // earlier than the DC types.
                        for (byte i = 0; i < 3; i++)
                            dateTime[i] = (byte)(initResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + i]);
                        replyData = dateTimeConversion.getDateStringFromBCD(dateTime);
                    }

                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_EID" });
                }

            }
            // This RDI is Digital Tacho's Only - Version is not considered for the date format.
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "1381") || (tacho == "1381_1C") || (tacho == "Smartach") || (tacho == "Efkon") || (tacho == "Intellic_1C"))
            {
                // Digital request; the version and isDC arguments play no part in this branch.
                initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.E_I_D_DIGITAL);
                if (initResponse.status)
                {
                    if (tacho == "SE5000" || tacho == "SE5000_Connekt")
                    {
                        // SE5000 returns dd/mm/yy in Ascii
                        byte[] dateTime = new byte[6];
                        // Six ASCII bytes starting at payload index 7.
                        for (byte i = 0; i < 6; i++)
                            dateTime[i] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);

                        replyData = dateTimeConversion.getDateStringFromASCII(dateTime);

                    }
                    else if (tacho == "Smartach")
                    {
                        // For the single string tested just above, the payload is an 8-byte
                        // time-date record taken from index 7 and passed to
                        // getDateStringFromTimeDate.
                        byte[] dateTime = new byte[8];
                        for (byte i = 0; i < 8; i++)
                            dateTime[i] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);
                        replyData = dateTimeConversion.getDateStringFromTimeDate(dateTime);
                    }
                    else
                    {
                        // The other listed digital strings supply three BCD bytes starting at
                        // index 7.
                        byte[] dateTime = new byte[3];
                        for (byte i = 0; i < 3; i++)
                            dateTime[i] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);
                        replyData = dateTimeConversion.getDateStringFromBCD(dateTime);
                    }

                }
                else
                {
                    throw new SyleliaCommunicationException("Error reading RDI", _klineRoutine.DetermineKlineResponseError(initResponse, true), new SyleliaAppExtendedExceptionInfo { SupportingData = "digital_RDI_EID" });
                }
            }

            return replyData;
        }

        /// <summary>
        /// Format the Repair shop code
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatRepairShopCode(IInterfaceComms boardComms)
        {
            // Digital-only read with no tacho argument. A failed read returns an empty string and
            // does not throw.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.REPAIR_CODE_INFO);
            string replyData = string.Empty;
            if (initResponse.status)
            {
                // ConvertToAscii builds the text from payload index 7.
                replyData = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }

            return replyData;
        }

        /// <summary>
        /// Format the Programming Date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatProgrammingDate(IInterfaceComms boardComms)
        {
            // A failed read gives an empty string and no exception.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.PROG_DATE);
            string dateString = string.Empty;
            if (initResponse.status)
            {
                // Six ASCII bytes from index 7 are passed to the shared dateConversion helper.
                byte[] dateTime = new byte[6];
                for (byte i = 0; i < 6; i++)
                    dateTime[i] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);
                // Every '.' in the helper's result is replaced with '/', so the date comes back
                // with slashes.
                dateString = dateConversion.getDateStringFromASCII(dateTime).Replace('.', '/');
            }

            return dateString;
        }

        /// <summary>
        /// Format the DSRC Cert ID
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatDSRCCertID(IInterfaceComms boardComms)
        {
            // Same pattern as FormatRepairShopCode: digital request, ASCII text from index 7, and
            // an empty string on failure.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRCCERTID);
            string dsrcCertID = string.Empty;

            if (initResponse.status)
            {
                dsrcCertID = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }

            return dsrcCertID;

        }

        /// <summary>
        /// Format the VR date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatVRDate(IInterfaceComms boardComms, string tacho)
        {
            // Decodes the same 8-byte layout as FormatTimeDate but returns only the date. The
            // tacho argument plays no part.
            byte[] buffer = new byte[8];

            // Reads the TYRE_SIZE_DATE RDI; a failed read does not throw.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.TYRE_SIZE_DATE);
            if (initResponse.status)
            {
                // Check if date is valid
                List<Byte> tyreDate = new List<Byte>(initResponse.receivedData);
                // Takes the 8 bytes at reply indexes 7 to 14. GetRange throws ArgumentException if
                // the reply is shorter than 15 bytes.
                tyreDate = tyreDate.GetRange(7, 8);
                // If all eight bytes are 0x3F, the method returns the fixed text 00/00/0000, with
                // slashes unlike the dotted dates below.
                if (tyreDate.TrueForAll(x => x == 0x3F))
                    return "00/00/0000";

                // Same decode as the digital branch of FormatTimeDate, including the rounded-up
                // days and the minus-125 offsets; only indexes 3 to 5 reach the result.
                buffer[0] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] / 4); // seconds (digital)
                buffer[1] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]; // minutes (digital)
                buffer[2] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2]; // hours (digital)

                if (initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] % 4 == 0)
                    buffer[3] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4); // days (digital)
                else
                    buffer[3] = (byte)((initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4] / 4) + 1); // days (digital)

                buffer[4] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3]; // months (digital)
                buffer[5] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 5]; // years (digital)
                buffer[6] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 6] - 125); //(digital)
                buffer[7] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 7] - 125); //(digital)
            }
            // If the read failed, buffer is still all zero, so no 0xFE test below matches. The
            // method then returns day 00, month 00 and year 0 + 1985.
            string date = string.Empty;
            // A 0xFE in any of the six time and date fields means no data, and the method returns
            // null.
            if (buffer[0] == 0xFE || buffer[1] == 0xFE || buffer[2] == 0xFE || buffer[3] == 0xFE || buffer[4] == 0xFE || buffer[5] == 0xFE)
            {
                return null;
            }
            else
            {
                // dd.mm.yyyy, with 1985 added to the years byte.
                date = Convert.ToString(buffer[3]).PadLeft(2, '0') + "." + Convert.ToString(buffer[4]).PadLeft(2, '0') + "." + Convert.ToString(buffer[5] + 1985);
            }

            return date;
        }

        /// <summary>
        /// Format the Calibration  date
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatCalibrationDate(IInterfaceComms boardComms)
        {
            // Same decoding as FormatProgrammingDate but for the WORKSHOP_CAL_DATE RDI: six ASCII
            // bytes from index 7, dots replaced by slashes, and an empty string on a failed read.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.WORKSHOP_CAL_DATE);
            string dateString = string.Empty;
            if (initResponse.status)
            {
                byte[] dateTime = new byte[6];
                for (byte i = 0; i < 6; i++)
                    dateTime[i] = (byte)(initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);
                dateString = dateConversion.getDateStringFromASCII(dateTime).Replace('.', '/');
            }

            return dateString;
        }

        /// <summary>
        /// Format the CalibrationEquipmentSerialNumber
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatCalibrationEquipmentSerialNumber(IInterfaceComms boardComms)
        {
            // Digital request; the text comes from ConvertToAscii at index 7, or is empty when the
            // read fails.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.W_CAL_DCM_SERIAL_NO);
            string replyData = string.Empty;
            if (initResponse.status)
            {
                replyData = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            return replyData;
        }

        /// <summary>
        /// Format the CalibrationEquipmentSWNumber
        /// </summary>
        /// <param name="boardComms"></param>
        /// <returns></returns>
        public string FormatCalibrationEquipmentSWNumber(IInterfaceComms boardComms)
        {
            // Same as the equipment serial-number reader but for the W_CAL_DCM_SW_NO RDI; an empty
            // string on failure.
            initResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.W_CAL_DCM_SW_NO);
            string replyData = string.Empty;
            if (initResponse.status)
            {
                replyData = _klineRoutine.ConvertToAscii(initResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            return replyData;
        }

        /// <summary>
        /// Format the PulsesPerRevOutputShaft
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns></returns>
        public (ushort, XCut.Enum.EnumErrorCode) FormatPulsesPerRevOutputShaft(IInterfaceComms boardComms, string tacho)
        {
            // Returns a count and an error code instead of throwing. A good read leaves the code
            // at the enum's zero value. A failed read leaves the count at 0 with the code from
            // DetermineKlineResponseError. A tacho string that is not recognised gives TACHO_TYPE.
            ushort pRPerRev = 0;
            XCut.Enum.EnumErrorCode errorCode = 0;
            // check if it's an analogue tacho, this needs special handling
            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                // The reply is kept in a local variable, so this method leaves initResponse
                // unchanged.
                var response = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.PULS_PER_REV, true);
               
                if (response.status)
                {
                    if (tacho == "2400" || tacho == "2200") // this is a DC-05 Analogue tacho
                    {
                        // Big-endian from bytes 6 and 7: 0x00 0x08 gives 8.
                        pRPerRev = (ushort)(response.receivedData[6] << 8);
                        pRPerRev += (ushort)(response.receivedData[7] & 0xFF);
                    }
                    else    // it's the 1324TH-2 Tachograph
                    {
                        // 1324/1391 are little-endian: byte 6 is the high byte and byte 5 the low
                        // byte.
                        pRPerRev = (ushort)(response.receivedData[6] << 8);
                        pRPerRev += (ushort)(response.receivedData[5] & 0xFF);
                    }
                }
                else
                {
                    // Analogue failures here also pass true to DetermineKlineResponseError, like
                    // the digital case.
                    errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
                }
            }
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "1381") || (tacho == "1381_1C") || (tacho == "Smartach") || (tacho == "Efkon") || (tacho=="Intellic_1C"))
            {
                // Only the seven listed digital strings send this request; any other string falls
                // to the TACHO_TYPE branch.
                var response = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.PREV_OUTPUT);

                if (response.status)
                {
                    // Digital payload: big-endian from bytes 7 and 8.
                    pRPerRev = (ushort)(response.receivedData[7] << 8);
                    pRPerRev += (ushort)(response.receivedData[8] & 0xFF);
                }
                else
                {
                    errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
                }
            }
            else
            {
                // No request is sent for a tacho string that is not recognised, and the count
                // stays 0.
                errorCode = XCut.Enum.EnumErrorCode.TACHO_TYPE;
            }
            return (pRPerRev, errorCode);
        }
    }
}
