/*
 * Reads display, illumination, dimming and GNSS settings from a tacho over K-Line and returns each
 * value paired with an error code. Every method first matches the tacho model string. For a
 * supported model it sends one digital read request through _klineRoutine and copies bytes
 * starting at index 7 of the reply; for any other model it returns TachoRdiNotSupported without
 * sending a request. A reply with status false becomes an error code through
 * DetermineKlineResponseError, and the data keeps its zero start value. All methods write their
 * reply into the shared theResponse field, and none needs another to run first.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Class for formatting Display and Illumination Additional Parameters
    /// </summary>
    public class FormatDisplayIlluminationParameters : FormatDisplayParameters
    {
        /// <summary>
        /// Each method passes boardComms and an RDI type to this instance's ReadData. On a failed
        /// reply it passes that reply, with true, to DetermineKlineResponseError.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;  // Long responses have response length in first data byte
        /// <summary>
        /// The digital reads in this class index receivedData with the literal 7, which is the same
        /// value as this constant.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        /// <summary>
        /// Each method replaces this with its own reply before checking status, so the value it
        /// starts with never feeds a result. Afterwards it holds the reply of the most recent read
        /// made by any method.
        /// </summary>
        private KLine.KlineHeader.responseMesssage theResponse = new KLine.KlineHeader.responseMesssage();

        /// <summary>
        /// Function for formatting the Backlight Select
        /// </summary>
        /// <returns>New value for Backlight Select</returns>
        public Tuple<byte, EnumErrorCode> FormatBacklightSelect(IInterfaceComms boardComms, string tacho)
        {
            // Stays NONE only when a supported model's read succeeds. On either failure data is
            // still returned as 0, so callers must check this code to tell a failure from a real
            // zero setting.
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            // Matching is exact and case-sensitive, so "se5000" goes to default. A null tacho also
            // goes to default rather than throwing.
            switch (tacho)
            {
                case "SE5000":
                case "SE5000_Connekt":
                    // Both model strings send the same BacklightSelect request.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.BacklightSelect);
                    if (theResponse.status == true)
                    {
                        // The setting is the single byte at index 7, the first data byte of a
                        // digital reply, so the reply must hold at least 8 bytes.
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        // The error is derived from the failed reply itself, and no second request
                        // is made.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Illumination Level
        /// </summary>
        /// <returns>New value for Illumination Level</returns>
        public Tuple<byte, EnumErrorCode> FormatIlluminationLevel(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                case "SE5000":
                case "SE5000_Connekt":
                    // Same flow as FormatBacklightSelect; only the request type differs, and the
                    // level is the byte at index 7.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationLevel);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Illumination Offset
        /// </summary>
        /// <returns>New value for Illumination Offset</returns>
        public Tuple<byte, EnumErrorCode> FormatIlluminationOffset(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                case "SE5000":
                case "SE5000_Connekt":
                    // The offset is one byte at index 7 of the reply; any failure leaves it 0.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationOffset);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Illumination Input you want to use
        /// </summary>
        /// <returns>New value for Illumination Input</returns>
        public Tuple<byte, EnumErrorCode> FormatIlluminationInput(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                case "SE5000":
                case "SE5000_Connekt":
                    // The input setting is the byte at index 7 of the IlluminationInput reply.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.IlluminationInput);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Display Dimming parameters
        /// </summary>
        /// <returns>New value for Display Dimming parameters</returns>
        public Tuple<DimModeParameters, EnumErrorCode> FormatDimModeParameters(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            // Created before the model check, so the caller receives a DimModeParameters object
            // even when the model is unsupported or the read fails. Its DimParameters entries are
            // written only on success.
            DimModeParameters data = new DimModeParameters();

            switch (tacho)
            {
                // Only the 1381 models are handled here; the SE5000 models that the methods above
                // accept get TachoRdiNotSupported.
                case "1381":
                case "1381_1C":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DimModeParameters);
                    if (theResponse.status == true)
                    {
                        // Two consecutive reply bytes, at indexes 7 and 8, fill DimParameters[0]
                        // and [1] in order, so the reply must hold at least 9 bytes.
                        data.DimParameters[0] = theResponse.receivedData[7];
                        data.DimParameters[1] = theResponse.receivedData[8];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<DimModeParameters, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Can Dim Mode selector
        /// </summary>
        /// <returns>New value for Can Dim Mode</returns>
        public Tuple<byte, EnumErrorCode> FormatCanDimMode(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                case "1381":
                case "1381_1C":
                    // Same 1381-only check as FormatDimModeParameters, but a single byte at index
                    // 7 is returned.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.CanDimMode);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting Display Dimming parameters
        /// </summary>
        /// <returns>New values for illumination parameters</returns>
        public Tuple<byte[], EnumErrorCode> FormatDimParameters(IInterfaceComms boardComms, string tachoType, string tachoVersion)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            double tempVersion;              // Version of tacho being tested
            byte iParameter = 0;
            byte numParams = 0;
            byte[] data;

            // Determine number of dimming parameters based on Tacho version
            if (Double.TryParse(tachoVersion, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out tempVersion) == true)
            {
                // Version available
                if (tempVersion >= 2.2)
                {
                    // The version is parsed with the invariant culture and only a decimal point
                    // allowed. "2.2" parses as 2.2 and selects 8 parameters, as does "3.0". A
                    // sign, surrounding spaces or a comma such as "2,2" make the parse fail.
                    numParams = 8;
                }
                else
                {
                    // Any parsed version below 2.2 reads 10 parameters. For example "2.10" parses
                    // as 2.1 and "2" as 2.0, and both land here.
                    numParams = 10;
                }
            }
            else
            {
                // Version not available
                errorCode = EnumErrorCode.TachoCheckFailed;
            }
            // After a parse failure numParams is still 0, so an empty array is returned.
            data = new byte[numParams];

            switch (tachoType)
            {
                case "1381":
                case "1381_1C":
                    // The request is sent only when the version parsed. The version check runs
                    // before the model check so that the array length is known before any bytes
                    // are copied.
                    if (errorCode == EnumErrorCode.NONE)
                    {
                        theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.DimParameters);
                        if (theResponse.status == true)
                        {
                            // Copies numParams bytes from index 7 onward: indexes 7 to 14 for 8
                            // parameters, or 7 to 16 for 10. The reply must therefore be at least
                            // 15 or 17 bytes long.
                            while (iParameter < numParams)
                            {
                                data[iParameter] = theResponse.receivedData[7 + iParameter];
                                iParameter++;
                            }
                        }
                        else
                        {
                            // The array keeps numParams zero bytes when the read fails.
                            errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                        }
                    }
                    else
                    {
                        // A parse failure ends here and replaces TachoCheckFailed with
                        // TachoRdiNotSupported. The default branch sets the same code, so callers
                        // see TachoRdiNotSupported both for an unreadable version and for an
                        // unsupported model.
                        errorCode = EnumErrorCode.TachoRdiNotSupported;
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte[], EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting GNSS Setup - 2 DIDs
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for GNSS Setup - 2 DIDs</returns>
        public Tuple<byte[], EnumErrorCode> FormatGnssSetup(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte[] data = new byte[2];
            byte iData = 0;
            byte numData = 2;

            switch (tacho)
            {
                // Only the Connekt variant is accepted; plain SE5000 falls to default.
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.GNSSSetup);
                    if (theResponse.status == true)
                    {
                        // Copies indexes 7 and 8 into data[0] and data[1]; numData must not exceed
                        // the array length of 2.
                        while (iData < numData)
                        {
                            data[iData] = theResponse.receivedData[7 + iData];
                            iData++;
                        }
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte[], EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting GNSS Info - 12 DIDs
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for GNSS Info - 12 DIDs</returns>
        public Tuple<byte[], EnumErrorCode> FormatGnssInfo(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte[] data = new byte[12];
            byte iData = 0;
            byte numData = 12;

            switch (tacho)
            {
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.GNSSRequestInformation);
                    if (theResponse.status == true)
                    {
                        // Copies the 12 bytes at indexes 7 to 18 in order, so data[0] is index 7
                        // and data[11] is index 18. The reply needs at least 19 bytes.
                        while (iData < numData)
                        {
                            data[iData] = theResponse.receivedData[7 + iData];
                            iData++;
                        }
                    }
                    else
                    {
                        // On failure the 12-byte array is returned with all bytes zero.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte[], EnumErrorCode>(data, errorCode);
        }
    }
}
