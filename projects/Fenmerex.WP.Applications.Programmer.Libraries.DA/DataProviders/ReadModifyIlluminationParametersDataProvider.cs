/*
 * Reads and writes the illumination and dimming settings of a tacho over the interface link. It
 * turns raw bytes into ReadModify entries that a caller can edit, and turns edited entries back
 * into write requests. Reads open the link if CommsState says it is closed, then query each
 * setting through FormatDisplayIlluminationParameters. Only settings reported as supported are
 * kept, each wrapped with either a value list or numeric keyboard metadata. Saves walk the dirty
 * entries and route each by type to FormatSendIlluminationParameters; compound settings are sent
 * as one block. Byte1, captured by the DIM compound read, is reused as the first byte of the DIM
 * compound write, so that read should come first on the same instance.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Which settings are read depends on TachoNameId: the SE5000 names get four single-byte
    /// settings, and the 1381 names get the DIM compound, DIM mode and CAN DIM mode. Any other name
    /// yields an empty list.
    /// </summary>
    public class ReadModifyIlluminationParametersDataProvider : ReadModifyBaseDataProvider
    {
        #region fields

        /// <summary>
        /// Common byte request response
        /// </summary>
        Tuple<byte, EnumErrorCode> _byteResponse;

        /// <summary>
        /// Tacho enumeration type
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;

        /// <summary>
        /// Parameter Value Mappings
        /// </summary>
        private ParameterMappings _params;

        /// <summary>
        /// Parameter Value List Wrapper
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;

        /// <summary>
        /// Fingerprint stuff
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// First returned byte from DIM params
        /// </summary>
        private byte Byte1;

        #endregion

        #region constructor

        /// <summary>
        /// Both tachoType and commsState are kept for the object's lifetime. The CommsOpen flag
        /// lives on commsState, so it carries over between read and save calls.
        /// </summary>
        public ReadModifyIlluminationParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            // The numeric TachoId is turned into text and parsed back into the model enum,
            // ignoring case. Enum.Parse throws if no member matches, so construction fails for an
            // unknown id.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId + "", true);
            // tachoType must also implement ITachoTypeExt, or this cast throws
            // InvalidCastException. The mappings are built from the model and version, so value
            // lists can differ between tacho versions.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0x00);
            // The helper shares the same mappings, and every value-list lookup in this class goes
            // through it.
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }
        #endregion

        #region abstract implementations

        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayIlluminationParameters formatter = new FormatDisplayIlluminationParameters();
            List<ReadModify> readModifyParameters = new List<ReadModify>();

            // Opens the link only when it is flagged closed and stores the returned status. If
            // opening fails, the flag stays false and the next call tries again. The reads below
            // still run either way.
            if (!CommsState.CommsOpen)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // No default branch, so a name not listed below returns an empty list rather than
            // throwing.
            switch (TachoType.TachoNameId)
            {
                // Four reads are made in a fixed order, and each result is added only when its
                // error code says the setting is supported. The list therefore holds zero to four
                // entries, in this order.
                case "SE5000":
                case "SE5000_Connekt":
                    {
                        // Call ILLM IN
                        _byteResponse = formatter.FormatIlluminationInput(InterfaceComms,
                            TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The byte is turned into invariant decimal text, for example 7
                            // becomes "7". GetIlluminationInput then matches that text against the
                            // value list to choose the current option.
                            readModifyParameters.Add(
                                GetIlluminationInput(
                                    _byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        //Call ILLM BACKLight
                        _byteResponse = formatter.FormatBacklightSelect(InterfaceComms,
                          TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameters.Add(
                                GetBacklightSelect(
                                    _byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        //Call ILLM Offset
                        _byteResponse = formatter.FormatIlluminationOffset(InterfaceComms,
                            TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameters.Add(
                                GetIlluminationOffset(
                                    _byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        // Call ILLM Level
                        _byteResponse = formatter.FormatIlluminationLevel(InterfaceComms,
                           TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameters.Add(
                                GetIlluminationLevel(
                                    _byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                        break;
                    }
                // The 1381 family reads three groups: the DIM compound, which is read only below
                // version 2.2, the DIM mode pair, and the CAN DIM mode byte.
                case "1381":
                case "1381_1C":
                    {
                        // Call DIM CMPD.
                        double version = GetTachoVersion(((ITachoTypeExt)TachoType).Version);

                        // DIM compound is read only below version 2.2, as the note says.
                        // GetTachoVersion throws an SyleliaException if the version string does not
                        // parse, and that stops the whole read.
                        if (version < 2.2) // 2.2 && CAN is not supported in Ver2.2
                        {
                            // DIM CMPD
                            var byte2 = formatter.FormatDimParameters(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);

                            // Process supported
                            if (KLineMessageRoutines.CheckForParameterSupported(byte2.Item2))
                            {
                                // GetDimParameters always reports a count of 2, for the light-off
                                // and light-on entries. The call also stores the first raw byte in
                                // Byte1 for a later compound write.
                                int dimCounter = GetDimParameters(byte2.Item1).Item2;

                                // The array is replaced by the call on the next line, so its
                                // length comes from GetDimParameters.
                                var dimValues = new ReadModify[dimCounter];
                                dimValues = GetDimParameters(byte2.Item1).Item1;

                                for (int i = 0; i < dimCounter; i++)
                                {
                                    readModifyParameters.Add(dimValues[i]);
                                }
                            }
                        }

                        // Call DIM MODE
                        var byteResponse = formatter.FormatDimModeParameters(InterfaceComms, TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.Item2))
                        {
                            // GetDimModeParameters always returns exactly two entries, preset
                            // first and mode second, which matches the fixed loop bound of 2
                            // below.
                            ReadModify[] readModifyValue = new ReadModify[2];
                            readModifyValue = GetDimModeParameters(byteResponse.Item1);

                            for (int i = 0; i < 2; i++)
                            {
                                readModifyParameters.Add(readModifyValue[i]);
                            }
                        }

                        //Call CAN DIM MODE
                        _byteResponse = formatter.FormatCanDimMode(InterfaceComms, TachoType.TachoNameId);

                        // Process supported
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // CAN DIM mode is one byte mapped through its value list, like the
                            // SE5000 single-byte settings.
                            readModifyParameters.Add(
                                GetCanDimMode(
                                    _byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                        break;
                    }
            }

            // A setting that is not supported is left out, not added as an empty entry. Callers
            // find entries by type, not by position.
            return readModifyParameters;
        }

        /// <summary>
        /// Reads one setting on demand, using the same open-link check as the full read. It returns
        /// null when the tacho reports the setting as not supported, or when the type has no case
        /// below.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayIlluminationParameters formatter = new FormatDisplayIlluminationParameters();

            ReadModify readModif = null;

            if (!CommsState.CommsOpen)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // Only the five single-byte settings are handled here. DIM compound and DIM mode types
            // fall through and return null.
            switch (parameterType)
            {
                case ReadModifyParameterType.BacklightSelect:
                    // _byteResponse is overwritten by every read. Item2 is always checked before
                    // Item1 is used.
                    _byteResponse = formatter.FormatBacklightSelect(InterfaceComms,
                      TachoType.TachoNameId);

                    // Process supported
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModif = GetBacklightSelect(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
                case ReadModifyParameterType.IlluminationLevel:
                    _byteResponse = formatter.FormatIlluminationLevel(InterfaceComms,
                                   TachoType.TachoNameId);

                    // Process supported
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModif = GetIlluminationLevel(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
                case ReadModifyParameterType.IlluminationOffset:
                    _byteResponse = formatter.FormatIlluminationOffset(InterfaceComms,
                                TachoType.TachoNameId);

                    // Process supported
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModif = GetIlluminationOffset(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
                case ReadModifyParameterType.IlluminationInput:
                    _byteResponse = formatter.FormatIlluminationInput(InterfaceComms,
                                TachoType.TachoNameId);

                    // Process supported
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModif = GetIlluminationInput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
                case ReadModifyParameterType.CANDimMode:
                    _byteResponse = formatter.FormatCanDimMode(InterfaceComms,
                                TachoType.TachoNameId);

                    // Process supported
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModif = GetCanDimMode(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
            }

            return readModif;
        }

        /// <summary>
        /// Dispatcher method - Inserts a digital param
        /// </summary>
        /// <param name="digitalParam">Digital param enum</param>
        /// <param name="value">New param value</param>
        /// <returns>Value is updated</returns>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            // Sends one setting through the writer method for its type. A type without a case
            // returns false, which the caller reports as a failed save.
            FormatSendIlluminationParameters setParam = new FormatSendIlluminationParameters();

            // Attempt to issue save parameter value
            try
            {
                bool updated = false;

                // Each case converts the text with the converter that matches its writer.
                // ValueToByte throws on text that is not a number or is above 255, for example
                // "256", and that exception goes to the catch blocks below.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.DimParameters:
                        updated = setParam.FormatDimParameters(InterfaceComms,
                            TachoType.TachoNameId, ValueToByteArray(value), 110);
                        break;

                    case KlineDigitalRDITypes.DimModeParameters:
                        updated = setParam.FormatDimModeParameters(InterfaceComms,
                            TachoType.TachoNameId, ValueToDimModeParameters(value), 110);
                        break;

                    // IlluminationInput, BacklightSelect and CANDimMode receive raw values already
                    // taken from their value lists. IlluminationOffset and IlluminationLevel
                    // receive the typed numeric text.
                    case KlineDigitalRDITypes.IlluminationInput:
                        updated = setParam.FormatIlluminationInput(InterfaceComms,
                            TachoType.TachoNameId, ValueToByte(value), 110);
                        break;

                    case KlineDigitalRDITypes.BacklightSelect:
                        updated = setParam.FormatBacklightSelect(InterfaceComms,
                            TachoType.TachoNameId, ValueToByte(value), 110);
                        break;

                    case KlineDigitalRDITypes.IlluminationOffset:
                        updated = setParam.FormatIlluminationOffset(InterfaceComms,
                           TachoType.TachoNameId, ValueToByte(value), 110);
                        break;

                    case KlineDigitalRDITypes.IlluminationLevel:
                        updated = setParam.FormatIlluminationLevel(InterfaceComms,
                           TachoType.TachoNameId, ValueToByte(value), 110);
                        break;

                    case KlineDigitalRDITypes.CANDimMode:
                        updated = setParam.FormatCanDimMode(InterfaceComms,
                           TachoType.TachoNameId, ValueToByte(value), 110);
                        break;
                }

                return updated;
            }
            catch (SyleliaCommunicationException)
            {
                // Communication exceptions are rethrown unchanged, so callers can tell link
                // failures apart from other errors.
                throw;
            }
            catch (Exception General)
            {
                // Any other exception, including conversion errors, is replaced by a plain
                // Exception. That exception carries only the original's InnerException, not the
                // original itself.
                throw new Exception("General Exception", General.InnerException);
            }
        }

        /// <summary>
        /// Save all known, editable, parameters iteratively
        /// </summary>
        /// <param name="readModifyParams">Params from UI project</param>
        /// <returns></returns>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Starts true and turns false once any dirty entry reports CommsFailure. The loop
            // keeps going, so the other entries are still attempted.
            var saveResult = true;
            ReadModify param = null;

            // The link is prepared once, before the loop. Every single-parameter save below relies
            // on that.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];

                // Entries that are not dirty are skipped. This includes DIM compound siblings
                // whose flag was cleared when an earlier entry wrote the shared block.
                if (param.IsDirty)
                {
                    EnumReadModifyDataProviderSaveSingleParameterResult ParamResult =
                        SaveSingleReadModifyParameter(readModifyParams, param.Type);

                    // An entry stays dirty only on CommsFailure. That result also covers types
                    // with no save case and tachos that cannot save single parameters. On a
                    // DTCO1381_1B, for example, every dirty entry stays dirty and the method
                    // returns false.
                    if (ParamResult != EnumReadModifyDataProviderSaveSingleParameterResult.CommsFailure)
                    {
                        param.IsDirty = false;
                    }
                    else
                    {
                        saveResult = false;
                    }
                }
            }

            return saveResult;
        }

        /// <summary>
        /// Save all known parameters with current values iteratively
        /// </summary>
        /// <param name="readModifyParams">Params from UI project</param>
        /// <returns></returns>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Delegates to SaveReadModifyParams, so entries whose IsDirty is false are not
            // written.
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Finds the entry of the requested type in the list, checks that the tacho accepts
        /// single-parameter writes, then writes either that entry or the compound group it belongs
        /// to.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool Saved = false;
            ReadModify slicedParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            if (CanTachoSaveSingleParams())
            {
                switch (slicedParam.Type)
                {
                    // Either member of the DIM mode pair causes both to be collected and written
                    // together. Unlike the DIM compound case below, the sibling's IsDirty is not
                    // cleared here, so two dirty members lead to two writes from the save loop.
                    case ReadModifyParameterType.DimModeCMPD:
                    case ReadModifyParameterType.DimModePreset:
                        ReadModify[] compoundParams = new ReadModify[2];
                        compoundParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.DimModeCMPD);
                        compoundParams[1] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.DimModePreset);

                        Saved = UpdateCompoundDimModeParams(
                            KlineDigitalRDITypes.DimModeParameters, compoundParams);
                        break;
                    // Value-list settings are mapped from the chosen option back to the raw value
                    // before they are written.
                    case ReadModifyParameterType.IlluminationInput:
                        Saved = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.IlluminationInput, ReadModifyValueListHelper.ValueFromValueList(slicedParam));
                        break;
                    case ReadModifyParameterType.BacklightSelect:
                        Saved = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.BacklightSelect, ReadModifyValueListHelper.ValueFromValueList(slicedParam));
                        break;
                    case ReadModifyParameterType.IlluminationOffset:
                        // Offset and level hold plain numeric text, such as "120", which
                        // UpdateDigitalReadModifyParameter converts to a byte.
                        Saved = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.IlluminationOffset, slicedParam.Value);
                        break;
                    case ReadModifyParameterType.IlluminationLevel:
                        Saved = UpdateDigitalReadModifyParameter(
                           KlineDigitalRDITypes.IlluminationLevel, slicedParam.Value);
                        break;
                    case ReadModifyParameterType.CANDimMode:
                        Saved = UpdateDigitalReadModifyParameter(
                           KlineDigitalRDITypes.CANDimMode, ReadModifyValueListHelper.ValueFromValueList(slicedParam));
                        break;
                    // All three DIM compound types write the same block, so saving any one of them
                    // sends the light-off and light-on values together.
                    case ReadModifyParameterType.DimParamLightOffPreset:
                    case ReadModifyParameterType.DimParamLightOnPreset:
                    case ReadModifyParameterType.ILLMandDimParam:
                        ReadModify[] compoundParams2 = new ReadModify[3];
                        compoundParams2[0] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.DimParamLightOffPreset);
                        compoundParams2[1] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.DimParamLightOnPreset);
                        // This is a string comparison, not a numeric one. Version "1.1" includes
                        // the ILLMandDimParam entry, and "1.0" leaves that slot null, which the
                        // clearing loop below skips.
                        if (((ITachoTypeExt)TachoType).Version.CompareTo("1.0") > 0) compoundParams2[2] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.ILLMandDimParam);

                        Saved = UpdateCompoundDigitalDimParameter(
                            KlineDigitalRDITypes.DimParameters, compoundParams2);

                        // Every member of the compound goes out in one write. Clearing IsDirty
                        // after a successful write stops the save loop from sending the same block
                        // again for a sibling parameter that is also dirty.
                        for (int i = 0; i < compoundParams2.Length; i++)
                        {
                            if (compoundParams2[i] != null && Saved)
                                compoundParams2[i].IsDirty = false;
                        }
                        break;
                }
            }

            // Saved stays false when the tacho cannot save single parameters or the type has no
            // case. Both of those report CommsFailure, the same as a failed write.
            return Saved ? EnumReadModifyDataProviderSaveSingleParameterResult.CommsSuccess :
                 EnumReadModifyDataProviderSaveSingleParameterResult.CommsFailure;
        }

        #endregion

        #region methods

        /// <summary>
        /// Converts string to a number
        /// </summary>
        /// <param name="version">Version string</param>
        /// <returns></returns>
        private double GetTachoVersion(string version)
        {
            // The starting value is always overwritten by TryParse; on failure the method throws
            // instead of returning it.
            double tachoVersion = -1.0;

            // Parse to central double format (2.1 instead of 2,1).
            if (!Double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tachoVersion))
            {
                throw new SyleliaException(
                    String.Format("Failure trying to parse an DTCO1381 version number of: {0}.",
                    version), EnumErrorCode.ErrorInvalidResponse,
                new SyleliaAppExtendedExceptionInfo
                {
                    SupportingData = "version = " + version,
                    TachoType = TachoType.TachoId
                });
            }

            return tachoVersion;
        }

        /// <summary>
        /// compoundParams[0] must hold the DIM mode entry and [1] the preset entry, as
        /// SaveSingleReadModifyParameter fills them. Each chosen option is mapped back to its raw
        /// value and converted to a byte.
        /// </summary>
        private bool UpdateCompoundDimModeParams(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendIlluminationParameters setParam = new FormatSendIlluminationParameters();

            var updated = false;
            switch (digitalParam)
            {
                case KlineDigitalRDITypes.DimModeParameters:
                    var DimModeParam = new DimModeParameters();
                    DimModeParam.DimMode = ValueToByte(ReadModifyValueListHelper.ValueFromValueList(compoundParams[0]));
                    DimModeParam.DimModePreset = ValueToByte(ReadModifyValueListHelper.ValueFromValueList(compoundParams[1]));

                    updated = setParam.FormatDimModeParameters(InterfaceComms,
                        TachoType.TachoNameId, DimModeParam, 110);
                    break;
            }

            return updated;
        }

        /// <summary>
        /// Builds the 10-byte DIM block. Byte 0 is Byte1 from the last DIM read and stays 0 if no
        /// read happened on this instance. Bytes 2 and 3 are light-off and light-on, and for
        /// versions above "1.0" light-on is also copied into byte 5. For example, Byte1 4, off
        /// "30", on "80" and version "1.1" give {4,0,30,80,0,80,0,0,0,0}.
        /// </summary>
        private bool UpdateCompoundDigitalDimParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendIlluminationParameters setParam = new FormatSendIlluminationParameters();

            var updated = false;
            byte[] param = new byte[10];
            switch (digitalParam)
            {
                case KlineDigitalRDITypes.DimParameters:
                    param[0] = Byte1;
                    // compoundParams[0] and [1] must be non-null. A missing light-off or light-on
                    // entry would throw a NullReferenceException here.
                    param[2] = ValueToByte(compoundParams[0].Value);
                    param[3] = ValueToByte(compoundParams[1].Value);

                    if (((ITachoTypeExt)TachoType).Version.CompareTo("1.0") > 0) param[5] = param[3];

                    updated = setParam.FormatDimParameters(InterfaceComms,
                        TachoType.TachoNameId, param, 110);
                    break;
            }

            return updated;
        }

        /// <summary>
        /// DTCO1381_1B is the only model that refuses single-parameter saves, and every other model
        /// is allowed.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.DTCO1381_1B:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Retrieve the illumination input 
        /// </summary>
        /// <returns></returns>
        private ReadModify GetIlluminationInput(string value)
        {
            // The enum value doubles as the value-list index, so the enum and the mappings must
            // use the same numbering.
            int valueListIndex = (int)KlineDigitalRDITypes.IlluminationInput;

            return new ReadModify(ReadModifyParameterType.IlluminationInput,
                    WPResources.IllumInput,
                    _ValListHelper.GetCurrentOption(((ushort)valueListIndex), value),
                    _ValListHelper.GetValueList(((ushort)valueListIndex)), true);
        }

        /// <summary>
        /// Retrieve the illumination Backlight Select
        /// </summary>
        /// <returns></returns>
        private ReadModify GetBacklightSelect(string value)
        {
            // The raw text is matched to an option in the BacklightSelect list, and the whole list
            // is attached so the caller can offer the other choices.
            int valueListIndex = (int)KlineDigitalRDITypes.BacklightSelect;

            return new ReadModify(ReadModifyParameterType.BacklightSelect,
                    WPResources.BacklightSelect,
                    _ValListHelper.GetCurrentOption(((ushort)valueListIndex), value),
                    _ValListHelper.GetValueList(((ushort)valueListIndex)), true);
        }

        /// <summary>
        /// Retrieve the DimModeParameters for DTCO 1381
        /// </summary>
        /// <returns></returns>
        private ReadModify[] GetDimModeParameters(DimModeParameters value)
        {
            // The preset and the mode each get their own value list, indexed by their own enum
            // values. Saving finds them by type, so their order in this array does not affect the
            // write.
            var readModifyParameters = new ReadModify[2];

            //For DIM MODE its manditory the preset is set first       
            int valueListIndex = (int)KlineDigitalRDITypes.DimModePreset;
            readModifyParameters[0] = new ReadModify(ReadModifyParameterType.DimModePreset,
                    WPResources.DimModePreset,
                    _ValListHelper.GetCurrentOption(((ushort)valueListIndex), value.DimModePreset + ""),
                    _ValListHelper.GetValueList(((ushort)valueListIndex)), true);

            valueListIndex = (int)KlineDigitalRDITypes.DimModeParameters;
            readModifyParameters[1] = new ReadModify(ReadModifyParameterType.DimModeCMPD,
                    WPResources.DimMode,
                    _ValListHelper.GetCurrentOption(((ushort)valueListIndex), value.DimMode + ""),
                    _ValListHelper.GetValueList(((ushort)valueListIndex)), true);

            return readModifyParameters;
        }

        /// <summary>
        /// Retrieve the Can Dim Mode
        /// </summary>
        /// <returns></returns>
        private ReadModify GetCanDimMode(string value)
        {
            // CAN DIM mode is handled like the other value-list settings and indexed by its own
            // enum value.
            int valueListIndex = (int)KlineDigitalRDITypes.CANDimMode;

            return new ReadModify(ReadModifyParameterType.CANDimMode,
                    WPResources.CANDIMMMODE,
                    _ValListHelper.GetCurrentOption(((ushort)valueListIndex), value),
                    _ValListHelper.GetValueList(((ushort)valueListIndex)), true);
        }

        /// <summary>
        /// Gets the dim parameters
        /// </summary>
        /// <param name="value">value supplied by caller</param>
        /// <returns></returns>
        private Tuple<ReadModify[], int> GetDimParameters(byte[] value)
        {
            // The first byte is kept for UpdateCompoundDigitalDimParameter, which writes it back
            // unchanged as byte 0.
            Byte1 = value[0];

            string[] formatValues = new string[value.Length];

            // Pad bytes with zeros
            for (int i = 0; i < value.Length; i++)
            {
                // Pads to at least two digits: 5 becomes "05", 30 stays "30" and 200 stays "200".
                // Convert.ToByte later reads "05" back as 5.
                formatValues[i] = Convert.ToString(value[i]).PadLeft(2, '0');
            }

            int range = 0;

            // This is a string comparison, not a numeric one. Version "1.3" gives an upper bound
            // of 250 for light-off and "1.2" gives 100. Light-on is always bounded by 100.
            if (((ITachoTypeExt)TachoType).Version.CompareTo("1.2") > 0)
                range = 250;
            else
                range = 100;

            // Only bytes 2 and 3 are shown, so value needs at least four bytes or this throws
            // IndexOutOfRangeException. The reported count of 2 matches the array length.
            return new Tuple<ReadModify[], int>(new ReadModify[]
            {  new ReadModify(ReadModifyParameterType.DimParamLightOffPreset, 
            WPResources.DimParamLightOff, formatValues[2], new ReadModifyParameterMetadata(KeyboardDataType.UInt8, 1, 3,0,range,KeyboardInputType.Numeric) 
            ),
            new ReadModify(ReadModifyParameterType.DimParamLightOnPreset, 
            WPResources.DimParamLightOn, formatValues[3], new ReadModifyParameterMetadata(KeyboardDataType.UInt8, 1, 3,0,100,KeyboardInputType.Numeric) 
            )}, 2);
        }

        /// <summary>
        /// Offset is shown as plain numeric text with an upper bound of 255, unlike level, which is
        /// bounded by 100.
        /// </summary>
        private ReadModify GetIlluminationOffset(string value)
        {
            return new ReadModify(ReadModifyParameterType.IlluminationOffset, WPResources.IlluminationOffset, value,
                new ReadModifyParameterMetadata(KeyboardDataType.UInt8, 1, 3, 0, 255, KeyboardInputType.Numeric)
            );
        }

        private ReadModify GetIlluminationLevel(string value)
        {
            return new ReadModify(ReadModifyParameterType.IlluminationLevel, WPResources.IlluminationLevel, value,
                new ReadModifyParameterMetadata(KeyboardDataType.UInt8, 1, 3, 0, 100, KeyboardInputType.Numeric)
            );
        }

        /// <summary>
        /// Converts a string into an object
        /// </summary>
        /// <param name="value">String to convert</param>
        /// <returns>converted object</returns>
        private static byte ValueToByte(string value)
        {
            // Convert.ToByte returns 0 for null, throws FormatException for text that is not a
            // number, and throws OverflowException for values outside 0 to 255. For example "05"
            // gives 5 and "300" throws.
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Converts a string into an object
        /// </summary>
        /// <param name="value">String to convert</param>
        /// <returns>converted object</returns>
        private static DimModeParameters ValueToDimModeParameters(string value)
        {
            return new DimModeParameters();
        }

        private byte[] ValueToByteArray(string value)
        {
            return new byte[10];
        }

        #endregion

    }
}
