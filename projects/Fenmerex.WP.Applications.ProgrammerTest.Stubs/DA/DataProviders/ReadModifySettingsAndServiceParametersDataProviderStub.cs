/*
 * Reads tachograph settings and service parameters into ReadModify entries for display and
 * editing, and writes edited entries back over the interface link. The parameters offered depend
 * on the tachograph: GetAllReadModifyParameters branches on TachoNameId, while
 * GetSingleReadModifyParameter branches on the requested parameter type. Reads go through
 * FormatDisplaySettingsAndServiceParameters, and each result is kept only when
 * CheckForParameterSupported accepts its error code; the Get… builders then turn the raw value
 * into a ReadModify with a value list or keyboard metadata. Saving goes from SaveReadModifyParams
 * through SaveSingleReadModifyParameter to the Update… methods. Those convert the edited text back
 * to raw bytes, ushorts or compound structures and send them with
 * FormatSendSettingsAndServiceParameters. The list passed to SaveReadModifyParams is stored in a
 * field, so writes that need sibling values can read it.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using Caliburn.Micro;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Resources.Properties;
    using global::Kline.Parameters.Additional.ValueLists;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using ReadModifyParameterMetadata = Fenmerex.WP.Common.XCut.DTO.ReadModifyParameterMetadata;
    using ReadModifyParameterType = Fenmerex.WP.Common.XCut.Enum.ReadModifyParameterType;

    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;

    using KLineMessageRoutines = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.KLineMessageRoutines;
    using KlineRDITypes = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes;

    /// <summary>
    /// Read/modify data provider for settings and service parameters. It builds on
    /// ReadModifyBaseDataProviderStub, which supplies InterfaceComms, TachoType, CommsState,
    /// OpenComms and InitialiseCommsForSaving, all used below.
    /// </summary>
    public class ReadModifySettingsAndServiceParametersDataProviderStub : ReadModifyBaseDataProviderStub
    {
        #region Fields

        /// <summary>
        /// Response length passed to every write made through the digital write paths
        /// (UpdateDigitalReadModifyParameter, the compound ignition write and the warning expiry
        /// write).
        /// </summary>
        private const byte DigitalWriteResponseLength = 110;
        /// <summary>
        /// Response length passed to every write made through UpdateAnalogueReadModifyParameter.
        /// </summary>
        private const byte AnalogueWriteResponseLength = 123;

        /// <summary>
        /// Used only in the constructor, to look up the culture-dependent separator that is stored
        /// in _separator.
        /// </summary>
        private DateTimeConversion dc = new DateTimeConversion();
        
        /// <summary>
        /// The last raw read result for each value shape. Item1 is the value and Item2 is the error
        /// code that CheckForParameterSupported tests. Each read overwrites these fields, so they
        /// hold only the most recent response of that shape.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        private Tuple<ushort, EnumErrorCode> _ushortResponse;
        private Tuple<string, EnumErrorCode> _stringResponse;
        private Tuple<WarningExpiryDateParameters, EnumErrorCode> _warningExpDateResponse;
        /// <summary>
        /// Model parsed from TachoType.TachoId in the constructor and passed to ParameterMappings
        /// to choose the value-list mappings.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Mappings built for this model and version; _ValListHelper resolves value lists and
        /// current options from them.
        /// </summary>
        private ParameterMappings _params;
        /// <summary>
        /// Turns a raw value plus an RDI number into the current option text and the selectable
        /// value list, for every list-based parameter built in this class.
        /// </summary>
        private ReadModifyValueListHelperStub _ValListHelper;
        /// <summary>
        /// Fingerprint handed to InitialiseCommsForSaving at the start of each save.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        #endregion

        #region Constructor

        /// <summary>
        /// The tachoType argument must also implement ITachoTypeExt, because its Version is read
        /// here and CustomerType, IsRtcFitted and SoftwareBuildType are read later. Otherwise the
        /// casts throw InvalidCastException.
        /// </summary>
        public ReadModifySettingsAndServiceParametersDataProviderStub(
            ITachoType tachoType,
            Fenmerex.WP.Common.Services.Libraries.IFBoardComms.IInterfaceComms interfaceComms,
            IKLineFingerprint fingerprint,
            Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels.IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            this._fingerprint = fingerprint;
            CommsState = commsState;

            // Parses TachoId's name, ignoring case, into EnumSupportedTachographModel. Enum.Parse
            // throws ArgumentException when no member has that name.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);

            // The last argument to ParameterMappings is a literal zero byte.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, (byte)0);
            _ValListHelper = new ReadModifyValueListHelperStub(_params);
            // Stored separator that replaces every "." in installation date and calibration
            // warning values, on reads and on writes.
            _separator = dc.GetValueForCulture("S");
        }
        #endregion
        #region IReadModifyDataProvider From ReadModifyDataProvider
        /// <summary>
        /// Builds the full parameter list for the connected tachograph. The installation date
        /// always comes first. The rest depends on TachoNameId, and a name matching no case yields
        /// a list holding only the installation date. Each read parameter is added only when its
        /// error code passes CheckForParameterSupported, so unsupported parameters are left out
        /// rather than shown empty.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplaySettingsAndServiceParameters helper = new FormatDisplaySettingsAndServiceParameters();
            // This local list hides the field of the same name; the field is not changed here.
            List<ReadModify> _readModifyParams = new List<ReadModify>();

            // Only the CommsOpen flag is set here; no OpenComms call is made on this path.
            if (CommsState.CommsOpen == false)
            {
                CommsState.CommsOpen = true;
            }
            // The installation date comes from TachoParamDataStub.SettingsService rather than from
            // a helper read, so it has no supported check.
            _readModifyParams.Add(GetEcuInstallationDate(TachoParamDataStub.SettingsService.InstallationDate.ToString(CultureInfo.InvariantCulture)));
            switch (TachoType.TachoNameId)
            {
                case "1324":
                    _byteResponse = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    break;

                case "1381":
                    _byteResponse = helper.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetSpeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    // The ignition read returns one compound structure. It is expanded into five
                    // entries in the fixed order S1On, S2On, S1Off, S2Off, time of change, which
                    // the save path depends on.
                    var ignitionResponse = helper.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(ignitionResponse.Item2))
                    {
                        var tmp = new ReadModify[5];
                        tmp = GetActivityAtIgnitionOnOffParameters(ignitionResponse.Item1);
                        foreach (var readModify in tmp)
                            _readModifyParams.Add(readModify);
                    }
                    _byteResponse = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    // Warning expiry values also arrive as one structure and are expanded into
                    // five entries: calibration, driver, workshop, company and control card.
                    _warningExpDateResponse = helper.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_warningExpDateResponse.Item2))
                    {
                        var tmp = new ReadModify[5];
                        tmp = GetWarningExpiryDate(_warningExpDateResponse.Item1);
                        foreach (var readModify in tmp)
                            _readModifyParams.Add(readModify);
                    }
                    break;

                case "Efkon":
                case "Actia":
                    _byteResponse = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    break;

                case "2400":
                    // Stays empty unless the customer type read succeeds. In that case the
                    // odometer leading zeros entry below is skipped.
                    string customerType = String.Empty;
                    _stringResponse = helper.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                    {
                        _readModifyParams.Add(GetSevenDayEjectPIN(_stringResponse.Item1));
                    }
                    _byteResponse = helper.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetOverspeedFlash(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    _byteResponse = helper.FormatCustomerType(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        _readModifyParams.Add(GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        // Keeps the display text of the customer type option for the odometer
                        // check below.
                        customerType = (GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture))).Value;
                    }
                    _byteResponse = helper.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId);
                    // Odometer leading zeros is listed only when it is supported and the customer
                    // type option text equals "ISO".
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2) && customerType.CompareTo("ISO")==0)
                        _readModifyParams.Add(GetOdoLeadingZeros(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    _byteResponse = helper.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetCrewAutoDuty(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    _byteResponse = helper.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetRpmDisplay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    _ushortResponse = helper.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        _readModifyParams.Add(GetDualAxleRatio(_ushortResponse.Item1));
                    _byteResponse = helper.FormatDualAxle(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams.Add(GetDualAxle(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    _byteResponse = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // Version must parse as a byte (0–255), or byte.Parse throws. For example,
                        // version "23" on a tachograph with an RTC fitted lists the service delay,
                        // while "22" or no RTC leaves it out even when it is supported.
                        byte softwareBuild = byte.Parse(((ITachoTypeExt)TachoType).Version);
                        if (((ITachoTypeExt)TachoType).IsRtcFitted && softwareBuild >= 23)
                            _readModifyParams.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }
                    break;

                // This branch makes no helper reads and no supported checks. Every value comes
                // from TachoParamDataStub.SettingsService, so all five groups are always listed.
                case "SE5000":
                    {
                        var tmp = new ReadModify[5];
                        tmp = GetActivityAtIgnitionOnOffParameters(TachoParamDataStub.SettingsService.ActivityAtIgnitionOnOffParameters);
                        foreach (var readModify in tmp)
                            _readModifyParams.Add(readModify);
                        _readModifyParams.Add(GetDefaultLanguage(TachoParamDataStub.SettingsService.DefaultLanguage));
                        _readModifyParams.Add(GetPreNextCalibDateWarning(TachoParamDataStub.SettingsService.PreNextCalibDateWarning.ToString(CultureInfo.InvariantCulture)));
                        _readModifyParams.Add(GetPreOverspeedWarning(TachoParamDataStub.SettingsService.PreOverspeedWarning.ToString(CultureInfo.InvariantCulture)));
                        _readModifyParams.Add(GetServiceDelay(TachoParamDataStub.SettingsService.ServiceDelay.ToString(CultureInfo.InvariantCulture)));
                    }
                    break;
            }
            // Entries appear in read order, and the ignition group's five entries are always next
            // to each other.
            return _readModifyParams;
        }

        /// <summary>
        /// Reads one parameter by type, opening comms first if needed. Returns null when the
        /// tachograph reports the parameter as unsupported, or when the type has no case here (for
        /// example EcuInstallationDate or the compound ignition and warning expiry types).
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplaySettingsAndServiceParameters helper = new FormatDisplaySettingsAndServiceParameters();
            ReadModify _readModifyParams = null;

            // Unlike GetAllReadModifyParameters, this calls OpenComms and records its status, so a
            // failed open leaves CommsOpen false for the next call.
            if (CommsState.CommsOpen == false)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }
            // Every case follows the same pattern: read with the matching helper, test Item2, then
            // convert Item1 with the matching Get… builder using invariant culture.
            switch (parameterType)
            {
                case (ReadModifyParameterType.ActivityChangeAtKeyOnOff):
                    _byteResponse = helper.FormatActivityChangeAtKeyOnOff(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetActivityChangeAtKeyOnOff(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.CrewAutoDuty):
                    _byteResponse = helper.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetCrewAutoDuty(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.CustomerType):
                    _byteResponse = helper.FormatCustomerType(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.DefaultLanguage):
                    _stringResponse = helper.FormatDefaultLanguage(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        _readModifyParams = GetDefaultLanguage(_stringResponse.Item1);
                    break;

                case (ReadModifyParameterType.DualAxle):
                    _byteResponse = helper.FormatDualAxle(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetDualAxle(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.DualAxleRatio):
                    _ushortResponse = helper.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        _readModifyParams = GetDualAxleRatio(_ushortResponse.Item1);
                    break;

                case (ReadModifyParameterType.OdoLeadingZeros):
                    _byteResponse = helper.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetOdoLeadingZeros(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.OverspeedFlash):
                    _byteResponse = helper.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetOverspeedFlash(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.PreNextCalibDateWarning):
                    _byteResponse = helper.FormatPreNextCalibDateWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetPreNextCalibDateWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.PreOverspeedWarning):
                    _byteResponse = helper.FormatPreOverspeedWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetPreOverspeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.RPMDisplay):
                    _byteResponse = helper.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetRpmDisplay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.ServiceDelay):
                    _byteResponse = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case (ReadModifyParameterType.SevenDayEjectPIN):
                    _stringResponse = helper.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        _readModifyParams = GetSevenDayEjectPIN(_stringResponse.Item1);
                    break;

                case (ReadModifyParameterType.SpeedWarning):
                    _byteResponse = helper.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        _readModifyParams = GetSpeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;
            }
            return _readModifyParams;
        }
        #endregion
        #region Update Parameter And Values
        /// <summary>
        /// Writes one parameter through the digital write path and returns the helper's success
        /// flag. The value is the raw text produced by SaveSingleReadModifyParameter, already
        /// resolved from the value list where needed.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            Common.Services.Libraries.KLine.Parameters.Additional.FormatSendSettingsAndServiceParameters helper = new FormatSendSettingsAndServiceParameters();
            try
            {
                bool success = false;

                //cannot set 0x0012 & 0x0013 when in digital command mode
                bool useDefaultResponseLength = false;
                // The flag is set only for the THORSMES and THORRentech customer types, and only
                // the installation date write receives it.
                if (((ITachoTypeExt)TachoType).CustomerType == (byte)EnumTachographCustomerOptionCodes.THORSMES || ((ITachoTypeExt)TachoType).CustomerType == (byte)EnumTachographCustomerOptionCodes.THORRentech)
                {
                    useDefaultResponseLength = true; //cannot set 0x0012 & 0x0013 when in digital command mode
                }

                // Any parameter without a case here returns false without sending anything.
                switch (digitalParam)
                {
                    case (KlineDigitalRDITypes.EcuInstallationDate):
                        // Dots in the edited date are swapped for _separator before sending, the
                        // same swap GetEcuInstallationDate applies on read.
                        success = helper.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, value.Replace(".", _separator), DigitalWriteResponseLength, useDefaultResponseLength);
                        break;
                    case (KlineDigitalRDITypes.WarningExpiryDateWrite):
                        // Reads the list stored by SaveReadModifyParams in the _readModifyParams
                        // field, so it depends on a prior save call having set that field.
                        success = UpdateWarningExpiryDateParameters(KlineDigitalRDITypes.WarningExpiryDateWrite, LatestWarnExpDateParams(_readModifyParams));
                        break;
                    case (KlineDigitalRDITypes.DefaultLanguage):
                        success = helper.FormatDefaultLanguage(InterfaceComms, TachoType.TachoNameId, value, DigitalWriteResponseLength);
                        break;
                    case (KlineDigitalRDITypes.PreNextCalibDateWarning):
                        // ValueToByte uses Convert.ToByte, so text that is not a whole number from
                        // 0 to 255 throws here and is rethrown from the general catch.
                        success = helper.FormatPreNextCalibDateWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalWriteResponseLength);
                        break;
                    case (KlineDigitalRDITypes.PreOverspeedWarning):
                        success = helper.FormatPreOverspeedWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalWriteResponseLength);
                        break;
                    case (KlineDigitalRDITypes.SpeedWarning):
                        success = helper.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalWriteResponseLength);
                        break;
                }
                return success;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                // Communication exceptions pass through unchanged so callers can tell link
                // failures apart from other errors.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception is replaced by a new Exception whose inner exception is
                // the caught exception's InnerException, not the caught exception itself.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes a parameter built from several entries. The only case handled is the ignition
        /// on/off group, whose array must be ordered S1On, S2On, S1Off, S2Off, time of change, as
        /// LatestWarnExpDateParams-style extraction in SaveSingleReadModifyParameter produces it.
        /// </summary>
        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            Common.Services.Libraries.KLine.Parameters.Additional.FormatSendSettingsAndServiceParameters helper = new FormatSendSettingsAndServiceParameters();
            bool success = false;
            try
            {
                switch (digitalParam)
                {
                    case (KlineDigitalRDITypes.ActivityAtIgnitionOnAndOff):
                        // The four activity slots store an option from a value list.
                        // ValueFromValueList turns each selected option back into its raw value
                        // text before ValueToByte converts it.
                        var S1On = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[0]);
                        var S2On = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[1]);
                        var S1Off = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[2]);
                        var S2Off = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[3]);
                        // The time of change is sent as its edited text, with no conversion.
                        var timeOfChange = compoundParams[4].Value;
                        success = helper.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId, ValueToIgnitionParams(S1On, S2On, S1Off, S2Off, timeOfChange), DigitalWriteResponseLength);
                        break;
                }
                return success;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes one parameter through the analogue write path, converting the edited text to the
        /// wire form each parameter needs. Returns false for a type without a case.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            Common.Services.Libraries.KLine.Parameters.Additional.FormatSendSettingsAndServiceParameters helper = new FormatSendSettingsAndServiceParameters();
            bool success = false;

            //cannot set 0x0012 & 0x0013 when in digital command mode
            bool useDefaultResponseLength = false;
            // As in the digital path, this flag reaches only the installation date write.
            if (((ITachoTypeExt)TachoType).CustomerType == (byte)EnumTachographCustomerOptionCodes.THORSMES || ((ITachoTypeExt)TachoType).CustomerType == (byte)EnumTachographCustomerOptionCodes.THORRentech)
            {
                useDefaultResponseLength = true; //cannot set 0x0012 & 0x0013 when in digital command mode
            }

            try
            {
                switch (analogueParam)
                {
                    case (KlineRDITypes.EcuInstallationDate):
                        success = helper.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, value.Replace(".", _separator), AnalogueWriteResponseLength, useDefaultResponseLength);
                        break;
                    case (KlineRDITypes.CrewAutoDuty):
                        success = helper.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.CustomerType):
                        success = helper.FormatCustomerType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.DualAxle):
                        success = helper.FormatDualAxle(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.DualAxleRatio):
                        // The ratio is sent as a ushort scaled by 10000. For example, "3.125"
                        // becomes 31250, which GetDualAxleRatio reads back as 3.125.
                        success = helper.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value, 4), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.OdoLeadingZeros):
                        success = helper.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.OverspeedFlash):
                        success = helper.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.RPMDisplay):
                        success = helper.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.ServiceDelay):
                        // The displayed service delay is turned back into the stored byte. Every
                        // model except Smartach adds 125, the reverse of the subtraction in
                        // GetServiceDelay. For example, -25 becomes 100 and 5 becomes 130; on
                        // Smartach, 5 is sent as 5.
                        short sData = Convert.ToInt16(value);
                        if (TachoType.TachoId != EnumSupportedTachographModel.Smartach)
                            sData += 125;
                        // Only the low 8 bits are kept. For example, 200 + 125 = 325 masks to 69,
                        // and -130 + 125 = -5 masks to 251.
                        byte _sdelay = (byte)((sData) & 0xFF);
                        success = helper.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId, _sdelay, AnalogueWriteResponseLength);
                        break;
                    case (KlineRDITypes.SevenDayEjectPIN):
                        // The PIN text is passed as entered, with no numeric conversion.
                        success = helper.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId, value, AnalogueWriteResponseLength);
                        break;
                }
                return success;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }
        #endregion

        #region Save parameters
        /// <summary>
        /// Saves every dirty entry one at a time and returns false if any save failed. Later
        /// entries are still tried after a failure. An entry is marked clean only when its save
        /// succeeds.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Must be set before the loop, because UpdateDigitalReadModifyParameter reads this
            // field for the warning expiry write.
            _readModifyParams = readModifyParams; //store this as a member because in some EcuFamily implementations, need to know what else was modified in the same forward/backward menu action
            bool success = true;
            ReadModify readModify = null;
            // Comms are prepared once for the whole batch, before any write.
            InitialiseCommsForSaving(CommsState, _fingerprint);
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                readModify = readModifyParams[i];
                // IsDirty is checked again for each entry because saving the ignition group clears
                // the flags of its four later members. Those members are then skipped, so the
                // group is written once.
                if (readModify.IsDirty == true)
                {
                    EnumReadModifyDataProviderSaveSingleParameterResult saveResult = SaveSingleReadModifyParameter(readModifyParams, readModify.Type);
                    if (saveResult == EnumReadModifyDataProviderSaveSingleParameterResult.SaveFailed)
                    {
                        success = false;
                    }
                    else
                    {
                        readModify.IsDirty = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Delegates directly to SaveReadModifyParams, so this also saves only the dirty entries.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Saves the entry of the given type and maps the update result to Success or SaveFailed.
        /// For Smartach2400, Actia and Efkon, CanTachoSaveSingleParams returns false. Nothing is
        /// sent for them and SaveFailed is always returned, as it is for any type without a case.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            var dirty = false;
            // dirtyParam holds the entry found by type. The other entries of compound groups are
            // fetched separately below.
            var dirtyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            if (CanTachoSaveSingleParams() == true)
            {
                switch (dirtyParam.Type)
                {
                    case (ReadModifyParameterType.ActivityAtIgnitionOnAndOff):
                    case (ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2On):
                    case (ReadModifyParameterType.ActivityAtIgnitionOnAndOffS1Off):
                    case (ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2Off):
                    case (ReadModifyParameterType.ActivityAtIgnitionOnAndOffTimeOfChange):
                        // Editing any of the five ignition entries writes the whole group. The
                        // array is filled in the order UpdateCompundDigitalReadModifyParameter
                        // reads it.
                        var param = new ReadModify[5];
                        param[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ActivityAtIgnitionOnAndOff);
                        param[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2On);
                        param[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ActivityAtIgnitionOnAndOffS1Off);
                        param[3] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2Off);
                        param[4] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ActivityAtIgnitionOnAndOffTimeOfChange);
                        // This relies on the S2On, S1Off, S2Off and time of change entries sitting
                        // next to each other in that order, as
                        // GetActivityAtIgnitionOnOffParameters creates them. The loop clears those
                        // four flags, while the caller clears the first entry's flag after a
                        // successful write.
                        var itemInd = readModifyParams.IndexOf(param[1]);
                        for (byte i = 0; i < 4; i++)
                        {
                            readModifyParams[itemInd].IsDirty = false;
                            itemInd++;
                        }
                        //for this not set specific IsDirty values - write all if one of the params modified
                        dirty = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.ActivityAtIgnitionOnAndOff, param);
                        break;
                    case (ReadModifyParameterType.CrewAutoDuty):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.CrewAutoDuty, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.DualAxleRatio):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.DualAxleRatio, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.EcuInstallationDate):
                        // The installation date uses the digital or the analogue write path
                        // depending on TachoType.IsDigital. The two paths differ in response
                        // length and RDI enum.
                        dirty = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.EcuInstallationDate, dirtyParam.Value) : UpdateAnalogueReadModifyParameter(KlineRDITypes.EcuInstallationDate, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.OdoLeadingZeros):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.OdoLeadingZeros, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.RPMDisplay):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.RPMDisplay, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.ServiceDelay):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.ServiceDelay, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.CustomerType):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.CustomerType, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.DualAxle):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.DualAxle, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.DefaultLanguage):
                        dirty = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.DefaultLanguage, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.OverspeedFlash):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.OverspeedFlash, ReadModifyValueListHelperStub.ValueFromValueList(dirtyParam));
                        break;
                    case (ReadModifyParameterType.PreNextCalibDateWarning):
                        dirty = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.PreNextCalibDateWarning, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.PreOverspeedWarning):
                        dirty = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.PreOverspeedWarning, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.SevenDayEjectPIN):
                        dirty = UpdateAnalogueReadModifyParameter(KlineRDITypes.SevenDayEjectPIN, dirtyParam.Value);
                        break;
                    case (ReadModifyParameterType.SpeedWarning):
                        dirty = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SpeedWarning, dirtyParam.Value);
                        break;
                        #region FMS
                    // A dirty entry of any of the five warning expiry types sends all five current
                    // values in one write. The siblings' own flags are not cleared here, so each
                    // dirty sibling sends the full set again when the caller reaches it.
                    case (ReadModifyParameterType.WarningExpiryDateCalibration):
                    case (ReadModifyParameterType.WarningExpiryDateDriverCard):
                    case (ReadModifyParameterType.WarningExpiryDateWorkshopCard):
                    case (ReadModifyParameterType.WarningExpiryDateCompanyCard):
                    case (ReadModifyParameterType.WarningExpiryDateControlCard):
                        dirty = UpdateWarningExpiryDateParameters(KlineDigitalRDITypes.WarningExpiryDateWrite, LatestWarnExpDateParams(readModifyParams));
                        break;
                        #endregion
                }
            }
            // A false update result, including the case where no case matched, is reported as
            // SaveFailed.
            return dirty ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.SaveFailed;
        }

        /// <summary>
        /// Gathers the five warning expiry entries from the list in the fixed order
        /// UpdateWarningExpiryDateParameters reads them: calibration, driver, workshop, company,
        /// control card.
        /// </summary>
        private ReadModify[] LatestWarnExpDateParams(List<ReadModify> readModifyParams)
        {
            var param = new ReadModify[5];
            param[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.WarningExpiryDateCalibration);
            param[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.WarningExpiryDateDriverCard);
            param[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.WarningExpiryDateWorkshopCard);
            param[3] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.WarningExpiryDateCompanyCard);
            param[4] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.WarningExpiryDateControlCard);
            return param;
        }

        /// <summary>
        /// Builds a WarningExpiryDateParameters from the five entries and sends it in one digital
        /// write. Each value must convert with Convert.ToByte (0–255); the display metadata set in
        /// GetWarningExpiryDate allows 0 to 92.
        /// </summary>
        private bool UpdateWarningExpiryDateParameters(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendSettingsAndServiceParameters helper = new FormatSendSettingsAndServiceParameters();
            WarningExpiryDateParameters warningExpiry = new WarningExpiryDateParameters();
            bool success = false;
            try
            {
                switch (digitalParam)
                {
                    case (KlineDigitalRDITypes.WarningExpiryDateWrite):
                        warningExpiry.Calibration = ValueToByte(compoundParams[0].Value.ToString());
                        warningExpiry.DriverCard = ValueToByte(compoundParams[1].Value.ToString());
                        warningExpiry.WorkshopCard = ValueToByte(compoundParams[2].Value.ToString());
                        warningExpiry.CompanyCard = ValueToByte(compoundParams[3].Value.ToString());
                        warningExpiry.ControlCard = ValueToByte(compoundParams[4].Value.ToString());
                        // All five values are sent together, even when only one of them was
                        // edited.
                        success = helper.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId, warningExpiry, DigitalWriteResponseLength);
                        break;
                }
                return success;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Returns false for the Smartach2400, Actia and Efkon models, which blocks every save made
        /// through SaveSingleReadModifyParameter for them.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.Smartach2400:
                case EnumSupportedTachographModel.Actia:
                case EnumSupportedTachographModel.Efkon:
                    return false;
                default: return true;
            }
        }
        #endregion


        #region Private metrhods
        /// <summary>
        /// Expands the ignition structure into five entries. The four activity slots share the
        /// value list of the ActivityAtIgnitionOnAndOff RDI, and each shows the option matching its
        /// raw byte. The time of change is a plain text entry with no list. The first entry uses
        /// the group's own type as its type, so SaveSingleReadModifyParameter treats it as the head
        /// of the group.
        /// </summary>
        private ReadModify[] GetActivityAtIgnitionOnOffParameters(IgnitionActivityParameters value)
        {
            // The four list entries all resolve options against this single RDI, so they offer the
            // same choices.
            var rdi = (int)KlineDigitalRDITypes.ActivityAtIgnitionOnAndOff;

            return new ReadModify[]
                       {
                            new ReadModify(ReadModifyParameterType.ActivityAtIgnitionOnAndOff, 
                                            WPResources.S1On, 
                                            _ValListHelper.GetCurrentOption((ushort)rdi, value.S1On.ToString()), 
                                            _ValListHelper.GetValueList((ushort)rdi), 
                                            true), 
                            new ReadModify(ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2On, 
                                            WPResources.S2On, 
                                            _ValListHelper.GetCurrentOption((ushort)rdi, value.S2On.ToString()), 
                                            _ValListHelper.GetValueList((ushort)rdi), 
                                            true), 
                            new ReadModify(ReadModifyParameterType.ActivityAtIgnitionOnAndOffS1Off, 
                                            WPResources.S1Off, 
                                            _ValListHelper.GetCurrentOption((ushort)rdi, value.S1Off.ToString()), 
                                            _ValListHelper.GetValueList((ushort)rdi), 
                                            true), 
                            new ReadModify(ReadModifyParameterType.ActivityAtIgnitionOnAndOffS2Off,
                                            WPResources.S2Off, 
                                            _ValListHelper.GetCurrentOption((ushort)rdi, value.S2Off.ToString()), 
                                            _ValListHelper.GetValueList((ushort)rdi), 
                                            true), 
                            new ReadModify(ReadModifyParameterType.ActivityAtIgnitionOnAndOffTimeOfChange,
                                            WPResources.WPTimeOfChange, 
                                            value.TimeOfChange)
                       };

        }

        /// <summary>
        /// Builds the key on/off activity change entry with its current option only; no value list
        /// is attached.
        /// </summary>
        private ReadModify GetActivityChangeAtKeyOnOff(string value)
        {
            var rdi = (int)KlineDigitalRDITypes.ActivityChangeAtKeyOnOff;
            return new ReadModify(ReadModifyParameterType.ActivityChangeAtKeyOnOff, WPResources.ActivityChangeAtKeyOnPerOff, _ValListHelper.GetCurrentOption((ushort)rdi, value));
        }

        private ReadModify GetCrewAutoDuty(string value)
        {
            var rdi = (int)KlineRDITypes.CrewAutoDuty;
            return new ReadModify(ReadModifyParameterType.CrewAutoDuty, WPResources.CrewAutoDuty, _ValListHelper.GetCurrentOption((ushort)rdi, value), _ValListHelper.GetValueList((ushort)rdi), true);
        }

        /// <summary>
        /// Builds the customer type entry. It stays editable only for the Intercard and
        /// AustroControl build types and build type 75. For any other build type, every option and
        /// the entry itself are disabled, so the type is shown but cannot be changed.
        /// </summary>
        private ReadModify GetCustomerType(string value)
        {
            var rdi = (int)KlineRDITypes.CustomerType;
            bool _enabled = true;
            var valueList = _ValListHelper.GetValueList((ushort)rdi);
            switch (((ITachoTypeExt)TachoType).SoftwareBuildType)
            {
                case (byte)EnumTachographCustomerOptionCodes.Intercard:
                case (byte)EnumTachographCustomerOptionCodes.AustroControl:
                case 75:
                    break;
                default:
                    _enabled = false;
                    // The options in the list returned by GetValueList are changed in place before
                    // the list is attached to the entry.
                    for (int i=0;i<valueList.Count;i++)
                    {
                        valueList[i].Enabled = false;
                    }
                    break;
            }
            return new ReadModify(ReadModifyParameterType.CustomerType, WPResources.CustomerType, _ValListHelper.GetCurrentOption((ushort)rdi, value), valueList, _enabled);
        }

        /// <summary>
        /// The default language is free text, with its limits given in the metadata and no value
        /// list.
        /// </summary>
        private ReadModify GetDefaultLanguage(string value)
        {
            return new ReadModify(ReadModifyParameterType.DefaultLanguage, WPResources.DefaultLanguage, value, new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, -1, -1, default(KeyboardInputType)));
        }

        private ReadModify GetDualAxle(string value)
        {
            var rdi = (int)KlineRDITypes.DualAxle;
            return new ReadModify(ReadModifyParameterType.DualAxle, WPResources.DualAxle, _ValListHelper.GetCurrentOption((ushort)rdi, value), _ValListHelper.GetValueList((ushort)rdi), true);
        }

        /// <summary>
        /// Turns the raw ushort into a decimal ratio by dividing by 10000. For example, 31250
        /// becomes 3.125. The upper bound passed in the metadata, 64255 / 10000.0, evaluates to
        /// 6.4255 on the same scale.
        /// </summary>
        private ReadModify GetDualAxleRatio(ushort value)
        {
            ReadModifyParameterMetadata metadata = new ReadModifyParameterMetadata(KeyboardDataType.Decimal, 1, 6, 0, 64255 / 10000.0, KeyboardInputType.ShowAllDigitsAndDecimalPoint);
            //Need to show DualAxleRatio and speed limiter factor to 4 decimal places in GUI
            //IR89320
            metadata.Precision = 4;
            double tempValue = value / 10000.0;
            return new ReadModify(ReadModifyParameterType.DualAxleRatio, WPResources.DualAxleRatio, tempValue.ToString(), metadata);
        }

        /// <summary>
        /// Builds the installation date entry with dots replaced by _separator. For TachoNameId
        /// "Smartach" or "Efkon" the entry has no metadata; all others get text metadata with the
        /// dash/dot/slash input type.
        /// </summary>
        private ReadModify GetEcuInstallationDate(string value)
        {
            if ((TachoType.TachoNameId == "Smartach") || (TachoType.TachoNameId == "Efkon"))
            {
                return new ReadModify(ReadModifyParameterType.EcuInstallationDate, WPResources.InstallDate, value.Replace(".", _separator));
            }
            else
                return new ReadModify(ReadModifyParameterType.EcuInstallationDate, WPResources.InstallDate, value.Replace(".", _separator), new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 10, -1, -1, KeyboardInputType.DashDotSlash));
        }

        private ReadModify GetOdoLeadingZeros(string value)
        {
            var rdi = (int)KlineRDITypes.OdoLeadingZeros;
            return new ReadModify(ReadModifyParameterType.OdoLeadingZeros, WPResources.OdometerLeading0S, _ValListHelper.GetCurrentOption((ushort)rdi, value), _ValListHelper.GetValueList((ushort)rdi), true);
        }

        private ReadModify GetOverspeedFlash(string value)
        {
            var rdi = (int)KlineRDITypes.OverspeedFlash;
            return new ReadModify(ReadModifyParameterType.OverspeedFlash, WPResources.OverspeedFlash, _ValListHelper.GetCurrentOption((ushort)rdi, value), _ValListHelper.GetValueList((ushort)rdi), true);
        }

        /// <summary>
        /// Dots are replaced by _separator here too. The metadata gives a numeric range of 0 to
        /// 255, which matches the byte that ValueToByte produces on save.
        /// </summary>
        private ReadModify GetPreNextCalibDateWarning(string value)
        {
            return new ReadModify(ReadModifyParameterType.PreNextCalibDateWarning, WPResources.PreNextcalib, value.Replace(".", _separator), new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 255, KeyboardInputType.ShowAllDigitsAndDecimalPoint));
        }

        /// <summary>
        /// Numeric entry with a range of 0 to 255, written back as a byte through the digital path.
        /// </summary>
        private ReadModify GetPreOverspeedWarning(string value)
        {
            return new ReadModify(ReadModifyParameterType.PreOverspeedWarning, WPResources.PreOverspeed, value, new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 255, KeyboardInputType.ShowAllDigitsAndDecimalPoint));
        }

        private ReadModify GetRpmDisplay(string value)
        {
            var rdi = (int)KlineRDITypes.RPMDisplay;
            return new ReadModify(ReadModifyParameterType.RPMDisplay, WPResources.RPMDisplay, _ValListHelper.GetCurrentOption((ushort)rdi, value), _ValListHelper.GetValueList((ushort)rdi), true);
        }

        /// <summary>
        /// Converts the stored service delay byte into the value shown to the user. Smartach shows
        /// the raw value with a range of 0 to 255. TGD2400 subtracts 125 and gives a range of -125
        /// to 125 with numbers-only input, so raw 100 shows as -25. Every other model also
        /// subtracts 125, but its entry has no metadata. UpdateAnalogueReadModifyParameter adds the
        /// 125 back for every model except Smartach.
        /// </summary>
        private ReadModify GetServiceDelay(string value)
        {
            // Convert.ToInt16 throws on text that is not a whole number within short range; the
            // callers pass byte values or their invariant text.
            short sData_offset = Convert.ToInt16(value);

            if ((TachoType.TachoId == EnumSupportedTachographModel.Smartach) ||
                (TachoType.TachoId == EnumSupportedTachographModel.TGD2400))
            {
                short _min = 0;
                short _max = 255;
                int precison = 3;
                KeyboardInputType kib = KeyboardInputType.ShowAllDigitsAndDecimalPoint;

                if (TachoType.TachoId == EnumSupportedTachographModel.TGD2400)
                {
                    _min = -125;
                    _max = 125;
                    precison = 4;
                    kib = KeyboardInputType.ShowOnlyNumbers;
                    sData_offset -= 125;
                }

                return new ReadModify(ReadModifyParameterType.ServiceDelay,
                                               WPResources.ServiceDelay, sData_offset.ToString(), new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, precison, _min, _max, kib));
            }
            else
            {
                sData_offset -= 125;
                return new ReadModify(ReadModifyParameterType.ServiceDelay,
                                                       WPResources.ServiceDelay, sData_offset.ToString());
            }
        }

        /// <summary>
        /// The PIN is kept as text, with 4 as both numbers after Text and a range of 0 to 9999, and
        /// is written back unconverted.
        /// </summary>
        private ReadModify GetSevenDayEjectPIN(string value)
        {
            return new ReadModify(ReadModifyParameterType.SevenDayEjectPIN, WPResources.Str7DayEjectPIN, value, new ReadModifyParameterMetadata(KeyboardDataType.Text, 4, 4, 0, 9999, KeyboardInputType.ShowAllDigitsAndDecimalPoint));
        }

        /// <summary>
        /// Numeric entry with a range of 0 to 60, written back as a byte through the digital path.
        /// </summary>
        private ReadModify GetSpeedWarning(string value)
        {
            return new ReadModify(ReadModifyParameterType.SpeedWarning, WPResources.SpeedWarning, value, new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, 0, 60, KeyboardInputType.ShowAllDigitsAndDecimalPoint));
        }

        /// <summary>
        /// Expands the warning expiry structure into five text entries with a range of 0 to 92.
        /// They are ordered calibration, driver, workshop, company, control card, the same order
        /// LatestWarnExpDateParams uses to collect them again for saving.
        /// </summary>
        private ReadModify[] GetWarningExpiryDate(WarningExpiryDateParameters value)
        {
            return new ReadModify[]
                       {
                            new ReadModify(ReadModifyParameterType.WarningExpiryDateCalibration,
                                            WPResources.WarningExpiryDateCalibration,
                                            value.Calibration.ToString(CultureInfo.InvariantCulture),
                                            new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, 0, 92, KeyboardInputType.ShowAllDigitsAndDecimalPoint)),
                            new ReadModify(ReadModifyParameterType.WarningExpiryDateDriverCard,
                                            WPResources.WarningExpiryDateDriverCard,
                                            value.DriverCard.ToString(CultureInfo.InvariantCulture),
                                            new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, 0, 92, KeyboardInputType.ShowAllDigitsAndDecimalPoint)),
                            new ReadModify(ReadModifyParameterType.WarningExpiryDateWorkshopCard,
                                            WPResources.WarningExpiryDateWorkshopCard,
                                            value.WorkshopCard.ToString(CultureInfo.InvariantCulture),
                                            new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, 0, 92, KeyboardInputType.ShowAllDigitsAndDecimalPoint)),
                            new ReadModify(ReadModifyParameterType.WarningExpiryDateCompanyCard,
                                            WPResources.WarningExpiryDateCompanyCard,
                                            value.CompanyCard.ToString(CultureInfo.InvariantCulture),
                                            new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, 0, 92, KeyboardInputType.ShowAllDigitsAndDecimalPoint)),
                            new ReadModify(ReadModifyParameterType.WarningExpiryDateControlCard,
                                            WPResources.WarningExpiryDateControlCard,
                                            value.ControlCard.ToString(CultureInfo.InvariantCulture),
                                            new ReadModifyParameterMetadata(KeyboardDataType.Text, 1, 2, 0, 92, KeyboardInputType.ShowAllDigitsAndDecimalPoint))
                       };
        }
        #endregion
        #region Private methods
        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Convert.ToByte uses the current culture and throws FormatException or OverflowException
        /// for text that is not a whole number from 0 to 255.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Parses a decimal string and scales it by 10^precision, rounding to the nearest whole
        /// number. For example, "1.2345" with precision 4 gives 12345. Math.Round rounds exact
        /// halves to the even neighbour.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value, byte precision)
        {
            double tmpValue = Convert.ToDouble(value);
            // A precision outside 1–4 matches no case, so the value is not scaled and the cast
            // below drops the fraction.
            switch (precision)
            {
                case 1: tmpValue = Math.Round(tmpValue * 10); break;
                case 2: tmpValue = Math.Round(tmpValue * 100); break;
                case 3: tmpValue = Math.Round(tmpValue * 1000); break;
                case 4: tmpValue = Math.Round(tmpValue * 10000); break;
            }
            return (ushort)(tmpValue);
        }

        /// <summary>
        /// Packs the four activity bytes and the time-of-change text into the structure that the
        /// compound ignition write sends. Each activity string must be a byte value, or ValueToByte
        /// throws.
        /// </summary>
        private static IgnitionActivityParameters ValueToIgnitionParams(string s1On, string s2On, string s1Off, string s2Off, string timeOfChange)
        {
            var ignitionOnOffParams =
                new IgnitionActivityParameters()
                {
                    S1On = ValueToByte(s1On),
                    S2On = ValueToByte(s2On),
                    S1Off = ValueToByte(s1Off),
                    S2Off = ValueToByte(s2Off),
                    TimeOfChange = timeOfChange
                };
            return
                ignitionOnOffParams;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set by SaveReadModifyParams to the list being saved, so writes that need sibling entries
        /// can reach them. It stays null until the first save.
        /// </summary>
        private System.Collections.Generic.List<Fenmerex.WP.Common.XCut.DTO.ReadModify> _readModifyParams;
        /// <summary>
        /// Separator read once in the constructor and used to replace "." in date and calibration
        /// warning values, on reads and on writes.
        /// </summary>
        private string _separator;
        #endregion
    }
}
