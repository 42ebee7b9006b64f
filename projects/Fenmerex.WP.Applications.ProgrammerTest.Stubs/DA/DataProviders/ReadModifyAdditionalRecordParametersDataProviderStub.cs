/*
 * Reads and saves a tachograph's additional record settings as ReadModify entries for the
 * programmer screens. GetAllReadModifyParameters and GetSingleReadModifyParameter fetch raw values
 * through FormatDisplayAdditionalRecordParameters, or from TachoParamDataStub for the SE5000. The
 * Get* helpers then turn each raw value into a ReadModify, using either a value list from
 * _ValListHelper or numeric keyboard metadata. Saving runs the other way: SaveReadModifyParams
 * passes each dirty entry to SaveSingleReadModifyParameter. That method picks an Update* method,
 * which turns display text back into raw bytes and sends them through
 * FormatSendAdditionalRecordParameters. The last read result is kept in the _byteResponse and
 * _revBandLimitResponse fields, and the link state lives in the shared CommsState object.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Resources.Properties;

    using Kline.Parameters.Additional;
    using Kline.Parameters.Additional.ValueLists;

    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;

    /// <summary>
    /// Stub class to emulate KLine Services so that the Programmer Application can be operated without having to be connected to actual devices.
    /// </summary>
    public class ReadModifyAdditionalRecordParametersDataProviderStub : ReadModifyBaseDataProviderStub
    {
        #region Fields

        /// <summary>
        /// Holds the raw byte and error code from the most recent single-byte read. Each Format*
        /// call overwrites it, so it is only meaningful right after that call.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;

        /// <summary>
        /// Holds the three rev band values and the error code from the last rev band read on a
        /// 2400.
        /// </summary>
        private Tuple<RevBandLimitParameters, EnumErrorCode> _revBandLimitResponse;

        /// <summary>
        /// Passed to InitialiseCommsForSaving before any save starts.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// Model enum parsed from the tacho type in the constructor and used to build _params.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;

        /// <summary>
        /// Supplies option lists and current-option lookups, keyed by a parameter index, for the
        /// model and version given to _params.
        /// </summary>
        private ReadModifyValueListHelperStub _ValListHelper;

        private ParameterMappings _params;

        #endregion Fields

        #region Constructor / Destructor

        /// <summary>
        /// The tachoType must also implement ITachoTypeExt, because its Version is read through a
        /// cast here and again in the rev band methods. Otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public ReadModifyAdditionalRecordParametersDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            this._fingerprint = fingerprint;
            // The comms state object is shared with the caller, so CommsOpen changes made here are
            // visible outside this class.
            CommsState = commsState;

            // Parses the text of TachoId case-insensitively into EnumSupportedTachographModel. A
            // TachoId whose text names no member makes Enum.Parse throw ArgumentException, and
            // construction fails.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // _params must exist before the value list helper below is built, because the helper
            // is created from it.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version);
            _ValListHelper = new ReadModifyValueListHelperStub(_params);
        }

        #endregion Constructor / Destructor

        #region Methods

        /// <summary>
        /// Builds the display list for the connected model. A model other than "2400" or "SE5000"
        /// yields an empty list. Any exception, including one from the format calls, is replaced by
        /// SyleliaCommunicationException E0001, and the original error is dropped.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayAdditionalRecordParameters additionalRecordParameters = new FormatDisplayAdditionalRecordParameters();
            List<ReadModify> returnList = new List<ReadModify>();

            try
            {
                // Only sets the flag here and does not call OpenComms, unlike
                // GetSingleReadModifyParameter. Later reads depend on the flag being true.
                if (!CommsState.CommsOpen)
                {
                    CommsState.CommsOpen = true;
                }

                // Chooses the data source by model name. The 2400 is read through InterfaceComms,
                // while the SE5000 entries come from TachoParamDataStub.AdditionalRecordParams.
                switch (TachoType.TachoNameId)
                {
                    case "2400":
                        {
                            // Reads all three rev band limits in one call. The tacho version is
                            // passed because the read depends on it.
                            _revBandLimitResponse = additionalRecordParameters.FormatRevBandLimits(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                            // A parameter the device reports as unsupported is left out, so the
                            // list length varies. For example, a 2400 that supports everything
                            // gives 3 rev band entries plus 4 single entries, which is 7.
                            if (KLineMessageRoutines.CheckForParameterSupported(_revBandLimitResponse.Item2))
                            {
                                ReadModify[] revBandLimitsReadModify = new ReadModify[3];

                                // GetRevBandLimits always returns a new three-element array, so
                                // the array allocated above is replaced.
                                revBandLimitsReadModify = GetRevBandLimits(_revBandLimitResponse.Item1);

                                foreach (var revBandLimitQuery in revBandLimitsReadModify)
                                {
                                    returnList.Add(revBandLimitQuery);
                                }
                            }

                            // Each of the following reads reuses _byteResponse, so each value is
                            // checked and turned into an entry before the next read.
                            _byteResponse = additionalRecordParameters.FormatAnalogueRevs(InterfaceComms, TachoType.TachoNameId);
                            // The byte is formatted with the invariant culture so that the
                            // value-list lookup sees plain digits, such as "1".
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                returnList.Add(GetAnalogueRevs(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                            _byteResponse = additionalRecordParameters.FormatDTCsEnabled(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                returnList.Add(GetDTCsEnabled(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                            _byteResponse = additionalRecordParameters.FormatIgnitionOnRecording(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                returnList.Add(GetIgnitionOnRecording(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                            _byteResponse = additionalRecordParameters.FormatFourthChartTrace(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                returnList.Add(GetFourthChartTrace(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                        break;
                    case "SE5000":
                        {
                            // The three SE5000 registration settings come first, followed by 15
                            // engine speed ranges and 15 vehicle speed ranges, which gives 33
                            // entries.
                            returnList.Add(GetD1D2Registration(TachoParamDataStub.AdditionalRecordParams.D1D2Registration.ToString(CultureInfo.InvariantCulture)));
                            returnList.Add(GetEngineSpeedRegistration(TachoParamDataStub.AdditionalRecordParams.EngineSpeedRegistration.ToString(CultureInfo.InvariantCulture)));
                            returnList.Add(GetVehicleSpeedRegistration(TachoParamDataStub.AdditionalRecordParams.VehicleSpeedRegistration.ToString(CultureInfo.InvariantCulture)));

                            ReadModify[] vurangesEngineSpeedDataReadModify = new ReadModify[15];

                            // The raw engine speed values are divided by 8 inside
                            // GetVURangesEngineSpeedData before they are shown.
                            vurangesEngineSpeedDataReadModify = GetVURangesEngineSpeedData(TachoParamDataStub.AdditionalRecordParams.VURangesEngineSpeedDataParams);

                            foreach (var vurangesEngineSpeedDataQuery in vurangesEngineSpeedDataReadModify)
                            {
                                returnList.Add(vurangesEngineSpeedDataQuery);
                            }

                            ReadModify[] vurangesVehicleSpeedDataReadModify = new ReadModify[15];

                            vurangesVehicleSpeedDataReadModify = GetVURangesVehicleSpeedData(TachoParamDataStub.AdditionalRecordParams.VURangesVehicleSpeedDataParams);

                            foreach (var vurangesVehicleSpeedDataQuery in vurangesVehicleSpeedDataReadModify)
                            {
                                returnList.Add(vurangesVehicleSpeedDataQuery);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw new SyleliaCommunicationException("kLine parameter not read", EnumErrorCode.E0001);
            }

            return returnList;
        }

        /// <summary>
        /// Returns one entry, or null in three cases: the parameter is unsupported, the type has no
        /// case here, or the type is one of the rev band cases, which do nothing.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayAdditionalRecordParameters additionalRecordParameters = new FormatDisplayAdditionalRecordParameters();
            ReadModify returnReadModify = null;

            try
            {
                // Opens the link only when the shared flag says it is closed. The flag takes the
                // status the open reports, so a failed open is retried on the next call.
                if (!CommsState.CommsOpen)
                {
                    responseMesssage linkResponse = OpenComms();
                    CommsState.CommsOpen = linkResponse.status;
                }

                switch (parameterType)
                {
                    case ReadModifyParameterType.AnalogueRevs:
                        _byteResponse = additionalRecordParameters.FormatAnalogueRevs(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetAnalogueRevs(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.DTCsEnabled:
                        _byteResponse = additionalRecordParameters.FormatDTCsEnabled(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetDTCsEnabled(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.FourthChartTrace:
                        _byteResponse = additionalRecordParameters.FormatFourthChartTrace(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetFourthChartTrace(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.IgnitionOnRecording:
                        _byteResponse = additionalRecordParameters.FormatIgnitionOnRecording(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetIgnitionOnRecording(_byteResponse.Item1.ToString());
                        break;
                    // Rev band limits are read as a group of three, so a single rev band request
                    // returns null here.
                    case ReadModifyParameterType.RevBandLimitsEconomyBand:
                        break;
                    case ReadModifyParameterType.D1D2Registration:
                        _byteResponse = additionalRecordParameters.FormatD1D2Registration(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetD1D2Registration(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.EngineSpeedRegistration:
                        _byteResponse = additionalRecordParameters.FormatEngineSpeedRegistration(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetEngineSpeedRegistration(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.VehicleSpeedRegistration:
                        _byteResponse = additionalRecordParameters.FormatVehicleSpeedRegistration(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            returnReadModify = GetVehicleSpeedRegistration(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.RevBandLimitsPowerBand:
                        break;
                }
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }

            return returnReadModify;
        }

        /// <summary>
        /// Sends one digital setting and returns the result of the send call. A digital type not
        /// listed in the switch returns false without sending.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            FormatSendAdditionalRecordParameters sendAdditionalRecordParameters = new FormatSendAdditionalRecordParameters();

            try
            {
                bool result = false;

                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.D1D2Registration:
                        // ValueToByte throws FormatException for text that is not a number and
                        // OverflowException outside 0 to 255. Both leave as "General Exception".
                        result = sendAdditionalRecordParameters.FormatD1D2Registration(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Digital_RDI_Response);
                        break;
                    case KlineDigitalRDITypes.EngineSpeedRegistration:
                        result = sendAdditionalRecordParameters.FormatEngineSpeedRegistration(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Digital_RDI_Response);
                        break;
                    case KlineDigitalRDITypes.VUEngSpeedRangesParams:
                        result = sendAdditionalRecordParameters.FormatVURangesEngineSpeedData(InterfaceComms, TachoType.TachoNameId, ValueToVuEngineRanges(value), Digital_RDI_Response);
                        break;
                    case KlineDigitalRDITypes.VUVehSpeedRangesParams:
                        result = sendAdditionalRecordParameters.FormatVURangesVehicleSpeedData(InterfaceComms, TachoType.TachoNameId, ValueToVuVehicleRanges(value), Digital_RDI_Response);
                        break;
                    case KlineDigitalRDITypes.VehicleSpeedRegistration:
                        result = sendAdditionalRecordParameters.FormatVehicleSpeedRegistration(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Digital_RDI_Response);
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }
        }

        /// <summary>
        /// Works like UpdateDigitalReadModifyParameter, but for analogue settings, and passes
        /// Analogue_RDI_Response to the send call. An unlisted type returns false.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            FormatSendAdditionalRecordParameters sendAdditionalRecordParameters = new FormatSendAdditionalRecordParameters();
            bool result = false;

            try
            {
                switch (analogueParam)
                {
                    case KlineRDITypes.AnalogueRevs:
                        result = sendAdditionalRecordParameters.FormatAnalogueRevs(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Analogue_RDI_Response);
                        break;
                    case KlineRDITypes.DTCsEnabled:
                        result = sendAdditionalRecordParameters.FormatDTCsEnabled(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Analogue_RDI_Response);
                        break;
                    case KlineRDITypes.FourthChartTrace:
                        result = sendAdditionalRecordParameters.FormatFourthChartTrace(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Analogue_RDI_Response);
                        break;
                    case KlineRDITypes.IgnitionOnRecording:
                        result = sendAdditionalRecordParameters.FormatIgnitionOnRecording(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), Analogue_RDI_Response);
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }
        }

        /// <summary>
        /// Returns true only if no dirty entry failed. A failed entry stays dirty, so it can be
        /// saved again later, while each successful entry is cleared.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool allOK = true;
            ReadModify param = null;
            // Comms are prepared once before the loop, not for each parameter.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];

                // Clean entries are skipped. This also skips the rest of a rev band or speed range
                // group once its first dirty member has cleared the whole group.
                if (!param.IsDirty)
                    continue;

                // The whole list is passed so that group types can collect their sibling entries.
                // For example, a dirty RevBandLimitsPoorEconomyBand sends all three bands
                // together.
                EnumReadModifyDataProviderSaveSingleParameterResult result = SaveSingleReadModifyParameter(readModifyParams, param.Type);

                if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                {
                    allOK = false;
                }
                else
                {
                    param.IsDirty = false;
                }
            }
            return allOK;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// The requested entry is looked up by type, and the switch then uses that entry's Type.
        /// Any type without a case leaves result false and returns Failed.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool result = false;
            ReadModify param = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // Models that cannot save single parameters return Failed before anything is sent or
            // cleared.
            if (!CanTachoSaveSingleParams())
                return EnumReadModifyDataProviderSaveSingleParameterResult.Failed;

            switch (param.Type)
            {
                case ReadModifyParameterType.AnalogueRevs:
                    // ValueFromValueList turns the option the user chose back into the raw value
                    // text, which is then converted to a byte.
                    result = UpdateAnalogueReadModifyParameter(KlineRDITypes.AnalogueRevs, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                case ReadModifyParameterType.DTCsEnabled:
                    result = UpdateAnalogueReadModifyParameter(KlineRDITypes.DTCsEnabled, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                case ReadModifyParameterType.FourthChartTrace:
                    result = UpdateAnalogueReadModifyParameter(KlineRDITypes.FourthChartTrace, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                case ReadModifyParameterType.IgnitionOnRecording:
                    result = UpdateAnalogueReadModifyParameter(KlineRDITypes.IgnitionOnRecording, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                 // Any of the three rev band types saves all three together, in the order power
                 // band, poor economy and economy.
                 case ReadModifyParameterType.RevBandLimitsPowerBand:
                 case ReadModifyParameterType.RevBandLimitsPoorEconomyBand:
                 case ReadModifyParameterType.RevBandLimitsEconomyBand:
                     ReadModify[] readModifyRevBand = new ReadModify[3];
                     readModifyRevBand[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.RevBandLimitsPowerBand);
                     readModifyRevBand[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.RevBandLimitsPoorEconomyBand);
                     readModifyRevBand[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.RevBandLimitsEconomyBand);
                     // The group's dirty flags are cleared before the send and stay cleared if it
                     // fails, so SaveReadModifyParams will not send the group again on this pass.
                     for (int i = 0; i < 3; i++)
                     {
                         readModifyRevBand[i].IsDirty = false;
                     }

                     result = UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes.RevBandLimitsParams, readModifyRevBand);
                     break;
                case ReadModifyParameterType.D1D2Registration:
                    result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D1D2Registration, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                case ReadModifyParameterType.EngineSpeedRegistration:
                    result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.EngineSpeedRegistration, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
                // Any of the 15 engine speed range types sends all 15 together. Each entry is
                // found by building its enum name, VURangesEngineSpeedData1 to
                // VURangesEngineSpeedData15.
                case ReadModifyParameterType.VURangesEngineSpeedData1:
                case ReadModifyParameterType.VURangesEngineSpeedData2:
                case ReadModifyParameterType.VURangesEngineSpeedData3:
                case ReadModifyParameterType.VURangesEngineSpeedData4:
                case ReadModifyParameterType.VURangesEngineSpeedData5:
                case ReadModifyParameterType.VURangesEngineSpeedData6:
                case ReadModifyParameterType.VURangesEngineSpeedData7:
                case ReadModifyParameterType.VURangesEngineSpeedData8:
                case ReadModifyParameterType.VURangesEngineSpeedData9:
                case ReadModifyParameterType.VURangesEngineSpeedData10:
                case ReadModifyParameterType.VURangesEngineSpeedData11:
                case ReadModifyParameterType.VURangesEngineSpeedData12:
                case ReadModifyParameterType.VURangesEngineSpeedData13:
                case ReadModifyParameterType.VURangesEngineSpeedData14:
                case ReadModifyParameterType.VURangesEngineSpeedData15:
                    ReadModify[] vresdParams = new ReadModify[15];
                    for (int i = 0; i < vresdParams.Length; i++)
                    {
                        // Index i maps to the name suffix i + 1, so vresdParams[0] holds
                        // VURangesEngineSpeedData1.
                        vresdParams[i] = ReadModify.Utility.ExtractParameter(readModifyParams, paramTypeFromName("VURangesEngineSpeedData" + (i + 1)));
                        vresdParams[i].IsDirty = false;
                    }

                    result = UpdateCompoundVresdParameter(KlineDigitalRDITypes.VUEngSpeedRangesParams, vresdParams);
                    break;
                // Any of the 15 vehicle speed range types sends all 15 together, with the same
                // name building and dirty-flag clearing as the engine speed ranges.
                case ReadModifyParameterType.VURangesVehicleSpeedData1:
                case ReadModifyParameterType.VURangesVehicleSpeedData2:
                case ReadModifyParameterType.VURangesVehicleSpeedData3:
                case ReadModifyParameterType.VURangesVehicleSpeedData4:
                case ReadModifyParameterType.VURangesVehicleSpeedData5:
                case ReadModifyParameterType.VURangesVehicleSpeedData6:
                case ReadModifyParameterType.VURangesVehicleSpeedData7:
                case ReadModifyParameterType.VURangesVehicleSpeedData8:
                case ReadModifyParameterType.VURangesVehicleSpeedData9:
                case ReadModifyParameterType.VURangesVehicleSpeedData10:
                case ReadModifyParameterType.VURangesVehicleSpeedData11:
                case ReadModifyParameterType.VURangesVehicleSpeedData12:
                case ReadModifyParameterType.VURangesVehicleSpeedData13:
                case ReadModifyParameterType.VURangesVehicleSpeedData14:
                case ReadModifyParameterType.VURangesVehicleSpeedData15:
                    ReadModify[] vrvsdParams = new ReadModify[15];
                    for (int i = 0; i < vrvsdParams.Length; i++)
                    {
                        vrvsdParams[i] = ReadModify.Utility.ExtractParameter(readModifyParams, paramTypeFromName("VURangesVehicleSpeedData" + (i + 1)));
                        vrvsdParams[i].IsDirty = false;
                    }

                    result = UpdateCompoundVrvsdParameter(KlineDigitalRDITypes.VUVehSpeedRangesParams, vrvsdParams);
                    break;
                case ReadModifyParameterType.VehicleSpeedRegistration:
                    result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VehicleSpeedRegistration, ReadModifyValueListHelperStub.ValueFromValueList(param));
                    break;
            }

            // A false result maps to Failed. This covers a refused send, an unhandled type and a
            // model that cannot save single parameters.
            return result ? EnumReadModifyDataProviderSaveSingleParameterResult.Succeeded : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }

        /// <summary>
        /// Turns the three displayed rev band values back into raw bytes and sends them in one
        /// call. compoundParams must hold power band, poor economy and economy band, in that order.
        /// </summary>
        private bool UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes analogParam, ReadModify[] compoundParams)
        {
            FormatSendAdditionalRecordParameters sendAdditionalRecordParameters = new FormatSendAdditionalRecordParameters();
            bool result = false;

            try
            {
                switch (analogParam)
                {
                    case KlineRDITypes.RevBandLimitsParams:
                    case KlineRDITypes.RevBandLimitsParams2:
                        // int.Parse needs whole-number text, so "2500.5" throws FormatException.
                        // RevBandConvert then divides by 25, turning "2500" into "100".
                        string valLow = RevBandConvert(int.Parse(compoundParams[0].Value), true);
                        string valPoorEcon = RevBandConvert(int.Parse(compoundParams[1].Value), true);
                        string valEcon = RevBandConvert(int.Parse(compoundParams[2].Value), true);
                        // The version is passed because the rev band write depends on it, as the
                        // rev band read does.
                        result = sendAdditionalRecordParameters.FormatRevBandLimits(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ((ITachoTypeExt)TachoType).Version,
                            ValueToRevBandLimitParams(valLow, valPoorEcon, valEcon), Analogue_RDI_Response);
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }
        }

        /// <summary>
        /// Each displayed engine speed range is multiplied by 8 and rounded to a raw ushort, and
        /// all 15 are sent in one call.
        /// </summary>
        private bool UpdateCompoundVresdParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendAdditionalRecordParameters sendAdditionalRecordParameters = new FormatSendAdditionalRecordParameters();
            VURangesEngineSpeedData vresdParams = new VURangesEngineSpeedData();
            bool result = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VUEngSpeedRangesParams:
                        for (int i = 0; i < compoundParams.Length; i++)
                        {
                            // For example, "1000.125" becomes round(8001) = 8001. The text must
                            // parse in the current culture, which is the same culture that
                            // formatted it in GetVURangesEngineSpeedData.
                            vresdParams.VRESD[i] = VRESDToDoubleToUShort(compoundParams[i].Value.ToString());
                        }

                        result = sendAdditionalRecordParameters.FormatVURangesEngineSpeedData(InterfaceComms, TachoType.TachoNameId, vresdParams, Digital_RDI_Response);
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }
        }

        /// <summary>
        /// Each displayed vehicle speed range is sent unchanged as a byte, so every value must lie
        /// between 0 and 255.
        /// </summary>
        private bool UpdateCompoundVrvsdParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendAdditionalRecordParameters sendAdditionalRecordParameters = new FormatSendAdditionalRecordParameters();
            VURangesVehicleSpeedData vrvsdParams = new VURangesVehicleSpeedData();
            bool result = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VUVehSpeedRangesParams:
                        for (int i = 0; i < compoundParams.Length; i++)
                        {
                            // Throws FormatException or OverflowException for text that is not a
                            // number or is above 255. The exception then leaves the method as
                            // "General Exception".
                            vrvsdParams.VRVSD[i] = ValueToByte(compoundParams[i].Value.ToString());
                        }

                        result = sendAdditionalRecordParameters.FormatVURangesVehicleSpeedData(InterfaceComms, TachoType.TachoNameId, vrvsdParams, Digital_RDI_Response);
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException) { throw; }
            catch (Exception ex) { throw new Exception("General Exception", ex.InnerException); }
        }

        /// <summary>
        /// SE5000, QUARIREX_DTCO_1381 and EFAS report that they cannot save single parameters. The
        /// single and multiple save paths in this stub therefore always return Failed for these
        /// models.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.SE5000:
                case EnumSupportedTachographModel.QUARIREX_DTCO_1381:
                case EnumSupportedTachographModel.EFAS:
                    return false;
            }

            return true;
        }

        private ReadModify GetAnalogueRevs(string value)
        {
            // The same index is used for both the current option and the option list, so the shown
            // choice always comes from the list that is offered. The other value-list helpers
            // below work the same way, each with its own index.
            ushort paramIndex = 0xBB;
            return new ReadModify(
                ReadModifyParameterType.AnalogueRevs, WPResources.AnalogueRevs,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        private ReadModify GetDTCsEnabled(string value)
        {
            ushort paramIndex = 0xDF;
            return new ReadModify(
                ReadModifyParameterType.DTCsEnabled,
                WPResources.DtcsEnabled,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        private ReadModify GetFourthChartTrace(string value)
        {
            ushort paramIndex = 0xEE;
            return new ReadModify(ReadModifyParameterType.FourthChartTrace,
                WPResources.Str4ThChartTrace,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        private ReadModify GetIgnitionOnRecording(string value)
        {
            ushort paramIndex = 0xED;
            return new ReadModify(ReadModifyParameterType.IgnitionOnRecording,
                WPResources.IgnitionOnRecording,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        /// <summary>
        /// Builds the three rev band entries in the fixed order power band, poor economy and
        /// economy band, which is the order UpdateCompoundAnalogueReadModifyParameter expects.
        /// </summary>
        private ReadModify[] GetRevBandLimits(RevBandLimitParameters value)
        {
            ReadModify[] readModifyRevBand = new ReadModify[3];
            // Raw values are shown multiplied by 25, so raw 100 appears as "2500". The keyboard
            // limit of 0 to 6250 (four digits) matches the raw byte range of 0 to 250.
            readModifyRevBand[0] = new ReadModify(ReadModifyParameterType.RevBandLimitsPowerBand,
                WPResources.RevBandLimitsLowPowerBand, RevBandConvert(value.LowPowerBand, false),
                new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Integer, 1, 4, 0, 6250, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric));
            readModifyRevBand[1] = new ReadModify(ReadModifyParameterType.RevBandLimitsPoorEconomyBand,
                WPResources.RevBandLimitsPoorEconomy, RevBandConvert(value.PoorEconomy, false),
                new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Integer, 1, 4, 0, 6250, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric));
            readModifyRevBand[2] = new ReadModify(ReadModifyParameterType.RevBandLimitsEconomyBand,
                WPResources.RevBandLimitsEconomyBand, RevBandConvert(value.EconomyBand, false),
                new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Integer, 1, 4, 0, 6250, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric));

            return readModifyRevBand;
        }

        private ReadModify GetD1D2Registration(string value)
        {
            ushort paramIndex = 0xFD30;
            return new ReadModify(ReadModifyParameterType.D1D2Registration,
                WPResources.AddEventRec,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        private ReadModify GetEngineSpeedRegistration(string value)
        {
            ushort paramIndex = 0xFD31;
            return new ReadModify(ReadModifyParameterType.EngineSpeedRegistration,
                WPResources.EngSpeedRec,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        private ReadModify[] GetVURangesEngineSpeedData(VURangesEngineSpeedData value)
        {
            ReadModify[] vurangesEngineSpeedDataReadModify = new ReadModify[15];
            // The range of 0.125 to 8191.875 is 1 to 65535 divided by 8, so every accepted value
            // fits in a ushort once it is multiplied back by 8.
            ReadModifyParameterMetadata vrEngMetaData = new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Double, 5, 8, 0.125, 8191.875, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric);
            // Three decimals are enough for steps of one eighth, such as 0.125 or 0.375.
            vrEngMetaData.Precision = 3;
            for (int j = 0; j < value.VRESD.Length; j++)
            {
                // Dividing by 8.0 rather than 8 keeps the fraction, so raw 8001 shows as 1000.125
                // instead of 1000.
                double resdVal = value.VRESD[j] / 8.0;
                vurangesEngineSpeedDataReadModify[j] = new ReadModify(
                    paramTypeFromName("VURangesEngineSpeedData" + (j + 1)),
                    "VRESD Range " + (j + 1), resdVal.ToString(), vrEngMetaData);
            }

            return vurangesEngineSpeedDataReadModify;
        }

        private ReadModify[] GetVURangesVehicleSpeedData(VURangesVehicleSpeedData value)
        {
            ReadModify[] vurangesVehicleSpeedDataReadModify = new ReadModify[15];

            for (int j = 0; j < value.VRVSD.Length; j++)
            {
                // Each vehicle speed range byte is shown as is, with integer input limited to 0 to
                // 255 and three digits.
                vurangesVehicleSpeedDataReadModify[j] = new ReadModify(paramTypeFromName("VURangesVehicleSpeedData" + (j + 1)),
                    "VRVSD Range " + (j + 1),
                    value.VRVSD[j].ToString(),
                    new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Integer, 1, 3, 0, 255, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Numeric));
            }

            return vurangesVehicleSpeedDataReadModify;
        }

        private ReadModify GetVehicleSpeedRegistration(string value)
        {
            ushort paramIndex = 0xFD34;
            return new ReadModify(ReadModifyParameterType.VehicleSpeedRegistration,
                WPResources.VehSpeedRec,
                _ValListHelper.GetCurrentOption(paramIndex, value),
                _ValListHelper.GetValueList(paramIndex),
                true);
        }

        /// <summary>
        /// Static method to quick parse the name of a read modify parameter from a string partial name match to return the readmodify param enum
        /// WRITTEN SO THAT WHEN THE TYPES ARE CHANGED THIS WILL STILL WORK AFTER RECOMPILE!
        /// USE THIS METHOD EVERY TIME AN ENUM FOR READ MODIFY IS ACCESSED. DO NOT REFERENCE VIA ENUM NAME ONLY!
        /// </summary>
        /// <param name="paramName">Enum name partial match</param>
        /// <returns>ReadModifyParameterType enum</returns>
        private static ReadModifyParameterType paramTypeFromName(string paramName)
        {
            // Enum.Parse is given paramName itself, not the matched name. So paramName must be a
            // complete member name, compared without regard to case, even though the scan only
            // checks for a substring.
            string[] readModifyTypeNames = Enum.GetNames(typeof(ReadModifyParameterType));
            for (int j = 0; j < readModifyTypeNames.Length; j++)
            {
                // For example, "VURangesEngineSpeedData1" is also contained in
                // VURangesEngineSpeedData10 to 15, but parsing the full string still returns the
                // member VURangesEngineSpeedData1.
                if (readModifyTypeNames[j].Contains(paramName))
                {
                    return (ReadModifyParameterType)Enum.Parse(typeof(ReadModifyParameterType), paramName, true);
                }
            }

            // This is reached only when no member name contains paramName.
            throw new SyleliaException(EnumErrorCode.E00DF);
        }

        /// <summary>
        /// Displayed values are raw values times 25, and saved values are displayed values divided
        /// by 25. Math.Round snaps any displayed value to the nearest multiple: 2513 saves as
        /// round(100.52) = 101, and 101 then reads back as 2525.
        /// </summary>
        private static string RevBandConvert(double val, bool isSave)
        {
            if (isSave)
            {
                // Values above 6387 round to 256 or more, and ValueToByte then throws
                // OverflowException.
                return Math.Round(val / 25.0).ToString();
            }
            else
            {
                return Math.Round(val * 25).ToString();
            }
        }

        private static byte ValueToByte(string value)
        {
            // Convert.ToByte parses with the current culture and returns 0 for a null string. It
            // throws FormatException for text that is not a number and OverflowException outside 0
            // to 255.
            return System.Convert.ToByte(value);
        }

        /// <summary>
        /// Reverses the divide by 8 used for display. For example, "0.375" becomes 3.
        /// </summary>
        private static ushort VRESDToDoubleToUShort(string value)
        {
            double tempValue = System.Convert.ToDouble(value);
            // Math.Round snaps in-between input to the nearest eighth. For example, 1.06 times 8
            // is 8.48, which becomes 8 and reads back as 1.
            tempValue = Math.Round(tempValue * 8);
            return (ushort)tempValue;
        }

        /// <summary>
        /// All three values must already be in raw units from 0 to 255.
        /// UpdateCompoundAnalogueReadModifyParameter supplies them after dividing by 25.
        /// </summary>
        private static RevBandLimitParameters ValueToRevBandLimitParams(string valLow, string valPoorEcon, string valEcon)
        {
            RevBandLimitParameters value = new RevBandLimitParameters
            {
                LowPowerBand = ValueToByte(valLow),
                PoorEconomy = ValueToByte(valPoorEcon),
                EconomyBand = ValueToByte(valEcon),
            };

            return value;
        }

        private static VURangesEngineSpeedData ValueToVuEngineRanges(string value)
        {
            VURangesEngineSpeedData vrResd = new VURangesEngineSpeedData();

            return vrResd;
        }

        private static VURangesVehicleSpeedData ValueToVuVehicleRanges(string value)
        {
            return new VURangesVehicleSpeedData();
        }

        #endregion Methods
    }
}
