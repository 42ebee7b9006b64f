/*
 * Reads identification and status data from a tachograph over K-Line and turns the raw replies
 * into display values. Each public method sends one read through the shared message routines and
 * stores the reply in theResponse. On success it copies fixed runs of bytes, starting at
 * DIGITAL_FIRST_DATA_BYTE, into a parameter object or a string. On failure it asks the routines to
 * turn the reply into an error code. Most methods first check the tacho name against a short list
 * and, on a mismatch, return KLineSendCommandInvalidParameter without sending anything. On any
 * failure the method still returns a default-constructed result beside the error code, so callers
 * must check the code first.
 */
#region Using Directives

using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

#endregion

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    using Kline.Parameters.Additional.CompoundParameters;

    /// <summary>
    /// Format Display Tacho Parameters - Main Page
    /// </summary>
    public class FormatDisplayTachoMainParameters : FormatDisplayParameters
    {
        /// <summary>
        /// Index in receivedData of the first payload byte; every read below indexes its fields
        /// from here. A reply shorter than the run a method copies fails on the array access.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        /// <summary>
        /// Each instance creates its own routines object and uses it for every read, error mapping
        /// and ASCII conversion in this class.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Holds the reply of the most recent read; every method overwrites it, so calls on one
        /// instance must not overlap.
        /// </summary>
        private KlineHeader.responseMesssage theResponse;

        /// <summary>
        /// Format Display Tacho Diagnostic Standard - Bradeto
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <returns>Returns the Diagnostic Standard Parameter</returns>
        public (DiagnosticStandardParameter, EnumErrorCode) FormatDiagnosticStandardBradeto(IInterfaceComms boardComms)
        {
            var errorCode = EnumErrorCode.None;
            var displayParameter = new DiagnosticStandardParameter();

            // This read has no tacho check, so it is sent whatever device is connected.
            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadQUARIREXFixedParams);

            if (this.theResponse.status)
            {
                // Payload bytes 0 to 3 (receivedData indices 7 to 10) map in order to status,
                // variant, version and session.
                displayParameter.ActiveDiagnosticStatusOfVU = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                displayParameter.ActiveDiagnosticVariant = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
                displayParameter.ActiveDiagnosticVersion = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 2];
                displayParameter.ActiveDiagnosticSession = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 3];
            }
            else
            {
                // On a failed read the returned parameter keeps its default field values.
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return (displayParameter, errorCode);
        }

        /// <summary>
        /// Format Display Tacho QUARIREX Configuration List
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <returns>Returns the result of the operation</returns>
        public (QUARIREXConfigurationList, EnumErrorCode) FormatQUARIREXConfigurationList(IInterfaceComms boardComms)
        {
            var errorCode = EnumErrorCode.None;
            var displayParameter = new QUARIREXConfigurationList();

            this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadQUARIREXConfigurationList);

            if (this.theResponse.status)
            {
                // The copy skips the bytes before the payload and also the last byte of the reply.
                // For a 20-byte reply the array is 20 - 7 - 1 = 12 bytes, covering indices 7 to
                // 18, and index 19 is left out. A reply shorter than 8 bytes gives a negative
                // size, and the allocation throws.
                var data = new byte[this.theResponse.receivedData.Length - DIGITAL_FIRST_DATA_BYTE - 1];
                Array.Copy(this.theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE, data, 0, data.Length);

                // The whole payload goes to the list's constructor, which does the parsing; the
                // default list built above is kept only when the read fails.
                displayParameter = new QUARIREXConfigurationList(data);
            }
            else
            {
                errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
            }

            return (displayParameter, errorCode);
        }

        /// <summary>
        /// Format Display Tacho Application Software Identification
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho under test</param>
        /// <returns>Returns the compound parameter</returns>
        public Tuple<ApplicationSoftwareIdentificationParameters, EnumErrorCode> FormatApplicationSwId(
            IInterfaceComms boardComms,
            string tacho)
        {
            var displayParameter = new ApplicationSoftwareIdentificationParameters();

            var errorCode = EnumErrorCode.None;

            byte i = 0;

            // Only these three tacho names are accepted, compared exactly and case-sensitively;
            // any other value, including null, skips the read and reports
            // KLineSendCommandInvalidParameter.
            if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(
                    boardComms,
                    KlineMessage.KlineDigitalRDITypes.ReadApplicationSoftwareIdentification);

                if (this.theResponse.status)
                {
                    // Copies a fixed 13 payload bytes, indices 7 to 19, whatever the reply length;
                    // AppSwIdParameters must already hold at least 13 elements.
                    for (i = 0; i < 13; i++)
                    {
                        displayParameter.AppSwIdParameters[i] = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                // The default-constructed parameter object is returned with this code, so its
                // array holds only what its constructor put there.
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return new Tuple<ApplicationSoftwareIdentificationParameters,EnumErrorCode>(displayParameter, errorCode);
        }

        /// <summary>
        /// Vehicle Manufacturer Spare Part Number
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho</param>
        /// <param name="expectedLength">Expected length of response</param>
        /// <param name="bcdFormat">Is format Bcd</param>
        /// <returns></returns>
        public (string, EnumErrorCode) FormatVMSparePartNumber(
            IInterfaceComms boardComms,
            string tacho,
            byte expectedLength,
            bool bcdFormat = false)
        {
            var parameterValue = string.Empty;
            var errorCode = EnumErrorCode.None;

            byte i = 0;

            // Same three-name check as the other identification reads, listed in a different
            // order; the order has no effect.
            if (tacho == "SE5000_Connekt" || tacho == "SE5000" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(
                    boardComms,
                    KlineMessage.KlineDigitalRDITypes.ReadVehicleManufacturerSparePartNumber);

                if (this.theResponse.status)
                {
                    // expectedLength only matters on the BCD path; the ASCII path leaves the
                    // length to ConvertToAscii.
                    if (bcdFormat)
                    {
                        // Each byte is converted on its own and appended, so expectedLength 3
                        // reads indices 7, 8 and 9 and joins their three BCD strings;
                        // expectedLength 0 returns an empty string.
                        for (i = 0; i < expectedLength; i++)
                        {
                            parameterValue += BcdConverter.BcdToString(this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i]);
                        }
                    }
                    else
                    {
                        parameterValue = this._klineRoutine.ConvertToAscii(this.theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return (parameterValue, errorCode);
        }

        /// <summary>
        /// Vehicle Manufacturer ECU Serial Number
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho</param>
        /// <param name="expectedLength">Expected length of response</param>
        /// <param name="hexFormat">Is format hex</param>
        /// <returns></returns>
        public (string, EnumErrorCode) FormatVMECUSN(
            IInterfaceComms boardComms,
            string tacho,
            byte expectedLength,
            bool hexFormat = false)
        {
            var parameterValue = string.Empty;
            var errorCode = EnumErrorCode.None;

            byte i = 0;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadVehicleManufacturerECUSerialNumber);

                if (this.theResponse.status)
                {
                    // Hex path: every byte becomes two uppercase hex digits, so bytes 0x0A and
                    // 0x3F with expectedLength 2 give "0A3F".
                    if (hexFormat)
                    {
                        for (i = 0; i < expectedLength; i++)
                        {
                            var hexString = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i].ToString("X2");
                            parameterValue += hexString;
                        }
                    }
                    else
                    {
                        // Without hexFormat the expectedLength argument is ignored.
                        parameterValue = this._klineRoutine.ConvertToAscii(this.theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return (parameterValue, errorCode);
        }

        /// <summary>
        /// ECU identification
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho under test</param>
        /// <returns>Returns compound part parameter list</returns>
        public Tuple<ECUIdentification, EnumErrorCode> FormatECUId(IInterfaceComms boardComms, string tacho)
        {
            var displayParameter = new ECUIdentification();

            var errorCode = EnumErrorCode.None;

            byte i = 0;

            if (tacho == "SE5000_Connekt" || tacho == "SE5000" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadECUIdentification);

                if (this.theResponse.status)
                {
                    // Copies exactly 16 payload bytes, indices 7 to 22, into EcuIdentification.
                    for (i = 0; i < 16; i++)
                    {
                        displayParameter.EcuIdentification[i] = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return new Tuple<ECUIdentification, EnumErrorCode>(displayParameter, errorCode);
        }

        /// <summary>
        /// Vehicle Manufacturer ECU Hardware Number
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho under test</param>
        /// <returns>Returns a compound parameter</returns>
        public Tuple<VehicleManufacturerECUHardwareNumberParameters, EnumErrorCode> FormatVMECUHNArray(
            IInterfaceComms boardComms,
            string tacho)
        {
            var displayParameter = new VehicleManufacturerECUHardwareNumberParameters();

            var errorCode = EnumErrorCode.None;

            byte i = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(
                    boardComms,
                    KlineMessage.KlineDigitalRDITypes.ReadVehicleManufacturerECUHardwareNumber);

                if (this.theResponse.status)
                {
                    // Copies 26 payload bytes, indices 7 to 32, so the reply must carry at least
                    // 33 bytes.
                    for (i = 0; i < 26; i++)
                    {
                        displayParameter.VehicleMECUHNParameters[i] =
                            this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return new Tuple<VehicleManufacturerECUHardwareNumberParameters, EnumErrorCode>(
                displayParameter,
                errorCode);
        }

        /// <summary>
        /// System Name Or Engine Type
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho</param>
        /// <param name="expectedLength">Expected length of response</param>
        /// <param name="hexFormat">Is format hex</param>
        /// <returns></returns>
        public (string, EnumErrorCode) FormatSystemNameOrEngineType(
            IInterfaceComms boardComms,
            string tacho,
            byte expectedLength,
            bool hexFormat = false)
        {
            var parameterValue = string.Empty;
            var errorCode = EnumErrorCode.None;

            byte i = 0;

            if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(
                    boardComms,
                    KlineMessage.KlineDigitalRDITypes.ReadSystemNameOrEngineType);

                if (this.theResponse.status)
                {
                    // Same hex-or-ASCII choice as FormatVMECUSN, applied to a different record.
                    if (hexFormat)
                    {
                        for (i = 0; i < expectedLength; i++)
                        {
                            var hexString = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i].ToString("X2");
                            parameterValue += hexString;
                        }
                    }
                    else
                    {
                        parameterValue = this._klineRoutine.ConvertToAscii(this.theResponse.receivedData, DIGITAL_FIRST_DATA_BYTE);
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return (parameterValue, errorCode);
        }

        /// <summary>
        /// Format Display Tacho Application Data Identification
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho under test</param>
        /// <returns>Returns compound parameters</returns>
        public Tuple<ApplicationDataIdentificationParameters, EnumErrorCode> FormatApplicationDataIdSE5000Connekt(
            IInterfaceComms boardComms,
            string tacho)
        {
            var displayParameter = new ApplicationDataIdentificationParameters();

            var errorCode = EnumErrorCode.None;

            byte i = 0;

            // Narrower check than the identification reads: plain "SE5000" is rejected here and
            // gets KLineSendCommandInvalidParameter.
            if (tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadAppDataIdentification);

                if (this.theResponse.status)
                {
                    // Copies 8 payload bytes, indices 7 to 14.
                    for (i = 0; i < 8; i++)
                    {
                        displayParameter.AppDataIdParameters[i] = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return new Tuple<ApplicationDataIdentificationParameters, EnumErrorCode>(displayParameter, errorCode);
        }

        /// <summary>
        /// The format KL15 levels
        /// </summary>
        /// <param name="boardComms">The board comms</param>
        /// <param name="tacho">The tacho under test</param>
        /// <returns>returns the <see cref="Tuple{IgnitionVoltageParameters,EnumErrorCode}" /> at ignition </returns>
        public Tuple<IgnitionVoltageParameters, EnumErrorCode> FormatKL15levels(
            IInterfaceComms boardComms,
            string tacho)
        {
            var displayParameter = new IgnitionVoltageParameters();

            var errorCode = EnumErrorCode.None;

            // Same narrower check as the application data read; "SE5000" is not accepted.
            if (tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                this.theResponse = this._klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.ReadKL15Levels);

                if (this.theResponse.status)
                {
                    // Stores the two payload bytes at indices 7 and 8 raw; no voltage scaling
                    // happens here.
                    for (byte i = 0; i < 2; i++)
                    {
                        displayParameter.IgnitionVoltage[i] = this.theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + i];
                    }
                }
                else
                {
                    errorCode = this._klineRoutine.DetermineKlineResponseError(this.theResponse, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.KLineSendCommandInvalidParameter;
            }

            return new Tuple<IgnitionVoltageParameters, EnumErrorCode>(displayParameter, errorCode);
        }
    }
}
