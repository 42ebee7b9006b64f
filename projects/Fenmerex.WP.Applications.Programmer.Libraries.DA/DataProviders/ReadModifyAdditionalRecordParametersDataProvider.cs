/*
 * Reads a set of additional record parameters from a tachograph unit and writes edited values back
 * to it. Each value becomes a ReadModify entry that the user can edit. On a read, comms are opened
 * if they are not already open. The parameter set is chosen from the tacho name ID, each raw
 * response is filtered by its support code, and it is turned into either a value-list entry or a
 * numeric-range entry. On a save, comms are initialised first and only dirty entries are sent.
 * Grouped entries (rev-band limits and the two fifteen-range blocks) go to the unit in one write
 * each, which clears the dirty flags of the whole group. The value-list helper built in the
 * constructor maps raw values to display options for every single-byte read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Keeps per-instance scratch state: the most recent response of each shape, the model parsed
    /// from the tacho type, and the value-list mappings. Because of that state, one instance should
    /// not run reads on several threads at once.
    /// </summary>
    public class ReadModifyAdditionalRecordParametersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Each response field is overwritten by the next read of the same shape. It only carries a
        /// result from the read call to its support check and conversion in the same method.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        private Tuple<byte[], EnumErrorCode> _byteArrayResponse;
        private Tuple<VURangesEngineSpeedData, EnumErrorCode> _vuEngineResponse;
        private Tuple<VURangesVehicleSpeedData, EnumErrorCode> _vuVehicleResponse;
        private Tuple<RevBandLimitParameters, EnumErrorCode> _revBandLimitResponse;
        /// <summary>
        /// Used only when saving. InitialiseCommsForSaving receives it together with CommsState
        /// before any write is made.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// The model parsed by name from tachoType.TachoId. It selects which value-list mappings
        /// _params loads.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;

        /// <summary>
        /// Built once from _params. Every single-byte Get* method uses it to turn a raw value into
        /// its current option and its option list.
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;

        private Kline.Parameters.Additional.ValueLists.ParameterMappings _params;

        /// <summary>
        /// Overwritten on every GetDriverConsent call, so it always holds the bytes of the most
        /// recent consent read.
        /// </summary>
        private byte[] _driverConsentStatesOriginalValue;

        public ReadModifyAdditionalRecordParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms,
            IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            this.CommsState = commsState;
            // Parses by enum member name, ignoring case. If the tacho ID's name has no counterpart
            // in EnumSupportedTachographModel, Enum.Parse throws an ArgumentException and the
            // provider is not created.
            this._enumTacho = (EnumSupportedTachographModel) Enum.Parse(typeof (EnumSupportedTachographModel),
                tachoType.TachoId.ToString(), true);
            // The cast requires tachoType to also implement ITachoTypeExt; if it does not, the
            // constructor throws InvalidCastException. The mappings are fixed here for the model
            // and version, so a provider serves a single unit type for its whole lifetime.
            this._params = new Kline.Parameters.Additional.ValueLists.ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0x00);
            this._ValListHelper = new ReadModifyValueListHelper(_params);
        }

        /// <summary>
        /// Builds the list of entries for the connected unit. The parameters read depend on the
        /// exact tacho name ID. Each read goes through FormatDisplayAdditionalRecordParameters, and
        /// its error code must pass CheckForParameterSupported before the entry is added, so
        /// unsupported parameters are simply absent. The list keeps the read order. A name ID that
        /// matches no case returns an empty list.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            var ard = new FormatDisplayAdditionalRecordParameters();
            var paramsList = new List<ReadModify>();

            try
            {
                // Comms are opened lazily and the result is stored in the shared CommsState. Later
                // reads and saves see that state and skip the open step.
                if (!this.CommsState.CommsOpen)
                {
                    var responseMsg = OpenComms();
                    this.CommsState.CommsOpen = responseMsg.status;
                }

                // A case-sensitive string match. A name ID with different casing or extra text
                // falls through to default and reads nothing.
                var driverTrace = TachoType.TachoNameId;
                switch (driverTrace)
                {
                    case "2200":
                    case "2400":
                        ReadModify[] rmArray;
                        this._revBandLimitResponse = ard.FormatRevBandLimits(this.InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                        // The three rev-band limits come from one response and are added only
                        // together. If that response is not supported, none of the three appear.
                        if (KLineMessageRoutines.CheckForParameterSupported(this._revBandLimitResponse.Item2))
                        {
                            rmArray = new ReadModify[3];
                            rmArray = this.GetRevBandLimits(this._revBandLimitResponse.Item1);

                            foreach (var newParam in rmArray)
                                paramsList.Add(newParam);
                        }
                        // Single-byte values are rendered with the invariant culture before the
                        // value-list lookup matches them as text.
                        this._byteResponse = ard.FormatAnalogueRevs(this.InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetAnalogueRevs(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        this._byteResponse = ard.FormatDTCsEnabled(this.InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetDTCsEnabled(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        this._byteResponse = ard.FormatIgnitionOnRecording(this.InterfaceComms,
                            TachoType.TachoNameId);


                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetIgnitionOnRecording(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        this._byteResponse = ard.FormatFourthChartTrace(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetFourthChartTrace(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        break;
                    case "SE5000":
                    case "SE5000_Connekt":
                        this._byteResponse = ard.FormatD1D2Registration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetD1D2Registration(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        this._byteResponse = ard.FormatEngineSpeedRegistration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetEngineSpeedRegistration(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        this._byteResponse = ard.FormatVehicleSpeedRegistration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            paramsList.Add(GetVehicleSpeedRegistration(this._byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // Each VU range block adds one entry per element of its data array, with
                        // names ending in 1 to 15. That naming is what lets the save path find
                        // every member of the block again.
                        this._vuEngineResponse = ard.FormatVURangesEngineSpeedData(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._vuEngineResponse.Item2))
                        {
                            rmArray = new ReadModify[15];
                            rmArray = GetVURangesEngineSpeedData(this._vuEngineResponse.Item1);

                            foreach (var newParam in rmArray)
                                paramsList.Add(newParam);
                        }

                        this._vuVehicleResponse = ard.FormatVURangesVehicleSpeedData(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._vuVehicleResponse.Item2))
                        {
                            rmArray = new ReadModify[15];
                            rmArray = GetVURangesVehicleSpeedData(this._vuVehicleResponse.Item1);

                            foreach (var newParam in rmArray)
                                paramsList.Add(newParam);
                        }

                        // Only the second name ID of this case group reads the driver consent
                        // block. The other name ID gets the same list without the two consent
                        // entries.
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            this._byteArrayResponse = ard.FormatDriverConsent(this.InterfaceComms,
                                TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(this._byteArrayResponse.Item2))
                            {
                                // GetDriverConsent is called once per entry, and both calls parse
                                // the same bytes. Driver 1 is always added before driver 2.
                                paramsList.Add(GetDriverConsent(this._byteArrayResponse.Item1)[0]);
                                paramsList.Add(GetDriverConsent(this._byteArrayResponse.Item1)[1]);
                            }
                        }
                        break;
                    default:
                        break;
                }

                return paramsList;
            }
            catch (Exception ex)
            {
                // Every failure during a read, including the comms open, surfaces as a
                // SyleliaCommunicationException with the read-failure error code. Only the
                // original message text is kept, in SupportingData.
                throw new SyleliaCommunicationException("kLine parameter not read",
                    EnumErrorCode.LdaCommunicationReadKlineAdditionalDataFailure,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = TachoType.TachoId,
                        SupportingData = "Original Exception message = " + ex.Message
                    });
            }
        }


        /// <summary>
        /// Re-reads one parameter from the unit and returns a fresh entry for it. It returns null
        /// when the parameter is unsupported, when its type has no read here (the rev-band types
        /// and default), or when a consent type is asked for on any other name ID. Unlike the full
        /// read, this method does not filter by name ID for the non-consent types.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            var ard = new FormatDisplayAdditionalRecordParameters();

            ReadModify newItem = null;
            try
            {
                if (!this.CommsState.CommsOpen)
                {
                    var responseMsg = OpenComms();
                    this.CommsState.CommsOpen = responseMsg.status;
                }

                switch (parameterType)
                {
                    case ReadModifyParameterType.AnalogueRevs:
                        this._byteResponse = ard.FormatAnalogueRevs(this.InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetAnalogueRevs(this._byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.DtcsEnabled:
                        this._byteResponse = ard.FormatDTCsEnabled(this.InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetDTCsEnabled(this._byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.Event4ChartTrace:
                        this._byteResponse = ard.FormatFourthChartTrace(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetFourthChartTrace(this._byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.IgnitionOnRecording:
                        this._byteResponse = ard.FormatIgnitionOnRecording(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetIgnitionOnRecording(this._byteResponse.Item1.ToString());
                        break;
                    // The rev-band limit types fall straight through with no read, so callers get
                    // null for them.
                    case ReadModifyParameterType.RevbandLimitsLowPowerBand:
                        break;
                    case ReadModifyParameterType.AdditionalDataRecordsAdder1and2:
                        //SE5000 & SE5000 Connekt
                        this._byteResponse = ard.FormatD1D2Registration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetD1D2Registration(this._byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.EngineSpeedReg:
                        //SE5000 & SE5000 Connekt
                        this._byteResponse = ard.FormatEngineSpeedRegistration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetEngineSpeedRegistration(this._byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.VehicleSpeedReg:
                        //SE5000 & SE5000 Connekt
                        this._byteResponse = ard.FormatVehicleSpeedRegistration(this.InterfaceComms,
                            TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(this._byteResponse.Item2))
                            newItem = GetVehicleSpeedRegistration(this._byteResponse.Item1.ToString());
                        break;
                    // The whole consent block is read, and only the element for the requested
                    // driver is kept.
                    case ReadModifyParameterType.Driver1ConsentStatus:
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            this._byteArrayResponse = ard.FormatDriverConsent(this.InterfaceComms,
                                TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(this._byteArrayResponse.Item2))
                            {
                                newItem = GetDriverConsent(this._byteArrayResponse.Item1)[0];
                            }
                        }
                        break;
                    case ReadModifyParameterType.Driver2ConsentStatus:
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            this._byteArrayResponse = ard.FormatDriverConsent(this.InterfaceComms,
                                TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(this._byteArrayResponse.Item2))
                            {
                                newItem = GetDriverConsent(this._byteArrayResponse.Item1)[1];
                            }
                        }
                        break;
                    case ReadModifyParameterType.RevBandLimitsEconomyBand:
                        break;
                    case ReadModifyParameterType.RevBandLimitsPoorEconomy:
                        break;
                    default:
                        break;
                }
            }
            catch (SyleliaCommunicationException)
            {
                // Communication exceptions keep their type, so callers can tell comms failures
                // apart from other errors.
                throw; //re-throw
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
            return newItem;
        }


        /// <summary>
        /// Sends a single-byte or block value through FormatSendAdditionalRecordParameters for the
        /// digital group. Every call in this group passes 0x6E as the final argument, while the
        /// analogue group passes 0x7B. An unlisted type returns false without sending anything.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            var ard = new FormatSendAdditionalRecordParameters();
            try
            {
                var blnResponse = false;
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.AdditionalDataRecordsAdder1and2:
                        blnResponse = ard.FormatD1D2Registration(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.EngineSpeedReg:
                        blnResponse = ard.FormatEngineSpeedRegistration(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x6E);
                        break;

                    // This branch sends whatever ValueToVuEngineRanges builds from the text. Block
                    // edits from the UI are saved through UpdateCompoundVresdParameter instead.
                    case KlineDigitalRDITypes.VURangesEngineSpeedData:
                        blnResponse = ard.FormatVURangesEngineSpeedData(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToVuEngineRanges(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.VURangesVehicleSpeedData:
                        blnResponse = ard.FormatVURangesVehicleSpeedData(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToVuVehicleRanges(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.VehicleSpeedReg:
                        blnResponse = ard.FormatVehicleSpeedRegistration(this.InterfaceComms,
                            TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    default:
                        break;
                }

                // The result is whatever the send call reported. The caller turns false into a
                // Failed save result.
                return blnResponse;
            }
            catch (SyleliaCommunicationException)
            {
                throw; //re-throw
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Does the same for the analogue group: the raw value text is converted to a byte and sent
        /// with 0x7B as the final argument. An unlisted type returns false.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            var ard = new FormatSendAdditionalRecordParameters();
            var blnResponse = false;
            try
            {
                switch (analogueParam)
                {
                    // ValueToByte throws a FormatException for non-numeric text and an
                    // OverflowException above 255. Either is rethrown as a general Exception.
                    case KlineRDITypes.AnalogueRevs:
                        blnResponse = ard.FormatAnalogueRevs(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x7B);
                        break;
                    case KlineRDITypes.DtcsEnabled:
                        blnResponse = ard.FormatDTCsEnabled(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x7B);
                        break;
                    case KlineRDITypes.Event4ChartTrace:
                        blnResponse = ard.FormatFourthChartTrace(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x7B);
                        break;
                    case KlineRDITypes.IgnitionOnRecording:
                        blnResponse = ard.FormatIgnitionOnRecording(this.InterfaceComms, TachoType.TachoNameId,
                            ValueToByte(value), 0x7B);
                        break;
                    default:
                        break;
                }

                return blnResponse;
            }
            catch (SyleliaCommunicationException)
            {
                throw; //re-throw
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }


        /// <summary>
        /// Saves every dirty entry in list order. A failed entry sets the overall result to false,
        /// but the loop carries on with the rest. An empty list, or one with nothing dirty, returns
        /// true without writing anything. Comms are initialised for saving even when no entry is
        /// dirty.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            var paramResult = true;
            ReadModify readModifyParam;
            // This must run before the loop, so that every send call below uses comms prepared
            // with the shared state and fingerprint.
            InitialiseCommsForSaving(this.CommsState, this._fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                readModifyParam = readModifyParams[i];
                // A successful compound save clears the flags of its sibling entries, so those
                // siblings are skipped as the loop reaches them.
                if (readModifyParam.IsDirty)
                {
                    //Save the Single Parameter
                    var saveResult = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);

                    // A failed entry keeps its dirty flag, so it will be sent again on the next
                    // save.
                    if (saveResult == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                    {
                        paramResult = false;
                    }
                    else
                    {
                        //reset dirty value
                        readModifyParam.IsDirty = false;
                    }
                }
            }

            return paramResult;
        }

        /// <summary>
        /// Saving everything and saving the dirty entries are the same operation here.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }


        /// <summary>
        /// Looks up the entry of the given type, converts its value and dispatches to the matching
        /// update method. The result is SuccessNoReset when the write reports true. It is Failed
        /// when the write fails, when the type has no case, or when the model cannot save single
        /// parameters; in that last case nothing is sent.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            var blnResult = false;

            // The first ExtractParameter result is used only for its Type and, for single-value
            // types, its value. Grouped types re-extract each of their members below.
            var readModifyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // For the three models excluded in CanTachoSaveSingleParams, this stays false, so
            // every dirty entry reports Failed and keeps its flag.
            if (CanTachoSaveSingleParams())
            {
                switch (readModifyParam.Type)
                {
                    case ReadModifyParameterType.AnalogueRevs:
                        blnResult = UpdateAnalogueReadModifyParameter(KlineRDITypes.AnalogueRevs,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    case ReadModifyParameterType.DtcsEnabled:
                        blnResult = UpdateAnalogueReadModifyParameter(KlineRDITypes.DtcsEnabled,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    case ReadModifyParameterType.Event4ChartTrace:
                        blnResult = UpdateAnalogueReadModifyParameter(KlineRDITypes.Event4ChartTrace,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    case ReadModifyParameterType.IgnitionOnRecording:
                        blnResult = UpdateAnalogueReadModifyParameter(KlineRDITypes.IgnitionOnRecording,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    case ReadModifyParameterType.RevBandLimitsPoorEconomy:
                    case ReadModifyParameterType.RevbandLimitsLowPowerBand:
                    case ReadModifyParameterType.RevBandLimitsEconomyBand:
                        // All three rev-band limits go to the unit in a single write. Changing any
                        // one of them therefore sends all three, and their dirty flags are cleared
                        // once the write has succeeded. The array order (low power, poor
                        // economy, economy) must match the indices read in
                        // UpdateCompoundAnalogueReadModifyParameter.
                        var rbLimRMPs = new ReadModify[3];
                        rbLimRMPs[0] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.RevbandLimitsLowPowerBand);
                        rbLimRMPs[1] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.RevBandLimitsPoorEconomy);
                        rbLimRMPs[2] = ReadModify.Utility.ExtractParameter(readModifyParams,
                            ReadModifyParameterType.RevBandLimitsEconomyBand);

                        // Every member of the group must be in the list with an integer value,
                        // because the update reads all three directly.
                        blnResult = UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes.RevBandLimits, rbLimRMPs);

                        //reset Dirty Flag
                        if (blnResult)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (rbLimRMPs[i] != null)
                                    rbLimRMPs[i].IsDirty = false;
                            }
                        }
                        break;
                    case ReadModifyParameterType.AdditionalDataRecordsAdder1and2:
                        blnResult = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.AdditionalDataRecordsAdder1and2,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    case ReadModifyParameterType.EngineSpeedReg:
                        blnResult = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.EngineSpeedReg,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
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
                        // The 15 engine-speed ranges are written as one block. Each entry's dirty
                        // flag is cleared once the write has succeeded, so later entries in the
                        // SaveReadModifyParams loop are skipped and the block is sent once, not
                        // fifteen times.
                        var vurESDrmps = new ReadModify[15];
                        // Builds names VURangesEngineSpeedData1 to VURangesEngineSpeedData15,
                        // matching the names given when the block was read.
                        for (int i = 0; i < vurESDrmps.Length; i++)
                        {
                            vurESDrmps[i] = ReadModify.Utility.ExtractParameter(readModifyParams,
                                paramTypeFromName("VURangesEngineSpeedData" + (i + 1)));
                        }

                        blnResult = UpdateCompoundVresdParameter(KlineDigitalRDITypes.VURangesEngineSpeedData,
                            vurESDrmps);

                        //reset Dirty Flag
                        if (blnResult)
                        {
                            for (int i = 0; i < vurESDrmps.Length; i++)
                            {
                                if (vurESDrmps[i] != null)
                                    vurESDrmps[i].IsDirty = false;
                            }
                        }
                        break;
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
                        // The 15 vehicle-speed ranges are handled the same way as the engine-speed
                        // block: one write for the whole set, with all dirty flags cleared once
                        // the write has succeeded.
                        var vurVSDrmps = new ReadModify[15];
                        for (int i = 0; i < vurVSDrmps.Length; i++)
                        {
                            vurVSDrmps[i] = ReadModify.Utility.ExtractParameter(readModifyParams,
                                paramTypeFromName("VURangesVehicleSpeedData" + (i + 1)));
                        }

                        // Each member's value must be whole-number text from 0 to 255, since it is
                        // converted straight to a byte.
                        blnResult = UpdateCompoundVrvsdParameter(KlineDigitalRDITypes.VURangesVehicleSpeedData,
                            vurVSDrmps);

                        //reset Dirty Flag
                        if (blnResult)
                        {
                            for (int i = 0; i < vurVSDrmps.Length; i++)
                            {
                                if (vurVSDrmps[i] != null)
                                    vurVSDrmps[i].IsDirty = false;
                            }
                        }
                        break;
                    case ReadModifyParameterType.VehicleSpeedReg:
                        blnResult = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VehicleSpeedReg,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    default:
                        break;
                }
            }

            // A success never resets the unit, and the enum result only tells SaveReadModifyParams
            // whether to clear the entry's dirty flag.
            return blnResult
                ? EnumReadModifyDataProviderSaveSingleParameterResult.SuccessNoReset
                : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }

        /// <summary>
        /// Converts the three displayed rev-band values back to raw units and sends them as one
        /// RevBandLimitParameters value. The array must be in the order low power, poor economy,
        /// economy. Any other type returns false.
        /// </summary>
        private bool UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes analogParam,
            ReadModify[] compoundParams)
        {
            var ard = new FormatSendAdditionalRecordParameters();
            var resp = false;
            try
            {
                switch (analogParam)
                {
                    case KlineRDITypes.RevBandLimits:
                        // int.Parse accepts only whole-number text. A value such as "6175.5"
                        // throws, and the exception is rethrown as a general Exception.
                        var lowPowerBand = RevBandConvert(int.Parse(compoundParams[0].Value), true);
                        var poorEconomy = RevBandConvert(int.Parse(compoundParams[1].Value), true);
                        var economyBand = RevBandConvert(int.Parse(compoundParams[2].Value), true);

                        // Example: displayed values 1000, 2500 and 6250 become 40, 100 and 250,
                        // all within a byte.
                        resp = ard.FormatRevBandLimits(this.InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version,
                            ValueToRevBandLimitParams(lowPowerBand, poorEconomy, economyBand), 0x7B);
                        break;
                }

                return resp;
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
        /// Packs the fifteen displayed engine-speed range values into one VURangesEngineSpeedData
        /// and sends it with 0x6E. Each element is the displayed value times 8, rounded.
        /// </summary>
        private bool UpdateCompoundVresdParameter(KlineDigitalRDITypes digitalParam,
            ReadModify[] compoundParams)
        {
            var ard = new FormatSendAdditionalRecordParameters();
            var vuER = new VURangesEngineSpeedData();
            bool resp = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VURangesEngineSpeedData:
                        // The index runs over compoundParams, so VRESD needs at least as many
                        // slots as there are entries passed in.
                        for (int i = 0; i < compoundParams.Length; i++)
                        {
                            vuER.VRESD[i] = VRESDToDoubleToUShort(compoundParams[i].Value.ToString());
                        }

                        // Only this case sends anything. Any other type returns false.
                        resp = ard.FormatVURangesEngineSpeedData(this.InterfaceComms, TachoType.TachoNameId, vuER,
                            0x6E);
                        break;
                }

                return resp;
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
        /// Packs the fifteen vehicle-speed range values into one VURangesVehicleSpeedData and sends
        /// it with 0x6E. Each value is stored as a plain byte with no scaling.
        /// </summary>
        private bool UpdateCompoundVrvsdParameter(KlineDigitalRDITypes digitalParam,
            ReadModify[] compoundParams)
        {
            var ard = new FormatSendAdditionalRecordParameters();
            var vuEs = new VURangesVehicleSpeedData();
            bool resp = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VURangesVehicleSpeedData:
                        for (int i = 0; i < compoundParams.Length; i++)
                        {
                            // This matches the read side, where each byte is shown as is with a
                            // range of 0 to 255.
                            vuEs.VRVSD[i] = ValueToByte(compoundParams[i].Value.ToString());
                        }

                        resp = ard.FormatVURangesVehicleSpeedData(this.InterfaceComms, TachoType.TachoNameId, vuEs,
                            0x6E);
                        break;
                }

                return resp;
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
        /// Three models return false, and all single-parameter saves are then refused. Every other
        /// model, including any added to the enum later, is allowed.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.KienzleRT3005:
                case EnumSupportedTachographModel.IVECOHaldex:
                case EnumSupportedTachographModel.FenmerexLegacy:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The same key selects both the current option for the raw value and the full option list.
        /// The two arguments must use the same constant, or the shown option may not belong to its
        /// list.
        /// </summary>
        private ReadModify GetAnalogueRevs(string value)
        {
            const int analogueRevsVall = 0xBB;
            return new ReadModify(ReadModifyParameterType.AnalogueRevs, WPResources.AnalogueRevs,
                _ValListHelper.GetCurrentOption((ushort)analogueRevsVall, value),
                _ValListHelper.GetValueList((ushort)analogueRevsVall), enableActive: true);
        }

        private ReadModify GetDTCsEnabled(string value)
        {
            const int dtcEnabledVal = 0xDF;
            return new ReadModify(ReadModifyParameterType.DtcsEnabled, WPResources.DtcsEnabled,
                _ValListHelper.GetCurrentOption((ushort) dtcEnabledVal, value),
                _ValListHelper.GetValueList((ushort) dtcEnabledVal), enableActive: true);
        }

        private ReadModify GetFourthChartTrace(string value)
        {
            const int eventFourthChartTraceVal = 0xEE;
            return new ReadModify(ReadModifyParameterType.Event4ChartTrace, WPResources.Str4ThChartTrace,
                _ValListHelper.GetCurrentOption((ushort) eventFourthChartTraceVal, value),
                _ValListHelper.GetValueList((ushort)eventFourthChartTraceVal), enableActive: true);
        }

        private ReadModify GetIgnitionOnRecording(string value)
        {
            const int ignOnRecVal = 0xED;
            return new ReadModify(ReadModifyParameterType.IgnitionOnRecording, WPResources.IgnitionOnRecording,
                _ValListHelper.GetCurrentOption((ushort) ignOnRecVal, value),
                _ValListHelper.GetValueList((ushort) ignOnRecVal), enableActive: true);
        }

        /// <summary>
        /// Turns one rev-band response into three numeric entries, shown as raw value times 25.
        /// Each allows 1 to 4 digits in the range 0 to 6250, and 6250 is the largest value that
        /// converts back to a byte (250).
        /// </summary>
        private ReadModify[] GetRevBandLimits(RevBandLimitParameters value)
        {
            return new ReadModify[]
            {
                new ReadModify(ReadModifyParameterType.RevbandLimitsLowPowerBand,
                    WPResources.RevBandLimitsLowPowerBand, RevBandConvert(value.LowPowerBand, false),
                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0.0, 6250.0,
                        KeyboardInputType.Range)),
                new ReadModify(ReadModifyParameterType.RevBandLimitsPoorEconomy,
                    WPResources.RevBandLimitsPoorEconomy, RevBandConvert(value.PoorEconomy, false),
                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0.0, 6250.0,
                        KeyboardInputType.Range)),
                new ReadModify(ReadModifyParameterType.RevBandLimitsEconomyBand,
                    WPResources.RevBandLimitsEconomyBand, RevBandConvert(value.EconomyBand, false),
                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0.0, 6250.0,
                        KeyboardInputType.Range))
            };
        }

        /// <summary>
        /// This key does not fit in a byte, which is why every key here is passed as a ushort.
        /// </summary>
        private ReadModify GetD1D2Registration(string value)
        {
            const int additionalDataRecAdderD1D2Val = 0xFD30;
            return new ReadModify(ReadModifyParameterType.AdditionalDataRecordsAdder1and2, WPResources.AddEventRec,
                _ValListHelper.GetCurrentOption((ushort)additionalDataRecAdderD1D2Val
                    , value),
                _ValListHelper.GetValueList((ushort)additionalDataRecAdderD1D2Val), enableActive: true);
        }

        private ReadModify GetEngineSpeedRegistration(string value)
        {
            const int engineSpeedRegVal = 0xFD31;
            return new ReadModify(ReadModifyParameterType.EngineSpeedReg, WPResources.EngSpeedRec,
                _ValListHelper.GetCurrentOption((ushort)engineSpeedRegVal, value),
                _ValListHelper.GetValueList((ushort)engineSpeedRegVal), enableActive: true);
        }

        /// <summary>
        /// Shows each raw engine-speed range value divided by 8, with three decimal places. The
        /// range runs from 0.125 (raw 1) to 8191.875 (raw 65535), so every non-zero 16-bit value
        /// can be shown. One metadata object is shared by all fifteen entries.
        /// </summary>
        private ReadModify[] GetVURangesEngineSpeedData(VURangesEngineSpeedData value)
        {
            var rreValue = new ReadModify[15];

            var md = new ReadModifyParameterMetadata(KeyboardDataType.Decimal, 5, 8, 0.125, 8191.875,
                KeyboardInputType.Range) { Precision = 3 };

            for (var i = 0; i < value.VRESD.Length; i++)
            {
                // Example: raw 8002 is shown as 1000.25.
                var valueToDisplay = value.VRESD[i]/8.0;
                rreValue[i] = new ReadModify(paramTypeFromName("VURangesEngineSpeedData" + (i + 1)), ("VRESD Range " + (i + 1)), valueToDisplay.ToString(), md);
            }

            return rreValue;
        }

        /// <summary>
        /// Each vehicle-speed byte is shown unchanged as an integer from 0 to 255, with a fresh
        /// metadata object per entry.
        /// </summary>
        private ReadModify[] GetVURangesVehicleSpeedData(VURangesVehicleSpeedData value)
        {
            var rreValue = new ReadModify[15];

            for (var i = 0; i < value.VRVSD.Length; i++)
            {
                rreValue[i] = new ReadModify(paramTypeFromName("VURangesVehicleSpeedData" + (i + 1)), ("VRVSD Range " + (i + 1)), value.VRVSD[i].ToString(), new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0.0, 255.0, KeyboardInputType.Range));
            }

            return rreValue;
        }



        private ReadModify GetVehicleSpeedRegistration(string value)
        {
            const int vehicleSpeedRegVal = 0xFD34;
            return new ReadModify(ReadModifyParameterType.VehicleSpeedReg, WPResources.VehSpeedRec,
                _ValListHelper.GetCurrentOption((ushort)vehicleSpeedRegVal, value),
                _ValListHelper.GetValueList((ushort)vehicleSpeedRegVal), enableActive: true);
        }

        /// <summary>
        /// Splits the consent bytes into entries for driver 1 and driver 2. The array needs at
        /// least two bytes, or an IndexOutOfRangeException is thrown, which the full read wraps as
        /// a communication exception. Unlike the other value-list entries, these are built without
        /// an option list.
        /// </summary>
        private ReadModify[] GetDriverConsent(byte[] value)
        {
            const int driverConsentStatusVal = 0xFDBA;

            _driverConsentStatesOriginalValue = value;                 //stored so the parameters can be updated

            var rreValue = new ReadModify[2];
            byte count = 0;
            var driver0 = value[0];
            var driver1 = value[1];
            // The int key is passed without a cast here. This relies on an overload, or an
            // implicit conversion, that accepts it.
            rreValue[count++] = new ReadModify(ReadModifyParameterType.Driver1ConsentStatus, WPResources.Driver1ConsentStatus, _ValListHelper.GetCurrentOption(driverConsentStatusVal, driver0.ToString(CultureInfo.InvariantCulture)));
            rreValue[count++] = new ReadModify(ReadModifyParameterType.Driver2ConsentStatus, WPResources.Driver2ConsentStatus, _ValListHelper.GetCurrentOption(driverConsentStatusVal, driver1.ToString(CultureInfo.InvariantCulture)));
            return rreValue;
        }

        /// <summary>
        /// This maps a name such as "VURangesEngineSpeedData3" to its enum member. The Contains
        /// scan only gates the parse; Enum.Parse then needs an exact, case-insensitive name match.
        /// If no name contains the text, an SyleliaException is thrown.
        /// </summary>
        private static ReadModifyParameterType paramTypeFromName(string paramName)
        {
            var paramNames = Enum.GetNames(typeof (ReadModifyParameterType));
            for (var i = 0; i < paramNames.Length; i++)
            {
                if (paramNames[i].Contains(paramName))
                {
                    return
                        (ReadModifyParameterType)
                            Enum.Parse(typeof(ReadModifyParameterType), paramName, true);
                }
            }
            throw new SyleliaException("Could not find paramName in array", EnumErrorCode.UtGeneralException,
                new SyleliaAppExtendedExceptionInfo { SupportingData = "paramName = " + paramName });
        }

        /// <summary>
        /// The conversion goes both ways by a factor of 25, rounding to the nearest whole number.
        /// Example: saving "6240" gives 249.6, which becomes "250"; saving "6400" gives "256", and
        /// the following ValueToByte call then throws an OverflowException.
        /// </summary>
        private static string RevBandConvert(double val, bool isSave)
        {
            if (isSave)
                return Math.Round(val/25.0).ToString(); //display 6175 = 247
            else
                return Math.Round(val*25.0).ToString(); //from Instrument 247 = 6175
        }


        #region Value Convertors
        //******** Value Convertors ******************

        private static byte ValueToByte(string value)
        {
            // Convert.ToByte parses text in the current culture. A null string gives 0, and text
            // outside 0 to 255 throws an OverflowException.
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Reverses the divide-by-8 used for display. Example: "1000.3" times 8 is 8002.4, which
        /// rounds to 8002. The largest displayed value, 8191.875, gives 65535, which still fits in
        /// a UInt16.
        /// </summary>
        private static UInt16 VRESDToDoubleToUShort(string value)
        {
            double dblResult = Convert.ToDouble(value);
            dblResult = Math.Round(dblResult * 8);
            return (UInt16)dblResult;
        }

        /// <summary>
        /// All three values must already be in raw units, 0 to 255. The rev-band caller applies
        /// RevBandConvert before this is called.
        /// </summary>
        private static RevBandLimitParameters ValueToRevBandLimitParams(string valLow, string valPoorEcon, string valEcon)
        {
            return new RevBandLimitParameters
            {
                LowPowerBand = ValueToByte(valLow),
                PoorEconomy = ValueToByte(valPoorEcon),
                EconomyBand = ValueToByte(valEcon)
            };
        }

        /// <summary>
        /// The value text is not read, and a default-constructed block is returned.
        /// </summary>
        private static VURangesEngineSpeedData ValueToVuEngineRanges(string value)
        {
            return new VURangesEngineSpeedData();
        }

        /// <summary>
        /// Likewise, the value text is not read here, and a default-constructed block is returned.
        /// </summary>
        private static VURangesVehicleSpeedData ValueToVuVehicleRanges(string value)
        {
            return new VURangesVehicleSpeedData();
        }


        #endregion


    }
}
