/*
 * Reads single identifiers from a control unit over the K-Line link and turns each reply into a
 * value a caller can use: a byte, a small parameter object, an ASCII string or a string of hex
 * digits. The public methods share one path: ask the routines object for one identifier through
 * the caller's comms interface, store the reply in the shared field, and, when the reply's status
 * is true, decode bytes starting at index 7 of its received data. When the status is false, the
 * same routines object turns the stored reply into an error code. Each method returns a pair of
 * value and error code, and the value keeps its starting default (0, an empty string or a new
 * parameter object) whenever the code is not NONE. Calls need no set order, because each one
 * replaces the stored reply before reading it.
 */
using System;
using System.Text;
using System.Globalization;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Kline.Parameters.Additional.CompoundParameters;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// The only state is the routines object and the most recent reply; there is no cache, so every
    /// method call sends a fresh request over the board interface passed in.
    /// </summary>
    public class FormatDisplayOemSpecificParameters
    {
        /// <summary>
        /// Created here rather than passed in, so every instance uses this routines type both to
        /// send the read request and to map a failed reply to an error code.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Holds the reply of the last call only; every method assigns it before decoding, so after
        /// a call returns it belongs to that call and any earlier reply is gone.
        /// </summary>
        private responseMesssage theResponse = new responseMesssage();

        /// <summary>
        /// Reads two raw threshold bytes for one identifier and returns them unscaled in a
        /// parameter object; the caller gets both values or, on failure, the object as first
        /// constructed.
        /// </summary>
        public ValueTuple<SecondaryDTCSupplyThresholdParameter, EnumErrorCode> FormatSecondaryDTCSupplyThreshold(IInterfaceComms boardComms,
            string tacho)
        {
            // Index of the first payload byte in the received data; every method here reads from
            // this index onward and none reads the bytes before it.
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var parameterValues = new SecondaryDTCSupplyThresholdParameter();
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SecondaryDTCSupplyThreshold);

            if (this.theResponse.status)
            {
                // Byte 7 is the under-voltage value and byte 8 the over-voltage value, so a reply
                // with 0x50 and 0x64 there gives 80 and 100 with no conversion applied.
                parameterValues.UnderVoltage = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                parameterValues.OverVoltage = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
            }
            else
            {
                // The parameter object is left as constructed on this path, so the caller must
                // look at the error code rather than at the values to tell a failure apart.
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<SecondaryDTCSupplyThresholdParameter, EnumErrorCode>(parameterValues, errorCode);
        }

        /// <summary>
        /// Returns one raw count byte; since the value is 0 both for a real count of zero and for a
        /// failed read, only the error code tells the two apart.
        /// </summary>
        public ValueTuple<byte, EnumErrorCode> FormatNumberOfAnalogSignals(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte numAnalog = 0;
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.NumberOfAnalogSignals);

            if (this.theResponse.status)
            {
                // A count of 0x0C at index 7 is returned as 12; the byte is not checked against
                // any range here.
                numAnalog = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<byte, EnumErrorCode>(numAnalog, errorCode);
        }

        /// <summary>
        /// Same single-byte layout as the analog count above, but for a different identifier.
        /// </summary>
        public ValueTuple<byte, EnumErrorCode> FormatNumberOfDiscreteSignals(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte numAnalog = 0;
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.NumberOfDiscreteSignals);

            if (this.theResponse.status)
            {
                numAnalog = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<byte, EnumErrorCode>(numAnalog, errorCode);
        }

        /// <summary>
        /// Decodes one identification byte followed by a two-byte message number from consecutive
        /// bytes starting at index 7.
        /// </summary>
        public ValueTuple<SubsystemIdentificationParameter, EnumErrorCode> FormatSubsystemIdentification(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var parameterValues = new SubsystemIdentificationParameter();
            theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SubsystemIdentification);

            if (theResponse.status)
            {
                parameterValues.IdentificationId = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                // Byte 8 is the high byte and byte 9 the low byte, so 0x12 then 0x34 give 0x1234,
                // which is 4660. Adding the shifted high byte equals a bitwise OR, because the low
                // byte is never above 255, and the result always fits in 16 bits.
                parameterValues.IdentificationMessage =
                        (UInt16)((theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] << 8)
                             + theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2]);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<SubsystemIdentificationParameter, EnumErrorCode>(parameterValues, errorCode);
        }

        /// <summary>
        /// Copies four consecutive bytes, indices 7 to 10, into status, variant, version and
        /// session in that order, with no conversion.
        /// </summary>
        public ValueTuple<DiagnosticStandardParameter, EnumErrorCode> FormatDiagnosticStandardBradeto(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var parameterValues = new DiagnosticStandardParameter();
            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.DiagnosticStandard);

            if (theResponse.status)
            {
                parameterValues.ActiveDiagnosticStatusOfVU = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                parameterValues.ActiveDiagnosticVariant = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
                parameterValues.ActiveDiagnosticVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2];
                parameterValues.ActiveDiagnosticSession = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3];
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<DiagnosticStandardParameter, EnumErrorCode>(parameterValues, errorCode);
        }

        /// <summary>
        /// Decodes ten ASCII characters, indices 7 to 16, and trims them, so the reply must hold at
        /// least 17 bytes or GetString throws ArgumentOutOfRangeException.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatECUSerialNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 10;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var serialNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ECUSerialNumber);

            if (this.theResponse.status)
            {
                // Trim removes white space at both ends, so "AB123" followed by five spaces
                // becomes "AB123"; NUL bytes are not white space and stay in the string. ASCII
                // decoding turns any byte above 0x7F into '?'.
                serialNumberString = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(serialNumberString, errorCode);
        }

        /// <summary>
        /// Same ten-character trimmed ASCII layout as the serial number, read from a different
        /// identifier.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatBradetoCarGroupHWPartNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 10;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.BradetoCarGroupHWPartNumber);

            if (this.theResponse.status)
            {
                partNumberString = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Thirteen ASCII characters, indices 7 to 19, trimmed; the reply must be at least 20 bytes
        /// long.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatBradetoTruckHWPartNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 13;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.BradetoTruckHWPartNumber);

            if (this.theResponse.status)
            {
                partNumberString = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Returns the diagnostic standard as ten ASCII characters from indices 7 to 16.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatDiagnosticStandard(IInterfaceComms boardComms)
        {
            const byte parameterLength = 10;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var diagnosticStandard = string.Empty;
            // The same identifier is read by FormatDiagnosticStandardBradeto, which decodes it as
            // four bytes instead of ten characters of text.
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.DiagnosticStandard);

            if (this.theResponse.status)
            {
                // No Trim is applied here, so padding spaces stay and a successful read always
                // gives exactly ten characters.
                diagnosticStandard = Encoding
                        .ASCII
                        .GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(diagnosticStandard, errorCode);
        }

        /// <summary>
        /// Same thirteen-character trimmed ASCII layout as the hardware part number, read from a
        /// different identifier.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatBradetoTruckSWPartNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 13;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.BradetoTruckSWPartNumber);

            if (this.theResponse.status)
            {
                partNumberString = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Turns two bytes into four hex digits; on failure the result is an empty string rather
        /// than "0000".
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatHWVersionInformation(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.HWVersionInformation);

            if (this.theResponse.status)
            {
                // The byte is shown as two hex digits, as the send side writes it, so 0x12 becomes
                // "12".
                var mainVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE].ToString("X2");
                // The second byte is shown the same way; the two parts are concatenated, so bytes
                // 0x01 and 0x02 give "0102".
                var subVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1].ToString("X2");
                partNumberString = mainVersion + subVersion;
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Same two-byte hex conversion as the hardware version, read from the software version
        /// identifier.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatSWVersionInformation(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SWVersionInformation);

            if (this.theResponse.status)
            {
                // Same hex display as the hardware version: 0x09 gives "09" and 0x10 gives "10".
                var mainVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE].ToString("X2");
                // The sub-version uses the same conversion and is appended without a separator, so
                // the result is always four characters.
                var subVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1].ToString("X2");
                partNumberString = mainVersion + subVersion;
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Supplier data is shown as hex digits rather than decoded as text, so bytes 0xA0 and 0x0F
        /// give "A00F", with upper-case letters from the X2 format.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatHWSupplierInformation(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.HWSupplierInformation);

            if (this.theResponse.status)
            {
                // Any byte value is valid here, since every byte maps to exactly two hex digits.
                var mainVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE].ToString("X2");
                var subVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1].ToString("X2");
                partNumberString = mainVersion + subVersion;
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Same two-byte hex conversion as the hardware supplier data, read from the software
        /// supplier identifier.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatSWSupplierInformation(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var partNumberString = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SWSupplierInformation);

            if (this.theResponse.status)
            {
                // Bytes 0x00 and 0x07 give "0007"; leading zeros are kept because X2 always writes
                // two digits.
                var mainVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE].ToString("X2");
                var subVersion = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1].ToString("X2");
                partNumberString = mainVersion + subVersion;
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(partNumberString, errorCode);
        }

        /// <summary>
        /// Four ASCII characters, indices 7 to 10, trimmed; a field of four spaces becomes an empty
        /// string.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatECUSupplierNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 4;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            var supplierNumber = string.Empty;
            theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ECUSupplierNumber);

            if (this.theResponse.status)
            {
                supplierNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE,
                                                      parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(supplierNumber, errorCode);
        }

        /// <summary>
        /// Decodes 23 bytes, indices 7 to 29, as six ASCII fields placed one after another with no
        /// separators.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatVWFAZITIdentificationString(IInterfaceComms boardComms)
        {
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            string vwFAZIT = string.Empty;
            theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.VWFAZITIdentificationString);

            if (this.theResponse.status)
            {
                // Offsets are relative to index 7: code 3 characters at +0, delimiter 1 at +3,
                // date 3 at +4, logon time 8 at +7, number 4 at +15, variant code 4 at +19.
                var workshopCode = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, 3);
                // Decoding a one-element copy of byte 10 gives the same character as decoding one
                // byte at index 10 of the received data.
                var workshopCodeDelimiter = Encoding.ASCII.GetString(new[] { theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3] }, 0, 1);
                var date = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE + 4, 3);
                var workshopLogonTime = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE + 7, 8);
                var vehicleIdentificationNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE + 15, 4);
                var packageVariantCode = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE + 19, 4);

                // The fields are joined in the order they were read, so the result matches the 23
                // bytes decoded as one run; no field is trimmed.
                vwFAZIT = workshopCode + workshopCodeDelimiter + date + workshopLogonTime + vehicleIdentificationNumber +
                          packageVariantCode;
                // Only a string made wholly of white space, such as 23 spaces, is replaced; text
                // with padding is returned as it is, padding included.
                if (string.IsNullOrWhiteSpace(vwFAZIT))
                {
                    vwFAZIT = string.Empty;
                }
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(vwFAZIT, errorCode);
        }

        /// <summary>
        /// Four ASCII characters, indices 7 to 10, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatECUProductionTestSystemNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 4;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            var testerID = string.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ECUProductionTestSystemNumber);

            if (theResponse.status)
            {
                // A reply whose four bytes there are "T01" followed by a space returns "T01".
                testerID = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(testerID, errorCode);
        }

        /// <summary>
        /// Three ASCII characters, indices 7 to 9, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatVWSupplierNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 3;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            EnumErrorCode errorCode = EnumErrorCode.NONE;
            var supplierNumber = string.Empty;
            theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.VWSupplierNumber);

            if (theResponse.status)
            {
                supplierNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(supplierNumber, errorCode);
        }

        /// <summary>
        /// Fourteen ASCII characters, indices 7 to 20, trimmed; the reply must be at least 21 bytes
        /// long.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatSystemSupplierIdentifier(IInterfaceComms boardComms)
        {
            const byte parameterLength = 14;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var supplierIdentifier = string.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SystemSupplierIdentifier);

            if (theResponse.status)
            {
                supplierIdentifier = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE,
                                                          parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(supplierIdentifier, errorCode);
        }

        /// <summary>
        /// Eight ASCII characters, indices 7 to 14, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatSystemSupplierECUHardwareVersionNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 8;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var ecuHardwareVersionNumber = string.Empty;
            theResponse = _klineRoutine.ReadData(boardComms,
                                               KlineDigitalRDITypes.SystemSupplierECUHardwareVersionNumber);

            if (theResponse.status)
            {
                ecuHardwareVersionNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE,
                                                                parameterLength).Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(ecuHardwareVersionNumber, errorCode);
        }

        /// <summary>
        /// Reads the same identifier as the eight-character version above but decodes 32
        /// characters, indices 7 to 38, so the reply must be at least 39 bytes long or GetString
        /// throws.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatSystemSupplierECUHardwareVersionNumberTorronix(IInterfaceComms boardComms)
        {
            const byte parameterLength = 32;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var ecuHardwareVersionNumber = string.Empty;
            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.SystemSupplierECUHardwareVersionNumber);

            if (theResponse.status)
            {
                // Trailing spaces in a short version string are removed, so a 32-byte field
                // holding "HW 1.2" and spaces returns "HW 1.2".
                ecuHardwareVersionNumber = Encoding.ASCII
                        .GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength).Trim();
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(ecuHardwareVersionNumber, errorCode);
        }

        /// <summary>
        /// Twenty-six ASCII characters, indices 7 to 32, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatASAMODXFileIdentifier(IInterfaceComms boardComms)
        {
            const byte parameterLength = 26;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var dataReceived = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ASAMODXFileIdentifier);

            if (this.theResponse.status)
            {
                dataReceived = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength)
                        .Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(dataReceived, errorCode);
        }

        /// <summary>
        /// Six ASCII characters, indices 7 to 12, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatASAMODXFileVersion(IInterfaceComms boardComms)
        {
            const byte parameterLength = 6;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var dataReceived = string.Empty;
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.ASAMODXFileVersion);

            if (this.theResponse.status)
            {
                dataReceived = Encoding.ASCII.GetString(this.theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength)
                        .Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(dataReceived, errorCode);
        }

        /// <summary>
        /// Three ASCII characters, indices 7 to 9, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatVWECUHardwareVersionNumber(IInterfaceComms boardComms)
        {
            const byte parameterLength = 3;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;

            var errorCode = EnumErrorCode.NONE;
            var hardwareVersionNumber = string.Empty;
            this.theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.VWECUHardwareVersionNumber);

            if (this.theResponse.status)
            {
                hardwareVersionNumber = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength)
                        .Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(hardwareVersionNumber, errorCode);
        }

        /// <summary>
        /// Five ASCII characters, indices 7 to 11, trimmed.
        /// </summary>
        public ValueTuple<string, EnumErrorCode> FormatVWWorkshopSystemName(IInterfaceComms boardComms)
        {
            const byte parameterLength = 5;
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            var workshopStationName = string.Empty;
            theResponse = this._klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.VWWorkshopSystemName);

            if (this.theResponse.status)
            {
                // A field holding "WS" and three spaces returns "WS".
                workshopStationName = Encoding.ASCII.GetString(theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, parameterLength)
                        .Trim();
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<string, EnumErrorCode>(workshopStationName, errorCode);
        }

        /// <summary>
        /// Retrieves the Fard Diagnostic Variant value on a ACAN enabled platform
        /// </summary>
        /// <param name="boardComms">InterfaceComms instance to be used for SW3p</param>
        /// <returns>Fard Diagnostic Variant value on a ACAN enabled platform</returns>
        public ValueTuple<byte, EnumErrorCode> GetFD45DiagnosticVariantOnACAN(IInterfaceComms boardComms)
        {
            // Returns the byte at index 7 unchanged, or 0 with the error code on a failed read.
            const byte DIGITAL_FIRST_DATA_BYTE = 0x07;
            EnumErrorCode errorCode = EnumErrorCode.NONE;
            byte noOfSignals = 0;
            theResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.FDDiagnosticVariantOnACAN);

            if (theResponse.status)
            {
                noOfSignals = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                // As in the other methods, the byte keeps its starting value of 0 on this path, so
                // only the error code marks the failure.
                errorCode = this._klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new ValueTuple<byte, EnumErrorCode>(noOfSignals, errorCode);
        }
    }
}
