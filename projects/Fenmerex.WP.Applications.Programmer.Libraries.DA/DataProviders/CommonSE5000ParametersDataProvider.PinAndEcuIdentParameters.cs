/*
 * Reads tachograph parameters over InterfaceComms and turns each one into a ReadModify entry that
 * the user can view or edit. Each Add method asks MainParamsDataFormat to decode one identifier,
 * or a group of them, and receives the value together with a support status. Only when
 * CheckForParameterSupported accepts that status does it append an entry with a resource label,
 * the value as text, and either a value list or keyboard metadata. The diagnosticVariant and
 * identifierVersion fields decide which reads happen, how the results are formatted and what
 * lengths are expected. Because every method appends to the shared ReadModifyParameters list, the
 * entries appear in the order the methods are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut;
using Controls = Fenmerex.WP.Common.Controls;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Response DataProvider
    /// </summary>
    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        /// <summary>
        /// RDI 64773
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddD6Factor()
        {
            (var d6Factor, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms, KlineDigitalRDITypes.VerWheelPalsePtrDevisionFtrD6);

            // An unsupported or failed read adds nothing, so the parameter does not appear in the
            // list at all; the same guard is used by every method below.
            if (type.CheckForParameterSupported())
            {
                // The value is shown as an invariant-culture integer string and edited with the
                // numeric keyboard as Int data. The 3, 5, 245 and 64255 arguments go into the
                // metadata in the positions that the other numeric entries use for their own
                // bounds.
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.D6factorSpeedometerOPFactor,
                    WPResources.D6factorSpeedometerOPFactor, d6Factor.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(
                        Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 3, 5, 245, 64255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric)));
            }
        }

        /// <summary>
        /// RDI 64774
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddD6PinFunction()
        {
            (var d6Pin, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.VeriSpeedPulseOutputSelect);
            // The single byte read here is turned into a menu choice rather than free text, so a
            // value outside the helper's list depends on what GetCurrentOption returns for it.
            if (type.CheckForParameterSupported())
            {
                // The RDI enum value goes through int to ushort, because ValueListHelper looks up
                // both the options and the current choice by this numeric key.
                int klineType = (int)KlineDigitalRDITypes.VeriSpeedPulseOutputSelect;
                // GetCurrentOption maps the raw byte, written as an invariant string such as "2",
                // to the matching option for this RDI. GetValueList supplies every selectable
                // option for the same RDI.
                ReadModifyParameters.Add(new ReadModify(
                        ReadModifyParameterType.D6pinfunctionsSpeedPulseOutput,
                        WPResources.D6pinfunctionsSpeedPulseOutput, ValueListHelper.GetCurrentOption((ushort)klineType, d6Pin.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList((ushort)klineType), true));
            }
        }

        /// <summary>
        /// RDI 64874
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddFilterPinB3()
        {
            (var filteR, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.VeriFilterOnSpeedSensorSignalPinB3);
            // Same pattern as AddD6PinFunction: the byte is read, checked for support, then shown
            // through the value list registered for the RDI.
            if (type.CheckForParameterSupported())
            {
                int klineType = (int)KlineDigitalRDITypes.VeriFilterOnSpeedSensorSignalPinB3;
                // The parameter type is FilterOnSpeedSensorSignal, while the label comes from the
                // pin-specific resource FilterOnSpeedSensorSignalPinB3.
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.FilterOnSpeedSensorSignal,
                    WPResources.FilterOnSpeedSensorSignalPinB3, ValueListHelper.GetCurrentOption((ushort)klineType, filteR.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList((ushort)klineType), true));
            }
        }

        /// <summary>
        /// RDI 64876
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddPinD6()
        {
            (var pinD6, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.PinD6andTimeSynchronizationConnector);
            // The entry is added only when the read of PinD6andTimeSynchronizationConnector is
            // reported as supported.
            if (type.CheckForParameterSupported())
            {
                int klineType = (int)KlineDigitalRDITypes.PinD6andTimeSynchronizationConnector;
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.PinD6,
                    WPResources.PinD6, ValueListHelper.GetCurrentOption((ushort)klineType, pinD6.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList((ushort)klineType), true));
            }
        }

        /// <summary>
        /// RDI 64775
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddLowSpeedLimit()
        {
            (var lowSpeedLimit, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.LowSpeedLimitValue);
            // A single-byte value edited as a number instead of through a value list.
            if (type.CheckForParameterSupported())
            {
                // The metadata uses 1, 3, 0 and 250 with the numeric keyboard; a byte needs at
                // most three digits, which is consistent with the 3.
                ReadModifyParameters.Add(new ReadModify(
                        ReadModifyParameterType.LowSpeedLimit,
                        WPResources.LowSpeedLimit, lowSpeedLimit.ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 3, 0, 250, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric)));
            }
        }

        /// <summary>
        /// RDI 64784
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddRevsInput()
        {
            (var revsInput, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.VeriRevsInput);
            // Guard for the revs input selector read; without support no entry is added.
            if (type.CheckForParameterSupported())
            {
                int klineType = (int)KlineDigitalRDITypes.VeriRevsInput;
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.RevsInput,
                    WPResources.RevsInputC3PerCAN, ValueListHelper.GetCurrentOption((ushort)klineType, revsInput.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList((ushort)klineType), true));
            }
        }

        /// <summary>
        /// RDI 61696
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddDiagnosticStandardParameters()
        {
            // The BRADETO variant decodes the diagnostic standard as a structured record and
            // splits it into four editable fields. Every other variant reads it as one ASCII
            // string.
            if (diagnosticVariant == BRADETO)
            {
                (var diagnosticStandard, var type) =
                        MainParamsDataFormat.FormatDiagnosticStandardBradeto(InterfaceComms);

                // This is the status returned by FormatDiagnosticStandardBradeto, so the four
                // entries are added all together or not at all.
                if (type.CheckForParameterSupported())
                {
                    // AddRange keeps the four entries in the order
                    // GetDiagnosticStandardParametersBradeto builds them.
                    ReadModifyParameters.AddRange(GetDiagnosticStandardParametersBradeto(diagnosticStandard));
                }
            }
            else
            {
                (var diagnosticStandard, var type) =
                        MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.DiagnosticStandard);

                // The check applies to the ASCII read of DiagnosticStandard for the non-BRADETO
                // variants.
                if (type.CheckForParameterSupported())
                {
                    // The string is edited as String data with the arguments 0 and 10. No keyboard
                    // input type is given here, unlike the numeric entries.
                    ReadModifyParameters.Add(new ReadModify(
                        ReadModifyParameterType.DIagnosticStandard,
                        WPResources.DiagnosticStandard, diagnosticStandard.ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(
                            Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, 0, 10)));
                }
            }
        }

        /// <summary>
        /// Specific to diagnostic variant 1
        /// </summary>
        /// <param name="diagnosticStandardResponse">diagnosticStandardResponse Value is set by the interface</param>
        /// <returns>ReadModify[]</returns>
        private ReadModify[] GetDiagnosticStandardParametersBradeto(DiagnosticStandardParameter diagnosticStandardResponse)
        {
            // The complete decoded record is kept in DiagnosticStandardParameterOriginalValue
            // before it is broken into fields, so other members of this partial class can reach
            // the values as they were read.
            DiagnosticStandardParameterOriginalValue = diagnosticStandardResponse;
            // Each of the four fields is shown as two-digit hexadecimal and edited on the Hex
            // keyboard with the same 1, 2, 0, 255 metadata. The first three use "X2" and give
            // uppercase, so 10 shows as 0A. The session field uses "x2" and gives lowercase, so 10
            // shows as 0a.
            var diagnosticStandardParameters =
            new List<ReadModify>
            {
                    new ReadModify(ReadModifyParameterType.ActiveDiagnosticStatusOfVU,
                        WPResources.ActiveDiagnosticStatusOfVU,
                        diagnosticStandardResponse.ActiveDiagnosticStatusOfVU.ToString("X2"),
                        new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 2, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Hex)),
                    new ReadModify(ReadModifyParameterType.ActiveDiagnosticVariant,
                        WPResources.ActiveDiagnosticVariant,
                        diagnosticStandardResponse.ActiveDiagnosticVariant.ToString("X2"),
                        new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 2, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Hex)),
                    new ReadModify(ReadModifyParameterType.ActiveDiagnosticVersion,
                        WPResources.ActiveDiagnosticVersion,
                        diagnosticStandardResponse.ActiveDiagnosticVersion.ToString("X2"),
                        new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 2, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Hex)),
                    new ReadModify(ReadModifyParameterType.WPActiveDiagSession,
                        WPResources.WPActiveDiagSession,
                        diagnosticStandardResponse.ActiveDiagnosticSession.ToString("x2"),
                        new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int, 1, 2, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Hex))
            };

            // Returns an array of four entries, which the caller passes to AddRange.
            return diagnosticStandardParameters.ToArray();
        }

        /// <summary>
        /// Builds the application software identification from twelve separate code fields into one
        /// twelve-character string and adds it as a fixed-length String entry.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddAppSwIdent()
        {
            (var appSwIdParameters, var type) = MainParamsDataFormat.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId);
            // When the read is unsupported, no characters are converted and no entry is added.
            if (type.CheckForParameterSupported())
            {
                // The string starts empty and grows by one character per field.
                string applicationId = string.Empty;

                // Convert.ToChar turns each numeric field into the character with that code, so 65
                // becomes A. Twelve calls give exactly twelve characters in field order 0 to 11,
                // which matches the 12, 12 in the metadata below.
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString0);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString1);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString2);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString3);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString4);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString5);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString6);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString7);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString8);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString9);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString10);
                applicationId += Convert.ToChar(appSwIdParameters.SwIdString11);

                // Maximum Length 12 because the applicationId string is converted from the
                // application SW ident parameter ..
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.WPApplicationSwIdentification,
                    WPResources.WPApplicationSwIdentification, applicationId,
                    new ReadModifyParameterMetadata(
                            Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, 12, 12)));
            }
        }

        /// <summary>
        /// RDI 61826
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        protected virtual void AddAppDataIdent()
        {
            (var appDataIdent, var type) =
                    MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ApplicationDataIdentifier);
            // Guard for the single-byte ApplicationDataIdentifier read.
            if (type.CheckForParameterSupported())
            {
                // The label is looked up by key through Resources.Utils.Translate instead of a
                // WPResources property. No metadata or value list is passed, unlike most entries
                // here. The method is protected virtual, so derived providers can replace the
                // whole read.
                ReadModifyParameters.Add(new ReadModify(
                    ReadModifyParameterType.WPAppDataIdent,
                    Resources.Utils.Translate("WPAppDataIdent", null), appDataIdent.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Only read when diagnosticVariant == 1
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        [SuppressMessage("ReSharper", "CanBeReplacedWithTryCastAndCheckForNull", Justification = "TypeChecking is accurate coding for this situation.")]
        private void AddECUIdentification()
        {
            // The ECU identification is read only for the BRADETO variant; for any other variant
            // the method adds nothing.
            if (diagnosticVariant == BRADETO)
            {
                (var ecuIdParameters, var type) =
                        MainParamsDataFormat.FormatECUId(InterfaceComms, TachoType.TachoNameId);

                // The entry is added only when FormatECUId reports the read as supported.
                if (type.CheckForParameterSupported())
                {
                    // The fields are joined with no separators, so the position of each part in
                    // the final string depends entirely on the order of the appends below.
                    string ecuIdentification = string.Empty;

                    // The five MBSachnummer fields come first, each converted by BcdToString.
                    ecuIdentification += BcdToString(ecuIdParameters.MBSachnummer0);
                    ecuIdentification += BcdToString(ecuIdParameters.MBSachnummer1);
                    ecuIdentification += BcdToString(ecuIdParameters.MBSachnummer2);
                    ecuIdentification += BcdToString(ecuIdParameters.MBSachnummer3);
                    ecuIdentification += BcdToString(ecuIdParameters.MBSachnummer4);
                    // Hardware release week and year come next, followed by software release week
                    // and year, all converted through BcdToString.
                    ecuIdentification += BcdToString(ecuIdParameters.HardwareReleaseWeek);
                    ecuIdentification += BcdToString(ecuIdParameters.HardwareReleaseYear);
                    ecuIdentification += BcdToString(ecuIdParameters.SoftwareReleaseWeek);
                    ecuIdentification += BcdToString(ecuIdParameters.SoftwareReleaseYear);
                    // SupplierId and the three DiagnosticId fields are not BCD-converted. Each is
                    // written as two uppercase hex digits, so 0x3C appends "3C" and 5 appends
                    // "05".
                    ecuIdentification += ecuIdParameters.SupplierId.ToString("X2");
                    ecuIdentification += ecuIdParameters.DiagnosticId0.ToString("X2");
                    ecuIdentification += ecuIdParameters.DiagnosticId1.ToString("X2");
                    ecuIdentification += ecuIdParameters.DiagnosticId2.ToString("X2");
                    // The three ManufacturingDate fields close the string, again converted through
                    // BcdToString.
                    ecuIdentification += BcdToString(ecuIdParameters.ManufacturingDate0);
                    ecuIdentification += BcdToString(ecuIdParameters.ManufacturingDate1);
                    ecuIdentification += BcdToString(ecuIdParameters.ManufacturingDate2);

                    // The combined string is added with no metadata, unlike the other
                    // identification entries.
                    ReadModifyParameters.Add(new ReadModify(
                                ReadModifyParameterType.WPECUIdent,
                                WPResources.WPECUIdent, ecuIdentification));
                }
            }
        }

        /// <summary>
        /// RDI 61830, not read when diagnosticVariant == 1
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddActiveDiagnosticSession()
        {
            // This is the reverse of the BRADETO check in AddDiagnosticStandardParameters. For
            // BRADETO, the session already appears as the WPActiveDiagSession field split out of
            // the diagnostic standard record, so this read is skipped.
            if (diagnosticVariant != BRADETO)
            {
                (var activeDiagnosticSession, var type) =
                        MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ActiveDiagnosticSession);
                // Guard for the ActiveDiagnosticSession byte read.
                if (type.CheckForParameterSupported())
                {
                    // The RDI number is the key both for the current option and for the list of
                    // options.
                    int klineType = (int)KlineDigitalRDITypes.ActiveDiagnosticSession;
                    // This uses the same WPActiveDiagSession label as the BRADETO hex field, but
                    // here the value is shown as a value-list choice instead of hex text.
                    ReadModifyParameters.Add(new ReadModify(
                        ReadModifyParameterType.ActiveDiagnosticSession,
                        WPResources.WPActiveDiagSession, ValueListHelper.GetCurrentOption((ushort)klineType, activeDiagnosticSession.ToString(CultureInfo.InvariantCulture)), ValueListHelper.GetValueList((ushort)klineType), true));
                }
            }
        }

        /// <summary>
        /// Picks the expected length of the spare part number from the diagnostic variant and
        /// identifier version. It passes that length both to the read and to the edit metadata, so
        /// the editable length always matches the length requested.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddVMSparePartNumber()
        {
            // The value stays 0 when none of the branches below match, which happens for a variant
            // other than ISO or MELLETOR that has identifierVersion 1 and is not BRADETO.
            byte expectedLength = 0;
            // The checks run in order and the first match wins. ISO and MELLETOR lengths ignore
            // identifierVersion.
            if (diagnosticVariant == ISO)
            {
                expectedLength = 13;
            }
            else if (diagnosticVariant == MELLETOR)
            {
                expectedLength = 11;
            }
            else if (identifierVersion != 1)
            {
                // Any other variant whose identifierVersion is not 1 gets 7. For example, BRADETO
                // with identifierVersion 2 ends here and not in the branch below.
                expectedLength = 7;
            }
            else if (diagnosticVariant == BRADETO && identifierVersion == 1)
            {
                // Reaching this test already means identifierVersion is 1, so in practice only the
                // BRADETO check decides it. BRADETO with version 1 gives 5.
                expectedLength = 5;
            }

            (var vmGearboxes, var type) = MainParamsDataFormat.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, expectedLength);
            if (type.CheckForParameterSupported())
            {
                // The String metadata uses expectedLength as both of its length arguments. With
                // MELLETOR, for example, that is 11 and 11.
                ReadModifyParameters.Add(new ReadModify(
                                ReadModifyParameterType.WPVMSparePartNum,
                                WPResources.WPVMSparePartNum, vmGearboxes,
                                            new ReadModifyParameterMetadata(
                                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, expectedLength, expectedLength)));
            }
        }

        /// <summary>
        /// Chooses a length and a display format for the ECU software number, then reads it and
        /// adds it through GetVMECUSN.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddVMECUSN()
        {
            // Only TORRONIX switches on hex format; every other variant reads and edits plain
            // text.
            bool hexFormat = false;
            // Every branch below assigns this value, so it is always set before the read.
            byte expectedLength;
            // ISO gives 13. Both TORRONIX and all other variants give 10, and they differ only in
            // the hexFormat flag.
            if (diagnosticVariant == ISO)
            {
                expectedLength = 13;
            }
            else if (diagnosticVariant == TORRONIX)
            {
                expectedLength = 10;
                hexFormat = true;
            }
            else
            {
                expectedLength = 10;
            }

            (var vmEcuSoftwareNumber, var type) =
                    MainParamsDataFormat.FormatVMECUSN(InterfaceComms, TachoType.TachoNameId, expectedLength, hexFormat);
            if (type.CheckForParameterSupported())
            {
                // The same expectedLength and hexFormat values used for the read also shape the
                // metadata.
                ReadModifyParameters.Add(GetVMECUSN(vmEcuSoftwareNumber, expectedLength, hexFormat));
            }
        }

        /// <summary>
        /// Builds the software number entry. In hex form the input length is doubled and the Hex
        /// keyboard is used; in plain form the length passes through unchanged.
        /// </summary>
        private ReadModify GetVMECUSN(string value, byte expectedLength, bool hexFormat)
        {
            if (hexFormat)
            {
                // Doubling makes 10 into 20, which fits a display of two hex digits for each unit
                // of the expected length.
                int length = expectedLength * 2;
                // The -1, -1 fill the positions where the numeric entries pass their bounds, so
                // the hex keyboard type can be given as the last argument.
                return new ReadModify(
                    ReadModifyParameterType.WPVMECUSoftNum,
                    WPResources.WPVMECUSoftNum, value,
                    new ReadModifyParameterMetadata(
                        Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, length, length, -1, -1, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Hex));
            }
            else
            {
                // Plain text is edited as String data with expectedLength for both length
                // arguments and no input type.
                return new ReadModify(
                    ReadModifyParameterType.WPVMECUSoftNum,
                    WPResources.WPVMECUSoftNum, value,
                    new ReadModifyParameterMetadata(
                        Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, expectedLength, expectedLength));
            }
        }

        /// <summary>
        /// Reads the ECU version string for diagnosticVariant values below 3 and adds it with a
        /// length taken from the value itself.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddVMECUSVN()
        {
            // For diagnosticVariant 3 or higher, nothing is read and no entry is added.
            if (diagnosticVariant < 3)
            {
                byte expectedLength = 0;

                (var vmEcuHwVersionNumber, var type) =
                        MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.VehicleManufacturerECUHardwareVersionNumber);
                // The read uses the VehicleManufacturerECUHardwareVersionNumber RDI, while the
                // entry is created as WPVMECUSWVerNo.
                if (type.CheckForParameterSupported())
                {
                    // The length is taken from the string that was just read, so an 8-character
                    // value fixes editing at 8 and 8. An empty read gives 0 and 0.
                    expectedLength = (byte)vmEcuHwVersionNumber.Length;
                    ReadModifyParameters.Add(new ReadModify(
                                    ReadModifyParameterType.WPVMECUSWVerNo,
                                    WPResources.WPVMECUSWVerNo, vmEcuHwVersionNumber,
                                                new ReadModifyParameterMetadata(
                                    Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, expectedLength, expectedLength)));
                }
            }
        }

        /// <summary>
        /// Reads the ECU hardware number. TORRONIX uses an array decoder and a dedicated builder;
        /// other variants use a plain ASCII string with a fixed length.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToUsingDeclaration", Justification = "Suppress SonarQube warning by not using variables, will not have any effect functionally.")]
        private void AddVMECUHN()
        {
            // The TORRONIX check chooses between FormatVMECUHNArray and the generic ASCII read of
            // VehicleManufacturerECUHardwareNumber.
            if (diagnosticVariant == TORRONIX)
            {
                (var vmEcuHardwareNumber, var type) =
                        MainParamsDataFormat.FormatVMECUHNArray(InterfaceComms, TachoType.TachoNameId);
                if (type.CheckForParameterSupported())
                {
                    // GetVMECUHNArray builds the entry from the decoded array.
                    ReadModifyParameters.Add(GetVMECUHNArray(vmEcuHardwareNumber));
                }
            }
            else
            {
                // Unlike AddVMECUSVN, the length here comes from VMECUHNLength and not from the
                // value that was read.
                byte expectedLength = VMECUHNLength;

                (var vmEcuHardwareNumber, var type) =
                        MainParamsDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.VehicleManufacturerECUHardwareNumber);
                // Guard for the ASCII hardware number read; an unsupported read adds nothing.
                if (type.CheckForParameterSupported())
                {
                    // The hardware number is added as String data with VMECUHNLength for both
                    // length arguments.
                    ReadModifyParameters.Add(new ReadModify(
                                        ReadModifyParameterType.WPVehicleManufacturerHardwareNumber,
                                        WPResources.WPVehicleManufacturerHardwareNumber, vmEcuHardwareNumber,
                                                    new ReadModifyParameterMetadata(
                                        Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.String, expectedLength, expectedLength)));
                }
            }
        }
    }
}
