/*
 * Reads system identity, sleep and wake settings from the unit through MainParamsDataFormat, and
 * adds each one that CheckForParameterSupported accepts as a ReadModify entry on the shared
 * parameters list. Option settings get their current option and value list from ValueListHelper,
 * keyed by the RDI number, while text and number settings carry ReadModifyParameterMetadata
 * limits. The diagnosticVariant field sets the system name length, the parameter type the hardware
 * version is filed under, and VMECUHNLength. GetVMECUHNArray separately turns a compound hardware
 * number structure into a fixed 28-character string entry.
 */
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        /// <summary>
        /// Builds the hardware number as 28 characters: 5 raw, 4 from two nibble-split bytes, 8
        /// part number, 3 revision and 8 serial, matching the fixed padding of 28 on both sides.
        /// </summary>
        private ReadModify GetVMECUHNArray(VehicleManufacturerECUHardwareNumberParameters value)
        {
            // Holds the text being built, one character per field: 5 raw, 2 + 2 nibble digits, 8
            // part number, 3 revision and 8 serial, which gives 5 + 4 + 8 + 3 + 8 = 28.
            var byteArray = string.Empty;

            // Each raw field becomes one character by its numeric code, so a value outside
            // printable range still adds exactly one character and keeps the length at 28.
            byteArray += Convert.ToChar(value.Vmecuhn0).ToString();
            byteArray += Convert.ToChar(value.Vmecuhn1).ToString();
            byteArray += Convert.ToChar(value.Vmecuhn2).ToString();
            byteArray += Convert.ToChar(value.Vmecuhn3).ToString();
            byteArray += Convert.ToChar(value.Vmecuhn4).ToString();

            // Each nibble is offset by 0x30, so 0 to 9 give the digits '0' to '9', while 10 to 15
            // give ':' to '?' because no letter correction is applied; for example ModuleNumber
            // 0x25 becomes "25".
            var temp = (byte)(((value.ModuleNumber & 0xF0) >> 4) + 0x30);
            byteArray += Convert.ToChar(temp).ToString();
            // Takes the low nibble of the same byte: 0x25 & 0x0F = 5, plus 0x30 gives 0x35, the
            // character '5'.
            temp = (byte)((value.ModuleNumber & 0x0F) + 0x30);
            byteArray += Convert.ToChar(temp).ToString();
            // ModuleType is split the same way, high nibble first, so 0x0A gives '0' then ':'.
            temp = (byte)(((value.ModuleType & 0xF0) >> 4) + 0x30);
            byteArray += Convert.ToChar(temp).ToString();
            temp = (byte)((value.ModuleType & 0x0F) + 0x30);
            byteArray += Convert.ToChar(temp).ToString();

            // The part number, revision and serial bytes are copied as raw character codes, like
            // the first five fields, with no nibble split.
            byteArray += Convert.ToChar(value.HwPartNumber0).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber1).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber2).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber3).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber4).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber5).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber6).ToString();
            byteArray += Convert.ToChar(value.HwPartNumber7).ToString();

            byteArray += Convert.ToChar(value.HwRevision0).ToString();
            byteArray += Convert.ToChar(value.HwRevision1).ToString();
            byteArray += Convert.ToChar(value.HwRevision2).ToString();

            byteArray += Convert.ToChar(value.HwSerialNumber0).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber1).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber2).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber3).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber4).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber5).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber6).ToString();
            byteArray += Convert.ToChar(value.HwSerialNumber7).ToString();

            // Left and right padding are both 28, so the editor holds the value at exactly the
            // length built above.
            return new ReadModify(ReadModifyParameterType.WPVehicleManufecturerHardwareNumber, WPResources.WPVehicleManufacturerHardwareNumber,
                byteArray, new ReadModifyParameterMetadata(dataType: KeyboardDataType.StringData, minParameterLength: 28, maxParameterLength: 28));
        }

        /// <summary>
        /// Reads the name through FormatSystemNameOrEngineType with TachoType.TachoNameId and a
        /// length chosen by diagnosticVariant.
        /// </summary>
        private void AddSystemName()
        {
            // Always false here, so GetSystemName is only reached on its plain-text branch.
            bool hexFormat = false;
            byte paddingLength;
            // The expected name length depends on the diagnostic variant: 13 for variant 2, 8 for
            // variant 3, and 32 for any other value.
            if (diagnosticVariant == MELLETOR)
            {
                paddingLength = 13;
            }
            else if (diagnosticVariant == TORRONIX)
            {
                paddingLength = 8;
            }
            else
            {
                paddingLength = 32;
            }

            // The same paddingLength goes to the formatter and to GetSystemName, so the read text
            // and the editor length agree; with 8, the entry requires exactly 8 characters.
            var (systemName, ret) = MainParamsDataFormat.FormatSystemNameOrEngineType(InterfaceComms, TachoType.TachoNameId, paddingLength, hexFormat);
            // An unsupported parameter is left out of the list instead of being shown empty.
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                // Added to parameters, not to _ReadModifyDisplayItems, like every other entry in
                // this file.
                parameters.Add(GetSystemName(systemName, paddingLength, hexFormat));
            }
        }

        /// <summary>
        /// Returns a SystemName entry whose minimum and maximum lengths are equal, so input must be
        /// exactly that long. Only the keyboard type and the doubled length differ between the
        /// branches.
        /// </summary>
        private ReadModify GetSystemName(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                // In hex form every byte takes two characters, so an 8-byte name needs 16 input
                // characters.
                int length = expectedLength * 2;
                return new ReadModify(ReadModifyParameterType.SystemName, WPResources.SystemName, value,
                    new ReadModifyParameterMetadata(dataType: KeyboardDataType.StringData, minParameterLength: length, maxParameterLength: length, keyboardKeyboardInputType: KeyboardInputType.HexInput));
            }
            else
            {
                // The length is used as given; for example, a name padded to 13 must be entered as
                // exactly 13 characters.
                return new ReadModify(ReadModifyParameterType.SystemName, WPResources.SystemName, value,
                    new ReadModifyParameterMetadata(dataType: KeyboardDataType.StringData, minParameterLength: expectedLength, maxParameterLength: expectedLength));
            }
        }

        /// <summary>
        /// Shows the supplier identifier as read text with only a maximum length of 14 set; the
        /// other metadata parameters keep their defaults.
        /// </summary>
        private void AddSystemSupplierIdentifier()
        {
            var (identifier, ret) = MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.SystemSupplierIdentifier);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.SystemSupplierIdentifier, WPResources.SystemSupplierIdentifier, identifier.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(maxParameterLength: 14)));
            }
        }

        private void AddSystemSupplierECUHardwareVersionNumber()
        {
            // Variant 3 reads the same identifier but files it under a separate parameter type, so
            // the two can be written back differently.
            if (diagnosticVariant == TORRONIX)
            {
                var (number, ret) = MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.SystemSupplierHardwareVersionNumber);
                if (KLineMessageRoutines.CheckForParameterSupported(ret))
                {
                    parameters.Add(new ReadModify(ReadModifyParameterType.SystemSupplierECUHardwareVersionNumber1, WPResources.SystemSupplierECUHardwareVersionNumber, number.ToString(CultureInfo.InvariantCulture)));
                }
            }
            else
            {
                // Other variants read the same RDI into the plain parameter type; neither branch
                // sets keyboard metadata.
                var (number, ret) = MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.SystemSupplierHardwareVersionNumber);
                if (KLineMessageRoutines.CheckForParameterSupported(ret))
                {
                    parameters.Add(new ReadModify(ReadModifyParameterType.SystemSupplierECUHardwareVersionNumber, WPResources.SystemSupplierECUHardwareVersionNumber, number.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        /// <summary>
        /// The RDI is held once as a ushort constant and used for both the current option and the
        /// value list, so both lookups use the same key.
        /// </summary>
        private void AddSleepActivation()
        {
            const ushort address = (ushort)KlineDigitalRDITypes.SleepModeByte;
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.SleepModeByte);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.SleepMode, WPResources.SleepMode,
                    ValueListHelper.GetCurrentOption(address, param.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(address), true));
            }
        }

        /// <summary>
        /// Reads a two-byte value and allows 240 to 600 in at most three characters, so 300 is
        /// accepted while 200 or 1000 is not.
        /// </summary>
        private void AddAwakeWaitTimeout()
        {
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms, KlineDigitalRDITypes.AwakeWaitTimePreKLine);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.AwakeWaitTimeout, WPResources.AwakeWaitTimeout, param.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(dataType: KeyboardDataType.NumericDataInRange, minParameterLength: 0, maxParameterLength: 3, minValue: 240.0, maxValue: 600.0, keyboardKeyboardInputType: KeyboardInputType.NumericInput)));
            }
        }

        /// <summary>
        /// Same limits as AddAwakeWaitTimeout, but read from AwakeWaitTimePostKLine instead of
        /// AwakeWaitTimePreKLine.
        /// </summary>
        private void AddAwakeWaitShortTimeout()
        {
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms, KlineDigitalRDITypes.AwakeWaitTimePostKLine);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.AwakeWaitShortTimeout, WPResources.AwakeWaitShortTimeout, param.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(dataType: KeyboardDataType.NumericDataInRange, minParameterLength: 0, maxParameterLength: 3, minValue: 240.0, maxValue: 600.0, keyboardKeyboardInputType: KeyboardInputType.NumericInput)));
            }
        }

        /// <summary>
        /// Option entry built like AddSleepActivation. The ROELight type is paired with the
        /// ROERECFromTachoMaster RDI, whose number also keys the value list.
        /// </summary>
        private void AddROELight()
        {
            const ushort address = (ushort)KlineDigitalRDITypes.ROERECFromTachoMaster;
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ROERECFromTachoMaster);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.ROELight, WPResources.ROELight, ValueListHelper.GetCurrentOption(address, param.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(address), true));
            }
        }

        /// <summary>
        /// Pairs the DM1Light type with the DM1Monitoring RDI; an unsupported reply adds nothing.
        /// </summary>
        private void AddDM1Enabled()
        {
            const ushort address = (ushort)KlineDigitalRDITypes.DM1Monitoring;
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.DM1Monitoring);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.DM1Light, WPResources.DM1Light, ValueListHelper.GetCurrentOption(address, param.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(address), true));
            }
        }

        /// <summary>
        /// Option entry for non valid card handling, keyed by the NonValidCardCardHandling RDI
        /// number.
        /// </summary>
        private void AddNonValidCardHandling()
        {
            const ushort address = (ushort)KlineDigitalRDITypes.NonValidCardCardHandling;
            var (param, ret) = MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.NonValidCardCardHandling);
            if (KLineMessageRoutines.CheckForParameterSupported(ret))
            {
                parameters.Add(new ReadModify(ReadModifyParameterType.NonValidCardHandling, WPResources.NonValidCardHandling, ValueListHelper.GetCurrentOption(address, param.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList(address), true));
            }
        }

        /// <summary>
        /// Variants 0 to 2 expect an 11-byte hardware number; variant 3 and above give 0.
        /// </summary>
        protected virtual byte VMECUHNLength => (byte)(diagnosticVariant < 3 ? 11 : 0);
    }
}
