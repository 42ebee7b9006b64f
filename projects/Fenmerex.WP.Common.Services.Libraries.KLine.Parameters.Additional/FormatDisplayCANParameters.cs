/*
 * Reads single CAN and related configuration values from a tachograph over the K-Line and returns
 * each value paired with an error code. Every public method has the same shape. It sets a default
 * value and the enum's default error code, then checks the product string. It sends one read
 * request through IKLineMessageRoutines and copies bytes out of theResponse.receivedData at a
 * fixed offset. Analogue products use the ReadData overload that takes the tacho string and start
 * at index 6; digital products use the overload without it and start at index 7. A failed read is
 * turned into an error through DetermineKlineResponseError, and products not in a method's list
 * get DatalinkProductNotSupported. Every method overwrites the shared theResponse field.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Text;


namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Each public method is self-contained: no call depends on an earlier one, and callers must
    /// check the EnumErrorCode in the tuple because the value part stays at its default whenever
    /// the read fails or the product is not listed.
    /// </summary>
    public class FormatDisplayCANParameters : FormatDisplayParameters
    {
        #region Private Fields

        /// <summary>
        /// Created per instance and used both to send each read request and to map a failed
        /// response to an EnumErrorCode.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Holds only the response of the most recent call; each method replaces it before reading
        /// status, receivedData or errorCode.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        #endregion

        #region Constructor
        /// <summary>
        /// Nothing to set up here, because both fields are initialised where they are declared.
        /// </summary>
        public FormatDisplayCANParameters()
        {
        }
        #endregion

        #region Private Constants
        /// <summary>
        /// Index in receivedData of the first data byte for reads made with the tacho-string
        /// ReadData overload (2400, 2200, 1324, 1391).
        /// </summary>
        private const Byte ANALOGUE_FIRST_DATA_BYTE = 6;
        /// <summary>
        /// Index of the second byte of a two-byte value read from a 2400 or 2200. It equals
        /// ANALOGUE_FIRST_DATA_BYTE + 1, so the value's two bytes sit at indices 6 and 7.
        /// </summary>
        private const Byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        /// <summary>
        /// Index in receivedData of the first data byte for reads made with the digital ReadData
        /// overload; two-byte values continue at index 8.
        /// </summary>
        private const Byte DIGITAL_FIRST_DATA_BYTE = 7;
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns one byte: index 6 for a 2400 or 2200, index 7 for an SE5000 or SE5000_Connekt.
        /// Any other product returns 0 with DatalinkProductNotSupported and sends no request.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCANEnable(IInterfaceComms boardComms, String tacho)
        {
            // new Byte() is 0; this is the value returned whenever the read fails or the product
            // is not handled.
            var returnData = new Byte();
            // The enum's default (zero) value; it is left unchanged, and so returned, only when
            // the read succeeds.
            var returnResult = new EnumErrorCode();

            // The match is exact and case-sensitive, so a product string that differs only in case
            // or spacing falls through to the unsupported branch.
            if (tacho == "2400" || tacho == "2200")
            {
                // The analogue overload takes the product string and a flag. This method passes
                // true, and FormatCANType passes false for the 1324 and 1391 read.
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiCANEnable, true);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    // The flag passed here is true in every call in this class.
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCANEnable);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // No request is sent, so theResponse keeps whatever an earlier call left in it.
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Only the two SE5000 variants are read; the value is the single byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCANTermination(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCANTermination);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Same pattern as FormatCANTermination with a different RDI: one byte at index 7, SE5000
        /// variants only.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCANTripReset(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCANTripReset);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Three product groups read the same setting in different ways. 1324 and 1391 return a
        /// number taken from ASCII text in the response. 2400 and 2200 return the raw byte at index
        /// 6. The seven digital products return the raw byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCANType(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();
            // Seventeen bytes are copied, so receivedData must hold at least indices 6 to 22 for
            // the 1324 and 1391 branch.
            var parsed = new Byte[17];
            var ascii = new ASCIIEncoding();

            if (tacho == "1324" || tacho == "1391")
            {
                // This is the only analogue read in the class that passes false as the last
                // argument.
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiCANType, false);
                if (theResponse.status)
                {
                    for (var count = 0; count < parsed.Length; count++)
                    {
                        // parsed[0] is receivedData[6], so parsed[11] and parsed[14] used below
                        // are receivedData[17] and receivedData[20].
                        parsed[count] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + count];
                    }
                    // The first four characters of the decoded text choose which character holds
                    // the value. The check uses the text returned by the device, not the tacho
                    // argument, so a 1324 or 1391 caller can take either branch.
                    var versionNumber = ascii.GetString(parsed).Substring(0, 4);
                    if (versionNumber == "1390")
                    {
                        // GetNumericValue turns a digit character into its value, for example '2'
                        // (byte 0x32) gives 2.0, which is cast to 2.
                        returnData = (Byte)char.GetNumericValue((char)parsed[11]);
                    }
                    else
                    {
                        // Used for every version text other than "1390", reading the character
                        // four positions later than the "1390" case.
                        returnData = (Byte)char.GetNumericValue((char)parsed[14]);
                    }
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if (tacho == "2400" || tacho == "2200")
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiCANType, true);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "1381" || tacho == "1381_1C" || tacho == "Smartach" || tacho == "Efkon" || tacho == "Intellic_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCANType);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Only 2400 and 2200 are handled; the value is the single byte at index 6.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCANDiagnostic(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "2400" || tacho == "2200")
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiCANDiagnostics, true);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// 2400 and 2200 return index 6. The digital group returns index 7 and matches
        /// FormatCANType's list except for Smartach, which here gets DatalinkProductNotSupported.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatResetHeartbeat(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "2400" || tacho == "2200")
            {
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiResetHeartbeat, true);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "1381" || tacho == "1381_1C"  || tacho == "Efkon" || tacho == "Intellic_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiResetHeartbeat);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Builds a 16-bit value from two bytes, high byte first. The low byte's position depends
        /// on the product: index 7 for 2400/2200, index 5 for 1324/1391, and index 8 for the
        /// digital group. The high byte is at index 6 for all analogue products and index 7 for
        /// digital ones.
        /// </summary>
        public Tuple<UInt16, EnumErrorCode> FormatPulsesPerRevOutputShaft(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new UInt16();
            var returnResult = new EnumErrorCode();

            if (tacho == "2400" || tacho == "2200" || tacho == "1324" || tacho == "1391")
            {
                // All four analogue products share this one request; the bytes are split per
                // product only after a successful read.
                theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RdiPulsesPerRev2, true);
                if (theResponse.status)
                {
                    if (tacho == "2400" || tacho == "2200")
                    {
                        // The byte is promoted to int before shifting, so 0x01 becomes 0x0100 and
                        // the cast to UInt16 keeps it.
                        returnData = (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE] << 8);
                        // Worked example: bytes 0x01 at index 6 and 0xF4 at index 7 give 0x0100 +
                        // 0xF4 = 500.
                        returnData += (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE_LONG_RDI] & 0x00FF);
                    }
                    else
                    {
                        returnData = (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE] << 8);
                        // For 1324 and 1391 the low byte is the one before the high byte, at index
                        // 5. For example 0xF4 at index 5 and 0x01 at index 6 also give 500.
                        returnData += (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE - 1] & 0x00FF);
                    }
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "1381" || tacho == "1381_1C" || tacho == "Smartach" || tacho == "Efkon" || tacho == "Intellic_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiPulsesPerRev2);
                if (theResponse.status)
                {
                    // Digital layout: high byte at index 7, low byte at index 8.
                    returnData = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                    returnData += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<UInt16, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// SE5000 variants only; returns the single byte at index 7 from the RdiACanType read.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatACANType(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiACanType);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// SE5000 variants only; single byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatACANDiagnostics(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiACanDiagnostics);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// SE5000 variants only; single byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCCAN(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCCAN);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// SE5000 variants only; single byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCCANType(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCCanType);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// SE5000 variants only; single byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCCANDiagnostics(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCCanDiagnostics);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Unlike the other C-CAN and A-CAN reads, only SE5000_Connekt is accepted; a plain SE5000
        /// gets DatalinkProductNotSupported.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatC2CANType(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiC2CanType);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Returns two raw bytes, receivedData[7] and receivedData[8], in order. The array is
        /// always allocated, so an unsupported product or failed read yields a two-element array of
        /// zeros rather than null.
        /// </summary>
        public Tuple<Byte[], EnumErrorCode> FormatCANTCOStates(IInterfaceComms boardComms, String tacho)
        {
            Byte[] returnData = new Byte[2];
            var returnResult = new EnumErrorCode();
            Byte count = 0;
            Byte length = 2;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCanTCOStates);
                if (theResponse.status)
                {
                    // count runs 0 and 1, so exactly length bytes are copied starting at
                    // DIGITAL_FIRST_DATA_BYTE.
                    while (count < length)
                    {
                        returnData[count] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                        count++;
                    }
                }
                else
                {
                    // A device error code equal to KLineMessageNotSupported is passed straight
                    // back, so callers can tell an unsupported message from other failures. Any
                    // other code goes through DetermineKlineResponseError.
                    returnResult = (theResponse.errorCode == (int)EnumErrorCode.KLineMessageNotSupported) ? EnumErrorCode.KLineMessageNotSupported : _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte[], EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Same layout and error handling as FormatCANTCOStates with the events RDI: two bytes from
        /// indices 7 and 8, zeros on failure.
        /// </summary>
        public Tuple<Byte[], EnumErrorCode> FormatCANTCOEvents(IInterfaceComms boardComms, String tacho)
        {
            Byte[] returnData = new Byte[2];
            var returnResult = new EnumErrorCode();
            Byte count = 0;
            Byte length = 2;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCanTCOEvents);
                if (theResponse.status)
                {
                    while (count < length)
                    {
                        returnData[count] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                        count++;
                    }
                }
                else
                {
                    returnResult = (theResponse.errorCode == (int)EnumErrorCode.KLineMessageNotSupported) ? EnumErrorCode.KLineMessageNotSupported : _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte[], EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// The product picks both the RDI and the number of bytes returned. SE5000_Connekt returns
        /// 6 bytes, 1381_1C returns 4 and Intellic_1C returns 2, each copied from index 7 onward.
        /// </summary>
        public Tuple<Byte[], EnumErrorCode> FormatDsrcCanSelection(IInterfaceComms boardComms, String tacho)
        {
            // Stays null for unsupported products, unlike the other array-returning methods, so
            // callers must null-check before using the array.
            Byte[] returnData = null;
            var returnResult = new EnumErrorCode();
            Byte count = 0;
            Byte length;
            switch (tacho)
            {
                case "SE5000_Connekt":
                    length = 6;
                    // Allocated before the read, so a failed read still returns an array of the
                    // expected length filled with zeros.
                    returnData = new Byte[length];
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiDsrcCanSelect);
                    if (theResponse.status)
                    {
                        while (count < length)
                        {
                            returnData[count] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                            count++;
                        }
                    }
                    else
                    {
                        returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }             
                    break;
                case "1381_1C":                           
                    length = 4;
                    returnData = new Byte[length];
                    // 1381_1C uses a different RDI from SE5000_Connekt for this setting.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiDSRCCANPayload);
                    if (theResponse.status)
                    {
                        while (count < length)
                        {
                            returnData[count] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                            count++;
                        }
                    }
                    else
                    {
                        // Only this branch passes KLineMessageNotSupported through unchanged; the
                        // other two always map errors through DetermineKlineResponseError.
                        returnResult = (theResponse.errorCode == (int)EnumErrorCode.KLineMessageNotSupported) ? EnumErrorCode.KLineMessageNotSupported : _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }                
                    break;
                case "Intellic_1C":
                                     
                    length = 2;
                    returnData = new Byte[length];
                    // Intellic_1C reads yet another RDI and returns its first two data bytes.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.Rdidsrcrunoutofservicefactor);
                    if (theResponse.status)
                    {
                        while (count < length)
                        {
                            returnData[count] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                            count++;
                        }
                    }
                    else
                    {
                        returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;
                default:
                    returnResult = EnumErrorCode.DatalinkProductNotSupported;
                    break;
            }

            return new Tuple<byte[], EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Reads RdiP2090 as a 16-bit value, high byte at index 7 and low byte at index 8. For
        /// example 0x00 and 0x2A give 42.
        /// </summary>
        public Tuple<UInt16, EnumErrorCode> FormatOptionalCanMessages3(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new UInt16();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiP2090);
                if (theResponse.status)
                {
                    returnData = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                    returnData += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<UInt16, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Uses the same RdiP2090 request as FormatOptionalCanMessages3 but keeps only the high
        /// byte at index 7, and accepts only SE5000, not SE5000_Connekt.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatOptionalCanMessages3Old(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiP2090);
                if (theResponse.status)
                {
                    returnData = (Byte)theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<Byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Reads RdiP2091 as a single byte at index 7 for both SE5000 variants.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatOptionalCanMessages4(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiP2091);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// 1381 and 1381_1C only; returns the raw byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCAN1BaudRate(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCAN1Baudrate);
                if (theResponse.status)
                {                    
                        returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<Byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Same as FormatCAN1BaudRate but with the CAN2 RDI.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatCAN2BaudRate(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCAN2Baudrate);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<Byte, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// Combines two bytes into a 16-bit value and tests only bit 0. That bit comes from the low
        /// byte at index 8, so the high byte never affects the answer. For example 0x12 and 0x03
        /// give 0x1203, whose lowest bit is 1, so the result is true.
        /// </summary>
        public Tuple<Boolean, EnumErrorCode> FormatCAN2OnOff(IInterfaceComms boardComms, String tacho)
        {
            var returnResult = new EnumErrorCode();
            // False is also what callers get when the read fails or the product is unsupported, so
            // the error code must be checked before trusting it.
            var returnData = false;

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCAN2OnOff);
                if (theResponse.status)
                {
                    var tempAnswer = (ushort)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                    tempAnswer += (ushort)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                    returnData = Convert.ToBoolean(tempAnswer & 0x0001);
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<Boolean, EnumErrorCode>(returnData, returnResult);
        }

        public Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> FormatQUARIREXRemoteDownloadCAN2Parameters(IInterfaceComms boardComms, String tacho)
        {
            var returnResult = new EnumErrorCode();
            // A new object is returned for unsupported products too, with only its default
            // contents.
            var returnData = new QUARIREXRemoteDownloadCAN2Parameters();

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiCAN2RemoteDownload);
                if (theResponse.status)
                {
                    // The two bytes are stored high byte first into QUARIREXRemoteDownloadCAN2. When
                    // the read fails, the object is still returned with its default contents.
                    returnData.QUARIREXRemoteDownloadCAN2 = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                    returnData.QUARIREXRemoteDownloadCAN2 += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode>(returnData, returnResult);
        }

        /// <summary>
        /// 1381 and 1381_1C only; returns the raw byte at index 7.
        /// </summary>
        public Tuple<Byte, EnumErrorCode> FormatOutOfScopeWarning(IInterfaceComms boardComms, String tacho)
        {
            var returnData = new Byte();
            var returnResult = new EnumErrorCode();

            if (tacho == "1381" || tacho == "1381_1C")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RdiOutOfScopeWarn);
                if (theResponse.status)
                {
                    returnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE]; 
                }
                else
                {
                    returnResult = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                returnResult = EnumErrorCode.DatalinkProductNotSupported;
            }

            return new Tuple<Byte, EnumErrorCode>(returnData, returnResult);
        }
        #endregion
    }
}
