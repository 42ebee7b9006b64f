using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Reads warranty settings, each as a value paired with an error code. Only SE5000 and
    /// SE5000_Connekt units are served; any other type returns EC_08 with the default value and
    /// sends no request.
    /// </summary>
    public class FormatDisplayWarrantyParameters
    {
        // DID First Data Byte
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        // Instance of the Kline routine object
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        // Storing response frame
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        /// <summary>
        /// Format the maximum warranty time (m=mths) to be displayed in the form of 00-99(m)
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns>
        /// byte : Value in DID (For TachoType = SE5000_Connekt Only)
        /// </returns>
        public Tuple<byte, EnumErrorCode> FormatMaxWarrantyTime(IInterfaceComms boardComms,
            string tacho)
        {
            // Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;
            // Maximum warranty time value
            byte maxWarrantyTimeValue = 0;

            // The type check comes first, so an unsupported unit never causes traffic on the link.
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                // theResponse is a field shared by every method of this instance, so concurrent
                // calls on one instance would overwrite each other's frame.
                theResponse =_klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_MAX_WARR_TIME_RQD);
                if (theResponse.status)
                {
                    // Digital replies carry their data from offset 7, so the first value byte is
                    // receivedData[7].
                    maxWarrantyTimeValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            // On failure the byte stays 0, so callers must check the error code before trusting
            // the value.
            return Tuple.Create(maxWarrantyTimeValue, errorCode);
        }

        /// <summary>
        /// Format the warranty validity time to be displayed
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns>
        /// string : month count dd.mm.yyyy e.g: 31.12.2017 (For TachoType = SE5000_Connekt Only)
        /// </returns>
        public Tuple<string, EnumErrorCode> FormatWarrantyValidityTime(IInterfaceComms boardComms, string tacho)
        {
            // Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;
            // Warranty validity time Day/Month/Year
            string warrantyValidityTimeValue = string.Empty;
            // Eight data bytes are copied from the reply, receivedData[7] to [14], though only
            // indexes 3, 4 and 5 are used below.
            byte[] warrantyValidityTimes = new byte[8];

            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
            (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_WARR_VAILD_TIME_RQD);
                if (theResponse.status)
                {
                    for (byte byteCount = 0; byteCount < 8; byteCount++)
                    {
                        warrantyValidityTimes[byteCount] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteCount];
                    }

                    // Do the 15min granularity calulations/Roll-overs IF NEEEDED
                    if (((warrantyValidityTimes[4] % 4) == 0)) // Divisible by 4, integer?
                    {
                        // Byte 4 is turned from quarter units into a day, rounding up. For
                        // example, 8 gives day 2 and 9 gives day 3.
                        warrantyValidityTimes[4] = (byte)(warrantyValidityTimes[4] / 4);
                    }
                    else // Not divisible by 4
                    {
                        // Integer division truncates, so one is added for a remainder. A raw 255
                        // becomes 64, which the range check below rejects.
                        warrantyValidityTimes[4] = (byte)((warrantyValidityTimes[4] / 4) + 1);
                    }

                    // There is no lower bound, so a month or day of 0 still passes and shows as
                    // "00".
                    if ((warrantyValidityTimes[3] > 12) ||  // 12 months should be max
                        (warrantyValidityTimes[4] > 31))    // 31 days should be max
                    {
                        // Data is invalid, display a zeroed date
                        warrantyValidityTimeValue = "00.00.0000";
                    }
                    else
                    {
                        // Day to display
                        warrantyValidityTimeValue = warrantyValidityTimes[4].ToString().PadLeft(2, '0') + ".";
                        // Month to display
                        warrantyValidityTimeValue = warrantyValidityTimeValue + warrantyValidityTimes[3].ToString().PadLeft(2, '0') + ".";
                        // Year to display
                        warrantyValidityTimeValue = warrantyValidityTimeValue + (warrantyValidityTimes[5] + Configuration.KLineConfiguration.GeneralApplicatonVariables.YEAR_1985_OFFSET).ToString();
                    }
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            // On a failed read the string stays empty, which differs from the "00.00.0000" shown
            // for out-of-range data.
            return Tuple.Create(warrantyValidityTimeValue, errorCode);
        }

        /// <summary>
        /// Format the warranty time to be displayed in the form 00-99
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns>
        /// byte : Value in DID (For TachoType = SE5000_Connekt Only)
        /// </returns>
        public Tuple<byte, EnumErrorCode> FormatWarrantyTime(IInterfaceComms boardComms, string tacho)
        {
            // Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;
            // Warrany time value
            byte warrantyTimeValue = 0;

            // This method has the same shape as FormatMaxWarrantyTime and differs only in the
            // identifier it requests.
            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_WARR_RQD);
                if (theResponse.status)
                {
                    warrantyTimeValue = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(warrantyTimeValue, errorCode);
        }

        /// <summary>
        /// Number of writings to warranty time value (15 minute granularity DPC) (For TachoType = SE5000_Connekt Only)
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns>
        /// byte: Value of writings remaining
        /// </returns>
        public Tuple<byte, EnumErrorCode> FormatNumberWritingsToWarrantyTime(IInterfaceComms boardComms,
            string tacho)
        {
            // Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;
            // Warrany time value
            byte numberWritings = 0;

            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_WARR_WRITE_NO_RQD);
                if (theResponse.status)
                {
                    // This is a single raw byte with no scaling, so counts above 255 cannot be
                    // shown.
                    numberWritings = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(numberWritings, errorCode);
        }

        /// <summary>
        /// Time of Activation calendar time of display
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <returns>
        /// string: Calendar format dd.mm.yyyy hh:mm (seconds are not portrayed) (For TachoType = SE5000_Connekt Only)
        /// </returns>
        public Tuple<string, EnumErrorCode> FormatTimeOfActivation(IInterfaceComms boardComms, string tacho)
        {
            // Create instance of Error Code
            var errorCode = EnumErrorCode.EC_OK;
            // Stays empty unless the read succeeds.
            string timeOfActivationValue = string.Empty;
            var classDateTimeConversion = new Services.Libraries.DateTimeConversion.DateTimeConversion();
            Services.Libraries.DateTimeConversion.DateTimeConversion.TimeStruct timeOfActivationValues = new Services.Libraries.DateTimeConversion.DateTimeConversion.TimeStruct();

            // Four bytes are packed into this value big-endian, so it never exceeds 0xFFFFFFFF.
            ulong timeOfActivationSeconds = 0;

            if ((tacho == Configuration.KLineConfiguration.TachoTypes.SE5000) ||
                (tacho == Configuration.KLineConfiguration.TachoTypes.SE5000_CONNEKT))
            {
                theResponse = _klineRoutine.ReadData(boardComms,
                    KlineMessage.KlineDigitalRDITypes.SE5000_TIME_OF_ACTIVATION);
                if (theResponse.status)
                {
                    // Combine the seconds from the bytes
                    timeOfActivationSeconds = ((ulong)theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 24);
                    // The first byte is widened to ulong before its shift; the others are shifted
                    // as int before the cast. A first byte of 0x80 or more therefore does not
                    // sign-extend into the ulong.
                    timeOfActivationSeconds = timeOfActivationSeconds + (ulong)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] << 16);
                    timeOfActivationSeconds = timeOfActivationSeconds + (ulong)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2] <<  8);
                    // For example, bytes 00 00 01 2C give 300 seconds.
                    timeOfActivationSeconds = timeOfActivationSeconds + (ulong)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3]);

                    // Seconds are dropped from the display string, so the result is "dd.mm.yyyy
                    // hh:mm".
                    timeOfActivationValues = classDateTimeConversion.DateFromSeconds(timeOfActivationSeconds);

                    // Convert into a format to display
                    // Day to display
                    timeOfActivationValue = timeOfActivationValues.days.ToString().PadLeft(2, '0') + ".";
                    // Month to display
                    timeOfActivationValue = timeOfActivationValue + timeOfActivationValues.months.ToString().PadLeft(2, '0') + ".";
                    // Year to display
                    timeOfActivationValue = timeOfActivationValue + (timeOfActivationValues.years).ToString() + " ";
                    // Hours to display
                    timeOfActivationValue = timeOfActivationValue + (timeOfActivationValues.hours).ToString().PadLeft(2, '0') + ":";
                    // Minutes to Display
                    timeOfActivationValue = timeOfActivationValue + (timeOfActivationValues.minutes).ToString().PadLeft(2, '0');
                }
                else
                {
                    // Otherwise get the error code
                    errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else // Tacho not SE5000 or SE5000_Connekt
            {
                // Assign error code, fail safely
                errorCode = EnumErrorCode.EC_08;
            }
            return Tuple.Create(timeOfActivationValue, errorCode);
        }
    }
}
