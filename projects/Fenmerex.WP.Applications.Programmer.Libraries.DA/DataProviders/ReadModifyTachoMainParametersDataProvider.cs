/*
 * Reads a tachograph's main calibration parameters over the K-line into ReadModify display items
 * and writes edited ones back. GetAllReadModifyParameters picks a read path by the unit's name:
 * 1381 and 2200/2400 units are read register by register here, while SE5000-family units are
 * handed to a built provider that is kept for later saves. SaveReadModifyParams walks the dirty
 * items and routes each through SaveSingleReadModifyParameter, which maps the item type to a
 * digital or analogue register write. Most of those writes raise the security level first and
 * reset it afterwards. Saving relies on state cached by a prior read: the item list, the provider,
 * the QUARIREX list and the diagnostic variant.
 */
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Builder;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Implements the base read/modify provider for the single tachograph type given at
    /// construction. An instance keeps per-session state between calls, so a read on the same
    /// instance has to come before saves that need cached originals or the cached item list.
    /// </summary>
    public class ReadModifyTachoMainParametersDataProvider : ReadModifyBaseDataProvider
    {
        #region local vars

        /// <summary>
        /// Mercedes diagnostic standard
        /// </summary>
        private const int MERCEDES = 1;
        /// <summary>
        /// ISO diagnostic standard
        /// </summary>
        private const int ISO = 0;
        /// <summary>
        /// VW diagnostic standard
        /// </summary>
        private const int VW = 2;
        /// <summary>
        /// Torronix diagnostic standard
        /// </summary>
        private const int TORRONIX = 3;

        /// <summary>
        /// Maps raw register values to option lists and to the current option. It is built in the
        /// constructor from the parameter mappings for this model and version.
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;
        private DateTimeConversion dc = new DateTimeConversion();
        /// <summary>
        /// The model parsed from the tacho id in the constructor; it is used there to build the
        /// parameter mappings.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        private ParameterMappings _params;
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Holds the list returned by the last GetAllReadModifyParameters call. The
        /// ignition-voltage save reads its values from this list and updates the limits of these
        /// same items, so it stays null until a read has run.
        /// </summary>
        private List<ReadModify> _readModifyParams;
        /// <summary>
        /// Compared against the ISO, MERCEDES, VW and TORRONIX constants when choosing write
        /// formats and lengths. Only the SE5000-family read sets it; otherwise it stays 0, which
        /// equals ISO.
        /// </summary>
        private byte diagnosticVariant = 0;
        /// <summary>
        /// Starts at 0 and is compared to 1 when choosing the VM spare part number format.
        /// </summary>
        private byte identifierVersion = 0;

        #region Provider duck typing specifics

        /// <summary>
        /// Set only by the SE5000, SE5000_Connekt and Smart_2 read path. The lazily filled ref
        /// properties below test its runtime type to copy original values from it, and while it is
        /// null they stay empty.
        /// </summary>
        ITachoParametersProvider tachoParametersProvider;
        (string, EnumErrorCode) _stringResponse;
        (byte, EnumErrorCode) _byteResponse;
        (ushort, EnumErrorCode) _ushortResponse;
        (QUARIREXConfigurationList, EnumErrorCode) _quarirexConfigurationListResponse;

        /// <summary>
        /// Cached ignition (KL15) voltage levels that sit behind the Kl15Levels property.
        /// </summary>
        Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionVoltageParameters kl15Levels;

        /// <summary>
        /// SE5000Connekt
        /// </summary>
        private ref Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.IgnitionVoltageParameters Kl15Levels
        {
            get
            {
                // The field is filled on first access, and only when the provider is an
                // SE5000ConnektParametersDataProvider. For any other provider the getter hands
                // back a reference to a null field.
                if (kl15Levels == null && tachoParametersProvider is SE5000ConnektParametersDataProvider DuckKL15Levels) { kl15Levels = DuckKL15Levels.Kl15Levels; }
                // Returning by ref lets the ignition save pass this cached field itself by ref to
                // FormatKl15Levels. Whatever that call leaves in the field is what the limit
                // update reads afterwards.
                return ref kl15Levels;
            }
        }

        /// <summary>
        /// Backing field for DiagnosticStandardParameterOriginalValue; it stays null until an
        /// SE5000ParametersDataProvider supplies it.
        /// </summary>
        Kline.Parameters.Additional.CompoundParameters.DiagnosticStandardParameter _diagnosticStandardParameterOriginalValue;

        private ref Kline.Parameters.Additional.CompoundParameters.DiagnosticStandardParameter DiagnosticStandardParameterOriginalValue
        {
            // This is filled lazily from an SE5000 provider. It is the original diagnostic
            // standard value that the Mercedes/ISO/VW/Torronix writes are built on.
            get
            {
                // The value is copied only while the field is still null and only from an
                // SE5000ParametersDataProvider. With any other provider, the Mercedes-style
                // diagnostic standard writes receive null.
                if (_diagnosticStandardParameterOriginalValue == null && tachoParametersProvider is SE5000ParametersDataProvider DuckDiagnosticStandardParameterOriginalValue) { _diagnosticStandardParameterOriginalValue = DuckDiagnosticStandardParameterOriginalValue.DiagnosticStandardParameterOriginalValue; }
                return ref _diagnosticStandardParameterOriginalValue;
            }
        }

        /// <summary>
        /// Smart 2
        /// </summary>
        /// <returns></returns>
        private ushort? _impSpeedOriginalValue;
        /// <summary>
        /// The combined IMP1/IMP2 speed multiplier word. The multiplier saves keep IMP1 in the high
        /// byte and IMP2 in the low byte.
        /// </summary>
        private ref ushort? ImpSpeedOriginalValue
        {
            get
            {
                // Copied from a Smart2ParametersDataProvider the first time it is needed. Because
                // the getter returns a ref, assigning to this property in a multiplier save stores
                // into _impSpeedOriginalValue. Once that field has a value the provider is no
                // longer consulted, so later edits build on the last word written.
                if (!_impSpeedOriginalValue.HasValue && tachoParametersProvider is Smart2ParametersDataProvider DuckImpSpeedOriginalValue) { _impSpeedOriginalValue = DuckImpSpeedOriginalValue.ImpSpeedOriginalValue; }
                return ref _impSpeedOriginalValue;
            }
        }

        private ushort? _impRPMOriginalValue;
        /// <summary>
        /// Same scheme as the speed word, for the IMP1/IMP2 RPM multipliers written to
        /// SOFT_CAL_RPM_INPUT_IMP1_IMP2.
        /// </summary>
        private ref ushort? ImpRPMOriginalValue
        {
            get
            {
                if (!_impRPMOriginalValue.HasValue && tachoParametersProvider is Smart2ParametersDataProvider DuckimpRPMOriginalValue) { _impRPMOriginalValue = DuckimpRPMOriginalValue.ImpRPMOriginalValue; }
                return ref _impRPMOriginalValue;
            }
        }
        #endregion

        /// <summary>
        /// This is filled only when a 1381-family unit reports the QUARIREX configuration list. The
        /// CHASSIS_ID_ENABLED save changes one flag of it and writes the whole list back.
        /// </summary>
        QUARIREXConfigurationList _quarirexConfigurationList;
        #endregion
        /// <summary>
        /// Stores the fingerprint and comms state for later saves and builds the model-specific
        /// parameter mappings. The mappings use the tacho's version string, so the value lists and
        /// current options follow that firmware version.
        /// </summary>
        public ReadModifyTachoMainParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState) : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            // Converts the tacho id to the supported-model enum by way of its name, ignoring case.
            // A name with no matching member makes Enum.Parse throw ArgumentException.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The cast to ITachoTypeExt requires the passed tacho type to implement that
            // interface; otherwise it throws InvalidCastException.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, (byte)0);
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }

        /// <summary>
        /// Builds the list shown to the user, one ReadModify item for each parameter the unit
        /// reports as supported. The list is cached in _readModifyParams for the save path.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayTachoMainParameters _formatDisplayParams = new FormatDisplayTachoMainParameters();
            List<ReadModify> readModifyList = new List<ReadModify>();
            responseMesssage _commsResult;

            // Comms are opened only when the shared state says they are closed, and the outcome is
            // recorded there. The reads below run whatever that outcome was.
            if (!CommsState.CommsOpen)
            {
                _commsResult = OpenComms();
                CommsState.CommsOpen = _commsResult.status;
            }

            // A unit name outside the listed cases matches no branch and produces an empty list,
            // which is still cached.
            switch (TachoType.TachoNameId)
            {
                case "1381":
                case "1381_1C":
                case "1381_1Cv2":
                    #region 1381

                    // For the 1381 family, each read returns a value and an error code. An item is
                    // added only when the code shows the parameter is supported, so unsupported
                    // parameters do not appear in the list at all.
                    _ushortResponse = _formatDisplayParams.FormatDisplayDigitalUshortResponse(InterfaceComms, KlineDigitalRDITypes.SOFT_CAL_RPM_INPUT_FACTOR);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        readModifyList.Add(GetRPMFactor(_ushortResponse.Item1));

                    // The speed warning level is read as a single byte and shown as invariant
                    // decimal text.
                    _byteResponse = _formatDisplayParams.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.TICS_SPEED_WARN_LEVEL);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetSpeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // The whole configuration list is kept because the CHASSIS_ID_ENABLED save
                    // rewrites the full list with one flag changed. When the list is unsupported,
                    // the field keeps whatever it held before.
                    _quarirexConfigurationListResponse = _formatDisplayParams.FormatQUARIREXConfigurationList(InterfaceComms);
                    if (KLineMessageRoutines.CheckForParameterSupported(_quarirexConfigurationListResponse.Item2))
                    {
                        _quarirexConfigurationList = _quarirexConfigurationListResponse.Item1;
                        readModifyList.Add(GetChassisIdentEnabled(_quarirexConfigurationList));
                    }

                    // The chassis id is read as an ASCII string; the save writes it back as a
                    // 16-byte field.
                    _stringResponse = _formatDisplayParams.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.OP_CHASSIS_ID);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        readModifyList.Add(GetChassisIdent(_stringResponse.Item1));

                    break;
                #endregion
                case "2200":
                case "2400":
                    #region 2200 2400

                    // For 2200/2400 units, the analogue reads also take the unit name and a true
                    // flag. Each follows the same supported-then-add pattern as the 1381 reads.
                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_PIN_4_FUNCTION, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_PIN_6_FUNCTION, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    _ushortResponse = _formatDisplayParams.FormatDisplayAnalogueUshortResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SPEED_INPUT_FACTOR, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        readModifyList.Add(GetD6Factor(_ushortResponse.Item1));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SOFT_CAL_LOW_SPEED, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_RPM_INPUT_SELECT, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetRevsInput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // Version strings that compare greater than "23" read the RPM factor from
                    // ANALOGUE_RPM_FACTOR_C2; the rest read PIN6_ANALOGUE_RPM_INPUT_FACTOR. For
                    // example, "24" takes the first register and "23" the second. Either way the
                    // item type is RPM_FACTOR_C3, and an analogue save of that type writes
                    // ANALOGUE_RPM_FACTOR_C2.
                    if (((ITachoTypeExt)TachoType).Version.CompareTo("23") == 1)
                        _ushortResponse = _formatDisplayParams.FormatDisplayAnalogueUshortResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_RPM_FACTOR_C2, true);
                    else
                        _ushortResponse = _formatDisplayParams.FormatDisplayAnalogueUshortResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.PIN6_ANALOGUE_RPM_INPUT_FACTOR, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        readModifyList.Add(GetRPMFactor(_ushortResponse.Item1));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_AUTO_DTC_ENABLE, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetDTCsEnabled(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_PIN_7_FUNCTION, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetOverspeedFlash(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // customerType stays empty when the customer type is unsupported, and that
                    // also hides the odometer leading-zeros item below.
                    string customerType = String.Empty;
                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SOFT_CAL_CUSTOMER_TYPE, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModifyList.Add(GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        // GetCustomerType is called a second time only to read the current option
                        // text of the item.
                        customerType = GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)).Value;
                    }

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SOFT_CAL_ODO_LEADING_ZEROS, true);
                    // Leading zeros are offered only when the customer type's current option
                    // compares equal to "ISO". Any other customer type leaves them out, even when
                    // the register is supported.
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2) && customerType.CompareTo("ISO") == 0)
                        readModifyList.Add(GetOdoLeadingZeros(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // SPARE_3 holds the dual axle ratio as a ushort in ten-thousandths, and
                    // GetDualAxleRatio scales it for display.
                    _ushortResponse = _formatDisplayParams.FormatDisplayAnalogueUshortResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_3, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        readModifyList.Add(GetDualAxleRatio(_ushortResponse.Item1));

                    _byteResponse = _formatDisplayParams.FormatDisplayAnalogueSingleByteResponse(InterfaceComms, TachoType.TachoNameId, KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_2, true);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetDualAxle(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    break;
                #endregion
                case "SE5000":
                case "SE5000_Connekt":
                case "Smart_2":
                    // For the SE5000 family, a builder chooses the concrete provider from the
                    // tacho id, and its main parameters are appended unchanged. The provider is
                    // kept so the ref properties can draw original values from it during saves.
                    TachoParametersDataProviderBuilder se5000DataProviderBuilder = new TachoParametersDataProviderBuilder(InterfaceComms, TachoType);

                    tachoParametersProvider = se5000DataProviderBuilder.GetTachoParametersDataProvider(TachoType.TachoId);

                    readModifyList.AddRange(tachoParametersProvider.GetMainTachoParameters());

                    // Only a CommonSE5000ParametersDataProvider supplies the diagnostic variant.
                    // Any other provider leaves 0, which matches ISO in the write-length choices.
                    diagnosticVariant = (tachoParametersProvider as CommonSE5000ParametersDataProvider)?.DiagnosticVariant ?? 0;
                    break;
            }

            // The list is cached before returning because the ignition-voltage save reads and
            // updates these same item objects.
            _readModifyParams = readModifyList;
            return readModifyList;
        }

        /// <summary>
        /// Writes one digital register from the user's text, converting it to a byte, a ushort, a
        /// ushort scaled by 1000 or a fixed-length ASCII string as the register needs. Chassis id,
        /// diagnostic standard, VM interface, spare part number and ECU_SW_ID reset security
        /// whatever the result. SMART_OP and the ABS writes reset it only on success, and registers
        /// with no case return false.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.BACKUP_INPUTS)
        {
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            Boolean _result = false;
            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.OP_CHASSIS_ID:
                        // These three models need system-level security to write the chassis id.
                        // All other units use QUARIREX level 1.
                        if (TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1318 || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1381_LIGHFOOT || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_DTCO_1381)
                            _securityLevelDp.SetToSystemLevelSecurity();
                        else
                            _securityLevelDp.SetToQUARIREXLevel1Security();
                        // The chassis id is written with a data length of 16.
                        _result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 16, digitalParam);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // DIAGNOSTIC_STANDARDS writes the value as a 10-character ASCII string.
                        // The Mercedes, ISO, VW and Torronix item types instead pass the cached
                        // original structure, the item type and the value as a byte to
                        // FormatDiagnosticStandardMercedes, so they need an SE5000 read first.
                        if (paramType == ReadModifyParameterType.DIAGNOSTIC_STANDARDS)
                            _result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 10, digitalParam);
                        else
                            _result = new FormatSendOemSpecificParameters().FormatDiagnosticStandardMercedes(InterfaceComms, DiagnosticStandardParameterOriginalValue, paramType, ValueToByte(value), 0x6E);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.OP_CHASSIS_ID_VM_INTERFACE:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // The VM interface part number uses a 14-byte field.
                        int dataLength = 14;
                        _result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, dataLength, digitalParam);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.EOL_PULSE_CONSTANT:
                        // Single-byte registers parse the text as a decimal byte, so "255" is the
                        // largest accepted value. "256" throws OverflowException, which the outer
                        // catch rewraps.
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.TICS_OP_ENABLE:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_OP_FACTOR:
                        // The output factor is a plain integer ushort from 0 to 65535 with no
                        // scaling.
                        _result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ValueToUShort(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_SELECT_INPUT_STATUS:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_OVERSPEED_SETTING:
                    case KlineDigitalRDITypes.SOFT_CAL_OVERSPEED_OP:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_OVERSPEED_RELAY_OP:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_SPEED_UNITS_OP:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_LOW_SPEED_LIMIT:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_SELECT_INPUT_EXT:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_CLOCK_INPUT_EXT_FACTOR:
                        // These two factors are entered as decimals with up to three places and
                        // scaled by 1000; for example, "8.125" becomes 8125.
                        _result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ValueToDoubleToUShort(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_RPM_INPUT_FACTOR:
                        _result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ValueToDoubleToUShort(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.SOFT_CAL_SMART_OP:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // If this write fails, system security is left raised because the reset
                        // depends on success.
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        if (_result)
                            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.VM_SPARE_PART_NO:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // Because && binds tighter than ||, the true flag is used in two cases.
                        // The first is a Mercedes variant with identifier version 1 on a 1381
                        // LIGHFOOT or DTCO. The second is any variant other than VW with
                        // identifier version 1 on a 1318.
                        if (diagnosticVariant == MERCEDES && identifierVersion == (byte)1
                            && (TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1381_LIGHFOOT || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_DTCO_1381)
                            || ((diagnosticVariant != VW) && (identifierVersion == (byte)1) && (TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1318)))
                        {
                            _result = _formatSendParams.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, value, true, 0x6E);
                        }
                        else
                        {
                            _result = _formatSendParams.FormatVMSparePartNumber(InterfaceComms, TachoType.TachoNameId, value, false, 0x6E);
                        }
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.CHASSIS_ID_EDIT:
                        // Writes exactly as many bytes as the text has characters, so an empty
                        // string gives a zero-length write.
                        _result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, value.Length, digitalParam);
                        break;

                    case KlineDigitalRDITypes.ECU_SW_ID:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.TICS_SPEED_WARN_LEVEL:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.COMTEST_XMT_BYTES:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.COMTEST_RCV_BYTES:
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.DTC200_ENTRY:
                        // Resets to the standard level before the write, whatever level an earlier
                        // step left in place.
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        _result = _formatSendParams.FormatSendDigitalSingleByteParameter(InterfaceComms, ValueToByte(value), digitalParam);
                        break;

                    case KlineDigitalRDITypes.ABS_ECU_COUNTER:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // ABS counter and id are plain ushort values written under system
                        // security, which is reset only when the write succeeds.
                        _result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ValueToUShort(value), digitalParam);
                        if (_result)
                            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;

                    case KlineDigitalRDITypes.ABS_ECU_ID:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        _result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ValueToUShort(value), digitalParam);
                        if (_result)
                            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                }
                return _result;
            }
            catch (SyleliaCommunicationException)
            {
                // Communication exceptions propagate unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a parse error from the Value helpers, becomes a new
                // Exception. Its inner exception is the caught exception's own InnerException, not
                // the caught exception.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// The analogue counterpart of the digital writer; every write passes the unit name and a
        /// true flag. Byte registers take integers 0–255 and ANALOGUE_SPEED_INPUT_FACTOR a plain
        /// ushort. RPM_FACTOR_C2 takes a decimal scaled by 1000 and SPARE_3 a decimal scaled by
        /// 10000. Registers without a case return false.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            bool _result = false;
            try
            {
                switch (analogueParam)
                {
                    case KlineRDITypes.ANALOGUE_PIN_4_FUNCTION:
                        // The first cases return at once, while the later ones fall through to
                        // return _result; both paths give the formatter's result.
                        return _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_PIN_6_FUNCTION:
                        return _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_SPEED_INPUT_FACTOR:
                        return _formatSendParams.FormatSendAnalogueUshortParameter(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_SOFT_CAL_LOW_SPEED:
                        return _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_RPM_INPUT_SELECT:
                        return _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_RPM_FACTOR_C2:
                        return _formatSendParams.FormatSendAnalogueUshortParameter(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_AUTO_DTC_ENABLE:
                        return _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                    case KlineRDITypes.ANALOGUE_SOFT_CAL_CUSTOMER_TYPE:
                        _result = _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                        break;
                    case KlineRDITypes.ANALOGUE_PIN_7_FUNCTION:
                        _result = _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                        break;
                    case KlineRDITypes.ANALOGUE_SOFT_CAL_ODO_LEADING_ZEROS:
                        _result = _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                        break;
                    case KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_3:
                        // The dual axle ratio keeps four decimal places: "6.4255" becomes 64255,
                        // the metadata maximum, and "1.5" becomes 15000.
                        _result = _formatSendParams.FormatSendAnalogueUshortParameter(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value, 4), analogueParam, true);
                        break;
                    case KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_2:
                        _result = _formatSendParams.FormatSendAnalogueSingleByteParameter(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), analogueParam, true);
                        break;
                }
                return _result;
            }
            catch (SyleliaCommunicationException)
            {
                // Same handling as the digital writer: communication errors pass through, and
                // anything else is rewrapped with the caught exception's InnerException.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes each dirty item one at a time and clears IsDirty only on success. A failure sets
        /// the return value to false, but the loop carries on, so failed items stay dirty for a
        /// retry.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            Boolean returnVal = true;
            ReadModify currentReadModifyParam = null;

            // Comms are prepared with the shared state and fingerprint before any write is
            // attempted.
            InitialiseCommsForSaving(CommsState, _fingerprint);
            for (int index = 0; index < readModifyParams.Count; index++)
            {
                currentReadModifyParam = readModifyParams[index];
                if (currentReadModifyParam.IsDirty)
                {
                    // Passes the whole list and the item's type, so the item is looked up again by
                    // type. When both ignition limits are dirty, the combined ignition write runs
                    // twice.
                    EnumReadModifyDataProviderSaveSingleParameterResult result = SaveSingleReadModifyParameter(readModifyParams, currentReadModifyParam.Type);
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Fail)
                        returnVal = false;
                    else
                        currentReadModifyParam.IsDirty = false;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Looks up the item of the given type and dispatches on that type. Units that cannot save
        /// single parameters, and types without a case, return Fail without writing anything.
        /// Otherwise the result follows the boolean the chosen writer returns.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            Boolean result = false;
            var paramToSave = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            var _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();

            // VIPRO, 1386 and 1384_PLUS units fail here without any write.
            if (CanTachoSaveSingleParams())
            {
                switch (paramToSave.Type)
                {
                    case ReadModifyParameterType.CHASSIS_ID://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.OP_CHASSIS_ID, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.DIAGNOSTIC_STANDARDS://DATA
                        // All diagnostic standard items share one register, and the item type
                        // passed along chooses the write format.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT, paramToSave.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARDS);
                        break;
                    case ReadModifyParameterType.DIAGNOSTIC_STANDARDS_MERCEDES://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT, paramToSave.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARDS_MERCEDES);
                        break;
                    case ReadModifyParameterType.DIAGNOSTIC_STANDARDS_ISO://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT, paramToSave.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARDS_ISO);
                        break;
                    case ReadModifyParameterType.DIAGNOSTIC_STANDARDS_TORRONIX://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT, paramToSave.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARDS_TORRONIX);
                        break;
                    case ReadModifyParameterType.DIAGNOSTIC_STANDARDS_VW:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DIAGNOSTIC_STD_SELECT, paramToSave.Value, ReadModifyParameterType.DIAGNOSTIC_STANDARDS_VW);
                        break;
                    case ReadModifyParameterType.APPLICATION_SOFTWARE_ID://DATA
                        // The application software and data ids go through helpers that build a
                        // structured payload from the ASCII text.
                        result = UpdateApplicationSoftwareId(KlineDigitalRDITypes.ECU_APPSW_ID, paramToSave);
                        break;
                    case ReadModifyParameterType.APPLICATION_DATA_ID:
                        result = UpdateApplicationDataId(KlineDigitalRDITypes.ECU_APPDATA_ID, paramToSave);
                        break;
                    case ReadModifyParameterType.VM_SPARE_PART_NO://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VM_SPARE_PART_NO, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.ECU_SOFTWARE_NUMBER:
                        // The ECU software number's length and encoding depend on the diagnostic
                        // variant; see UpdateECUSwNum.
                        result = UpdateECUSwNum(KlineDigitalRDITypes.ECU_SW_NUMBER, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.ECU_HARDWARE_NUMBER:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // Diagnostic variant 3 writes the hardware number in the Torronix structured
                        // format. The others use a plain string write.
                        if (diagnosticVariant == TORRONIX)
                            result = UpdateECUHwNum(KlineDigitalRDITypes.CHASSIS_ID_EDIT, paramToSave.Value);
                        else
                            result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CHASSIS_ID_EDIT, paramToSave.Value);
                        // The reset here runs only on success. UpdateECUHwNum also resets on its
                        // own, but the plain CHASSIS_ID_EDIT write does not.
                        if (result)
                            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                    case ReadModifyParameterType.SYSTEM_NAME_OR_ENGINE_TYPE:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        // The helper changes no security level itself, so the level is raised here
                        // and reset only if the write worked.
                        result = UpdateSystemNameOrEngineType(KlineDigitalRDITypes.SYSTEM_NAME_OR_ENGINE_TYPE, paramToSave.Value);
                        if (result)
                            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                    case ReadModifyParameterType.ECU_IDENTIFICATION:
                        // ECU_IDENTIFICATION and ECU_SOFTWARE_ID both target ECU_SW_ID. The first
                        // sends a packed identification structure built from a string, and the
                        // second a single byte taken from the chosen option.
                        result = UpdateECUIdent(KlineDigitalRDITypes.ECU_SW_ID, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.ECU_SOFTWARE_ID:
                        // List-backed items pass the text that ValueFromValueList gives for the
                        // selected option, and the writer then parses it as a number.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ECU_SW_ID, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.VM_INT_FACE_PART_NO://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.OP_CHASSIS_ID_VM_INTERFACE, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.VM_INT_FACE_PART_NO_ALTERNATIVE:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.LOGGING_INTERVAL, paramToSave.Value, ReadModifyParameterType.VM_INT_FACE_PART_NO_ALTERNATIVE);
                        break;
                    case ReadModifyParameterType.VM_INT_FACE_PART_NO_OTHER:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.LOGGING_INTERVAL, paramToSave.Value, ReadModifyParameterType.VM_INT_FACE_PART_NO_OTHER);
                        break;
                    case ReadModifyParameterType.EOL_PULSE_CONSTANT://SOFTWARE1/POINTSHOW3/DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.EOL_PULSE_CONSTANT, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D4_PIN_FUNCTION://SOFTWARE1/POINTSHOW/DATA
                        // Digital units write the TICS output enable register for this item, and
                        // analogue units the pin 4 function.
                        result = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.TICS_OP_ENABLE, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_PIN_4_FUNCTION, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D6_FACTOR://SOFTWARE1/POINTSHOW3/DATA
                        // For the D6 factor, both the digital and the analogue register take a
                        // plain ushort without scaling.
                        result = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_OP_FACTOR, paramToSave.Value) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SPEED_INPUT_FACTOR, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.D6_PIN_FUNCTION://POINTSHOW3/DATA
                        result = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_SELECT_INPUT_STATUS, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_PIN_6_FUNCTION, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.OVERSPEED_FLASH://DATA
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_PIN_7_FUNCTION, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.RELAY_FOR_OVERSPEED://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_OVERSPEED_RELAY_OP, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.SPEED_UNITS://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_SPEED_UNITS_OP, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.OVERSPEED://DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_OVERSPEED_SETTING, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.LOW_SPEED_LIMIT://SOFTWARE1/POINTSHOW3/DATA
                        result = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_LOW_SPEED_LIMIT, paramToSave.Value) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SOFT_CAL_LOW_SPEED, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.REVS_INPUT://POINTSHOW3/DATA
                        result = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_SELECT_INPUT_EXT, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_RPM_INPUT_SELECT, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.RPM_FACTOR_C3://POINTSHOW3/DATA
                        // Digital 1318, 1381 LIGHFOOT and DTCO units write the clock input factor,
                        // other digital units the RPM input factor, and analogue units
                        // RPM_FACTOR_C2. All three scale the entered decimal by 1000.
                        if (TachoType.IsDigital)
                        {
                            if (TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1318 || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1381_LIGHFOOT || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_DTCO_1381)
                            {
                                result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_CLOCK_INPUT_EXT_FACTOR, paramToSave.Value);
                            }
                            else
                            {
                                result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_RPM_INPUT_FACTOR, paramToSave.Value);
                            }
                        }
                        else
                        {
                            result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_RPM_FACTOR_C2, paramToSave.Value);
                        }
                        break;
                    case ReadModifyParameterType.AUTO_DTC_ENABLE://POINTSHOW3/DATA
                        // Auto DTC enable uses the digital SOFT_CAL_SMART_OP write under system
                        // security, whereas DTCS_ENABLED below uses the analogue register.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SOFT_CAL_SMART_OP, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.CUSTOMER_TYPE://DATA
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SOFT_CAL_CUSTOMER_TYPE, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.ODOMETER_LEADING_ZEROS://POINTSHOW3/DATA
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SOFT_CAL_ODO_LEADING_ZEROS, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.DUAL_AXLE_RATIO://SOFTWARE1
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_3, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.DUAL_AXLE://SOFTWARE1
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_2, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.DTCS_ENABLED://SOFTWARE1/POINTSHOW3/DATA
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.ANALOGUE_AUTO_DTC_ENABLE, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    case ReadModifyParameterType.COMM_TEST_XMT://POINTSHOW3/DATA/TXRX
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.COMTEST_XMT_BYTES, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.COMM_TEST_RCV://POINTSHOW3/DATA/TXRX
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.COMTEST_RCV_BYTES, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.SPEED_WARNING://POINTSHOW3/DATA
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.TICS_SPEED_WARN_LEVEL, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.DTC_200_LAST:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DTC200_ENTRY, paramToSave.Value);
                        break;

                    case ReadModifyParameterType.INGITION_CONTROL_HIGH_LIMIT_SETTING:
                    case ReadModifyParameterType.INGITION_CONTROL_LOW_LIMIT_SETTING:
                        // Either ignition limit triggers a single write of both levels. The values
                        // come from the list cached by the last read, not from the
                        // readModifyParams argument.
                        result = UpdateIgnitionVoltageLevels(KlineDigitalRDITypes.IGNITION_VOLTAGE, LatestIgnitionVoltageLevelParams(_readModifyParams));
                        break;
                    case ReadModifyParameterType.ABS_ECU_COUNTER:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ABS_ECU_COUNTER, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.ABS_ECU_ID:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ABS_ECU_ID, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.CHASSIS_ID_ENABLED:
                        _securityLevelDp.SetToQUARIREXLevel1Security();
                        // Changes only the chassis-id flag in the list kept from the last 1381
                        // read and writes the whole list back under QUARIREX level 1. An option
                        // text of "1" means enabled, and anything else means disabled.
                        _quarirexConfigurationList.EnableChassisId = ValueToBool(ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        result = _formatSendParams.FormatQUARIREXConfigurationList(InterfaceComms, _quarirexConfigurationList);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        break;
                    case ReadModifyParameterType.IMP1_SPEED_MULTIPLIER:
                        // IMP1 replaces the high byte and keeps the low one: an original of 0x0304
                        // with a new IMP1 of 5 becomes 0x0504. The ref property stores the result,
                        // and its Value is the word sent. If no original was ever obtained, the
                        // lifted expression is null and the cast throws InvalidOperationException.
                        ImpSpeedOriginalValue = (ushort)((ImpSpeedOriginalValue & 0x00FF) | ((ValueToByte(paramToSave.Value)) << 8));
                        result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ImpSpeedOriginalValue.Value, KlineDigitalRDITypes.SOFT_CAL_SPEED_INPUT_IMP1_IMP2);
                        break;
                    case ReadModifyParameterType.IMP2_SPEED_MULTIPLIER:
                        // IMP2 replaces the low byte and keeps IMP1: 0x0504 with an IMP2 of 9
                        // becomes 0x0509.
                        ImpSpeedOriginalValue = (ushort)((ImpSpeedOriginalValue & 0xFF00) | ValueToByte(paramToSave.Value));
                        result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ImpSpeedOriginalValue.Value, KlineDigitalRDITypes.SOFT_CAL_SPEED_INPUT_IMP1_IMP2);
                        break;
                    case ReadModifyParameterType.IMP1_RPM_MULTIPLIER:
                        // The RPM word uses the same byte layout, with IMP1 high and IMP2 low.
                        ImpRPMOriginalValue = (ushort)((ImpRPMOriginalValue & 0x00FF) | ((ValueToByte(paramToSave.Value)) << 8));
                        result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ImpRPMOriginalValue.Value, KlineDigitalRDITypes.SOFT_CAL_RPM_INPUT_IMP1_IMP2);
                        break;
                    case ReadModifyParameterType.IMP2_RPM_MULTIPLIER:
                        ImpRPMOriginalValue = (ushort)((ImpRPMOriginalValue & 0xFF00) | ValueToByte(paramToSave.Value));
                        result = _formatSendParams.FormatSendDigitalUshortParameter(InterfaceComms, ImpRPMOriginalValue.Value, KlineDigitalRDITypes.SOFT_CAL_RPM_INPUT_IMP1_IMP2);
                        break;
                }
            }
            return result == true ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Fail;
        }

        /// <summary>
        /// Saving all parameters uses the same path as SaveReadModifyParams, so only dirty items
        /// are written.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// SE5000 specific function
        /// </summary>
        /// <param name="klineDigitalRDITypes"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool UpdateApplicationSoftwareId(KlineDigitalRDITypes klineDigitalRDITypes, ReadModify param)
        {
            // Raises system security, copies the ASCII text into the parameter array from index 1
            // and sends it with the 0x6E value. SE5000 units get only the first 13 bytes, and
            // other units the whole array. Security is reset only on success. Array.Copy throws
            // ArgumentException if the text does not fit the array.
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            ApplicationSoftwareIdentificationParameters _appSwIdParams = new ApplicationSoftwareIdentificationParameters();
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            _securityLevelDp.SetToSystemLevelSecurity();

            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            bool result = false;
            byte[] tempWriteArray = new byte[13];
            byte[] bValue = asciiEncoding.GetBytes(param.Value);
            _appSwIdParams.NoOfModules = (byte)0x01;
            Array.Copy(bValue, 0, _appSwIdParams.AppSwIdParameters, 1, bValue.Length);
            _appSwIdParams.NullTerminator = (byte)0x00;
            if (TachoType.TachoNameId == "SE5000")
            {
                Array.Copy(_appSwIdParams.AppSwIdParameters, 0, tempWriteArray, 0, 13);
                result = _formatSendParams.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId, tempWriteArray, 0x6E);
            }
            else
            {
                result = _formatSendParams.FormatApplicationSwId(InterfaceComms, TachoType.TachoNameId, _appSwIdParams.AppSwIdParameters, 0x6E);
            }
            if (result)
                _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            return result;
        }

        /// <summary>
        /// SE5000 specific function
        /// </summary>
        /// <param name="klineDigitalRDITypes"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool UpdateApplicationDataId(KlineDigitalRDITypes klineDigitalRDITypes, ReadModify param)
        {
            // Writes the application data id only for 1381 LIGHFOOT and DTCO units. The ASCII text
            // goes into the parameter array from index 1, and its first 8 bytes are sent. Other
            // units send nothing and return false, which leaves system security raised because the
            // reset runs only on success.
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            _securityLevelDp.SetToSystemLevelSecurity();
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            ApplicationDataIdentificationParameters _appDataIdParams = new ApplicationDataIdentificationParameters();

            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            bool result = false;
            byte[] bValue = asciiEncoding.GetBytes(param.Value);
            _appDataIdParams.AppDataId = (byte)0x00;
            Array.Copy(bValue, 0, _appDataIdParams.AppDataIdParameters, 1, bValue.Length);
            byte[] tempWriteArray = new byte[8];
            if (TachoType.TachoId == EnumSupportedTachographModel.DIGIT_1381_LIGHFOOT || TachoType.TachoId == EnumSupportedTachographModel.DIGIT_DTCO_1381)
            {
                Array.Copy(_appDataIdParams.AppDataIdParameters, 0, tempWriteArray, 0, tempWriteArray.Length);
                result = _formatSendParams.FormatApplicationDataId(InterfaceComms, TachoType.TachoNameId, tempWriteArray, 0x6E);
            }
            if (result)
                _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            return result;
        }

        /// <summary>
        /// Chooses length and encoding by variant: ISO writes 13 ASCII bytes, Torronix writes 10
        /// bytes as a hex string, and any other variant writes 10 ASCII bytes. Security is raised
        /// first and reset whatever the result.
        /// </summary>
        private bool UpdateECUSwNum(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            _securityLevelDp.SetToSystemLevelSecurity();

            bool result = false;
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            bool writeAsHex = false;
            byte lenToWrite = 0;
            if (diagnosticVariant == ISO)
                lenToWrite = 13;
            else if (diagnosticVariant == TORRONIX)
            {
                lenToWrite = 10;
                writeAsHex = true;
            }
            else
                lenToWrite = 10;

            if (writeAsHex)
                result = _formatSendParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, lenToWrite, klineDigitalRDITypes);
            else
                result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, lenToWrite, klineDigitalRDITypes);

            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            return result;
        }

        /// <summary>
        /// Builds the hardware-number structure from five fixed header bytes, a module number and
        /// type of 1, and the ASCII text from offset 7 of the parameter array, then sends it. It
        /// raises and resets security itself.
        /// </summary>
        private bool UpdateECUHwNum(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            _securityLevelDp.SetToSystemLevelSecurity();

            bool result = false;
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            VehicleManufacturerECUHardwareNumberParameters _vmHwNumParams = new VehicleManufacturerECUHardwareNumberParameters();
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            // These fixed bytes form the leading part of the Torronix-format hardware number. The
            // entered text is placed from offset 7 onwards.
            _vmHwNumParams.Vmecuhn0 = (byte)0x54;
            _vmHwNumParams.Vmecuhn1 = (byte)0x45;
            _vmHwNumParams.Vmecuhn2 = (byte)0x41;
            _vmHwNumParams.Vmecuhn3 = (byte)0x32;
            _vmHwNumParams.Vmecuhn4 = (byte)0x2B;
            _vmHwNumParams.ModuleNumber = (byte)0x01;
            _vmHwNumParams.ModuleType = (byte)0x01;
            byte[] bValue = asciiEncoding.GetBytes(value);
            Array.Copy(bValue, 0, _vmHwNumParams.VehicleMECUHNParameters, 7, bValue.Length);
            result = _formatSendParams.FormatVMECUHNTorronixFormat(InterfaceComms, TachoType.TachoNameId, _vmHwNumParams, 0x6E);
            _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            return result;
        }

        /// <summary>
        /// Picks a field length by variant (13 for VW, 8 for Torronix, 32 otherwise) and writes the
        /// text with that length. Unlike the other ECU helpers it changes no security level,
        /// leaving that to the caller.
        /// </summary>
        private bool UpdateSystemNameOrEngineType(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();

            bool result = false;
            byte lenToWrite = 0;
            if (diagnosticVariant == VW)
                lenToWrite = 13;
            else if (diagnosticVariant == TORRONIX)
                lenToWrite = 8;
            else
                lenToWrite = 32;//MODEL_NAME

            if (result)
                result = _formatSendParams.FormatSendDigitalHEXStringParameter(InterfaceComms, value, lenToWrite, klineDigitalRDITypes);
            else
                result = _formatSendParams.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, lenToWrite, klineDigitalRDITypes);

            return result;
        }

        /// <summary>
        /// Parses a fixed-layout string of two-character fields into the ECU identification
        /// structure. Offsets 0–17 and 26–31 are read as BCD pairs and 18–23 as hex bytes; for
        /// example, "A5" at 18 gives a supplier id of 165. DiagnosticId2 is always 0 and offsets
        /// 24–25 are not read. Text too short for the hex fields makes Substring throw, and that
        /// exception reaches the caller.
        /// </summary>
        private bool UpdateECUIdent(KlineDigitalRDITypes klineDigitalRDITypes, string value)
        {
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            _securityLevelDp.SetToSystemLevelSecurity();

            bool result = false;
            FormatSendTachoMainParameters _formatSendParams = new FormatSendTachoMainParameters();
            ECUIdentification _ecuIdent = new ECUIdentification();
            _ecuIdent.MBSachnummer0 = BcdConverter.BcdFromString(value, 0);
            _ecuIdent.MBSachnummer1 = BcdConverter.BcdFromString(value, 2);
            _ecuIdent.MBSachnummer2 = BcdConverter.BcdFromString(value, 4);
            _ecuIdent.MBSachnummer3 = BcdConverter.BcdFromString(value, 6);
            _ecuIdent.MBSachnummer4 = BcdConverter.BcdFromString(value, 8);
            _ecuIdent.HardwareReleaseWeek = BcdConverter.BcdFromString(value, 10);
            _ecuIdent.HardwareReleaseYear = BcdConverter.BcdFromString(value, 12);
            _ecuIdent.SoftwareReleaseWeek = BcdConverter.BcdFromString(value, 14);
            _ecuIdent.SoftwareReleaseYear = BcdConverter.BcdFromString(value, 16);
            _ecuIdent.SupplierId = Convert.ToByte(value.Substring(18, 2), 16);
            _ecuIdent.DiagnosticId0 = Convert.ToByte(value.Substring(20, 2), 16);
            _ecuIdent.DiagnosticId1 = Convert.ToByte(value.Substring(22, 2), 16);
            _ecuIdent.DiagnosticId2 = 0;
            _ecuIdent.ManufacturingDate0 = BcdConverter.BcdFromString(value, 26);
            _ecuIdent.ManufacturingDate1 = BcdConverter.BcdFromString(value, 28);
            _ecuIdent.ManufacturingDate2 = BcdConverter.BcdFromString(value, 30);
            result = _formatSendParams.FormatECUId(InterfaceComms, TachoType.TachoNameId, _ecuIdent, 0x6E);
            if (result)
                _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
            return result;
        }

        /// <summary>
        /// Writes both ignition voltage levels as one structure, then copies the limits from the
        /// cached levels into the metadata of the matching items in _readModifyParams. Index 0, the
        /// high-limit item, feeds IgnitionOffVoltage, and index 1, the low-limit item, feeds
        /// IgnitionOnVoltage.
        /// </summary>
        private bool UpdateIgnitionVoltageLevels(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendTachoAdditionalParameters s = new FormatSendTachoAdditionalParameters();
            byte x = 0;
            bool result = false;
            SecurityLevelDataProvider _securityLevelDp = new SecurityLevelDataProvider(InterfaceComms);
            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.IGNITION_VOLTAGE:
                        _securityLevelDp.SetToSystemLevelSecurity();
                        Kl15Levels.IgnitionOffVoltage = ValueToByte(compoundParams[0].Value.ToString());
                        Kl15Levels.IgnitionOnVoltage = ValueToByte(compoundParams[1].Value.ToString());
                        // Security is reset whatever the result, and the metadata loop below runs
                        // even when the write failed.
                        result = s.FormatKl15Levels(InterfaceComms, TachoType.TachoNameId, ref Kl15Levels, 0x6E);
                        _securityLevelDp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        // x follows the position of r, so the indexer reaches the same item.
                        // UpperLimit becomes the high item's MaxValue and LowerLimit the low
                        // item's MinValue.
                        foreach (ReadModify r in _readModifyParams)
                        {
                            if (r.Type == ReadModifyParameterType.INGITION_CONTROL_HIGH_LIMIT_SETTING)
                            {
                                _readModifyParams[x].Metadata.MaxValue = Kl15Levels.UpperLimit;
                            }
                            else if (r.Type == ReadModifyParameterType.INGITION_CONTROL_LOW_LIMIT_SETTING)
                            {
                                _readModifyParams[x].Metadata.MinValue = Kl15Levels.LowerLimit;
                            }
                            x++;

                        }
                        break;
                }
                return result;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // As in the other writers, non-communication errors are rewrapped with the caught
                // exception's InnerException.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Returns the high-limit item at index 0 and the low-limit item at index 1, the order that
        /// UpdateIgnitionVoltageLevels depends on.
        /// </summary>
        private ReadModify[] LatestIgnitionVoltageLevelParams(List<ReadModify> readModifyParams)
        {
            ReadModify[] _ignitionVoltageParams = new ReadModify[2];
            _ignitionVoltageParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.INGITION_CONTROL_HIGH_LIMIT_SETTING);
            _ignitionVoltageParams[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.INGITION_CONTROL_LOW_LIMIT_SETTING);

            return _ignitionVoltageParams;
        }

        #region Display Model Building
        /// <summary>
        /// The chassis id is shown as a 16-character alphanumeric string field, with -1 passed for
        /// both the minimum and the maximum.
        /// </summary>
        private ReadModify GetChassisIdent(string value)
        {
            return new ReadModify(ReadModifyParameterType.CHASSIS_ID, WPResources.WPChassisIdentification, value,
                new ReadModifyParameterMetadata(KeyboardDataType.STRING, 16, 16, -1, -1, KeyboardInputType.ALPHANUMERIC));
        }

        /// <summary>
        /// List-backed items get the register's option list and the option matching the raw read
        /// value, both from the model-specific value list helper.
        /// </summary>
        private ReadModify GetD4PinFunction(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_PIN_4_FUNCTION;
            return new ReadModify(ReadModifyParameterType.D4_PIN_FUNCTION, WPResources.D4pinfunctionsGeneralWarningOutput, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// The D6 factor is entered as 1 to 5 digits between 500 and 64255 and shown unscaled.
        /// </summary>
        private ReadModify GetD6Factor(ushort value)
        {
            return new ReadModify(ReadModifyParameterType.D6_FACTOR, WPResources.D6factorSpeedometerOPFactor, value.ToString(CultureInfo.InvariantCulture),
                new ReadModifyParameterMetadata(KeyboardDataType.NUMERIC, 1, 5, 500, 64255, KeyboardInputType.NUMERIC));
        }

        private ReadModify GetD6PinFunction(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_PIN_6_FUNCTION;
            return new ReadModify(ReadModifyParameterType.D6_PIN_FUNCTION, WPResources.D6pinfunctionsSpeedPulseOutput, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// The low speed limit takes up to 3 digits in the range 0 to 250.
        /// </summary>
        private ReadModify GetLowSpeedLimit(string value)
        {
            return new ReadModify(ReadModifyParameterType.LOW_SPEED_LIMIT, WPResources.LowSpeedLimit, value,
                new ReadModifyParameterMetadata(KeyboardDataType.NUMERIC, 1, 3, 0, 250, KeyboardInputType.NUMERIC));
        }

        private ReadModify GetRevsInput(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_RPM_INPUT_SELECT;
            return new ReadModify(ReadModifyParameterType.REVS_INPUT, WPResources.RevsInputC3PerCAN, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// Shows the raw ushort as a number with three decimals, so 1234 becomes "1.234", with
        /// entry limits that depend on the model. The save path scales it back by 1000.
        /// </summary>
        private ReadModify GetRPMFactor(ushort value)
        {
            double upperLimit = 0;
            double lowerLimit = 0;
            int maxChars = 5;
            int displayChars = 6;
            //some tachos need a bit of massaging to ensure the correct values are being used
            switch (this.TachoType.TachoId)
            {
                case EnumSupportedTachographModel.ANALOGUE_2200:
                case EnumSupportedTachographModel.ANALOGUE_2400:
                    upperLimit = 64.255; //decimal upper numeric limit that can be input
                    lowerLimit = 0.001; //decimal lower numeric limit that can be input
                    maxChars = 5; //maximum numeric chars required (including decimal point)
                    displayChars = 6; //display chars (including decimal point)
                    break;
                // DIGIT_1381_1C accepts 1 to 64, while 1384, 1385 and 1387 accept 2 to 64.
                // Analogue and all other units allow up to 64.255, whose scaled form is 64255.
                case EnumSupportedTachographModel.DIGIT_1381_1C:
                    upperLimit = 64; //decimal upper numeric limit that can be input
                    lowerLimit = 1; //decimal lower numeric limit that can be input
                    maxChars = 5; //maximum numeric chars required (including decimal point)
                    displayChars = 6; //display chars (including decimal point)
                    break;
                case EnumSupportedTachographModel.DIGIT_1384:
                case EnumSupportedTachographModel.DIGIT_1385:
                case EnumSupportedTachographModel.DIGIT_1387:
                    upperLimit = 64; //decimal upper numeric limit that can be input
                    lowerLimit = 2; //decimal lower numeric limit that can be input
                    maxChars = 5; //maximum numeric chars required (including decimal point)
                    displayChars = 6; //display chars (including decimal point)
                    break;
                default:
                    upperLimit = 64.255; //decimal upper numeric limit that can be input
                    lowerLimit = 0;
                    maxChars = 5; //maximum numeric chars required (including decimal point)
                    displayChars = 6; //display chars (including decimal point)
                    break;
            }

            ReadModifyParameterMetadata x = new ReadModifyParameterMetadata(KeyboardDataType.DECIMAL, maxChars, displayChars, lowerLimit, upperLimit, KeyboardInputType.NUMERIC);
            x.Precision = 3; //max 3 decimal places (at the moment there is no tacho that uses more precise values)

            // ShortToDoubleFormat divides by 1000 and formats the result with the current culture.
            return new ReadModify(ReadModifyParameterType.RPM_FACTOR_C3, WPResources.RpmFactorC3Factor, ShortToDoubleFormat(value.ToString()), x);
        }

        private ReadModify GetDTCsEnabled(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_AUTO_DTC_ENABLE;
            return new ReadModify(ReadModifyParameterType.DTCS_ENABLED, WPResources.DtcsEnabled, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// The speed warning level takes up to 3 digits, from 0 to 60, and is written back as a
        /// single byte.
        /// </summary>
        private ReadModify GetSpeedWarning(string value)
        {
            return new ReadModify(ReadModifyParameterType.SPEED_WARNING, WPResources.SpeedWarning, value,
                new ReadModifyParameterMetadata(KeyboardDataType.NUMERIC, 1, 3, 0, 60, KeyboardInputType.NUMERIC));
        }

        private ReadModify GetOdoLeadingZeros(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_SOFT_CAL_ODO_LEADING_ZEROS;
            return new ReadModify(ReadModifyParameterType.ODOMETER_LEADING_ZEROS, WPResources.OdometerLeading0S, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        private ReadModify GetOverspeedFlash(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_PIN_7_FUNCTION;
            return new ReadModify(ReadModifyParameterType.OVERSPEED_FLASH, WPResources.OverspeedFlash, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        private ReadModify GetDualAxle(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_SOFT_CAL_SPARE_2;
            return new ReadModify(ReadModifyParameterType.DUAL_AXLE, WPResources.DualAxle, this._ValListHelper.GetCurrentOption(REGISTER, value), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// The enabled flag is turned into "1" or "0" so it can be matched against the option list
        /// of the QUARIREX_CONF_TOTAL register.
        /// </summary>
        private ReadModify GetChassisIdentEnabled(QUARIREXConfigurationList value)
        {
            var REGISTER = (ushort)KlineDigitalRDITypes.QUARIREX_CONF_TOTAL;
            return new ReadModify(ReadModifyParameterType.CHASSIS_ID_ENABLED, WPResources.ChassisIdEnabled, this._ValListHelper.GetCurrentOption(REGISTER, BoolToString(value.EnableChassisId)), this._ValListHelper.GetValueList(REGISTER), true);
        }

        /// <summary>
        /// Only software build types 0, 55 and 75 keep the customer type editable. Any other build
        /// disables the item and each of its options, though the current option is still shown.
        /// </summary>
        private ReadModify GetCustomerType(string value)
        {
            var REGISTER = (ushort)KlineRDITypes.ANALOGUE_SOFT_CAL_CUSTOMER_TYPE;
            var enabled = true;
            var valueList = this._ValListHelper.GetValueList(REGISTER);

            //switch instead of if as we need them all to be caught as false here - wildcard so catches the new ones too!
            switch (((ITachoTypeExt)TachoType).SoftwareBuildType)
            {
                case 0:
                case 55://7 auths
                case 75://10 auths
                    break;
                default:
                    enabled = false;
                    for (int i = 0; i < valueList.Count; i++)
                    {
                        valueList[i].Enabled = false;
                    }
                    break;
            }
            return new ReadModify(ReadModifyParameterType.CUSTOMER_TYPE, WPResources.CustomerType, this._ValListHelper.GetCurrentOption(REGISTER, value), valueList, enabled);
        }

        /// <summary>
        /// The stored ushort is in ten-thousandths, so 15000 shows as "1.5" and 64255 as "6.4255",
        /// the entry maximum. Entry allows up to 6 characters and 4 decimals, and ToString uses the
        /// current culture.
        /// </summary>
        private ReadModify GetDualAxleRatio(ushort value)
        {
            ReadModifyParameterMetadata readModifyMetadata = new ReadModifyParameterMetadata(KeyboardDataType.DECIMAL, 1, 6, 0, 6.4255, KeyboardInputType.NUMERIC);
            readModifyMetadata.Precision = 4;
            double realVal = (double)value / 10000;
            return new ReadModify(ReadModifyParameterType.DUAL_AXLE_RATIO, WPResources.DualAxleRatio, realVal.ToString(), readModifyMetadata);
        }
        #endregion

        #region Helper Routines
        #region Dependency Reliant Methods

        /// <summary>
        /// Lists the models that must not save single parameters; every other model may.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)//only supported tachos can do single save
            {
                case EnumSupportedTachographModel.DIGIT_VIPRO:
                case EnumSupportedTachographModel.DIGIT_1386:
                case EnumSupportedTachographModel.DIGIT_1384_PLUS:
                    return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Convert.ToByte parses decimal text under the current culture. "0" to "255" succeed,
        /// "256" throws OverflowException and non-numeric text throws FormatException.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Works the same way for a ushort, accepting 0 to 65535.
        /// </summary>
        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Parses the decimal under the current culture, scales it by 1000 and rounds with
        /// Math.Round's default, which rounds midpoints to even. For example, "8.125" becomes 8125,
        /// and the cast then truncates any remaining fraction.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value)
        {
            double s = Convert.ToDouble(value);
            s = Math.Round(s * 1000);
            return (ushort)s;
        }

        /// <summary>
        /// The inverse of the ×1000 scaling, for display: "1234" becomes 1.234 and then the text
        /// "1.234", formatted with the current culture.
        /// </summary>
        private static string ShortToDoubleFormat(string value)
        {
            double s = Convert.ToDouble(value);
            s = s / 1000;
            return s.ToString();
        }

        /// <summary>
        /// Precision picks the power of ten from 1 to 4. Any other precision leaves the value
        /// unscaled, and the cast truncates the fraction, so "2.7" becomes 2.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value, byte precision)
        {
            double s = Convert.ToDouble(value);
            switch (precision)
            {
                case 1:
                    s = Math.Round(s * 10);
                    break;
                case 2:
                    s = Math.Round(s * 100);
                    break;
                case 3:
                    s = Math.Round(s * 1000);
                    break;
                case 4:
                    s = Math.Round(s * 10000);
                    break;
            }

            return (ushort)s;
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", so lower-casing and comparing with "true" maps
        /// true to "1" and false to "0".
        /// </summary>
        private static string BoolToString(bool val)
        {
            return val.ToString().ToLowerInvariant() == "true" ? "1" : "0";
        }

        /// <summary>
        /// Only the exact string "1" is true; "0", "true", null or anything else is false.
        /// </summary>
        private static Boolean ValueToBool(string value)
        { if (value == "1") return true; else return false; }
        #endregion
    }
}
