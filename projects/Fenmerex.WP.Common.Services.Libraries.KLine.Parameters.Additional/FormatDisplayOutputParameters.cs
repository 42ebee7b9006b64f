/*
 * Reads output-pin, revs, speed-limit, serial-output and card-support settings from a tacho over
 * K-Line, returning each value with an error code. Models "2200" and "2400" use the ReadData
 * overload taking the tacho string, an analogue RDI type and true, with the value from index 6.
 * The SE5000 variants, and for the RPM factor also the 1381 models, use the digital overload with
 * the value from index 7. Two-byte values are built high byte first. Unlisted models get
 * TachoRdiNotSupported, and failed replies go through DetermineKlineResponseError; both leave the
 * value 0. FormatVImpulse alone skips the model check. Every read overwrites theResponse.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Class for formating Display and Output Additional Parameters
    /// </summary>
    public class FormatDisplayOutputParameters
    {
        /// <summary>
        /// All reads in this class go through this instance: ReadData sends the request, and
        /// DetermineKlineResponseError, called with true, handles a failed reply.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Index of the first value byte in an analogue reply, used for models 2200 and 2400; a
        /// two-byte value occupies indexes 6 and 7.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;  // Long responses have response length in first data byte
        /// <summary>
        /// Index of the first value byte in a digital reply; the methods that use the literal 7
        /// read the same position.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        /// <summary>
        /// Replaced by each read before its status is checked, so it holds only the most recent
        /// reply of any method in this object.
        /// </summary>
        private KLine.KlineHeader.responseMesssage theResponse = new KLine.KlineHeader.responseMesssage();
        private const byte LONG_RESPONSE_SID_POSITION = 4;

        /// <summary>
        ///Function for formatting the D6 Factor 
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for D6 Factor</returns>
        public Tuple<UInt16, EnumErrorCode> FormatD6Factor(IInterfaceComms boardComms, string tacho)
        {
            // Stays NONE only if a supported model's read succeeds; callers need it to tell a
            // failure from a genuine factor of 0.
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            UInt16 data = 0;    // Initialise to zero

            // The two model families need different read overloads and different value offsets, so
            // each has its own branch. Any other string, including null, goes to default.
            switch (tacho)
            {
                case "2200":
                case "2400":
                    // The analogue overload also takes the tacho string, so 2200 and 2400 share
                    // one call and differ only in the string passed.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.D6Factor, true);
                    if (theResponse.status == true)
                    {
                        // The byte at index 6 is shifted into the high half. For reply bytes 0x01
                        // and 0x2C at indexes 6 and 7, the result is 0x0100 + 0x2C = 300.
                        data = (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE] << 8);
                        // Adding the low byte cannot carry into the high half, because the low
                        // byte is at most 0xFF and the low 8 bits of the shifted value are zero.
                        data += (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1] & 0x00FF);
                    }
                    else
                    {
                        // A failed analogue reply is converted with the same routine and flag as a
                        // digital one, and data keeps its initial 0.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    // The digital request needs no tacho string, so the same call serves both
                    // SE5000 variants.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D6Factor);
                    if (theResponse.status == true)
                    {
                        // The same high-byte-first assembly one position later, from indexes 7 and
                        // 8; bytes 0x00 and 0x64 give 100.
                        data = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                        data += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                    }
                    else
                    {
                        // A failed digital reply leaves the factor at 0.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    // Reached without any request being sent; data stays 0.
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            // Item1 is the 16-bit factor, from 0 to 65535, and Item2 is the error code.
            return new Tuple<UInt16, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the D6 Pin Function
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for D6 Pin Function</returns>
        public Tuple<Byte, EnumErrorCode> FormatD6PinFunction(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                case "2200":
                case "2400":
                    // Same branch layout as FormatD6Factor, but the setting is a single byte.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.D6PinFunction, true);
                    if (theResponse.status == true)
                    {
                        // Single-byte analogue values come from index 6, so the reply needs at
                        // least 7 bytes.
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D6PinFunction);
                    if (theResponse.status == true)
                    {
                        // Single-byte digital values come from index 7, so the reply needs at
                        // least 8 bytes.
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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

            // Item1 is the raw pin-function byte; no translation of its value is done here.
            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the D6 Pin Input you want to use
        /// </summary>
        /// <returns>New value for Pin D6</returns>
        public Tuple<byte, EnumErrorCode> FormatPinD6(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                // Only the digital models are accepted; 2200 and 2400 get TachoRdiNotSupported
                // here even though FormatD6PinFunction accepts them.
                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D6Input);
                    if (theResponse.status == true)
                    {
                        // The literal 7 is the same position as DIGITAL_FIRST_DATA_BYTE.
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
        /// Function for formatting the Filter Pin B3 Input
        /// </summary>
        /// <returns>New value for Filter Pin B3</returns>
        public Tuple<byte, EnumErrorCode> FormatFilterPinB3(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                // Digital models only; the filter setting is one byte at index 7.
                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.FilterPinB3);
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
        /// Function for formatting the D5 Pin Function
        /// </summary>
        /// <returns>New value for D5 Pin Function</returns>
        public Tuple<Byte, EnumErrorCode> FormatD5PinFunction(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero
           

            switch (tacho)
            {
                // Digital models only, unlike FormatD4PinFunction and FormatD6PinFunction, which
                // also accept 2200 and 2400.
                case "SE5000":
                case "SE5000_Connekt":
                    // The D5 setting is the single byte at index 7 of the digital reply.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D5PinFunction);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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
        /// Function for formatting the D4 Pin Function
        /// </summary>
        /// <returns>New value for D4 Pin Function</returns>
        public Tuple<Byte, EnumErrorCode> FormatD4PinFunction(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                // Both families are accepted, each with its own request type and offset.
                case "2200":
                case "2400":
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.D4PinFunction, true);
                    if (theResponse.status == true)
                    {
                        // The analogue D4 setting is the byte at index 6 of the reply to the
                        // analogue D4PinFunction request.
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D4PinFunction);
                    if (theResponse.status == true)
                    {
                        // The digital D4 setting is the byte at index 7.
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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
        /// Function for formatting the D7 Pin Function
        /// </summary>
        /// <returns>New value for D7 Pin Function</returns>
        public Tuple<Byte, EnumErrorCode> FormatD7PinFunction(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                // Digital models only; one byte at index 7 of the D7PinFunction reply.
                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.D7PinFunction);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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
        /// Function for formatting the C1 Pin (Revs) Function
        /// </summary>
        /// <returns>New value for C1 Pin (Revs) Function</returns>
        public Tuple<Byte, EnumErrorCode> FormatC1PinFunction(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                // Digital models only; one byte at index 7 of the C1PinFunction reply.
                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.C1PinFunction);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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
        /// Function for formatting the Revs Type
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for Revs Type</returns>
        public Tuple<Byte, EnumErrorCode> FormatRevsInput(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                case "2200":
                case "2400":
                    // The analogue revs input setting comes from index 6; the digital branch below
                    // reads index 7.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RevsInput, true);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RevsInput);
                    if (theResponse.status == true)
                    {
                        // Digital revs input is the byte at index 7 of the RevsInput reply.
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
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
        /// Function for formatting the V.Impulse
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for V.Impulse</returns>
        public Tuple<byte, EnumErrorCode> FormatVImpulse(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            // No model check is made: the digital request is sent for any tacho string, including
            // 2200, 2400 and null. The value is read at index 7, so the only error source here is
            // a failed read.
            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VImpulses);
            if (theResponse.status == true)
            {
                // The reply must hold at least 8 bytes for this index.
                data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the RPM Factor
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <param name="tachoVersion">Tacho version</param>
        /// <returns>New value for RPM Factor</returns>
        public Tuple<UInt16, EnumErrorCode> FormatRPMFactor(IInterfaceComms boardComms, string tacho, string tachoVersion)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            UInt16 data = 0;    // Initialise to zero

            // This is the only method in the class that accepts the 1381 models.
            switch (tacho)
            {
                case "2200":
                case "2400":
                    // The version is compared as a string, not as a number. A version that is "23"
                    // or sorts after it selects the newer request, while anything that sorts
                    // before it selects the older one. For example, "24" selects the newer
                    // request and "22" the older one. A null version throws for these two models
                    // only.
                    if (tachoVersion.CompareTo("23") >= 0)
                    {
                        // Both the newer and older requests return the factor at indexes 6 and 7,
                        // high byte first, so only the request differs between versions.
                        theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RPMFactor2_3, true);
                    }
                    else
                    {
                        // Reached for versions that sort before "23", such as "22" or "100". The
                        // comparison goes character by character, so "1" sorts before "2".
                        theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.RPMFactorPre2_3, true);
                    }
                    if (theResponse.status == true)
                    {
                        // For version "23" and reply bytes 0x0B and 0xB8, the factor is 0x0B00 +
                        // 0xB8 = 3000.
                        data = (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE] << 8);
                        data += (UInt16)(theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1] & 0x00FF);
                    }
                    else
                    {
                        // A failed reply from either version's request is handled by the same
                        // routine, leaving data at 0.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                // Four model strings share one case so the value assembly and error handling are
                // written once; the request type is chosen inside.
                case "SE5000":
                case "SE5000_Connekt":
                case "1381":
                case "1381_1C":
                    // True only for the two SE5000 strings; the 1381 strings take the else branch.
                    if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
                    {
                        // SE5000 and SE5000_Connekt
                        theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RPMFactorSE5000);
                    }
                    else
                    {
                        // 1381 and 1381_1C
                        theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.RPMFactor1381);
                    }
                    // The factor is assembled high byte first from indexes 7 and 8 for all four
                    // models; reply bytes 0x12 and 0x34 give 0x1234 = 4660.
                    if (theResponse.status == true)
                    {
                        // Reverse the upper and lower bytes and add together
                        data = (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                        data += (UInt16)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0x00FF);
                    }
                    else
                    {
                        // A failed reply from either the SE5000 or the 1381 request is handled the
                        // same way, leaving data at 0.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    // Any model outside the six listed strings is rejected before a request is
                    // sent.
                    break;
            }

            return new Tuple<UInt16, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Serial Data Output
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for Serial Data Output</returns>
        public Tuple<Byte, EnumErrorCode> FormatSerialDataOutput(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                case "2200":
                case "2400":
                    // The analogue serial output setting is one byte at index 6.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.SerialDataOutput, true);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    // The digital serial output setting is one byte at index 7.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SerialDataOutput);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    // Reached for models other than the four listed, with no request sent.
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Low Speed Limit for the Power Save Mode
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for Low Speed Limit</returns>
        public Tuple<Byte, EnumErrorCode> FormatLowSpeedLimit(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                case "2200":
                case "2400":
                    // Analogue models read the low speed limit as a single byte at index 6, so it
                    // ranges from 0 to 255.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.LowSpeedLimit, true);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        // On failure data stays 0, which is also a possible limit value.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    // Digital models read the limit at index 7 instead.
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.LowSpeedLimit);
                    if (theResponse.status == true)
                    {
                        data = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        // As in the analogue branch, a failure leaves the limit at 0.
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
        /// Function for formatting the Kline Speedo ON or OFF for Power Save Mode
        /// </summary>
        /// <param name="boardComms">Ref to Interface board comms</param>
        /// <param name="tacho">Tacho type</param>
        /// <returns>New value for Kline Speedo</returns>
        public Tuple<Byte, EnumErrorCode> FormatKlineSpeedo(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte data = 0;      // Initialise to zero

            switch (tacho)
            {
                // Only the analogue models are accepted; both SE5000 variants get
                // TachoRdiNotSupported.
                case "2200":
                case "2400":
                    theResponse = _klineRoutine.ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.KlineSpeedo, true);
                    if (theResponse.status == true)
                    {
                        // The on or off setting is returned as the raw byte at index 6; no mapping
                        // to a boolean is done here.
                        data = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];
                    }
                    else
                    {
                        // Failed analogue reply: the error comes from the reply, and data stays 0.
                        errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                    }
                    break;

                default:
                    // Reached for any model other than 2200 and 2400, with no request sent.
                    errorCode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            return new Tuple<byte, EnumErrorCode>(data, errorCode);
        }

        /// <summary>
        /// Function for formatting the Card Support Devices
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatCardSupport(IInterfaceComms boardComms, string tacho)
        {
            EnumErrorCode errorcode = EnumErrorCode.NONE;
            byte data = 0;

            switch (tacho)
            {
                // Only the Connekt variant is accepted; plain SE5000 and the analogue models fall
                // to default.
                case "SE5000_Connekt":
                    theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.CardSupport);
                    if (theResponse.status == true)
                    {
                        // The literal 7 is the digital value position, and the raw byte is
                        // returned unchanged.
                        data = theResponse.receivedData[7];
                    }
                    else
                    {
                        // Failed reply: data stays 0, and the error comes from
                        // DetermineKlineResponseError.
                        errorcode = _klineRoutine.DetermineKlineResponseError(theResponse, true);

                    }
                    break;

                default:
                    // Reached for every model except SE5000_Connekt.
                    errorcode = EnumErrorCode.TachoRdiNotSupported;
                    break;
            }

            // As in the other methods, Item1 is 0 whenever Item2 is not NONE.
            return new Tuple<byte, EnumErrorCode>(data, errorcode);
        }
    }
}
