/*
 * Reads single-byte illumination settings and identification strings over the K-line interface
 * held in InterfaceComms, and turns each supported one into a ReadModify entry appended to the
 * inherited Parameters list. Each Add method follows the same path: a formatter call returns a
 * value paired with an EnumErrorCode, KLineMessageRoutines.CheckForParameterSupported decides
 * whether the entry is kept, and the value is turned into text and combined with a resource label
 * and keyboard metadata. Byte settings are read through illuminationDataFormat and identification
 * data through AdditionalParamsDataFormat. The subsystem identification read yields two entries
 * and also writes its parts into SubsystemIdentificationParameterOriginalValue. Entries land in
 * Parameters in the order these methods are called.
 */
using System.Globalization;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// CommonSE5000ParametersDataProvider
    /// </summary>
    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        #region Private methods

        /// <summary>
        /// Add min display illumination details to list
        /// </summary>
        private void AddMinDisplayIllumination()
        {
            // Filled together with errorCode by the tuple deconstruction below; the byte is only
            // used once the error code says the parameter is supported.
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) = 
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigNonLegalDisplayMinimumIlluminationLevel);

            // When the error code reports the parameter as unsupported, nothing is added and the
            // read byte is dropped, so the list simply lacks this entry and no placeholder or
            // exception is produced.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Numeric keyboard metadata with a scroll-list input; the other button and level
                // settings build an identical instance, and only the offset setting differs in one
                // argument.
                ReadModifyParameterMetadata metaData
                    = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 3, 0, 100,
                        KeyboardInputType.EventScrollList);

                // The byte is rendered with the invariant culture, so a read of 42 becomes "42"
                // regardless of regional settings; GetParamWithMetaData combines that text with
                // the parameter type, its resource label and the metadata.
                ReadModify parameter =
                    GetParamWithMetaData(value.ToString(CultureInfo.InvariantCulture),
                        ReadModifyParameterType.MinDisplayIllumination,
                        WPResources.MinDisplayIllumination,
                        metaData);

                // Appending here fixes this entry's position among the others, because Parameters
                // follows call order.
                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add max button illumination details to list
        /// </summary>
        private void AddMaxButtonIllumination()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigNonLegalButtonMaximumIlluminationLevel);

            // Same guard as the display setting: only a supported code lets the entry through.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Each method builds its own metadata instance, so changing the arguments here
                // does not affect the other illumination entries.
                ReadModifyParameterMetadata metaData
                    = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 3, 0, 100,
                        KeyboardInputType.EventScrollList); 

                ReadModify parameter =
                    GetParamWithMetaData(value.ToString(CultureInfo.InvariantCulture),
                        ReadModifyParameterType.MaxBtnIllumination,
                        WPResources.MaxBtnIllumination,
                        metaData);

                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add min button illumination details to list
        /// </summary>
        private void AddMinButtonIllumination()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigNonLegalButtonMinimumIlluminationLevel);


            // Unsupported reads leave the list without this entry.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            { 
                ReadModifyParameterMetadata metaData
                    = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 3, 0, 100,
                        KeyboardInputType.EventScrollList);

                // The value text, type and label are the only parts that differ from the button
                // maximum entry.
                ReadModify parameter =
                    GetParamWithMetaData(value.ToString(CultureInfo.InvariantCulture),
                        ReadModifyParameterType.MinBtnIllumination,
                        WPResources.MinBtnIllumination,
                        metaData);

                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add Military Blackout Lightning Mode details to list
        /// </summary>
        private void AddMilitaryBlackoutLightningMode()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigSE5000_MilitaryBlackoutnCaseLongOrShortLightning);

            // Skipped entirely when the error code marks the parameter unsupported.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            { 
                // No keyboard metadata is built here; GetParamFromValueList receives the integer
                // value of the same request type used for the read, so the read and this call must
                // name the same enum member if either changes.
                ReadModify parameter = GetParamFromValueList(value.ToString(CultureInfo.InvariantCulture),
                    (int)KlineDigitalRDITypes.KlineDigSE5000_MilitaryBlackoutnCaseLongOrShortLightning,
                    ReadModifyParameterType.MilitaryBlackoutLightningMode, WPResources.MilitaryBlackoutLightningMode);

                // Added only on the supported path, after the list-based entry is built.
                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add Illumination Level
        /// </summary>
        private void AddIlluminationLevel()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigSE5000_BacklightLevelRange);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            { 
                // Same metadata arguments as the min and max illumination settings above.
                ReadModifyParameterMetadata metaData
                    = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 3, 0, 100,
                        KeyboardInputType.EventScrollList);

                // The byte text is built with the invariant culture, as for the other numeric
                // settings.
                ReadModify parameter =
                    GetParamWithMetaData(value.ToString(CultureInfo.InvariantCulture),
                        ReadModifyParameterType.IlluminationLevel,
                        WPResources.IlluminationLevel,
                        metaData);


                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add Illumination Offset details to list
        /// </summary>
        private void AddIlluminationOffset()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigSE5000_IlluminationOffsetRange);

            // Unsupported reads are skipped silently, like every other setting in this file.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Differs from the other numeric metadata only in passing 255 instead of 100 in
                // the fifth argument; 255 is also the largest value a byte read can produce.
                ReadModifyParameterMetadata metaData
                    = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 3, 0, 255,
                        KeyboardInputType.EventScrollList);

                ReadModify parameter =
                    GetParamWithMetaData(value.ToString(CultureInfo.InvariantCulture),
                        ReadModifyParameterType.IlluminationOffset,
                        WPResources.IlluminationOffset,
                        metaData);

                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add Backlight Select details to list
        /// </summary>
        private void AddBacklightSelect()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigSE5000_BacklightControlSelect);

            // Skipped when the device reports the parameter unsupported.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {  
                // A choice-style entry: the request type cast to int is passed with the text,
                // matching the enum member used in the read above.
                ReadModify parameter = GetParamFromValueList(value.ToString(CultureInfo.InvariantCulture),
                    (int)KlineDigitalRDITypes.KlineDigSE5000_BacklightControlSelect, ReadModifyParameterType.BacklightSelect,
                    WPResources.BacklightSelect);

                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add Illumination Input details to list
        /// </summary>
        private void AddIlluminationInput()
        {
            byte value;
            EnumErrorCode errorCode;

            (value, errorCode) =
                illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.KlineDigSE5000_LightSensorInput);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Built like the backlight selection entry, from the light sensor request type
                // cast to int.
                ReadModify parameter = GetParamFromValueList(value.ToString(CultureInfo.InvariantCulture),
                    (int)KlineDigitalRDITypes.KlineDigSE5000_LightSensorInput, ReadModifyParameterType.IllumInput,
                    WPResources.IllumInput);

                Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Add subsystem identification to list
        /// </summary>
        private void AddSubsystemIdentification()
        {
            SubsystemIdentificationParameter parameter;
            EnumErrorCode errorCode;

            (parameter, errorCode) = AdditionalParamsDataFormat.FormatSubsystemIdentification(InterfaceComms);

            // On an unsupported code neither of the two entries is added, and
            // SubsystemIdentificationParameterOriginalValue is not written.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                SubsystemIdentificationParameter parameterValues = parameter;

                // The id is turned into invariant decimal text and handed to
                // GetSubsystemIdentificationId, which passes it to ValueToByte and shows the
                // stored result as two hex digits, so a stored id of 10 appears as "0A".
                Parameters.Add(GetSubsystemIdentificationId(parameterValues.IdentificationId.ToString(CultureInfo.InvariantCulture)));
                // Added second, so the message entry always directly follows the id entry; its
                // text goes through ValueToUShort and is shown as four hex digits, so a stored 300
                // appears as "012C".
                Parameters.Add(GetSubsystemIdentificationMessage(parameterValues.IdentificationMessage.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Get Subsystem Identification Id details
        /// </summary>
        private ReadModify GetSubsystemIdentificationId(string value)
        {
            // Side effect: the converted id is written into
            // SubsystemIdentificationParameterOriginalValue, and the displayed text below is taken
            // back from that field rather than from value.
            SubsystemIdentificationParameterOriginalValue.IdentificationId = ValueToByte(value);

            ReadModifyParameterMetadata metaData;
            ReadModify parameter;

            // Passes the full byte range, byte.MinValue to byte.MaxValue (0 to 255), with
            // sizeof(byte), which is 1, as the second argument; input uses BufferNumeric instead
            // of the scroll list used for illumination.
            metaData = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, sizeof(byte), 2, byte.MinValue, byte.MaxValue, KeyboardInputType.BufferNumeric);
            // X2 formats as two upper-case hex digits with a leading zero, so 5 becomes "05" and
            // 255 becomes "FF".
            parameter = new ReadModify(ReadModifyParameterType.SubsystemIdentificationId, WPResources.SubsystemIdentificationId, SubsystemIdentificationParameterOriginalValue.IdentificationId.ToString("X2"), metaData);

            return parameter;
        }

        /// <summary>
        /// Get Subsystem Identification Message details
        /// </summary>
        private ReadModify GetSubsystemIdentificationMessage(string value)
        {
            // Writes the message into the same object that already holds the id from
            // GetSubsystemIdentificationId, so both parts end up stored side by side.
            SubsystemIdentificationParameterOriginalValue.IdentificationMessage = ValueToUShort(value);

            ReadModifyParameterMetadata metaData;
            ReadModify parameter;

            // Range spans ushort.MinValue to ushort.MaxValue, 0 to 65535, with the same
            // BufferNumeric input as the id.
            metaData = new ReadModifyParameterMetadata(KeyboardDataType.NumberOnly, 1, 4, ushort.MinValue, ushort.MaxValue, KeyboardInputType.BufferNumeric);
            // X4 pads to four upper-case hex digits, so 1 becomes "0001" and 65535 becomes "FFFF".
            parameter = new ReadModify(ReadModifyParameterType.SubsystemIdentificationMessage, WPResources.SubsystemIdentificationMessage, SubsystemIdentificationParameterOriginalValue.IdentificationMessage.ToString("X4"), metaData);

            return parameter;
        }

        /// <summary>
        /// Add Mercedes Car Group HW PartNumber details to list
        /// </summary>
        private void AddMercedesCarGroupHWPartNumber()
        {
            // Here the formatter yields text, not a byte, so no numeric conversion follows.
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatMercedesCarGroupHWPartNumber(InterfaceComms);

            // Unsupported reads add nothing, as with the byte settings.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // value is already a string, so ToString with the invariant culture returns it
                // unchanged; the metadata uses the Ascii keyboard with BufferText input and -1 in
                // the two slots where the subsystem id passes byte.MinValue and byte.MaxValue.
                Parameters.Add(new ReadModify(ReadModifyParameterType.MercedesCarGroupHWPartNumber,
                    WPResources.MercedesCarGroupHWPartNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 10, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add Mercedes Truck HW PartNumber details to list
        /// </summary>
        private void AddMercedesTruckHWPartNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatMercedesTruckHWPartNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Same text-entry shape as the previous part number; only the third metadata
                // argument, 13 here, differs.
                Parameters.Add(new ReadModify(ReadModifyParameterType.MercedesTruckHWPartNumber,
                    WPResources.MercedesTruckHWPartNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 13, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add MercedesTruckSWPartNumber details to list
        /// </summary>
        private void AddMercedesTruckSWPartNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatMercedesTruckSWPartNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Metadata matches the hardware part-number entry just above, with 13 as the third
                // argument.
                Parameters.Add(new ReadModify(ReadModifyParameterType.MercedesTruckSWPartNumber,
                    WPResources.MercedesTruckSWPartNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 13, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add HWVersionInformation details to list
        /// </summary>
        private void AddHWVersionInformation()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatHWVersionInformation(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Unlike the other text entries, this passes 4 as both the second and third
                // arguments and uses EventScrollList input.
                Parameters.Add(new ReadModify(ReadModifyParameterType.HWVersionInformation,
                    WPResources.HWVersionInformation,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 4, 4, -1, -1, KeyboardInputType.EventScrollList)));
            }
        }

        /// <summary>
        /// Add SWVersionInformation details to list
        /// </summary>
        private void AddSWVersionInformation()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatSWVersionInformation(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Metadata identical to the hardware version entry above.
                Parameters.Add(new ReadModify(ReadModifyParameterType.SWVersionInformation,
                    WPResources.SWVersionInformation,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 4, 4, -1, -1, KeyboardInputType.EventScrollList)));
            }
        }

        /// <summary>
        /// Add HWSupplierInformation details to list
        /// </summary>
        private void AddHWSupplierInformation()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatHWSupplierInformation(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Keeps the Ascii data type but uses BufferNumeric input, as does the software
                // supplier entry.
                Parameters.Add(new ReadModify(ReadModifyParameterType.HWSupplierInformation,
                    WPResources.HWSupplierInformation,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 4, 4, -1, -1, KeyboardInputType.BufferNumeric)));
            }
        }

        /// <summary>
        /// Add SWSupplierInformation details to list
        /// </summary>
        private void AddSWSupplierInformation()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatSWSupplierInformation(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Same metadata as the hardware supplier entry, with 4 in both the second and
                // third arguments.
                Parameters.Add(new ReadModify(ReadModifyParameterType.SWSupplierInformation,
                    WPResources.SWSupplierInformation,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 4, 4, -1, -1, KeyboardInputType.BufferNumeric)));
            }
        }

        /// <summary>
        /// Add ECUSupplierNumber details to list
        /// </summary>
        private void AddECUSupplierNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatECUSupplierNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Text entry with BufferText input and 4 as the third argument.
                Parameters.Add(new ReadModify(ReadModifyParameterType.ECUSupplierNumber,
                    WPResources.ECUSupplierNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 4, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add VWFAZITIdentificationString details to list
        /// </summary>
        private void AddVWFAZITIdentificationString()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatVWFAZITIdentificationString(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The third argument is 23 here, the only place in this file that uses that value.
                Parameters.Add(new ReadModify(ReadModifyParameterType.VWFAZITIdentificationString,
                    WPResources.VWFAZITIdentificationString,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 23, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add ECUProductionTestSystemNumber details to list
        /// </summary>
        private void AddECUProductionTestSystemNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatECUProductionTestSystemNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Shares its metadata arguments with the supplier number entry above.
                Parameters.Add(new ReadModify(ReadModifyParameterType.ECUProductionTestSystemNumber,
                    WPResources.ECUProductionTestSystemNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 4, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add VWSupplierNumber details to list
        /// </summary>
        private void AddVWSupplierNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatVWSupplierNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Text entry with 3 as the third argument.
                Parameters.Add(new ReadModify(ReadModifyParameterType.VWSupplierNumber,
                    WPResources.VWSupplierNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 3, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add ASAMODXFileIdentifier details to list
        /// </summary>
        private void AddASAMODXFileIdentifier()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatASAMODXFileIdentifier(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // 26 as the third argument, the largest passed by any text entry in this file.
                Parameters.Add(new ReadModify(ReadModifyParameterType.ASAMODXFileIdentifier,
                    WPResources.ASAMODXFileIdentifier,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 26, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add ASAMODXFileVersion details to list
        /// </summary>
        private void AddASAMODXFileVersion()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatASAMODXFileVersion(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Text entry with 6 as the third argument.
                Parameters.Add(new ReadModify(ReadModifyParameterType.ASAMODXFileVersion,
                    WPResources.ASAMODXFileVersion,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 6, -1, -1, KeyboardInputType.BufferText)));
            }
        }

        /// <summary>
        /// Add VWECUHardwareVersionNumber details to list
        /// </summary>
        private void AddVWECUHardwareVersionNumber()
        {
            string value;
            EnumErrorCode errorCode;

            (value, errorCode) = AdditionalParamsDataFormat.FormatVWECUHardwareVersionNumber(InterfaceComms);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Last method in the file; same text metadata shape as the other identification
                // strings, with 3 as the third argument.
                Parameters.Add(new ReadModify(ReadModifyParameterType.VWECUHardwareVersionNumber,
                    WPResources.VWECUHardwareVersionNumber,
                    value.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.Ascii, 0, 3, -1, -1, KeyboardInputType.BufferText)));
            }
        }
        #endregion Private methods
    }
}
