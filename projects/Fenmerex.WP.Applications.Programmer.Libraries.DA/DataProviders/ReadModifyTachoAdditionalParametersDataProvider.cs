/*
 * Reads a connected tachograph's additional parameters into an editable ReadModify list and writes
 * edited ones back, choosing the read and write routines by model. GetAllReadModifyParameters
 * queries the unit for each model name and keeps only the answers whose error code marks the
 * parameter as supported. It also caches the responses, the resulting list and, for SE5000-family
 * units, a model provider. SaveReadModifyParams passes each dirty entry to
 * SaveSingleReadModifyParameter, which maps its type to an update method that converts the text
 * back to raw bytes and sends it. Some saves reuse what the last read cached, so a read must come
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Kline.Parameters.Additional.CompoundParameters;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Builder;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using ReadModifyParameterMetadata = Fenmerex.WP.Common.XCut.DTO.ReadModifyParameterMetadata;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    ///     Handles Reading/Saving parameters for Read Modify tab
    /// </summary>
    public class ReadModifyTachoAdditionalParametersDataProvider : ReadModifyBaseDataProvider
    {
        private string separator;

        private ReadModifyValueListHelper valListHelper;

        private readonly DateTimeConversion dc = new DateTimeConversion();

        private EnumSupportedTachographModel enumTacho;

        /// <summary>
        /// Mappings for this model and version string; valListHelper takes its value lists from
        /// them.
        /// </summary>
        private ParameterMappings @params;

        /// <summary>
        /// The list produced by the last GetAllReadModifyParameters call.
        /// UpdateDigitalReadModifyParameter reads this stored list, not the list passed to a save,
        /// when it rebuilds the five warning-expiry-date values for any paramType other than
        /// WarningExpiryDate.
        /// </summary>
        private List<ReadModify> readModifyParams;

        /// <summary>
        /// Handed to InitialiseCommsForSaving at the start of every SaveReadModifyParams call.
        /// </summary>
        private readonly IKLineFingerprint fingerprint;
        /// <summary>
        /// Set only by GetAllReadModifyParameters for the SE5000, SE5000_Connekt and Smart_2 names.
        /// The ref properties below copy their original-value records from it, so it stays null
        /// until such a read has run.
        /// </summary>
        private ITachoParametersProvider tachoParametersProvider;

        /// <summary>
        /// Last string and byte answers from the read path. Each new query overwrites them, so
        /// after a read they hold only the final query of their kind.
        /// </summary>
        private (string Response, EnumErrorCode ErrorCode) stringResponse;

        private (byte Response, EnumErrorCode ErrorCode) byteResponse;

        /// <summary>
        /// The fixed table sent when SMFP is set to "SYMERIO".
        /// </summary>
        private readonly SpeedMeanFilterParameters symerioSmfp = new SpeedMeanFilterParameters
        {
            SMFP = new byte[] { 10, 0, 13, 8, 16, 18, 19, 28, 21, 38, 23, 48, 25, 60, 255, 72 }
        };

        // common
        private SubsystemIdentificationParameter subsystemIdentificationParameterOriginalValue;

        // TachoType.SE5000_Connekt
        private SecondaryDTCSupplyThresholdParameter secondaryDTCSupplyThresholdParameterOriginalValue;

        // TachoType.SE5000, TachoType.SE5000_Connekt
        private MSPowerParameter msPowerOriginalValue;

        // TachoType.Smart_2
        private MSPowerParameter msGroundOriginalValue;

        /// <summary>
        /// Cached for the 2200 and 2400 names as a Tuple of the decoded record and its error code.
        /// </summary>
        private Tuple<RevBandLimitParameters, EnumErrorCode> revBandLimitResponse;

        /// <summary>
        /// Cached for the 1381 family. The save path rebuilds the five expiry values from the
        /// ReadModify entries rather than from this record.
        /// </summary>
        private Tuple<WarningExpiryDateParameters, EnumErrorCode> warningExpDateResponse;

        /// <summary>
        /// Read only for the 1381 family when the parsed version equals 3.0.
        /// UpdateQuarirexChanoNumber edits Item1 of this cached tuple and sends it back, so the
        /// tuple must come from an earlier read.
        /// </summary>
        private Tuple<QuarirexChanoNumber, EnumErrorCode> quarirexChanoNumberResponse;

        /// <summary>
        /// Derives the model enum, the parameter mappings and the value-list helper once from
        /// tachoType. tachoType must also implement ITachoTypeExt, because the explicit cast used
        /// for Version throws InvalidCastException otherwise.
        /// </summary>
        public ReadModifyTachoAdditionalParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms,
            IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            this.fingerprint = fingerprint;
            CommsState = commsState;
            // Round-trips TachoId through its name with ignoreCase, so that name must exist in
            // EnumSupportedTachographModel or Enum.Parse throws ArgumentException.
            enumTacho = (EnumSupportedTachographModel) Enum.Parse(typeof(EnumSupportedTachographModel),
                tachoType.TachoId.ToString(), true);
            // The value-list helper built on the next line reads from these mappings, so the
            // mappings must be assigned first.
            @params = new ParameterMappings(enumTacho, ((ITachoTypeExt) tachoType).Version, 0);
            valListHelper = new ReadModifyValueListHelper(@params);
            separator = dc.GetValueForCulture("S");
        }

        /// <summary>
        ///     Gets all read modify parameters
        /// </summary>
        /// <returns></returns>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            var formatDisplayTachoParams = new FormatDisplayTachoAdditionalParameters();
            var readModifyParameters = new List<ReadModify>();
            
            // Opens the link only when CommsState reports it closed, and writes the open status
            // back into CommsState so that a later call on the same state does not open it again.
            if (!CommsState.CommsOpen)
            {
                var openResponse = OpenComms() ;
                CommsState.CommsOpen = openResponse.status ;
            }

            // Dispatches on the model name string, not on TachoId. A name outside the cases falls
            // to default and yields an empty list, which is still stored in readModifyParams.
            switch (TachoType.TachoNameId)
            {
                case "1381":
                case "1381_1C":
                case "1381_1Cv2":
                    // Example: for TACHO1381, GetTachoVersion returns 4.1 whatever the string
                    // says, so the chano number read below is skipped. Another model in this
                    // family reporting "3.0" parses to 3.0, and its chano number is read.
                    var version = GetTachoVersion(((ITachoTypeExt) TachoType).Version);
                    byteResponse = formatDisplayTachoParams.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                        KlineDigitalRDITypes.VImpulse);
                    // Each parameter is added only when CheckForParameterSupported accepts its
                    // error code. An unsupported parameter is therefore absent from the list
                    // rather than shown with a default value.
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                    {
                        readModifyParameters.Add(GetVImpulse(byteResponse.Response
                            .ToString(CultureInfo.InvariantCulture)));
                    }

                    // Yields five entries, one per card kind, in the same order that
                    // LatestWarnExpDateParams later expects.
                    warningExpDateResponse =
                        formatDisplayTachoParams.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(warningExpDateResponse.Item2))
                    {
                        readModifyParameters.AddRange(GetWarningExpiryDate(warningExpDateResponse.Item1));
                    }

                    // Exact double comparison: only a version string that parses to exactly 3,
                    // such as "3", "3.0" or "3.00", triggers the chano number read. Otherwise the
                    // cached chano response is not refreshed by this call.
                    if (version == 3.0)
                    {
                        quarirexChanoNumberResponse =
                            formatDisplayTachoParams.FormatChanoNumber(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(quarirexChanoNumberResponse.Item2))
                        {
                            readModifyParameters.Add(GetChanoNumber(quarirexChanoNumberResponse.Item1));
                        }
                    }

                    break;
                case "2200":
                case "2400":
                    // Rev band limits arrive as three counts of 25 RPM steps, and GetRevBandLimits
                    // multiplies them back to RPM for display.
                    revBandLimitResponse = formatDisplayTachoParams.FormatRevBandLimits(InterfaceComms,
                        TachoType.TachoNameId,
                        ((ITachoTypeExt) TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(revBandLimitResponse.Item2))
                    {
                        readModifyParameters.AddRange(GetRevBandLimits(revBandLimitResponse.Item1));
                    }

                    // The analogue reads that follow all reuse byteResponse. Each one overwrites
                    // the previous answer after that answer's entry has been built.
                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.AnalogueRevs, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                        readModifyParameters.Add(GetAnalogueRevs(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));

                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.IgnitionOnRecording, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                        readModifyParameters.Add(GetIgnitionOnRecording(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));

                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.Str4ThChartTrace, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                        readModifyParameters.Add(GetFourthChartTrace(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));

                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.KlineSpeedo, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                    {
                        readModifyParameters.Add(GetKlineSpeedo(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The PIN comes back as text and is shown unchanged.
                    stringResponse = formatDisplayTachoParams.FormatSevenDayEjectPIN(InterfaceComms,
                        TachoType.TachoNameId,
                        ((ITachoTypeExt) TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(stringResponse.ErrorCode))
                    {
                        readModifyParameters.Add(GetSevenDayEjectPIN(stringResponse.Response));
                    }

                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.CrewAutoDuty, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                    {
                        readModifyParameters.Add(GetCrewAutoDuty(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));
                    }

                    byteResponse = formatDisplayTachoParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms,
                        TachoType.TachoNameId,
                        KlineRDITypes.RPMDisplay, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(byteResponse.ErrorCode))
                    {
                        readModifyParameters.Add(GetRpmDisplay(
                            byteResponse.Response.ToString(CultureInfo.InvariantCulture)));
                    }

                    break;
                case "SE5000":
                case "SE5000_Connekt":
                case "Smart_2":
                    // For these names the whole list comes from a per-model provider chosen by
                    // TachoId. The provider is kept in tachoParametersProvider so that the ref
                    // properties can later take the original-value records that the update
                    // formatters need alongside the new value.
                    var builder = new TachoParametersDataProviderBuilder(InterfaceComms, TachoType);
                    tachoParametersProvider = builder.GetTachoParametersDataProvider(TachoType.TachoId);

                    // The provider performs its own reads and support checks, and its entries are
                    // added exactly as returned.
                    readModifyParameters.AddRange(tachoParametersProvider.GetAdditionalTachoParameters());

                    break;
                default:
                    break;
            }

            // Stored so that a later warning-expiry save through UpdateDigitalReadModifyParameter
            // can find the five card entries.
            readModifyParams = readModifyParameters;

            return readModifyParameters;
        }

        #region update

        /// <summary>
        ///     Updates a digital read modify parameter
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value,
            ReadModifyParameterType paramType = ReadModifyParameterType.NotSet)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            // The unit is raised to system security level before any write. Some cases below drop
            // back to standard level before sending, and the remaining cases send at system level.
            var sc = new SecurityLevelDataProvider(InterfaceComms);
            sc.SetToSystemLevelSecurity();

            var success = false;
            try
            {
                switch (digitalParam)
                {
                    // SubsystemIdentification and SubsystemIdentificationVersion both land here.
                    // paramType tells the formatter which part the value replaces, and the cached
                    // original record supplies the rest. That record is available only after an
                    // SE5000-family read.
                    case KlineDigitalRDITypes.SubsystemIdentification:
                        success = formatSendTachoParams.FormatSubsystemIdentification(InterfaceComms,
                            SubsystemIdentificationParameterOriginalValue, paramType, value, 0x6E);
                        break;
                    case KlineDigitalRDITypes.OutgoingVehicleRegistrationNumber:
                        // ASCII string writes: each parameter passes its own fixed count to the
                        // formatter (10, 13, 4, 23 and so on). The Incoming values below go
                        // through the separate HEX string formatter with counts of 3 or 2.
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 10,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.OutgoingVehicleRegistrationNation:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 13,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.OutgoingVehicleIdentificationNumber:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 13,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.IncomingVehicleRegistrationNumber:
                        success = formatSendTachoParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 3,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.IncomingVehicleRegistrationCountry:
                        success = formatSendTachoParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 3,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.IncomingVehicleCode:
                        success = formatSendTachoParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 2,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.IncomingFirmware:
                        success = formatSendTachoParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, 2,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.WorkshopID:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            4,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.WorkshopName:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            23,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.WorkshopAddress:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            4,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.WorkshopCountryCode:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            3,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.CompanyName:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            26,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.CompanyAddress:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            6,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.CompanyCountryCode:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            3,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.GPSPositioningPeriodPinsUnlocked:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            5,
                            digitalParam);
                        break;

                    // Single-byte writes go through ValueToByte, so the text must be a whole
                    // number from 0 to 255 in the current culture. Otherwise Convert throws, and
                    // the general catch below rewraps the exception.
                    case KlineDigitalRDITypes.VImpulse:
                        success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                            ValueToByte(value), digitalParam);
                        break;
                    case KlineDigitalRDITypes.UlpLimitSetOtherVehicle:
                        // This case, like the others that reset first, sends at standard security
                        // level after system level was set above.
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                            ValueToByte(value), digitalParam);
                        break;
                    case KlineDigitalRDITypes.WarningExpiryDateCalibration:
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        // A WarningExpiryDate entry is sent on its own as a single byte. Any other
                        // paramType rebuilds all five card values from the stored readModifyParams
                        // list and sends them together.
                        if (paramType == ReadModifyParameterType.WarningExpiryDate)
                        {
                            success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                                ValueToByte(value), digitalParam);
                        }
                        else
                        {
                            success = UpdateWarningExpiryDateParameters(
                                KlineDigitalRDITypes.WarningExpiryDateCalibration,
                                LatestWarnExpDateParams(readModifyParams));
                        }

                        break;
                    case KlineDigitalRDITypes.VURangesEngineSpeedData:
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        success = formatSendTachoParams.FormatVURangesEngineSpeedData(InterfaceComms,
                            TachoType.TachoNameId, ValueToVuEngineRanges(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.VURangesVehicleSpeedData:
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        success = formatSendTachoParams.FormatVURangesVehicleSpeedData(InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToVuVehicleRanges(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.UlpLimitGeneralSet:
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                            ValueToByte(value), digitalParam);
                        break;
                    // The VI and CI supply threshold types both arrive under the single
                    // SecondaryDTCSupplyThresholdA id. paramType picks the field to change, and
                    // the original record, taken from an SE5000_Connekt provider, supplies the
                    // rest.
                    case KlineDigitalRDITypes.SecondaryDTCSupplyThresholdA:
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        success = formatSendTachoParams.FormatSecondaryDTCSupplyTreshold(InterfaceComms,
                            SecondaryDTCSupplyThresholdParameterOriginalValue,
                            paramType, ValueToByte(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.VISpareSourceSelect:
                        // Only a TACHO12A4 unit is written. For any other model nothing is sent,
                        // success stays false, and the save reports Failure.
                        if (TachoType.TachoId == EnumSupportedTachographModel.TACHO12A4)
                        {
                            success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                                ValueToByte(value), digitalParam);
                        }

                        break;
                    case KlineDigitalRDITypes.VeDSRSourceSelect:
                        if (TachoType.TachoId == EnumSupportedTachographModel.TACHO12A4)
                        {
                            success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                                ValueToByte(value), digitalParam);
                        }

                        break;
                    case KlineDigitalRDITypes.QuarirexChanoName:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value,
                            11,
                            digitalParam);
                        break;
                    case KlineDigitalRDITypes.QuarirexChanoReadWriteFlag:
                        success = formatSendTachoParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 4,
                            digitalParam);
                        break;

                    // These ids share one single-byte formatter call.
                    // SaveSingleReadModifyParameter routes the TransferOutVehicleRecords,
                    // TimeMachineCodesetNumber, SecurityLevel, CommunicationType and
                    // QuarirexOverspeedLimit entries here.
                    case KlineDigitalRDITypes.Unknown63770:
                    case KlineDigitalRDITypes.TimeMachineCodesetNumber:
                    case KlineDigitalRDITypes.Unknown64849:
                    case KlineDigitalRDITypes.CommunicationType:
                    case KlineDigitalRDITypes.OverspeedParameterReadWriteFlag:
                        success = formatSendTachoParams.FormatSendDigitalSingleByteParameter(InterfaceComms,
                            ValueToByte(value),
                            digitalParam);
                        break;

                    // MSPower and MSPowerThreshold both use this id. The value is parsed as a
                    // float in the current culture. The original record is passed by ref, so the
                    // formatter can replace the record that the property caches.
                    case KlineDigitalRDITypes.MSPower:
                        success = formatSendTachoParams.FormatMSPower(InterfaceComms, ref MSPowerOriginalValue,
                            paramType,
                            Convert.ToSingle(value));
                        break;
                    // The ground counterpart takes its original record from a Smart_2 provider
                    // instead of the SE5000 one.
                    case KlineDigitalRDITypes.MSGround:
                        success = formatSendTachoParams.FormatMSGround(InterfaceComms, ref MSGroundOriginalValue,
                            paramType,
                            Convert.ToSingle(value));
                        break;
                }

                // On the normal path every case ends at standard level, including the cases that
                // already reset before sending.
                sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                return success;
            }
            catch (SyleliaCommunicationException)
            {
                // Communication failures propagate with their own type unchanged.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a FormatException or OverflowException from
                // ValueToByte, is rethrown as a plain Exception carrying the caught exception's
                // InnerException.
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        ///     Updates an analogue read modify parameter
        /// </summary>
        /// <param name="analogueParam"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            // Unlike the digital path, analogue writes do not change the security level here.
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            var success = false;
            try
            {
                switch (analogueParam)
                {
                    //0xBB
                    case KlineRDITypes.AnalogueRevs:
                    //0xD9
                    case KlineRDITypes.KlineSpeedo:
                    //0xDC
                    case KlineRDITypes.CrewAutoDuty:
                    //0xDD
                    case KlineRDITypes.RPMDisplay:
                    //0xED
                    case KlineRDITypes.IgnitionOnRecording:
                    //0xEE
                    case KlineRDITypes.Str4ThChartTrace:

                        // The six value-list parameters, with their ids noted above each case, all
                        // send one byte through the same formatter.
                        success = formatSendTachoParams.FormatSendAnalogueSingleByteParameter(
                            InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                            analogueParam, true);
                        break;
                    //0x15
                    case KlineRDITypes.ServiceDelay:
                        // For every model except TACHO2400 the delay is stored with an offset of
                        // 125. Example: "10" on a 2200 gives 135, sent as 0x87. Only the low byte
                        // is kept, so "200" gives 325, which is sent as 69.
                        var serviceDelay = Convert.ToInt16(value);
                        if (TachoType.TachoId != EnumSupportedTachographModel.TACHO2400)
                        {
                            serviceDelay += 125;
                        }

                        success = formatSendTachoParams.FormatServiceDelay(InterfaceComms,
                            TachoType.TachoNameId, (byte) (serviceDelay & 0xFF), 0x7B);
                        break;
                    //0xA1
                    case KlineRDITypes.Str7DayEjectPIN:
                        // The PIN string is handed to the formatter exactly as typed.
                        success = formatSendTachoParams.FormatSevenDayEjectPIN(
                            InterfaceComms, TachoType.TachoNameId, value, 0x7B);
                        break;
                }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        ///     Updates an analogue compound read modify parameter
        /// </summary>
        /// <param name="analogParam"></param>
        /// <param name="compoundParams"></param>
        /// <returns></returns>
        private bool UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes analogParam,
            ReadModify[] compoundParams)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            var success = false;

            try
            {
                switch (analogParam)
                {
                    //0xA5 & 0xE5
                    case KlineRDITypes.RevBandLimits:
                    case KlineRDITypes.RevBandLimits2:

                        // Positions 0, 1 and 2 must hold the low power band, poor economy and
                        // economy band entries, the order SaveSingleReadModifyParameter builds.
                        // Each RPM figure is parsed as an int and divided into 25 RPM steps; for
                        // example, 2038 becomes 81.52, which rounds to 82.
                        var ibl = RevBandConvert(int.Parse(compoundParams[0].Value), true);
                        var ipel = RevBandConvert(int.Parse(compoundParams[1].Value), true);
                        var iel = RevBandConvert(int.Parse(compoundParams[2].Value), true);
                        // ValueToRevBandLimitParams turns each step count into a byte. An RPM
                        // value above 6387 rounds to more than 255 steps and throws
                        // OverflowException there.
                        success = formatSendTachoParams.FormatRevBandLimits(InterfaceComms, TachoType.TachoNameId,
                            ((ITachoTypeExt)TachoType).Version,
                            ValueToRevBandLimitParams(ibl, ipel, iel), 0x7B);
                        break;
               }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Attempt to update all Read-Modify parameters.  Update only those parameters that have been changed.
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <returns></returns>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Starts true and turns false if any dirty entry fails. The loop still tries every
            // remaining entry after a failure.
            var result = true;

            // Comms are prepared once for the whole batch, before any write.
            InitialiseCommsForSaving(CommsState, fingerprint);

            for (var i = 0; i < readModifyParams.Count; i++)
            {
                var readMod = readModifyParams[i];
                if (readMod.IsDirty)
                {
                    // The whole list is passed, not just readMod, because compound types gather
                    // their sibling entries from it.
                    var updateAttemptResult = SaveSingleReadModifyParameter(readModifyParams, readMod.Type);
                    // A failed entry keeps whatever IsDirty value it holds at that point, and a
                    // successful one is cleared.
                    if (updateAttemptResult == EnumReadModifyDataProviderSaveSingleParameterResult.Failure)
                    {
                        result = false;
                    }
                    else
                    {
                        readMod.IsDirty = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Attempt to save a single Read-Modify parameter
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            var result = false;

            // The entry is looked up by type before the model check. Its own Type, not the
            // argument, then drives the switch.
            var readModifyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            // For TACHO1381_C, TACHO1381_Connekt and TACHO1381_CV2 nothing is sent and Failure is
            // returned, so SaveReadModifyParams reports false.
            if (CanTachoSaveSingleParams())
            {
                switch (readModifyParam.Type)
                {
                    /**********************************************/
                    //Digital

                    //SubsystemIdentification
                    case ReadModifyParameterType.SubsystemIdentification:
                        // paramType distinguishes the two subsystem identification entries that
                        // share one digital id.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SubsystemIdentification,
                            readModifyParam.Value, ReadModifyParameterType.SubsystemIdentification);
                        break;
                    //OutgoingVehicleRegistrationNumber
                    case ReadModifyParameterType.OutgoingVehicleRegistrationNumber:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.OutgoingVehicleRegistrationNumber,
                            readModifyParam.Value);
                        break;
                    //OutgoingVehicleRegistrationNation
                    case ReadModifyParameterType.OutgoingVehicleRegistrationNation:
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.OutgoingVehicleRegistrationNation, readModifyParam.Value);
                        break;
                    //OutgoingVehicleIdentificationNumber
                    case ReadModifyParameterType.OutgoingVehicleIdentificationNumber:
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.OutgoingVehicleIdentificationNumber, readModifyParam.Value);
                        break;
                    //IncomingVehicleRegistrationNumber
                    case ReadModifyParameterType.IncomingVehicleRegistrationNumber:
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.IncomingVehicleRegistrationNumber, readModifyParam.Value);
                        break;
                    //IncomingVehicleRegistrationCountry
                    case ReadModifyParameterType.IncomingVehicleRegistrationCountry:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IncomingVehicleRegistrationCountry,
                            readModifyParam.Value);
                        break;
                    //IncomingVehicleCode
                    case ReadModifyParameterType.IncomingVehicleCode:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IncomingVehicleCode,
                            readModifyParam.Value);
                        break;
                    //IncomingFirmware
                    case ReadModifyParameterType.IncomingFirmware:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IncomingFirmware,
                            readModifyParam.Value);
                        break;
                    //WorkshopID
                    case ReadModifyParameterType.WorkshopID:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.WorkshopID, readModifyParam.Value);
                        break;
                    //WorkshopName
                    case ReadModifyParameterType.WorkshopName:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.WorkshopName, readModifyParam.Value);
                        break;
                    //WorkshopAddress
                    case ReadModifyParameterType.WorkshopAddress:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.WorkshopAddress,
                            readModifyParam.Value);
                        break;
                    //WorkshopCountryCode
                    case ReadModifyParameterType.WorkshopCountryCode:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.WorkshopCountryCode,
                            readModifyParam.Value);
                        break;
                    //CompanyName
                    case ReadModifyParameterType.CompanyName:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CompanyName, readModifyParam.Value);
                        break;
                    //CompanyAddress
                    case ReadModifyParameterType.CompanyAddress:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CompanyAddress,
                            readModifyParam.Value);
                        break;
                    //CompanyCountryCode
                    case ReadModifyParameterType.CompanyCountryCode:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CompanyCountryCode,
                            readModifyParam.Value);
                        break;
                    //GPSPositioningPeriodPinsUnlocked
                    case ReadModifyParameterType.GPSPositioningPeriodPinsUnlocked:
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.GPSPositioningPeriodPinsUnlocked, readModifyParam.Value);
                        break;

                    //SubsystemIdentificationVersion
                    case ReadModifyParameterType.SubsystemIdentificationVersion:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SubsystemIdentification,
                            readModifyParam.Value, ReadModifyParameterType.SubsystemIdentificationVersion);
                        break;
                    //VImpulse
                    case ReadModifyParameterType.VImpulse:
                        // Value-list entries are converted from the chosen option back to the raw
                        // number by ValueFromValueList before sending. Plain entries pass Value as
                        // typed.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VImpulse,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //UlpLimitSetOtherVehicle
                    case ReadModifyParameterType.UlpLimitSetOtherVehicle:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.UlpLimitSetOtherVehicle,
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

                        // If any one of the fifteen engine-speed entries is dirty, all fifteen are
                        // sent together. They are fetched by the names VURangesEngineSpeedData1 to
                        // 15, so position j holds range j+1.
                        var compoundVresdParams = new ReadModify[15];
                        for (var j = 0; j < compoundVresdParams.Length; j++)
                        {
                            compoundVresdParams[j] = ReadModify.Utility.ExtractParameter(readModifyParams,
                                ParamTypeFromName("VURangesEngineSpeedData" + Convert.ToString(j + 1)));
                            compoundVresdParams[j].IsDirty = false; //Compound parameters - need to mark them not dirty straight away otherwise the 2nd one won't get saved.
                        }

                        result = UpdateCompoundVresdParameter(
                            KlineDigitalRDITypes.VURangesEngineSpeedData, compoundVresdParams);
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

                        // The same grouping applies to the fifteen vehicle-speed ranges: positions
                        // 0 to 14 hold VURangesVehicleSpeedData1 to 15, and each is cleared before
                        // the send.
                        var compoundVrvsdParams = new ReadModify[15];
                        for (var j = 0; j < compoundVrvsdParams.Length; j++)
                        {
                            compoundVrvsdParams[j] = ReadModify.Utility.ExtractParameter(readModifyParams,
                                ParamTypeFromName("VURangesVehicleSpeedData" + Convert.ToString(j + 1)));
                            compoundVrvsdParams[j].IsDirty = false; //Compound parameters - need to mark them not dirty straight away otherwise the 2nd one won't get saved.
                        }
                        result = UpdateCompoundVrvsdParameter(KlineDigitalRDITypes.VURangesVehicleSpeedData,
                            compoundVrvsdParams);

                        break;
                    //UlpLimitGeneralSet
                    case ReadModifyParameterType.UlpLimitGeneralSet:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.UlpLimitGeneralSet,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //SMFPParameters
                    case ReadModifyParameterType.SMFPParameters:
                        // The SMFP entry is not converted here; ExpandSmfParameter checks only its
                        // text.
                        result = ExpandSmfParameter(KlineDigitalRDITypes.SMFPParameters, readModifyParam);
                        break;
                    //SecondaryDTCSupplyThresholdVIpowerSupply
                    case ReadModifyParameterType.SecondaryDTCSupplyThresholdVIpowerSupply:
                        // The VI and CI supply thresholds share one id, and paramType carries
                        // which entry changed.
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.SecondaryDTCSupplyThresholdA,
                            readModifyParam.Value, ReadModifyParameterType.SecondaryDTCSupplyThresholdVIpowerSupply);
                        break;
                    //SecondaryDTCSupplyThresholdCIpowerSupply
                    case ReadModifyParameterType.SecondaryDTCSupplyThresholdCIpowerSupply:
                        result = UpdateDigitalReadModifyParameter(
                            KlineDigitalRDITypes.SecondaryDTCSupplyThresholdA,
                            readModifyParam.Value, ReadModifyParameterType.SecondaryDTCSupplyThresholdCIpowerSupply);
                        break;

                    //VeDSR Source Select
                    case ReadModifyParameterType.VeDSRSourceSelect:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VeDSRSourceSelect,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;

                    /**********************************************/
                    //Analogue

                    //IgnitionOnRecording
                    case ReadModifyParameterType.IgnitionOnRecording:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.IgnitionOnRecording,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //Str4ThChartTrace
                    case ReadModifyParameterType.Str4ThChartTrace:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.Str4ThChartTrace,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //AnalogueRevs
                    case ReadModifyParameterType.AnalogueRevs:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.AnalogueRevs,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;

                    //RevBandLimits
                    case ReadModifyParameterType.RevBandLimitsPoorEconomy:
                    case ReadModifyParameterType.RevBandLimitsEconomyBand:
                    case ReadModifyParameterType.RevBandLimitsLowPowerBand:
                        {
                            // The order here is low power band, poor economy, economy band,
                            // whichever member triggered the save.
                            // UpdateCompoundAnalogueReadModifyParameter reads the positions in
                            // that order.
                            var compoundRevBandLimitParams = new ReadModify[3]
                            {
                                ReadModify.Utility.ExtractParameter(readModifyParams,
                                    ReadModifyParameterType.RevBandLimitsLowPowerBand),
                                ReadModify.Utility.ExtractParameter(readModifyParams,
                                    ReadModifyParameterType.RevBandLimitsPoorEconomy),
                                ReadModify.Utility.ExtractParameter(readModifyParams,
                                    ReadModifyParameterType.RevBandLimitsEconomyBand)
                            };
                            for (var j = 0; j < 3; j++)
                            {
                                compoundRevBandLimitParams[j].IsDirty =
                                    false; //Compound parameters - need to mark them not dirty straight away otherwise the 2nd one won't get saved.
                            }

                            // This path always passes the RevBandLimits id, even though the
                            // compound update also accepts RevBandLimits2.
                            result = UpdateCompoundAnalogueReadModifyParameter(KlineRDITypes.RevBandLimits,
                                compoundRevBandLimitParams);
                            break;
                        }

                    // The K-Line speedo entry holds a plain number with no value list, so Value is
                    // sent as typed.
                    case ReadModifyParameterType.KlineSpeedo:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineSpeedo, readModifyParam.Value);
                        break;
                    //WarningExpiryDate
                    case ReadModifyParameterType.WarningExpiryDate:
                        // A WarningExpiryDate entry sends a single byte; the five per-card entries
                        // below take the compound path instead.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.WarningExpiryDateCalibration,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam),
                            ReadModifyParameterType.WarningExpiryDate);
                        break;
                    //TimeMachineCodesetNumber
                    case ReadModifyParameterType.TimeMachineCodesetNumber:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.TimeMachineCodesetNumber,
                            readModifyParam.Value);
                        break;
                    //VISpareSourceSelect
                    case ReadModifyParameterType.VISpareSourceSelect:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VISpareSourceSelect,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //QuarirexChanoNumber
                    case ReadModifyParameterType.QuarirexChanoNumber:
                        result = UpdateQuarirexChanoNumber(KlineDigitalRDITypes.QuarirexChanoNumber, readModifyParam);
                        break;
                    //QuarirexChanoName
                    case ReadModifyParameterType.QuarirexChanoName:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.QuarirexChanoName,
                            readModifyParam.Value);
                        break;
                    //QuarirexChanoReadWriteFlag
                    case ReadModifyParameterType.QuarirexChanoReadWriteFlag:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.QuarirexChanoReadWriteFlag,
                            readModifyParam.Value);
                        break;
                    //CrewAutoDuty
                    case ReadModifyParameterType.CrewAutoDuty:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.CrewAutoDuty,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //7DayEjectPIN
                    case ReadModifyParameterType.Str7DayEjectPIN:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.Str7DayEjectPIN, readModifyParam.Value);
                        break;

                    //WarningExpiryDateCalibration
                    //WarningExpiryDateDriverCard
                    //WarningExpiryDateWorkshopCard
                    //WarningExpiryDateCompanyCard
                    //WarningExpiryDateControlCard
                    case ReadModifyParameterType.WarningExpiryDateCalibration:
                    case ReadModifyParameterType.WarningExpiryDateDriverCard:
                    case ReadModifyParameterType.WarningExpiryDateWorkshopCard:
                    case ReadModifyParameterType.WarningExpiryDateCompanyCard:
                    case ReadModifyParameterType.WarningExpiryDateControlCard:
                        // Unlike the other groups, the five card entries are not cleared here.
                        // Each dirty card in one save therefore sends the full five-value record
                        // again, built from the list passed to this save.
                        result = UpdateWarningExpiryDateParameters(KlineDigitalRDITypes.WarningExpiryDateCalibration,
                            LatestWarnExpDateParams(readModifyParams));
                        break;
                    //TransferOutVehicleRecords
                    case ReadModifyParameterType.TransferOutVehicleRecords:
                        // TransferOutVehicleRecords writes to Unknown63770 and SecurityLevel
                        // writes to Unknown64849; this switch alone fixes that mapping.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Unknown63770,
                            readModifyParam.Value);
                        break;
                    //SecurityLevel
                    case ReadModifyParameterType.SecurityLevel:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Unknown64849,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //CommunicationType
                    case ReadModifyParameterType.CommunicationType:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CommunicationType,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //RPMDisplay
                    case ReadModifyParameterType.RPMDisplay:
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.RPMDisplay,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                    //MSPower
                    case ReadModifyParameterType.MSPower:
                    case ReadModifyParameterType.MSPowerThreshold:
                        // The entry's own Type is passed on, so the formatter knows whether
                        // MSPower or MSPowerThreshold changed.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MSPower, readModifyParam.Value,
                            readModifyParam.Type);
                        break;
                    //MSGround
                    case ReadModifyParameterType.MSGround:
                    case ReadModifyParameterType.MSGroundThreshold:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.MSGround, readModifyParam.Value,
                            readModifyParam.Type);
                        break;
                    //QuarirexOverspeedLimit
                    case ReadModifyParameterType.QuarirexOverspeedLimit:
                        // QuarirexOverspeedLimit is written through
                        // OverspeedParameterReadWriteFlag as a value-list byte.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.OverspeedParameterReadWriteFlag,
                            ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                        break;
                }
            }

            // A type not listed in the switch leaves result false, so such types report Failure.
            return result
                ? EnumReadModifyDataProviderSaveSingleParameterResult.Success
                : EnumReadModifyDataProviderSaveSingleParameterResult.Failure;
        }

        /// <summary>
        ///     Saves all read modify parameters
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <returns></returns>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Saving all uses the same dirty-only walk, so clean entries are not resent.
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        ///     Updates a compound VRESD parameter
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="compoundParams"></param>
        /// <returns></returns>
        private bool UpdateCompoundVresdParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            var vresd = new VURangesEngineSpeedData();
            var success = false;
            // This compound write raises the unit to system level and returns it to standard after
            // sending. The vehicle-speed counterpart does not touch the security level.
            var sc = new SecurityLevelDataProvider(InterfaceComms);
            sc.SetToSystemLevelSecurity();

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VURangesEngineSpeedData:

                        for (var i = 0; i < compoundParams.Length; i++)
                        {
                            // Each range text is scaled by 8 and rounded by VRESDToDoubleToUShort,
                            // and position i fills VRESD[i].
                            vresd.VRESD[i] = VRESDToDoubleToUShort(compoundParams[i].Value.ToString());
                        }

                        success = formatSendTachoParams.FormatVURangesEngineSpeedData(InterfaceComms,
                            TachoType.TachoNameId,
                            vresd, 0x6E);
                        sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        ///     Updates a compound VRVSD parameter
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="compoundParams"></param>
        /// <returns></returns>
        private bool UpdateCompoundVrvsdParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            var vrvsd = new VURangesVehicleSpeedData();
            var success = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VURangesVehicleSpeedData:
                        for (var i = 0; i < compoundParams.Length; i++)
                        {
                            // Vehicle-speed ranges are whole bytes from 0 to 255, sent without
                            // scaling.
                            vrvsd.VRVSD[i] = ValueToByte(compoundParams[i].Value.ToString());
                        }
                        success = formatSendTachoParams.FormatVURangesVehicleSpeedData(InterfaceComms,
                            TachoType.TachoNameId,
                            vrvsd, 0x6E);
                        break;

                }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        ///     Updates the QUARIREX chano number
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool UpdateQuarirexChanoNumber(KlineDigitalRDITypes digitalParam, ReadModify param)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            // This relies on quarirexChanoNumberResponse set by GetAllReadModifyParameters. It is read
            // only for the 1381 family at version 3.0. In any other case the tuple is null and
            // this line throws. The record read from the unit is changed in place and sent back
            // with the new ASCII bytes.
            quarirexChanoNumberResponse.Item1.JalberexTorronixNumber = Encoding.ASCII.GetBytes(param.Value);
            var success = formatSendTachoParams.FormatChanoNumber(InterfaceComms, TachoType.TachoNameId,
                quarirexChanoNumberResponse.Item1,
                0x6E);
            return success;
        }

        /// <summary>
        ///     Updates the warning expiry date parameters
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="compoundParams"></param>
        /// <returns></returns>
        private bool UpdateWarningExpiryDateParameters(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();
            var warningExpDateParams = new WarningExpiryDateParameters();
            var success = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.WarningExpiryDateCalibration:
                        // Positions 0 to 4 must hold the calibration, driver, workshop, company
                        // and control card entries, the order LatestWarnExpDateParams returns.
                        // Each value must parse to a byte.
                        warningExpDateParams.Calibration = ValueToByte(compoundParams[0].Value.ToString());
                        warningExpDateParams.DriverCard = ValueToByte(compoundParams[1].Value.ToString());
                        warningExpDateParams.WorkshopCard = ValueToByte(compoundParams[2].Value.ToString());
                        warningExpDateParams.CompanyCard = ValueToByte(compoundParams[3].Value.ToString());
                        warningExpDateParams.ControlCard = ValueToByte(compoundParams[4].Value.ToString());
                        success = formatSendTachoParams.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId,
                            warningExpDateParams,
                            0x6E);
                        break;
                }

                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }
        }

        /// <summary>
        ///     Selects the latest warning expiry dates
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <returns></returns>
        private ReadModify[] LatestWarnExpDateParams(List<ReadModify> readModifyParams)
        {
            // Returns the five card entries in a fixed order, whether or not each one is dirty, so
            // the unit receives the current value of all five.
            var warningExpDateParams = new ReadModify[5];
            warningExpDateParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams,
                ReadModifyParameterType.WarningExpiryDateCalibration);
            warningExpDateParams[1] = ReadModify.Utility.ExtractParameter(readModifyParams,
                ReadModifyParameterType.WarningExpiryDateDriverCard);
            warningExpDateParams[2] = ReadModify.Utility.ExtractParameter(readModifyParams,
                ReadModifyParameterType.WarningExpiryDateWorkshopCard);
            warningExpDateParams[3] = ReadModify.Utility.ExtractParameter(readModifyParams,
                ReadModifyParameterType.WarningExpiryDateCompanyCard);
            warningExpDateParams[4] = ReadModify.Utility.ExtractParameter(readModifyParams,
                ReadModifyParameterType.WarningExpiryDateControlCard);
            return warningExpDateParams;
        }

        /// <summary>
        ///     Expands the smf parameter
        /// </summary>
        /// <param name="digitalParam"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool ExpandSmfParameter(KlineDigitalRDITypes digitalParam, ReadModify param)
        {
            var success = false;
            var formatSendTachoParams = new FormatSendTachoAdditionalParameters();

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.SMFPParameters:
                        // Only the value "SYMERIO" sends anything: the fixed symerioSmfp table. Any
                        // other value leaves success false, so the save reports Failure.
                        if (param.Value == "SYMERIO")
                        {
                            // Security is raised only when the table is about to be sent.
                            var sc = new SecurityLevelDataProvider(InterfaceComms);
                            sc.SetToSystemLevelSecurity();

                            // The fixed table is sent whole; the entry's text selects it but
                            // contributes no bytes of its own.
                            success = formatSendTachoParams.FormatSpeedMeanFilterParameters(InterfaceComms,
                                TachoType.TachoNameId,
                                symerioSmfp, (byte)0x6E);

                            if (success)
                                sc.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        }

                        break;
                }
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("General Exception", e.InnerException);
            }

            return success;
        }

        #endregion

        #region  getParameters

        private ReadModify GetAnalogueRevs(string value)
        {
            // Value-list readers share one pattern: the raw byte as text, plus a key, gives the
            // current option and the list of choices from valListHelper. Key 0xBB is the same id
            // noted for AnalogueRevs on the analogue write path.
            int key = 0xBB;
            return new ReadModify(ReadModifyParameterType.AnalogueRevs, WPResources.AnalogueRevs,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        private ReadModify GetFourthChartTrace(string value)
        {
            // Key 0xEE matches the fourth chart trace id on the analogue write path.
            int key = 0xEE;
            return new ReadModify(ReadModifyParameterType.Str4ThChartTrace, WPResources.Str4ThChartTrace,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        private ReadModify GetIgnitionOnRecording(string value)
        {
            // Key 0xED matches the ignition-on recording id on the analogue write path.
            int key = 0xED;
            return new ReadModify(ReadModifyParameterType.IgnitionOnRecording, WPResources.IgnitionOnRecording,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        private ReadModify[] GetRevBandLimits(RevBandLimitParameters value)
        {
            // Builds three numeric entries in the order low power band, poor economy, economy
            // band. Each shows the stored step count times 25; for example, a stored 96 is shown
            // as 2400.
            var revBandLimitParameters = new ReadModify[3];
            revBandLimitParameters[0] = new ReadModify(ReadModifyParameterType.RevBandLimitsLowPowerBand,
                WPResources.RevBandLimitsLowPowerBand,
                RevBandConvert(value.LowPowerBand, false),
                new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0, 6250));

            // The 6250 in each entry's metadata equals 250 steps of 25 RPM, which lies within the
            // byte range the save path converts to.
            revBandLimitParameters[1] = new ReadModify(ReadModifyParameterType.RevBandLimitsPoorEconomy,
                WPResources.RevBandLimitsPoorEconomy,
                RevBandConvert(value.PoorEconomy, false),
                new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0, 6250));

            revBandLimitParameters[2] = new ReadModify(ReadModifyParameterType.RevBandLimitsEconomyBand,
                WPResources.RevBandLimitsEconomyBand,
                RevBandConvert(value.EconomyBand, false),
                new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 4, 0, 6250));

            return revBandLimitParameters;
        }

        private ReadModify GetKlineSpeedo(string value)
        {
            // Has no value list: the byte is shown as a number, and its metadata carries 0 and
            // 255, the same range ValueToByte accepts on save.
            return new ReadModify(ReadModifyParameterType.KlineSpeedo, WPResources.KlineSpeedo,
                value,
                new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 255));
        }

        private ReadModify GetVImpulse(string value)
        {
            // VImpulse uses the two-byte key 0xFD17, unlike the one-byte analogue keys; the ushort
            // cast keeps it whole.
            int key = 0xFD17;
            return new ReadModify(ReadModifyParameterType.VImpulse, WPResources.VImpulse,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        private ReadModify[] GetWarningExpiryDate(WarningExpiryDateParameters value)
        {
            // Five entries in the order calibration, driver card, workshop card, company card,
            // control card. Each byte is shown as invariant-culture decimal text, which
            // ValueToByte parses back on save.
            var warningExpDateParams = new ReadModify[5];

            warningExpDateParams[0] = new ReadModify(ReadModifyParameterType.WarningExpiryDateCalibration,
                WPResources.WarningExpiryDateCalibration,
                value.Calibration.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 0x5C));

            warningExpDateParams[1] = new ReadModify(ReadModifyParameterType.WarningExpiryDateDriverCard,
                WPResources.WarningExpiryDateDriverCard,
                value.DriverCard.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 0x5C));

            warningExpDateParams[2] = new ReadModify(ReadModifyParameterType.WarningExpiryDateWorkshopCard,
                WPResources.WarningExpiryDateWorkshopCard,
                value.WorkshopCard.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 0x5C));

            warningExpDateParams[3] = new ReadModify(ReadModifyParameterType.WarningExpiryDateCompanyCard,
                WPResources.WarningExpiryDateCompanyCard,
                value.CompanyCard.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 0x5C));

            warningExpDateParams[4] = new ReadModify(ReadModifyParameterType.WarningExpiryDateControlCard,
                WPResources.WarningExpiryDateControlCard,
                value.ControlCard.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 0x5C));

            return warningExpDateParams;
        }

        private ReadModify GetChanoNumber(QuarirexChanoNumber value)
        {
            // The chano number bytes are decoded as ASCII, and the save path encodes the edited
            // text with the same encoding.
            var chanoNumber = Encoding.ASCII.GetString(value.ChanoNumber);
            return new ReadModify(ReadModifyParameterType.QuarirexChanoNumber, WPResources.WPChanoNumber,
                chanoNumber,
                new ReadModifyParameterMetadata(KeyboardDataType.String, 11, 11, -1, -1,
                    KeyboardInputType.AlphaNumeric));
        }

        private ReadModify GetRpmDisplay(string value)
        {
            // Key 0xDD matches the RPMDisplay id on the analogue write path.
            int key = 0xDD;
            return new ReadModify(ReadModifyParameterType.RPMDisplay, WPResources.RPMDisplay,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        private ReadModify GetSevenDayEjectPIN(string value)
        {
            // The PIN is kept as text both when shown and when handed back to the formatter.
            return new ReadModify(ReadModifyParameterType.Str7DayEjectPIN, WPResources.Str7DayEjectPIN,
                value,
                new ReadModifyParameterMetadata(KeyboardDataType.String, 4, 4, 0, 9999));
        }

        private ReadModify GetCrewAutoDuty(string value)
        {
            // Key 0xDC matches the CrewAutoDuty id on the analogue write path.
            int key = 0xDC;
            return new ReadModify(ReadModifyParameterType.CrewAutoDuty, WPResources.CrewAutoDuty,
                valListHelper.GetCurrentOption((ushort)key, value),
                valListHelper.GetValueList((ushort)key));
        }

        #endregion

        #region private functions

        private bool CanTachoSaveSingleParams()
        {
            // SaveSingleReadModifyParameter uses this to refuse single-parameter saves for three
            // 1381 variants; every other model may save.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.TACHO1381_C:
                case EnumSupportedTachographModel.TACHO1381_Connekt:
                case EnumSupportedTachographModel.TACHO1381_CV2:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns a reference to the cached field, so callers, including formatters that take it
        /// by ref, all work on the one stored record. It is filled from an SE5000_Connekt provider
        /// the first time it is read while still null. After that, the cached record is kept even
        /// if the provider changes.
        /// </summary>
        private ref SecondaryDTCSupplyThresholdParameter SecondaryDTCSupplyThresholdParameterOriginalValue
        {
            get
            {
                if (secondaryDTCSupplyThresholdParameterOriginalValue == null &&
                    tachoParametersProvider is SE5000ConnektParametersDataProvider parametersDataProvider)
                {
                    secondaryDTCSupplyThresholdParameterOriginalValue =
                        parametersDataProvider.SecondaryDTCSupplyThresholdParameterOriginalValue;
                }

                return ref secondaryDTCSupplyThresholdParameterOriginalValue;
            }
        }

        /// <summary>
        /// Same lazy pattern as above, taking the record from any
        /// CommonSE5000ParametersDataProvider.
        /// </summary>
        private ref SubsystemIdentificationParameter SubsystemIdentificationParameterOriginalValue
        {
            get
            {
                if (subsystemIdentificationParameterOriginalValue == null &&
                    tachoParametersProvider is
                        CommonSE5000ParametersDataProvider parametersDataProvider)
                {
                    subsystemIdentificationParameterOriginalValue =
                        parametersDataProvider.SubsystemIdentificationParameterOriginalValue;
                }

                return ref subsystemIdentificationParameterOriginalValue;
            }
        }

        /// <summary>
        /// Same lazy pattern. FormatMSPower receives this reference by ref and can therefore
        /// replace the stored record.
        /// </summary>
        private ref MSPowerParameter MSPowerOriginalValue
        {
            get
            {
                if (msPowerOriginalValue == null &&
                    tachoParametersProvider is
                        CommonSE5000ParametersDataProvider parametersDataProvider)
                {
                    msPowerOriginalValue = parametersDataProvider.MSPowerOriginalValue;
                }

                return ref msPowerOriginalValue;
            }
        }

        /// <summary>
        /// Same lazy pattern for the ground record, taken only from a Smart2ParametersDataProvider.
        /// </summary>
        private ref MSPowerParameter MSGroundOriginalValue
        {
            get
            {
                if (msGroundOriginalValue == null &&
                    tachoParametersProvider is Smart2ParametersDataProvider
                        parametersDataProvider)
                {
                    msGroundOriginalValue = parametersDataProvider.MSGroundOriginalValue;
                }

                return ref msGroundOriginalValue;
            }
        }

        private static byte ValueToByte(string value)
        {
            // Parses decimal text in the current culture. Non-numeric text throws FormatException,
            // and values outside 0 to 255 throw OverflowException.
            return Convert.ToByte(value);
        }

        private static ReadModifyParameterType ParamTypeFromName(string paramName)
        {
            // Scans the enum names for one containing paramName, then parses paramName itself,
            // ignoring case. Example: "VURangesEngineSpeedData1" is contained in both ...Data1 and
            // ...Data10, but either hit parses "VURangesEngineSpeedData1", giving the exact
            // member. If no name contains it, SyleliaException is thrown.
            string[] itemNames = Enum.GetNames(typeof(ReadModifyParameterType));
            for (int i = 0; i < itemNames.Length; i++)
            {
                if (itemNames[i].Contains(paramName))
                {
                    return (ReadModifyParameterType) Enum.Parse(typeof(ReadModifyParameterType), paramName,
                        true);
                }
            }

            throw new SyleliaException(@"Could not find paramName in array", EnumErrorCode.NotSet,
                new SyleliaAppExtendedExceptionInfo {SupportingData = "paramName = " + paramName});
        }

        private static VURangesEngineSpeedData ValueToVuEngineRanges(string value)
        {
            VURangesEngineSpeedData vuParams = new VURangesEngineSpeedData();

            return vuParams;
        }

        private static VURangesVehicleSpeedData ValueToVuVehicleRanges(string value)
        {
            VURangesVehicleSpeedData vuParams = new VURangesVehicleSpeedData();

            return vuParams;
        }

        private static ushort VRESDToDoubleToUShort(string value)
        {
            // Scales by 8 and rounds with Math.Round's default to-even rule. For example, "1.1875"
            // gives 9.5, which rounds to 10, and "12.5" gives exactly 100. The text is parsed in
            // the current culture.
            double val = Convert.ToDouble(value);
            val = Math.Round(val * 8, 0);
            return (ushort)val;
        }

        // Save - convert a whole number to number of 25 RPM.  i.e 2000RPM = 80 * 25RPM
        // Read - convert a number of 25 RPM, to whole RPM (80 * 25 RPM -> 2000RPM)
        private static string RevBandConvert(double val, bool isSave)
        {
            if (isSave)
            {
                // Math.Round uses to-even rounding, so 2012 RPM gives 80.48 and rounds to 80
                // steps, while 2037 gives 81.48 and rounds to 81. The result is formatted in the
                // current culture.
                return Math.Round(val / 25, 0).ToString();
            }
            else
            {
                return Math.Round(val * 25, 0).ToString();
            }
        }

        private static RevBandLimitParameters ValueToRevBandLimitParams(string valLow, string valPoorEcon, string valEcon)
        {
            // Each argument is a step count as text, and all three must fit in a byte.
            RevBandLimitParameters revBandValues = new RevBandLimitParameters
            {
                LowPowerBand = ValueToByte(valLow),
                PoorEconomy = ValueToByte(valPoorEcon),
                EconomyBand = ValueToByte(valEcon)
            };
            return revBandValues;
        }

        private double GetTachoVersion(string version)
        {
            // Returns 4.1 for TACHO1381 without parsing. For any other model, the string must be a
            // plain invariant-culture decimal such as "3.0", with no sign, spaces or thousands
            // separators, or SyleliaException is thrown.
            double tachoVersion = -1;

            if (TachoType.TachoId == EnumSupportedTachographModel.TACHO1381)
            {
                tachoVersion = 4.1;
            }
            else if (!double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture,
                out tachoVersion))
            {
                throw new SyleliaException(
                    $"Failure trying to parse an DTCO1381 version number of: {version}.",
                    EnumErrorCode.NotSet, new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "version = " + version, TachoType = TachoType.TachoId
                    });
            }

            return tachoVersion;
        }

        #endregion
    }
}
