/*
 * Reads identification records from a digital tachograph over the K-Line link. Each method decodes
 * the reply into a string, a byte or a fixed-size byte holder, and pairs it with an error code.
 * Most methods follow the same path: check the tacho type string, send one ReadData request
 * through the shared routine object, store the reply in theResponse, and on success decode payload
 * bytes starting at index 7. On a failed read the error comes from DetermineKlineResponseError,
 * while an unsupported tacho type sends nothing and returns TYPE_NOT_APPLIED. The Mercedes part
 * number and version methods take no tacho type and always send their request. The default value
 * (empty string, 0 or a freshly constructed holder) is returned on every failure, so callers must
 * check the error code.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Text;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public class FormatDisplayTachoIdentificationParameters
    {
        /// <summary>
        /// One routine instance per formatter; every read and every error lookup in this class goes
        /// through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Holds the reply of the latest read; each method assigns it before decoding, so no reply
        /// from an earlier call is ever decoded.
        /// </summary>
        private KlineHeader.responseMesssage theResponse;

        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        /// <summary>
        /// Index of the first payload byte in a digital reply; no method here decodes the bytes
        /// before it. For example, a 13-byte field occupies indices 7 to 19.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        /// <summary>
        /// Reads the chassis identification for either SE5000 variant and turns the reply into text
        /// from index 7 onward via ConvertToAscii.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatChassisIdentification(IInterfaceComms boardComms, String tacho)
        {
            var chassisNUmber = String.Empty;
            var error = EnumErrorCode.NONE;

            // The comparison is exact and case-sensitive, so "se5000" or a padded name takes the
            // TYPE_NOT_APPLIED branch without touching the bus.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadChassisIdentification);

                if (theResponse.status)
                {
                    chassisNUmber = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                }
                else
                {
                    // On a failed read the chassis string stays empty; the error code is the only
                    // signal.
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(chassisNUmber, error);
        }

        /// <summary>
        /// Copies the 13-byte application software identifier raw, with no conversion, into the
        /// holder's AppSwIdParameters array.
        /// </summary>
        public Tuple<ApplicationSoftwareIdentificationParameters, EnumErrorCode> FormatApplicationSwId(IInterfaceComms boardComms, String tacho)
        {
            var appSwParameters = new ApplicationSoftwareIdentificationParameters();
            var error = EnumErrorCode.NONE;
            int parameterLengthSe5000 = 13;
            byte byteIterator = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadApplicationSWIdentification);

                if (theResponse.status)
                {
                    // Reply indices 7 to 19 map to array slots 0 to 12. The holder array needs at
                    // least 13 slots and the reply at least 20 bytes; otherwise indexing throws
                    // IndexOutOfRangeException instead of returning an error code.
                    for (byteIterator = 0; byteIterator < parameterLengthSe5000; byteIterator++)
                    {
                        appSwParameters.AppSwIdParameters[byteIterator] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator];
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<ApplicationSoftwareIdentificationParameters, EnumErrorCode>(appSwParameters, error);
        }

        /// <summary>
        /// Single-byte application data identifier for plain SE5000 only. The Connekt variant is
        /// rejected here with TYPE_NOT_APPLIED and is served by
        /// FormatApplicationDataIdSE5000Connekt, which sends the same request but keeps 8 bytes.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatApplicationDataId(IInterfaceComms boardComms, String tacho)
        {
            byte parameter = 0;
            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadApplicationDataIdentification);

                if (theResponse.status)
                {
                    // Only the first payload byte is kept; any further reply bytes are ignored.
                    parameter = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<byte, EnumErrorCode>(parameter, error);
        }

        /// <summary>
        /// Connekt counterpart of FormatApplicationDataId: the same request, decoded as an 8-byte
        /// array instead of one byte.
        /// </summary>
        public Tuple<ApplicationDataIdentificationParameters, EnumErrorCode> FormatApplicationDataIdSE5000Connekt(IInterfaceComms boardComms, String tacho)
        {
            var appDataParameters = new ApplicationDataIdentificationParameters();
            var error = EnumErrorCode.NONE;
            int parameterLength = 8;
            byte byteIterator = 0;

            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadApplicationDataIdentification);

                if (theResponse.status)
                {
                    // Copies reply indices 7 to 14 into AppDataIdParameters slots 0 to 7.
                    for (byteIterator = 0; byteIterator < parameterLength; byteIterator++)
                    {
                        appDataParameters.AppDataIdParameters[byteIterator] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator];
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<ApplicationDataIdentificationParameters, EnumErrorCode>(appDataParameters, error);
        }

        /// <summary>
        /// Reads the vehicle manufacturer spare part number and decodes it either as BCD or as
        /// ASCII, depending on bcdFormat.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatVMSparePartNumber(IInterfaceComms boardComms, String tacho, byte expectedLength, bool bcdFormat = false)
        {
            var vmSparePartNumberManufacturer = String.Empty;
            byte byteIterator = 0;
            var error = EnumErrorCode.NONE;


            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VmSparePartNumber);

                if (theResponse.status)
                {
                    // expectedLength only matters in BCD mode; in the ASCII branch the text length
                    // comes from ConvertToAscii.
                    if (bcdFormat)
                    {
                        // Each of the expectedLength bytes from index 7 is turned into text by
                        // BcdConverter.BcdToString and appended in order. With expectedLength 0
                        // the result is an empty string and the error stays NONE.
                        for (byteIterator = 0; byteIterator < expectedLength; byteIterator++)
                        {
                            vmSparePartNumberManufacturer += BcdConverter.BcdToString(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator]);
                        }
                    }
                    else
                    {
                        vmSparePartNumberManufacturer = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(vmSparePartNumberManufacturer, error);
        }

        /// <summary>
        /// Reads the ECU serial number as uppercase hex or as ASCII, depending on hexFormat.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatVMECUSN(IInterfaceComms boardComms, String tacho, byte expectedLength, bool hexFormat = false)
        {
            var vmEcusn = String.Empty;
            byte byteIterator = 0;
            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VmEcusn);

                if (theResponse.status)
                {
                    if (hexFormat)
                    {
                        // Each byte becomes exactly two uppercase hex digits, so the string is
                        // twice expectedLength long; bytes 0x0A and 0x3F give "0A3F".
                        for (byteIterator = 0; byteIterator < expectedLength; byteIterator++)
                        {
                            vmEcusn += theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator].ToString("X2");
                        }
                    }
                    else
                    {
                        vmEcusn = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(vmEcusn, error);
        }

        /// <summary>
        /// No tacho type is passed in, so this request is sent whatever the connected tacho is.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatMercedesTruckSWPartNumber(IInterfaceComms boardComms)
        {
            var error = EnumErrorCode.NONE;

            var mercedesTruckSwPart = String.Empty;

            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.MercedesTruckSWPartnumber);

            if (theResponse.status)
            {
                // Takes a fixed 13 bytes, indices 7 to 19, as ASCII, and bytes above 0x7F decode
                // as '?'. Trim strips surrounding whitespace such as space padding, but not NUL
                // bytes. A reply shorter than 20 bytes makes GetString throw
                // ArgumentOutOfRangeException.
                mercedesTruckSwPart = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 13).Trim();
            }
            else
            {
                error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<string, EnumErrorCode>(mercedesTruckSwPart, error);
        }
        /// <summary>
        /// Same decoding as FormatMercedesTruckSWPartNumber, applied to the hardware part number
        /// request.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatMercedesTruckHWPartNumber(IInterfaceComms boardComms)
        {
            var error = EnumErrorCode.NONE;

            var mercedesTruckHwPart = String.Empty;

            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.MercedesTruckHWPartnumber);

            if (theResponse.status)
            {
                mercedesTruckHwPart = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 13).Trim();
            }
            else
            {
                error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<string, EnumErrorCode>(mercedesTruckHwPart, error);
        }
        /// <summary>
        /// Reads the hardware version as two bytes and returns them as four hex digits; no tacho
        /// check is made.
        /// </summary>
        public Tuple<String, EnumErrorCode> FormatHWVersionInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode error = EnumErrorCode.NONE;

            String hwVersionInformation = string.Empty;

            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.HardwareVersionInformation);

            if (theResponse.status)
            {
                // Each byte is shown as two hex digits, as the send side writes it, so 0x12 gives
                // "12".
                var highByte = theResponse.receivedData[7].ToString("X2");
                // Indices 7 and 8 are written as literals; they equal DIGITAL_FIRST_DATA_BYTE and
                // the byte after it.
                var lowByte = theResponse.receivedData[8].ToString("X2");

                // High byte first: 0x01 then 0x23 gives "0123". Leading zeros are kept, so a
                // successful result is always four characters.
                hwVersionInformation = highByte + lowByte;
            }
            else
            {
                error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<String, EnumErrorCode>(hwVersionInformation, error);
        }
        /// <summary>
        /// Decoded the same way as FormatHWVersionInformation.
        /// </summary>
        public Tuple<String, EnumErrorCode> FormatSWVersionInformation(IInterfaceComms boardComms)
        {
            EnumErrorCode error = EnumErrorCode.NONE;

            String swVersionInformation = string.Empty;

            theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SoftwareVersionInformation);

            if (theResponse.status)
            {
                // Generic format is [SoftwareNumber,SoftwareVariant] = [06,06] = Version 6.6
                var highByte = theResponse.receivedData[7].ToString("X2");
                var lowByte = theResponse.receivedData[8].ToString("X2");

                // No separator is inserted, so the example bytes above come back from this method
                // as "0606", not "6.6".
                swVersionInformation = highByte + lowByte;
            }
            else
            {
                error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<String, EnumErrorCode>(swVersionInformation, error);
        }

        /// <summary>
        /// Reads the ECU software version and converts the reply to ASCII from index 7.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatVMECUSWVN(IInterfaceComms boardComms, String tacho, byte expectedLength)
        {
            var vmEcuSW = String.Empty;

            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.VmEcuSwVersion);

                if (theResponse.status)
                {
                    vmEcuSW = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(vmEcuSW, error);
        }

        /// <summary>
        /// Sends the TimeStampManufacturer request and returns its payload as ASCII text.
        /// FormatVMECUHNArray sends the same request but keeps the raw bytes.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatVMECUHN(IInterfaceComms boardComms, String tacho)
        {
            var vmEcuHn = String.Empty;

            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.TimeStampManufacturer);

                if (theResponse.status)
                {
                    vmEcuHn = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(vmEcuHn, error);
        }

        /// <summary>
        /// Copies the 16-byte ECU identification raw into the holder.
        /// </summary>
        public Tuple<ECUIdentification, EnumErrorCode> FormatECUId(IInterfaceComms boardComms, String tacho)
        {
            var ecuId = new ECUIdentification();

            var error = EnumErrorCode.NONE;

            int parameterLength = 16;
            byte byteIterator = 0;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.EcuIdentification);

                if (theResponse.status)
                {
                    // Reply indices 7 to 22 fill EcuIdentification slots 0 to 15; a shorter reply
                    // or array throws instead of setting the error code.
                    for (byteIterator = 0; byteIterator < parameterLength; byteIterator++)
                    {
                        ecuId.EcuIdentification[byteIterator] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator];
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<ECUIdentification, EnumErrorCode>(ecuId, error);
        }

        /// <summary>
        /// Returns the first payload byte of the ActiveDiagnosticSession response.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatActiveDiagnosticSession(IInterfaceComms boardComms, String tacho)
        {
            byte active = 0;

            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ActiveDiagnosticSession);

                if (theResponse.status)
                {
                    // A failed or rejected call also returns 0, so this byte only has meaning when
                    // the error code is NONE.
                    active = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<byte, EnumErrorCode>(active, error);
        }

        /// <summary>
        /// Raw-byte form of FormatVMECUHN: copies 26 bytes, indices 7 to 32, into
        /// VehicleMECUHNParameters.
        /// </summary>
        public Tuple<VehicleManufacturerECUHardwareNumberParameters, EnumErrorCode> FormatVMECUHNArray(IInterfaceComms boardComms, String tacho)
        {
            var vmEcuHn = new VehicleManufacturerECUHardwareNumberParameters();

            var error = EnumErrorCode.NONE;

            int parameterLength = 26;
            byte byteIterator = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.TimeStampManufacturer);

                if (theResponse.status)
                {
                    for (byteIterator = 0; byteIterator < parameterLength; byteIterator++)
                    {
                        vmEcuHn.VehicleMECUHNParameters[byteIterator] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator];
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<VehicleManufacturerECUHardwareNumberParameters, EnumErrorCode>(vmEcuHn, error);
        }

        /// <summary>
        /// Same two-way decoding as FormatVMECUSN, applied to the system name or engine type:
        /// expectedLength hex pairs, or ASCII when hexFormat is false.
        /// </summary>
        public Tuple<string, EnumErrorCode> FormatSystemNameOrEngineType(IInterfaceComms boardComms, String tacho, byte expectedLength, bool hexFormat = false)
        {
            var systemName = String.Empty;
            byte byteIterator = 0;
            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadSystemNameOrEngineType);

                if (theResponse.status)
                {
                    if (hexFormat)
                    {
                        for (byteIterator = 0; byteIterator < expectedLength; byteIterator++)
                        {
                            systemName += theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + byteIterator].ToString("X2");
                        }
                    }
                    else
                    {
                        systemName = _klineRoutine.ConvertToAscii(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<string, EnumErrorCode>(systemName, error);
        }

        /// <summary>
        /// Raw form of the system name request, keeping exactly 8 bytes.
        /// </summary>
        public Tuple<SystemNameParameters, EnumErrorCode> FormatSystemNameOrEngineTypeArray(IInterfaceComms boardComms, String tacho)
        {
            var systemName = new SystemNameParameters();
            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadSystemNameOrEngineType);

                if (theResponse.status)
                {
                    // Unrolled copy of reply indices 7 to 14 into slots 0 to 7, equal to the
                    // 8-byte loops used elsewhere.
                    systemName.SystemNameParametersId[0] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 0];
                    systemName.SystemNameParametersId[1] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
                    systemName.SystemNameParametersId[2] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2];
                    systemName.SystemNameParametersId[3] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3];
                    systemName.SystemNameParametersId[4] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 4];
                    systemName.SystemNameParametersId[5] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 5];
                    systemName.SystemNameParametersId[6] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 6];
                    systemName.SystemNameParametersId[7] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 7];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<SystemNameParameters, EnumErrorCode>(systemName, error);
        }

        /// <summary>
        /// Returns the single identifier version byte at index 7, or 0 with an error code when the
        /// read fails or the type is not supported.
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatIdentifierVersion(IInterfaceComms boardComms, String tacho)
        {
            byte identifierVersion = 0;

            var error = EnumErrorCode.NONE;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000")
            {
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.IdentifierVersion);

                if (theResponse.status)
                {
                    identifierVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.TYPE_NOT_APPLIED;
            }

            return new Tuple<byte, EnumErrorCode>(identifierVersion, error);
        }
    }
}
