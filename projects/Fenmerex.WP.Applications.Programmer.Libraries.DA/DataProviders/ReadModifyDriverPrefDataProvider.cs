/*
 * Reads the driver-preference settings of a connected tachograph over K-Line, turns each supported
 * reading into a ReadModify entry for editing, and writes edited entries back to the unit.
 * GetAllReadModifyParameters opens comms if needed and then runs a read sequence chosen by the
 * tacho name id. A reading is kept only when its error code marks the parameter as supported, and
 * some readings are cached in fields that later saves depend on. SaveReadModifyParams walks the
 * edited list and sends each dirty entry through SaveSingleReadModifyParameter, so a read must
 * come before working-time saves. A ReadModifyValueListHelper, built from the model's parameter
 * mappings, translates list-based settings between raw bytes and display options.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Builder;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using Kline.Parameters.Additional.CompoundParameters;
using Kline.Parameters.Additional.ValueLists;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public partial class ReadModifyDriverPrefDataProvider : ReadModifyBaseDataProvider
    {
        private readonly DateTimeConversion dc = new DateTimeConversion();

        /// <summary>
        /// Holds the most recent single-byte read; each read in GetAllReadModifyParameters
        /// overwrites it before its error code is checked.
        /// </summary>
        private (byte byteResponse, EnumErrorCode errorResponse) _byteResponse;
        /// <summary>
        /// Holds the result of the duty-parameter read: the decoded values plus the error code that
        /// decides whether they are shown.
        /// </summary>
        private (QUARIREXDutyParameters dutyResponse, EnumErrorCode errorResponse) _dutyResponse;

        /// <summary>
        /// Holds the result of the working-time counters read; its values are handed to
        /// GetWorkingTimeParameters, which caches them for later saves.
        /// </summary>
        private (WorkingTimeCounters workingTimeResponse, EnumErrorCode errorResponse) _workingTimeRepsonse;

        /// <summary>
        /// Translates between raw parameter values and the display options of a value list, using
        /// the mappings built for this tacho model and version.
        /// </summary>
        private ReadModifyValueListHelper valListHelper;
        /// <summary>
        /// Model parsed from the tacho id in the constructor; GetAllReadModifyParameters checks it
        /// to decide whether the auto daylight-saving setting is read.
        /// </summary>
        private readonly EnumSupportedTachographModel enumTacho;
        /// <summary>
        /// Mappings for this model and version; the value list helper is built from them, so they
        /// must exist before it.
        /// </summary>
        private readonly ParameterMappings @params;

        /// <summary>
        /// Backing field for LegislationOriginalValue; it stays null until the property finds an
        /// SE5000-family provider to copy from.
        /// </summary>
        private Kline.Parameters.Additional.CompoundParameters.LegislationParameter legislationOriginalValue = null;

        /// <summary>
        /// Returns a reference to the cached field, so a caller can read it or replace the cached
        /// object directly. On first access it copies the value from the tacho-specific provider.
        /// That provider exists only after GetAllReadModifyParameters ran the SE5000,
        /// SE5000_Connekt or Smart_2 case. Without it, or if the provider is another type, the
        /// value stays null.
        /// </summary>
        private ref LegislationParameter LegislationOriginalValue
        {
            get
            {
                // Once a non-null value is cached the provider is not asked again, so later
                // changes on the provider side are not picked up.
                if (legislationOriginalValue == null
                    && tachoParametersProvider is CommonSE5000ParametersDataProvider provider)
                {
                    legislationOriginalValue = provider.LegislationOriginalValue;
                }

                return ref legislationOriginalValue;
            }
        }

        /// <summary>
        /// Backing field for PreOverspeedOriginalValue, filled lazily in the same way as the
        /// legislation value.
        /// </summary>
        private Kline.Parameters.Additional.CompoundParameters.PreOverspeed preOverspeedOriginalValue = null;

        /// <summary>
        /// Passed to InitialiseCommsForSaving at the start of every save batch.
        /// </summary>
        private readonly IKLineFingerprint fingerprint;
        /// <summary>
        /// Set only by the SE5000-family case of GetAllReadModifyParameters; until then it is null,
        /// which leaves both original-value properties null.
        /// </summary>
        private ITachoParametersProvider tachoParametersProvider;
        /// <summary>
        /// Copy of the working-time counters captured by GetWorkingTimeParameters. Each
        /// working-time save edits one field of this copy and sends all four, so earlier edits in
        /// the same session are carried along.
        /// </summary>
        private WorkingTimeCounters workingTimeOriginalValue;

        /// <summary>
        /// Last ignition on/off activity read; Item2 is the error code checked before the five
        /// entries are built from Item1.
        /// </summary>
        private Tuple<Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionActivityParameters,
            EnumErrorCode> ignitionActivityResponse;

        /// <summary>
        /// Works like LegislationOriginalValue for the pre-overspeed settings: a lazy copy from an
        /// SE5000-family provider, returned by reference.
        /// </summary>
        private ref PreOverspeed PreOverspeedOriginalValue
        {
            get
            {
                if (preOverspeedOriginalValue == null
                    && tachoParametersProvider is CommonSE5000ParametersDataProvider provider)
                {
                    preOverspeedOriginalValue = provider.PreOverspeedOriginalValue;
                }

                return ref preOverspeedOriginalValue;
            }
        }

        /// <summary>
        /// Enum.Parse matches the tacho id by name and ignores case; it throws if the name has no
        /// match in EnumSupportedTachographModel. The cast to ITachoTypeExt needs the tacho type to
        /// implement that interface, otherwise an InvalidCastException is raised.
        /// </summary>
        public ReadModifyDriverPrefDataProvider(ITachoType tachoType,
            IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            this.fingerprint = fingerprint;

            // Shared comms state; the read path checks and sets its CommsOpen flag, so an already
            // open session is reused rather than reopened.
            CommsState = commsState;

            enumTacho =
                (EnumSupportedTachographModel) Enum.Parse(typeof(EnumSupportedTachographModel),
                    tachoType.TachoId.ToString(), true);
            @params = new ParameterMappings(enumTacho,
                ((ITachoTypeExt) tachoType).Version, 0);

            valListHelper = new ReadModifyValueListHelper(@params);
        }

        /// <summary>
        /// Builds the editable list for the connected unit. The tacho name id selects a fixed
        /// sequence of reads, and each read returns a value together with an error code. A value is
        /// added only when CheckForParameterSupported accepts that code, so an unsupported setting
        /// is left out instead of failing the whole read.
        /// </summary>
        public override System.Collections.Generic.List<ReadModify> GetAllReadModifyParameters()
        {
            // One formatter performs every read below; each call takes InterfaceComms and returns
            // the decoded value with an error code.
            var param = new FormatDisplayDriverPreferenceParameters();

            var allParams = new System.Collections.Generic.List<ReadModify>();

            KlineHeader.responseMesssage commsResponse;

            // Comms are opened only when the shared state says they are closed; the returned
            // status is stored, so a failed open leaves CommsOpen false for the next call.
            if (!CommsState.CommsOpen)
            {
                commsResponse = OpenComms();
                CommsState.CommsOpen = commsResponse.status;
            }

            switch (TachoType.TachoNameId)
            {
                // These units need a manufacturer extended K-Line session before the service delay
                // can be read. CheckForException runs first, and a false status is then raised as
                // a SyleliaCommunicationException carrying the decoded K-Line error.
                case "1324":
                case "1391":
                {
                    commsResponse = KLine.StartKlineSession(InterfaceComms, (byte)KlineSessionTypes.SessionTypeManufacturerExtended);
                    KLine.CheckForException(commsResponse);

                    if (!commsResponse.status)
                    {
                        throw new SyleliaCommunicationException("kLine comms not started",
                            KLine.DetermineKlineResponseError(commsResponse),
                            new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                    }

                    _byteResponse = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        // The byte is turned into invariant-culture text; GetServiceDelay then
                        // applies the display offset for this model.
                        var p = GetServiceDelay(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture));
                        allParams.Add(p);
                    }
                }

                    break;

                // Runs the longest read sequence, each item added only if supported: the download
                // reminder, five ignition on/off entries, the service delay, two duty entries,
                // four working-time counters and the prewarning time. Reading the working-time
                // counters here also fills the cache that working-time saves depend on.
                case "1381":
                case "1381_1C":
                case "1381_1Cv2":
                {
                    _byteResponse = param.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                        KlineDigitalRDITypes.localpar_DCDL_REMINDER);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        allParams.Add(GetDriverCardDownloadReminder(_byteResponse.byteResponse
                            .ToString(CultureInfo.InvariantCulture)));
                    }

                    // This read returns a Tuple rather than a named tuple, so the value is Item1
                    // and the error code is Item2.
                    ignitionActivityResponse = param.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(ignitionActivityResponse.Item2))
                    {
                        allParams.AddRange(GetActivityAtIgnitionOnOffParameters(ignitionActivityResponse.Item1));
                    }

                    _byteResponse = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        allParams.Add(GetServiceDelay(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture)));
                    }

                    _dutyResponse = param.FormatDutyParameters(InterfaceComms);
                    if (KLineMessageRoutines.CheckForParameterSupported(_dutyResponse.errorResponse))
                    {
                        allParams.AddRange(GetDutyParameters(_dutyResponse.dutyResponse));
                    }

                    _workingTimeRepsonse = param.FormatWorkingWorkingTime(InterfaceComms);
                    if (KLineMessageRoutines.CheckForParameterSupported(_workingTimeRepsonse.errorResponse))
                    {
                        allParams.AddRange(GetWorkingTimeParameters(_workingTimeRepsonse.workingTimeResponse));
                    }

                    _byteResponse = param.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                        KlineDigitalRDITypes.localpar_PREWARNING_TIME);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        allParams.Add(GetPrewarningTime(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                    break;

                // The service delay is shown only when the unit reports a real-time clock fitted
                // and a version of 23 or more. A supported reading on an older version, or without
                // a clock, is silently dropped.
                case "2200":
                case "2400":
                {
                    _byteResponse = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        // Byte.Parse needs the version text to be a plain number from 0 to 255, or
                        // it throws before anything is added.
                        var version = Byte.Parse(((ITachoTypeExt) TachoType).Version);
                        if (((ITachoTypeExt) TachoType).IsRtcFitted && version >= 23)
                        {
                            allParams.Add(GetServiceDelay(_byteResponse.byteResponse
                                .ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                }
                    break;

                case "Efkon":
                case "Intellic_1C":
                {
                    // The auto daylight-saving read depends on enumTacho, so for Efkon only the
                    // service delay is read unless the model parses as Intellic.
                    if (enumTacho == EnumSupportedTachographModel.Intellic)
                    {
                        _byteResponse = param.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                            KlineDigitalRDITypes.intellic_auto_ds_enable);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                        {
                            allParams.Add(GetAutoDaylightSaving(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture),
                                enumTacho));
                        }
                    }

                    _byteResponse = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        allParams.Add(GetServiceDelay(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                    break;

                case "Actia":
                {
                    _byteResponse = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.errorResponse))
                    {
                        allParams.Add(GetServiceDelay(_byteResponse.byteResponse.ToString(CultureInfo.InvariantCulture)));
                    }
                }

break;
                // These models delegate the whole read to a model-specific provider made by the
                // builder. It is kept in tachoParametersProvider so the original-value properties
                // can later pull cached values from it.
                case "SE5000":
                case "SE5000_Connekt":
                case "Smart_2":
                {
                    var tpFactory = new TachoParametersDataProviderBuilder(InterfaceComms, TachoType);
                    this.tachoParametersProvider =
                        tpFactory.GetTachoParametersDataProvider(TachoType.TachoId);
                    allParams.AddRange(tachoParametersProvider.GetDriverPrefParameters());
                }
                    break;

                default:
                {
                    // Do Not Show Read-Modify Parameters Until Additional Xml Data Added For This Tacho
                }
                    break;
            }

            // The list can be empty: the name is not listed in the switch, or every read reported
            // its parameter as unsupported.
            return allParams;
        }

        /// <summary>
        /// Sends every dirty entry and returns true only if none failed. A failure does not stop
        /// the loop, and the failed entry keeps IsDirty set so a later call retries it; successful
        /// entries are cleared. Saving an ignition on/off entry clears the dirty flags of the
        /// entries after it, so the loop skips them and the compound value is sent once.
        /// </summary>
        public override bool SaveReadModifyParams(System.Collections.Generic.List<ReadModify> readModifyParams)
        {
            bool success = true;
            // Comms are prepared once for the whole batch, from the shared state and the
            // fingerprint, before any write.
            InitialiseCommsForSaving(CommsState, fingerprint);

            for (var i = 0; i < readModifyParams.Count; i++)
            {
                var param = readModifyParams[i];
                if (!param.IsDirty)
                {
                    continue;
                }

                // The whole list is passed rather than only this entry, because compound settings
                // such as the duty pair or ignition activity read their sibling entries.
                var result = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failure)
                {
                    success = false;
                }
                else
                {
                    param.IsDirty = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the entry of the given type to the unit and maps the bool outcome to Success or
        /// Failure. If the model cannot save single parameters, nothing is sent and Failure is
        /// returned. A type with no case here leaves success false and also returns Failure.
        /// List-based entries are converted with ValueFromValueList before sending; the others send
        /// Value as entered.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            System.Collections.Generic.List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool success = false;
            var readModify = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // Used for the single-byte, service-delay, duty and working-time writes; the ignition
            // compound write uses its own sender in UpdateCompundDigitalReadModifyParameter.
            var param = new FormatSendDriverPreferenceParameters();

            if (CanTachoSaveSingleParams())
            {
                switch (readModify.Type)
                {
                    case ReadModifyParameterType.AssistPrewarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_ASSIST_PRE_WARNING_MIN,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.AssistPrewarning);
                        break;

                    case ReadModifyParameterType.DriverPrewarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_ASSIST_PRE_WARNING_MIN,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DriverPrewarning);
                        break;

                    case ReadModifyParameterType.CoDriverPrewarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_ASSIST_PRE_WARNING_MIN,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.CoDriverPrewarning);
                        break;

                    case ReadModifyParameterType.DriverCardDownloadReminder:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_DCDL_REMINDER,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverCardInsertionNotification:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_DCIN,
                            readModify.Value, ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverIntermediateCheck:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_IC_MODE,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverSinkNotification:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_SINK_DISPLAY_DRIVER,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverSinkReminder:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_SINK_REMINDER,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.PrewarningTime:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_PREWARNING_TIME,
                            readModify.Value, ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.ModeChange:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_MODE_CHANGE,
                            readModify.Value, ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.ShowAllLanguages:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localDriverPreferences,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DayLightChange:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_DAYLIGHT_CHANGE,
                            readModify.Value, ReadModifyParameterType.DCDLReminder);
                        break;

                    // The parameter written depends on the model: 1380, 1381 and SiemensOrg_5530
                    // use the local daylight-saving setting, while Siemens and Intellic use the
                    // Intellic enable flag. Any other model sends nothing, and the result is
                    // Failure.
                    case ReadModifyParameterType.AutoDaylightSaving:
                        if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_1380 ||
                            TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_1381 ||
                            TachoType.TachoId == EnumSupportedTachographModel.SiemensOrg_5530)
                        {
                            success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localDaylightSavingsTime,
                                ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Siemens ||
                                 TachoType.TachoId == EnumSupportedTachographModel.Intellic)
                        {
                            success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.intellic_auto_ds_enable,
                                ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        }
                        break;

                    case ReadModifyParameterType.SeatbeltFitted:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localCommonParameters,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverCardInsertionWhileTfin1:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_TFin1_DC_DISPLAY,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.PrintHeaderFormat:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.printHeaderFormat,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.PrintTimeFormat:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.printTimeFormat,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    // The four switch states and the time of change form one compound parameter on
                    // the unit, so any of these five types gathers all five entries and sends them
                    // together.
                    case ReadModifyParameterType.S1On:
                    case ReadModifyParameterType.S2On:
                    case ReadModifyParameterType.S1Off:
                    case ReadModifyParameterType.S2Off:
                    case ReadModifyParameterType.TimeOfChange:
                        var compoundParams = new ReadModify[5];
                        compoundParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.S1On);
                        compoundParams[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.S2On);
                        compoundParams[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.S1Off);
                        compoundParams[3] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.S2Off);
                        compoundParams[4] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.TimeOfChange);

                        // Clears the dirty flag of the four list entries starting at S2On. This
                        // needs the entries in the order GetActivityAtIgnitionOnOffParameters
                        // builds them: S1On, S2On, S1Off, S2Off, TimeOfChange. If S2On is absent,
                        // IndexOf gives -1 and the indexer throws; fewer than four entries from
                        // that point also throw.
                        var index = readModifyParams.IndexOf(compoundParams[1]);
                        for (var j = 0; j < 4; j++)
                        {
                            readModifyParams[index].IsDirty = false;
                            index++;
                        }
                        success = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_IGNITIONACT,
                            compoundParams);
                        break;

                    case ReadModifyParameterType.BdmPin:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localCounters,
                            readModify.Value, readModify.Type);
                        break;

                    case ReadModifyParameterType.ShowBdmWtaDmWi:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.wiWTADisplayedWithPIN,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), readModify.Type);
                        break;

                    case ReadModifyParameterType.DriverCardLanguage:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_DRIVER_CARD_LANGUAGE,
                            readModify.Value, ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.FactoryReset:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localDisplaySettings,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;

                    case ReadModifyParameterType.DriverCardInsertionDelay:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.localpar_DC_INSERTION_NOTIFY_DELAY,
                            ReadModifyValueListHelper.ValueFromValueList(readModify), ReadModifyParameterType.DCDLReminder);
                        break;
                    case ReadModifyParameterType.ServiceDelay:
                        byte serviceDelay;

                        // value is being passed to us in 8 bit signed int format (sign extended to 16 bits),
                        // need to convert for the appropriate serviceDelay range.
                        short valueOfServiceDelay = Convert.ToInt16(readModify.Value);
                        // Adds back the 125 offset that GetServiceDelay subtracts for display, so
                        // an entered -5 becomes 120 before sending. Fenmerex_1386_2b and
                        // Actia_1b_SRD display the raw 0 to 255 byte, so their value is sent
                        // unchanged.
                        if (TachoType.TachoId != EnumSupportedTachographModel.Fenmerex_1386_2b &&
                            TachoType.TachoId != EnumSupportedTachographModel.Actia_1b_SRD)
                        {
                            valueOfServiceDelay += 125;
                        }

                        // Masking keeps the low eight bits of the short, so 120 stays 120 and a
                        // raw 255 stays 255.
                        serviceDelay = (byte)(valueOfServiceDelay & 0xff);
                        success = param.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId, serviceDelay, 0x7B);
                        break;

                    // The two duty settings are sent as one byte, so either type reads both
                    // entries from the list and sends a single combined value.
                    case ReadModifyParameterType.WeeklyDriveTime:
                    case ReadModifyParameterType.ExtendedRestDriverAvailability:
                         // ValueToByte throws if the looked-up value is not a whole number from 0
                         // to 255.
                         var driveTimeValue = ValueToByte(
                            ReadModifyValueListHelper.ValueFromValueList(
                                ReadModify.Utility.ExtractParameter(readModifyParams,
                                    ReadModifyParameterType.WeeklyDriveTime)));

                        var availableEnabledValue = ValueToByte(
                            ReadModifyValueListHelper.ValueFromValueList(
                                ReadModify.Utility.ExtractParameter(readModifyParams,
                                    ReadModifyParameterType.ExtendedRestDriverAvailability)));

                        byte quarirexDutyParam;

                        // Maps the two option values to the byte sent: 0 and 0 give 244, 0 and 1
                        // give 240, 1 and 0 give 245. Any other pair, including 1 and 1 or a value
                        // above 1, gives 241.
                        if (driveTimeValue == 0 && availableEnabledValue == 0)
                        {
                            quarirexDutyParam = 244;
                        }
                        else if (driveTimeValue == 0 && availableEnabledValue == 1)
                        {
                            quarirexDutyParam = 240;
                        }
                        else if (driveTimeValue == 1 && availableEnabledValue == 0)
                        {
                            quarirexDutyParam = 245;
                        }
                        else
                        {
                            quarirexDutyParam = 241;
                        }

                        success = param.FormatSendDigitalSingleByteParameter(InterfaceComms,
                                quarirexDutyParam, KlineDigitalRDITypes.common_quarirex_duty);
                        break;

                    // Each working-time case changes one counter in the cached copy and sends all
                    // four together. These cases therefore need GetAllReadModifyParameters to have
                    // read the counters first, because the other three values come from that
                    // cache. Convert.ToUInt16 throws on text that is not a number from 0 to 65535.
                    case ReadModifyParameterType.DailyWorkingTime:
                        workingTimeOriginalValue.DailyWorkingTime = Convert.ToUInt16(readModify.Value);
                        success = param.FormatSendWorkingTimeCounters(InterfaceComms, workingTimeOriginalValue);
                        break;

                    case ReadModifyParameterType.WeeklyWorkingTime:
                        workingTimeOriginalValue.WeeklyWorkingTime = Convert.ToUInt16(readModify.Value);
                        success = param.FormatSendWorkingTimeCounters(InterfaceComms, workingTimeOriginalValue);
                        break;

                    case ReadModifyParameterType.ContinousWorkingTime:
                        workingTimeOriginalValue.ContinousWorkingTime = Convert.ToUInt16(readModify.Value);
                        success = param.FormatSendWorkingTimeCounters(InterfaceComms, workingTimeOriginalValue);
                        break;

                    case ReadModifyParameterType.MinimumWorkInterruption:
                        workingTimeOriginalValue.MinimumWorkInterruption = Convert.ToUInt16(readModify.Value);
                        success = param.FormatSendWorkingTimeCounters(InterfaceComms, workingTimeOriginalValue);
                        break;
                }
            }

            return success ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failure;
        }

        /// <summary>
        /// Sends a compound digital parameter built from several entries. Only the ignition
        /// activity parameter is handled; any other id returns false without sending. Communication
        /// exceptions pass through unchanged. Any other exception is rethrown as a plain Exception
        /// carrying the caught exception's InnerException.
        /// </summary>
        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam,
            params ReadModify[] compoundParams)
        {
            var param = new FormatSendTachoMainParameters();
            bool success = false;
            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.localpar_IGNITIONACT:

                        // The four switch states are value-list options and are converted to their
                        // raw values; the time of change is sent as the entry's text.
                        var S1On = ReadModifyValueListHelper.ValueFromValueList(compoundParams[0]);
                        var S2On = ReadModifyValueListHelper.ValueFromValueList(compoundParams[1]);
                        var S1Off = ReadModifyValueListHelper.ValueFromValueList(compoundParams[2]);
                        var S2Off = ReadModifyValueListHelper.ValueFromValueList(compoundParams[3]);
                        var timeOfChange = compoundParams[4].Value;

                        success = param.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId,
                            ValueToIgnitionParams(S1On, S2On, S1Off, S2Off, timeOfChange), 0x6E);
                        break;
                }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Saving all is the same as saving the edited entries, since SaveReadModifyParams writes
        /// only dirty entries.
        /// </summary>
        public override bool SaveAllReadModifyParameters(System.Collections.Generic.List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// paramId selects the value list for this setting. GetCurrentOption matches the raw byte
        /// text to its option, and the full list is attached so the user can pick another.
        /// </summary>
        private ReadModify GetDriverCardDownloadReminder(string value)
        {
            const ushort paramId = (ushort) KlineDigitalRDITypes.localpar_DCDL_REMINDER;
            return new ReadModify(ReadModifyParameterType.DriverCardDownloadReminder, WPResources.DCDLReminder,
                valListHelper.GetCurrentOption(paramId, value), valListHelper.GetValueList(paramId));
        }

        /// <summary>
        /// Builds the five ignition entries in a fixed order, which the save path relies on when it
        /// clears dirty flags. The four switch entries share one value list. The time of change is
        /// shown as read, without a value list or input limits.
        /// </summary>
        private ReadModify[] GetActivityAtIgnitionOnOffParameters(
            Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionActivityParameters
                value)
        {
            const ushort paramId = (ushort) KlineDigitalRDITypes.localpar_IGNITIONACT;
            var parameters = new ReadModify[5];
            parameters[0] = new ReadModify(ReadModifyParameterType.S1On, WPResources.S1On,
                valListHelper.GetCurrentOption(paramId, value.S1On.ToString()),
                valListHelper.GetValueList(paramId));
            parameters[1] = new ReadModify(ReadModifyParameterType.S2On, WPResources.S2On,
                valListHelper.GetCurrentOption(paramId, value.S2On.ToString()),
                valListHelper.GetValueList(paramId));
            parameters[2] = new ReadModify(ReadModifyParameterType.S1Off, WPResources.S1Off,
                valListHelper.GetCurrentOption(paramId, value.S1Off.ToString()),
                valListHelper.GetValueList(paramId));
            parameters[3] = new ReadModify(ReadModifyParameterType.S2Off, WPResources.S2Off,
                valListHelper.GetCurrentOption(paramId, value.S2Off.ToString()),
                valListHelper.GetValueList(paramId));
            parameters[4] = new ReadModify(ReadModifyParameterType.TimeOfChange, WPResources.WPTimeOfChange,
                value.TimeOfChange);
            return parameters;
        }

        /// <summary>
        /// Only Siemens and Intellic map to a parameter id. For other models intParamType stays -1,
        /// which the ushort cast turns into 65535; the read path calls this only for Intellic.
        /// </summary>
        private ReadModify GetAutoDaylightSaving(string value, EnumSupportedTachographModel tachographModel)
        {
            int intParamType = -1;

            switch (tachographModel)
            {
                case EnumSupportedTachographModel.Siemens:
                case EnumSupportedTachographModel.Intellic:
                    intParamType = (int) KlineDigitalRDITypes.intellic_auto_ds_enable;
                    break;
            }

            return new ReadModify(ReadModifyParameterType.AutoDaylightSaving, WPResources.AutoDaylightSaving,
                valListHelper.GetCurrentOption((ushort) intParamType, value),
                valListHelper.GetValueList((ushort) intParamType));
        }

        /// <summary>
        /// Turns the raw service-delay byte into the displayed value. For most models the display
        /// is the raw value minus 125, so a raw 130 shows as 5 and a raw 0 as -125;
        /// SaveSingleReadModifyParameter adds the 125 back. Convert.ToInt16 throws if the text is
        /// not a number.
        /// </summary>
        private ReadModify GetServiceDelay(string value)
        {
            var currentValue = Convert.ToInt16(value);

            if (TachoType.TachoId == EnumSupportedTachographModel.Actia_1b ||
                TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_2b ||
                TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_1386_2b ||
                TachoType.TachoId == EnumSupportedTachographModel.Actia_1b_SRD)
            {
                int minValue, maxValue, maxLength;
                KeyboardInputType inputType;
                // These two models display the raw byte unchanged, limited to 0 to 255 with up to
                // three digits.
                if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_1386_2b ||
                    TachoType.TachoId == EnumSupportedTachographModel.Actia_1b_SRD)
                {
                    minValue = 0;
                    maxValue = 255;
                    maxLength = 3;
                    inputType = KeyboardInputType.Byte;
                }
                else
                {
                    // Actia_1b and QUARIREX_2b display the offset value from -125 to 125; the
                    // maximum length of 4 leaves room for a minus sign.
                    minValue = -125;
                    maxValue = 125;
                    maxLength = 4;
                    inputType = KeyboardInputType.Decimal;
                    currentValue -= 125;
                }

                return new ReadModify(ReadModifyParameterType.ServiceDelay, WPResources.ServiceDelay,
                    currentValue.ToString(),
                    new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, maxLength, minValue, maxValue,
                        inputType));
            }
            else
            {
                // Other models get the offset value but no input metadata, so no range or keyboard
                // type is attached.
                currentValue -= 125;

                return new ReadModify(ReadModifyParameterType.ServiceDelay, WPResources.ServiceDelay,
                    currentValue.ToString());
            }
        }

        /// <summary>
        /// Both duty entries use the common_quarirex_duty value list; the save path maps the two
        /// chosen options back into one byte.
        /// </summary>
        private ReadModify[] GetDutyParameters(QUARIREXDutyParameters value)
        {
            const ushort paramId = (ushort) KlineDigitalRDITypes.common_quarirex_duty;
            var parameters = new ReadModify[2];
            parameters[0] = new ReadModify(ReadModifyParameterType.WeeklyDriveTime, WPResources.WeeklyDriveTime,
                valListHelper.GetCurrentOption(paramId, value.WeeklyDriveTime.ToString(CultureInfo.InvariantCulture)),
                valListHelper.GetValueList(paramId));
            parameters[1] = new ReadModify(ReadModifyParameterType.ExtendedRestDriverAvailability,
                WPResources.AvailabilityAddedToRestTime, valListHelper.GetCurrentOption(paramId,
                    value.AvailabilityAddedToRestTime.ToString(CultureInfo.InvariantCulture)),
                valListHelper.GetValueList(paramId));
            return parameters;
        }

        /// <summary>
        /// Each counter gets an integer keypad with its own range: daily and continuous 0 to 999,
        /// weekly 0 to 9999, minimum interruption 0 to 99, with the maximum length matching the
        /// digit count. The value read is kept in workingTimeOriginalValue so a later save can
        /// resend all four counters with one changed.
        /// </summary>
        private ReadModify[] GetWorkingTimeParameters(Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.WorkingTimeCounters value)
        {
            var parameters = new ReadModify[4];
            parameters[0] = new ReadModify(ReadModifyParameterType.DailyWorkingTime, WPResources.DailyWorkingTime,
                value.DailyWorkingTime.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 3, 0, 999, KeyboardInputType.Byte));
            parameters[1] = new ReadModify(ReadModifyParameterType.WeeklyWorkingTime, WPResources.WeeklyWorkingTime,
                value.WeeklyWorkingTime.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 4, 0, 9999, KeyboardInputType.Byte));
            parameters[2] = new ReadModify(ReadModifyParameterType.ContinousWorkingTime, WPResources.ContinousWorkingTime,
                value.ContinousWorkingTime.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 3, 0, 999, KeyboardInputType.Byte));
            parameters[3] = new ReadModify(ReadModifyParameterType.MinimumWorkInterruption, WPResources.MinimumWorkInterruption,
                value.MinimumWorkInterruption.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 2, 0, 99, KeyboardInputType.Byte));
            workingTimeOriginalValue = value;
            return parameters;
        }

        /// <summary>
        /// The prewarning time is a plain number from 0 to 99 with at most two digits, shown as the
        /// raw byte text.
        /// </summary>
        private ReadModify GetPrewarningTime(string value)
        {
            return new ReadModify(ReadModifyParameterType.PrewarningTime, WPResources.PrewarningTime, value,
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 2, 0, 99, KeyboardInputType.Byte));
        }

        /// <summary>
        /// QUARIREX, Programo and Siemens_1c return false. Every other model returns true.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            // A false result makes SaveSingleReadModifyParameter send nothing and return Failure
            // for every parameter type.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.QUARIREX:
                case EnumSupportedTachographModel.Programo:
                case EnumSupportedTachographModel.Siemens_1c:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Convert.ToByte returns 0 for null and throws for text that is not a whole number from 0
        /// to 255, such as "256" or "-1".
        /// </summary>
        private static byte ValueToByte(string s)
        {
            return Convert.ToByte(s);
        }

        /// <summary>
        /// Parses hexadecimal text, so "1A" gives 26. An optional 0x prefix is accepted, and a
        /// value above FFFF throws an OverflowException.
        /// </summary>
        private static UInt16 HexStringToUInt16(string value)
        {
            return Convert.ToUInt16(value, 16);
        }

        /// <summary>
        /// Packs the four switch values as bytes and keeps the time of change as text. Any switch
        /// value that is not a number from 0 to 255 throws here, before anything is sent.
        /// </summary>
        static IgnitionActivityParameters ValueToIgnitionParams(string s1On, string s2On, string s1Off,
            string s2Off, string timeOfChange)
        {
            var param = new IgnitionActivityParameters
            {
                S1On = ValueToByte(s1On), S2On = ValueToByte(s2On), S1Off = ValueToByte(s1Off), S2Off = ValueToByte(s2Off), TimeOfChange = timeOfChange
            };
            return param;
        }
    }
}
