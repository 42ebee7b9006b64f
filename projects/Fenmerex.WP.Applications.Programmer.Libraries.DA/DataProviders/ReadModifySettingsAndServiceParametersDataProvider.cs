/*
 * Reads a tachograph's settings and service parameters over K-Line through
 * FormatDisplaySettingsAndServiceParameters and turns each supported reply into a ReadModify
 * entry, either free text with keyboard metadata or a current option with a value list. The read
 * chooses which entries exist from the tachograph name ID, and the parameter mappings are built
 * from the model and version. Saving walks the dirty entries and sends each one through
 * FormatSendSettingsAndServiceParameters. A plain setting goes over the analogue path with session
 * restore or the digital path without it. A compound setting sends several sibling entries as one
 * block. Some state must carry over from the read to the save, namely the last chano reply,
 * kl15Levels and the stored list, so the reads that fill them have to come before those writes.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using global::Kline.Parameters.Additional.ValueLists;

    using Interfaces.DataModels;
    using Interfaces.DataProviders;

    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Resources.Properties;

    using Controls = Fenmerex.WP.Common.Controls;
    using ValueListItem = Fenmerex.WP.Common.XCut.DTO.ReadModify.ValueListItem;

    /// <summary>
    /// Reads and writes a tachograph's settings and service parameters as ReadModify entries,
    /// choosing which entries exist from the tachograph name ID and its version. The response
    /// fields below hold the most recent read and are overwritten by each one.
    /// </summary>
    public class ReadModifySettingsAndServiceParametersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Each response field pairs the decoded value with an error code. Only the error code is
        /// tested, through CheckForParameterSupported, before the value is turned into an entry.
        /// Each new read of that kind overwrites the field.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Holds the last ushort reply, which is only used for the dual axle ratio in ten
        /// thousandths.
        /// </summary>
        private Tuple<ushort, EnumErrorCode> _ushortResponse;
        /// <summary>
        /// Holds the last string reply, used for the installation date, the seven day eject PIN and
        /// the default language. Each read replaces the previous one.
        /// </summary>
        private Tuple<string, EnumErrorCode> _stringResponse;
        /// <summary>
        /// Shared by the read and the write of the ignition voltage levels. The read stores the
        /// limits derived by GetIgnitionVoltageLevel here. UpdateIgnitionVoltageLevels then writes
        /// this same object and takes the new limits from it.
        /// </summary>
        private IgnitionVoltageParameters kl15Levels;

        /// <summary>
        /// Holds the ignition voltage reply. Only the Connekt branch of the full read fills it, and
        /// its value is then moved into kl15Levels.
        /// </summary>
        private Tuple<IgnitionVoltageParameters, EnumErrorCode> _ignitionVoltageLevelResponse;
        /// <summary>
        /// Holds the warning expiry block read as one reply. It is split into five entries and
        /// written back as one block.
        /// </summary>
        private Tuple<WarningExpiryDateParameters, EnumErrorCode> _warningExpDateResponse;
        /// <summary>
        /// Holds the last speed mean filter block. It is only compared against dafSmfp and is never
        /// written back.
        /// </summary>
        private Tuple<SpeedMeanFilterParameters, EnumErrorCode> _speedMeanFilterResponse;
        /// <summary>
        /// UpdateQuarirexChanoNumber changes the object held here in place, so a chano number must have
        /// been read before it can be saved.
        /// </summary>
        private Tuple<QuarirexChanoNumber, EnumErrorCode> _quarirexChanoNumberResponse;
        /// <summary>
        /// Used only in the constructor, to look up the date separator of the current culture.
        /// </summary>
        private readonly DateTimeConversion dc = new DateTimeConversion();
        /// <summary>
        /// Reference speed mean filter block. A read that matches it byte for byte is shown as
        /// value 1. Choosing "DAF" writes this exact block back.
        /// </summary>
        private readonly SpeedMeanFilterParameters dafSmfp = new SpeedMeanFilterParameters
                                                      {
                                                          SMFP = new byte[] { 0x0A, 0x00, 0x0D, 0x08, 0x10, 0x12, 0x13, 0x1C, 0x15, 0x26, 0x17, 0x30, 0x19, 0x3C, 0xFF, 0x48 }
                                                      };

        /// <summary>
        /// Parsed once from the tachograph ID. It selects the parameter mappings and is not changed
        /// after construction.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Kept only to be passed, together with CommsState, to InitialiseCommsForSaving at the
        /// start of each save run.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Built from the model and version. The value list helper draws every option list and
        /// current option text from it, so list contents can differ by version.
        /// </summary>
        private ParameterMappings _params;
        /// <summary>
        /// Culture date separator. It replaces each '.' in dates before they are shown and again
        /// before they are written.
        /// </summary>
        private string _separator;
        /// <summary>
        /// Null until SaveReadModifyParams stores the caller's list. The compound writers for
        /// warning expiry dates and ignition levels read sibling entries from it.
        /// </summary>
        private List<ReadModify> _readModifyParams;
        /// <summary>
        /// Turns raw device values into option text and supplies the option lists, keyed by a
        /// message type number cast to ushort.
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;

        /// <summary>
        /// The constructor throws if the tachograph ID does not name an
        /// EnumSupportedTachographModel member; the match ignores case.
        /// </summary>
        public ReadModifySettingsAndServiceParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            // Kept for the save path only. Reads open comms through CommsState instead.
            _fingerprint = fingerprint;
            // The comms state object is shared, so an open connection made here is seen by every
            // provider that holds the same object.
            CommsState = commsState;
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The cast throws InvalidCastException if the tachograph type does not also implement
            // ITachoTypeExt. Every later access to Version, CustomerType or SoftwareBuildType
            // relies on the same cast.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0x00);
            _ValListHelper = new ReadModifyValueListHelper(_params);
            // Separator for the current culture. Dates arrive with '.' and are shown and written
            // with this separator instead.
            _separator = dc.GetValueForCulture("S");
            // Gives kl15Levels a non-null object from the start. The Connekt branch of the full
            // read later replaces it with the object the device returned.
            kl15Levels = new IgnitionVoltageParameters();
        }

        /// <summary>
        /// Reads every parameter the connected tachograph model supports, one request each. A
        /// parameter the device reports as unsupported is skipped without error. An unknown name ID
        /// yields only the installation date, or an empty list.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // A new read formatter is made for each full read. Every request below goes through it
            // with the same InterfaceComms, one reply per parameter.
            FormatDisplaySettingsAndServiceParameters paramServicesDataProvider = new FormatDisplaySettingsAndServiceParameters();

            // Entries are appended in the order they are read, and that order is the order the
            // caller receives. The compound activity save depends on its five entries being
            // appended next to each other, as they are here.
            var paramList = new List<ReadModify>();
            responseMesssage response;

            // Comms are opened only once per shared state. If opening fails, CommsOpen stays false
            // and every later call tries again.
            if (!CommsState.CommsOpen)
            {
                // The response status alone decides whether CommsOpen is set. The reads below go
                // ahead whether or not opening succeeded.
                response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // Customer types 4 and 71 change how the installation date is read and written. The
            // same test appears in both update paths and must stay in step with this one.
            bool isTorronixType = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71 ? true : false;
            // The installation date is requested for every model before the model switch, so when
            // it is supported it is always the first entry of the list.
            _stringResponse = paramServicesDataProvider.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, isTorronixType);
            // Every check below follows the same rule: if the device reports the parameter as
            // unsupported, no entry is added and no error is raised. The list simply gets shorter.
            if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                paramList.Add(GetEcuInstallationDate(_stringResponse.Item1.ToString(CultureInfo.InvariantCulture)));

            // The switch matches exact, case-sensitive name IDs and has no default. Any other ID
            // gets no further reads, so the list holds at most the installation date.
            switch (TachoType.TachoNameId)
            {
                // The 1324 gets only the service delay besides the date. GetServiceDelay shows the
                // raw byte for this model, with no offset.
                case "1324":
                    {
                        _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        break;
                    }
                case "1381":
                case "1381_1C":
                    {
                        // Throws an SyleliaException if the version is not a plain decimal number.
                        // This also happens on firmware that never reaches the chano branch below.
                        double version = GetTachoVersion(((ITachoTypeExt)TachoType).Version);

                        // The speed warning byte is shown as free text, limited by GetSpeedWarning
                        // to 0 to 60.
                        _byteResponse = paramServicesDataProvider.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetSpeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        var activityParams = paramServicesDataProvider.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(activityParams.Item2))
                        {
                            // The five-slot array is replaced at once by the helper's array. The
                            // entries are added in the order S1 on, S2 on, S1 off, S2 off, then
                            // time of change.
                            ReadModify[] activityParamsArray = new ReadModify[5];
                            activityParamsArray = GetActivityAtIgnitionOnOffParameters(activityParams.Item1);

                            foreach (var r in activityParamsArray)
                                paramList.Add(r);
                        }

                        _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // The warning expiry dates come in one reply and become five entries.
                        // Saving any one of them later writes all five.
                        _warningExpDateResponse = paramServicesDataProvider.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_warningExpDateResponse.Item2))
                        {
                            ReadModify[] compoundParams = new ReadModify[5];
                            compoundParams = GetWarningExpiryDate(_warningExpDateResponse.Item1);
                            foreach (var r in compoundParams)
                                paramList.Add(r);
                        }

                        // The driver card download reminder is shown as a list option keyed by the
                        // digital message type.
                        _byteResponse = paramServicesDataProvider.FormatDriverCardDownloadReminder(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetDriverCardDownloadReminder(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // The chano number is read only when the version parses to exactly 3.
                        if (version == 3)
                        {
                            // The reply is kept in its field, because UpdateQuarirexChanoNumber
                            // edits that same object when the entry is saved.
                            _quarirexChanoNumberResponse = paramServicesDataProvider.FormatChanoNumber(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_quarirexChanoNumberResponse.Item2))
                                paramList.Add(GetChanoNumber(_quarirexChanoNumberResponse.Item1));
                        }

                        break;
                    }
                case "2200":
                case "2400":
                    {
                        // Starting empty means the CompareTo test below fails whenever the
                        // customer type was not read, so the leading zeros entry stays hidden.
                        string customerType = string.Empty;

                        // customerType keeps the shown text of the current option; it stays empty
                        // if the customer type read is not supported.
                        _stringResponse = paramServicesDataProvider.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                            paramList.Add(GetSevenDayEjectPIN(_stringResponse.Item1));

                        // The overspeed flash is shown as a list option. It is saved over the
                        // analogue path even though it is read here next to digital settings.
                        _byteResponse = paramServicesDataProvider.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetOverspeedFlash(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        _byteResponse = paramServicesDataProvider.FormatCustomerType(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // GetCustomerType is called twice. The second call builds another
                            // entry only to take its Value text, and it makes the same value list
                            // calls again.
                            paramList.Add(GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            customerType = GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)).Value;
                        }

                        // The odometer leading zeros entry is shown only when the customer type
                        // option reads "ISO". The order matters: the customer type must be read
                        // first.
                        _byteResponse = paramServicesDataProvider.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId);
                        // CompareTo on strings uses the current culture, and 0 means the option
                        // text equals "ISO". A supported read with any other customer type text
                        // adds nothing.
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2) && customerType.CompareTo("ISO") == 0)
                            paramList.Add(GetOdoLeadingZeros(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        _byteResponse = paramServicesDataProvider.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetCrewAutoDuty(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        _byteResponse = paramServicesDataProvider.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetRpmDisplay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // The ratio arrives as a raw ushort. GetDualAxleRatio divides it by 10000
                        // for display.
                        _ushortResponse = paramServicesDataProvider.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                            paramList.Add(GetDualAxleRatio(_ushortResponse.Item1));

                        _byteResponse = paramServicesDataProvider.FormatDualAxle(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetDualAxle(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // The service delay is requested from the device even when the RTC and
                        // software checks below then keep it off the list.
                        _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // Byte.Parse throws on a version that is not a whole number from 0 to
                            // 255. The service delay is offered only with an RTC fitted and
                            // software 23 or later.
                            var dtcoSw = Byte.Parse(((ITachoTypeExt)TachoType).Version);
                            if (((ITachoTypeExt)TachoType).IsRtcFitted && dtcoSw >= 23)
                                paramList.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        break;
                    }
                case "Efkon":
                case "Intellic_1C":
                case "Actia":
                    {
                        // Efkon, Intellic_1C and Actia share one branch that reads only the
                        // service delay. For these models GetServiceDelay returns plain text less
                        // 125, with no keyboard metadata.
                        _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        break;
                    }
                case "SE5000":
                case "SE5000_Connekt":
                    {
                        // On the SE5000 variants the single key on/off activity entry is read, and
                        // so is the five-entry activity block.
                        _byteResponse = paramServicesDataProvider.FormatActivityChangeAtKeyOnOff(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            paramList.Add(GetActivityChangeAtKeyOnOff(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        var activityParams = paramServicesDataProvider.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(activityParams.Item2))
                        {
                            ReadModify[] activityParamsArray = new ReadModify[5];
                            activityParamsArray = GetActivityAtIgnitionOnOffParameters(activityParams.Item1);

                            foreach (var r in activityParamsArray)
                                paramList.Add(r);
                        }

                        // The language comes as text and is edited as one to two characters.
                        _stringResponse = paramServicesDataProvider.FormatDefaultLanguage(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                            paramList.Add(GetDefaultLanguage(_stringResponse.Item1));

                        // Both pre-warnings are bytes shown as free text from 0 to 255.
                        _byteResponse = paramServicesDataProvider.FormatPreNextCalibDateWarning(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetPreNextCalibDateWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        _byteResponse = paramServicesDataProvider.FormatPreOverspeedWarning(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetPreOverspeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        // The DDS format is a list option keyed by the digital message type.
                        _byteResponse = paramServicesDataProvider.FormatDDSFormat(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetDDSFormat(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));


                        _speedMeanFilterResponse = paramServicesDataProvider.FormatSpeedMeanFilterParameters(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_speedMeanFilterResponse.Item2))
                        {
                            // A block equal to dafSmfp is shown as option 1 and locked. Any other
                            // block is shown as option 0 with its entry enabled, so the user can
                            // choose to write the reference block.
                            if (_speedMeanFilterResponse.Item1.SMFP.SequenceEqual(dafSmfp.SMFP))
                                paramList.Add(GetSpeedMeanFilter(1.ToString(CultureInfo.InvariantCulture), false));
                            else
                                paramList.Add(GetSpeedMeanFilter(0.ToString(CultureInfo.InvariantCulture), true));
                        }

                        // Ignition levels, no-ignition warning and centralised language exist only
                        // on the Connekt variant.
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            // Only the Connekt variant asks for the ignition levels. On the plain
                            // SE5000 the shared kl15Levels keeps the object set in the
                            // constructor.
                            _ignitionVoltageLevelResponse = paramServicesDataProvider.FormatKL15levels(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_ignitionVoltageLevelResponse.Item2))
                            {
                                ReadModify[] ignVoltParams = new ReadModify[2];
                                // The read result replaces the shared kl15Levels. The call below
                                // fills in its limits through ref.
                                kl15Levels = _ignitionVoltageLevelResponse.Item1;
                                // GetIgnitionVoltageLevel returns the off entry first and the on
                                // entry second, and both are added in that order.
                                ignVoltParams = GetIgnitionVoltageLevel(ref kl15Levels);
                                foreach (var r in ignVoltParams)
                                    paramList.Add(r);
                            }

                            // The no-ignition warning is a byte shown from 0 to 255.
                            _byteResponse = paramServicesDataProvider.FormatNoIgnitionWarning(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                paramList.Add(GetNoIgnitionWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                            // Centralised language is a list option. Saving it goes over the
                            // digital path.
                            _byteResponse = paramServicesDataProvider.FormatCentralizedLanguage(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                paramList.Add(GetCentralizedLanguage(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        // Sleep activation is read for both SE5000 variants and is always the last
                        // entry when supported.
                        _byteResponse = paramServicesDataProvider.FormatSleepActivation(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            paramList.Add(GetSleepActivation(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                        break;
                    }
            }

            // An empty list is possible, for example for an unknown name ID with no supported
            // installation date.
            return paramList;
        }

        /// <summary>
        /// Reads one parameter. It returns null if the type is not handled here or the device
        /// reports it as unsupported. Unlike the full read, no model check is made first.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            // The single read uses its own formatter but the same comms state as the full read.
            FormatDisplaySettingsAndServiceParameters paramServicesDataProvider = new FormatDisplaySettingsAndServiceParameters();

            // Stays null for a type with no case below or for an unsupported reply, so callers
            // must check for null.
            ReadModify param = null;
            responseMesssage response;

            // Opening comms works as in the full read: a failed open is retried on the next call.
            if (!CommsState.CommsOpen)
            {
                response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // The installation date, the five activity entries, the warning expiry dates, the
            // ignition levels, the chano number, centralised language and sleep mode have no case
            // here, so asking for them returns null.
            switch (parameterType)
            {
                case ReadModifyParameterType.ReadModifyParameterTypeActivityChangeAtKeyOnOff:
                    // Each case overwrites the matching shared response field, just as the full
                    // read does.
                    _byteResponse = paramServicesDataProvider.FormatActivityChangeAtKeyOnOff(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetActivityChangeAtKeyOnOff(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeCrewAutoDuty:
                    _byteResponse = paramServicesDataProvider.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetCrewAutoDuty(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                // This builds one entry with the same build-type rule as the full read, so on
                // non-ISO builds it comes back disabled.
                case ReadModifyParameterType.ReadModifyParameterTypeCustomerType:
                    _byteResponse = paramServicesDataProvider.FormatCustomerType(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetCustomerType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeDefaultLanguage:
                    _stringResponse = paramServicesDataProvider.FormatDefaultLanguage(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        param = GetDefaultLanguage(_stringResponse.Item1);
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeDualAxle:
                    _byteResponse = paramServicesDataProvider.FormatDualAxle(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetDualAxle(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeDualAxleRatio:
                    _ushortResponse = paramServicesDataProvider.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        param = GetDualAxleRatio(_ushortResponse.Item1);
                    break;

                // Unlike the full read, this returns the leading zeros entry whatever the customer
                // type option reads.
                case ReadModifyParameterType.ReadModifyParameterTypeOdometerLeadingOs:
                    _byteResponse = paramServicesDataProvider.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetOdoLeadingZeros(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeOverspeedFlash:
                    _byteResponse = paramServicesDataProvider.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetOverspeedFlash(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypePreCalibWarning:
                    _byteResponse = paramServicesDataProvider.FormatPreNextCalibDateWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetPreNextCalibDateWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypePreOverspeedWarning:
                    _byteResponse = paramServicesDataProvider.FormatPreOverspeedWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetPreOverspeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeRpmDisplay:
                    _byteResponse = paramServicesDataProvider.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetRpmDisplay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                // Unlike the full read on the 2200 and 2400, there is no RTC or software version
                // check before the service delay entry is returned.
                case ReadModifyParameterType.ReadModifyParameterTypeServiceDelay:
                    _byteResponse = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetServiceDelay(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeSevenDayEjectPin:
                    // The seven day eject PIN read needs the version as well as the name ID, as in
                    // the full read.
                    _stringResponse = paramServicesDataProvider.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId,
                                                                                       ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_stringResponse.Item2))
                        param = GetSevenDayEjectPIN(_stringResponse.Item1);
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeSpeedWarning:
                    _byteResponse = paramServicesDataProvider.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetSpeedWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeDdsFormat:
                    _byteResponse = paramServicesDataProvider.FormatDDSFormat(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetDDSFormat(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeSpeedMeanFilter:
                    {
                        // The comparison and the enable rule match the SE5000 branch of the full
                        // read. Value 1 is locked and value 0 is editable.
                        _speedMeanFilterResponse = paramServicesDataProvider.FormatSpeedMeanFilterParameters(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_speedMeanFilterResponse.Item2))
                        {
                            if (_speedMeanFilterResponse.Item1.SMFP.SequenceEqual(dafSmfp.SMFP))
                                param = GetSpeedMeanFilter(1.ToString(CultureInfo.InvariantCulture), false);
                            else
                                param = GetSpeedMeanFilter(0.ToString(CultureInfo.InvariantCulture), true);
                        }
                        break;
                    }
                case ReadModifyParameterType.ReadModifyParameterTypeDriverCardDownloadReminder:
                    _byteResponse = paramServicesDataProvider.FormatDriverCardDownloadReminder(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetDriverCardDownloadReminder(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.ReadModifyParameterTypeNoIgnitionWarning:
                    _byteResponse = paramServicesDataProvider.FormatNoIgnitionWarning(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        param = GetNoIgnitionWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;
            }
            // Returns whichever entry the matching case built, or null.
            return param;
        }

        /// <summary>
        /// Writes one setting over the routine-control path with no session restore. It returns the
        /// device result, or false for a type not handled here. Communication exceptions pass up
        /// unchanged; any other exception is wrapped in a new Exception.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.ReadModifyParameterTypeNoStatus)
        {
            // Only the sleep activation case assigns this. Every other case leaves it unassigned
            // and unused.
            SecurityLevelDataProvider securityProvider;
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();

            try
            {
                // Recomputes the same customer type test as the full read, so that the
                // installation date is written the same way it was read.
                bool res = false;
                bool isTorronixType = false;
                if (((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71)
                {
                    isTorronixType = true;
                }

                // Any digital type without a case leaves res false, which the caller turns into an
                // Error result. Nothing is sent for it.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.KlineRdmtExpiryDate:
                        // Each '.' in the date text is replaced with the culture separator before
                        // it is sent. The customer type flag goes with it, as it does on the read.
                        res = paramServicesDataProvider.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId,
                                                                                  ((ITachoTypeExt)TachoType).Version,
                                                                                  value.Replace(".", _separator),
                                                                                  (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore, isTorronixType);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtDefLanguage:
                        // The language text is sent unchanged, with no length or content check
                        // here beyond the keyboard limits set at read time.
                        res = paramServicesDataProvider.FormatDefaultLanguage(InterfaceComms, TachoType.TachoNameId, value,
                                                                              (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtPrenextCalibWarning:
                        // ValueToByte throws for text that is not a whole number from 0 to 255.
                        // That error is caught below and wrapped.
                        res = paramServicesDataProvider.FormatPreNextCalibDateWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                                      (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtPreoverspeedWarning:
                        res = paramServicesDataProvider.FormatPreOverspeedWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                                  (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtWarningExpDate:
                        // Ignores value and writes all five warning expiry entries from
                        // _readModifyParams. The list must therefore have been stored by
                        // SaveReadModifyParams first.
                        res = UpdateWarningExpiryDateParameters(KlineDigitalRDITypes.KlineRdmtWarningExpDate, LatestWarnExpDateParams(_readModifyParams));
                        break;
                    case KlineDigitalRDITypes.KlineRdmtDcdlReminder:
                        // The reminder value comes from ValueFromValueList, so it is the raw
                        // option value and not the text shown.
                        res = paramServicesDataProvider.FormatDriverCardDownloadReminder(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                                         (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        if (res)
                        {
                            // The second message, carrying 0x07, is sent only after the reminder
                            // value itself has been accepted.
                            res = paramServicesDataProvider.FormatDriverCardDownloadReminder7(InterfaceComms, TachoType.TachoNameId, 0x07,
                                                                                    (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        }
                        break;
                    case KlineDigitalRDITypes.KlineRdmtMultipleValue:
                        // Sleep activation needs system level security. The level is put back to
                        // standard only when the write succeeds.
                        securityProvider = new SecurityLevelDataProvider(InterfaceComms);
                        // The system level is set before the write and stays set when the write
                        // fails, because the reset is reached only on success.
                        securityProvider.SetToSystemLevelSecurity();
                        res = paramServicesDataProvider.FormatSleepActivation(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                              (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        if (res)
                        {
                            securityProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        }
                        break;
                    case KlineDigitalRDITypes.KlineRdmtSpeedwarning:
                        // The speed warning is written as a byte. GetSpeedWarning limits editing
                        // to 0 to 60.
                        res = paramServicesDataProvider.FormatSpeedWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                           (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtDdsFormat:
                        res = paramServicesDataProvider.FormatDDSFormat(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                  (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtPreRtcWarning:
                        // KlineRdmtPreRtcWarning is the message type used to write the no-ignition
                        // warning entry.
                        res = paramServicesDataProvider.FormatNoIgnitionWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                                    (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                    case KlineDigitalRDITypes.KlineRdmtCentralisedLanguage:
                        // The centralised language value arrives already mapped to its raw option
                        // value by the caller.
                        res = paramServicesDataProvider.FormatCentralizedLanguage(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                        (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                }

                // The result is the device answer for the one case taken, or false for no case.
                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes the five activity-at-ignition entries as one block, so a change to any one of
        /// them sends all five. Entries 0 to 3 are list options turned into their raw values; entry
        /// 4 is sent as text.
        /// </summary>
        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            // Writes the activity values as a single message, so a failure leaves none of the five
            // written.
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();

            // Stays false if digitalParam is anything other than the activity values type.
            bool res = false;

            try
            {
                string s1On;
                string s2On;
                string s1Off;
                string s2Off;
                string timeOfChange;

                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.KlineRdmtActivityValues:
                        {
                            // Indexes 0 to 3 must be S1 on, S2 on, S1 off and S2 off, in the order
                            // SaveSingleReadModifyParameter extracts them. Each selected option is
                            // mapped back to its raw value text.
                            s1On = ReadModifyValueListHelper.ValueFromValueList(compoundParams[0]);
                            s2On = ReadModifyValueListHelper.ValueFromValueList(compoundParams[1]);
                            s1Off = ReadModifyValueListHelper.ValueFromValueList(compoundParams[2]);
                            s2Off = ReadModifyValueListHelper.ValueFromValueList(compoundParams[3]);
                            // The time of change is taken straight from the entry text, with no
                            // value list mapping.
                            timeOfChange = compoundParams[4].Value;

                            // Write combined ignition parameters value to tacho.
                            res = paramServicesDataProvider.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId,
                                                                                          ValueToIgnitionParams(s1On, s2On, s1Off, s2Off, timeOfChange),
                                                                                          (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                            break;
                        }
                }

                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes one setting over the routine-control path with session restore. A licence type,
        /// or a type not handled here, returns false without sending anything.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();

            bool res = false;

            // The same customer type test as the read and the digital writer, so that the analogue
            // installation date write matches how the date was read.
            bool isTorronixType = false;
            if (((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71)
            {
                isTorronixType = true;
            }

            try
            {
                // Every case below sends with session restore, unlike the digital writer, which
                // sends without it.
                switch (analogueParam)
                {
                    case KlineRDITypes.KlineRdmtExpiryDate:
                        // Used for the installation date when the tachograph is not digital. The
                        // date is changed and flagged exactly as on the digital path.
                        res = paramServicesDataProvider.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId,
                                                                                  ((ITachoTypeExt)TachoType).Version,
                                                                                  value.Replace(".", _separator),
                                                                                  (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore, isTorronixType);
                        break;
                    case KlineRDITypes.KlineRdmtSevDayEjctPin:
                        // The PIN text is sent as entered. Its metadata limits it to four numeric
                        // characters.
                        res = paramServicesDataProvider.FormatSevenDayEjectPIN(InterfaceComms, TachoType.TachoNameId, value,
                                                                             (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtServiceDelay:
                        // What the user enters for the service delay is offset by 125 on every
                        // model except the 1324; GetServiceDelay subtracts the same 125 when it
                        // reads. Example: -125 is sent as 0 and 5 as 130. Only the low byte is
                        // sent.
                        short ubVal = Convert.ToInt16(value);
                        if (TachoType.TachoId != EnumSupportedTachographModel.Tacho1324)
                            ubVal += 125;
                        res = paramServicesDataProvider.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId, (byte)(ubVal & 0xFF),
                                                                           (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtCustomerType:
                        // The customer type value is the raw option value from ValueFromValueList,
                        // so ValueToByte sees a number and not the option text.
                        res = paramServicesDataProvider.FormatCustomerType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                             (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtCrewAutoduty:
                        res = paramServicesDataProvider.FormatCrewAutoDuty(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                         (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtDualAxleRatio:
                        // The ratio is sent as a fixed point value times 10000. Example: 3.2
                        // becomes 32000 and the maximum 6.4255 becomes 64255, which still fits a
                        // ushort.
                        res = paramServicesDataProvider.FormatDualAxleRatio(InterfaceComms, TachoType.TachoNameId,
                                                                          ValueToDoubleToUShort(value, 4),
                                                                          (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtDualAxle:
                        res = paramServicesDataProvider.FormatDualAxle(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                     (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtOdoLeadingZroes:
                        res = paramServicesDataProvider.FormatOdoLeadingZeros(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                              (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtOverspeedFlash:
                        res = paramServicesDataProvider.FormatOverspeedFlash(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                             (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    case KlineRDITypes.KlineRdmtRpm:
                        res = paramServicesDataProvider.FormatRpmDisplay(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),
                                                                             (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlSessionRestore);
                        break;
                    // The licence type is accepted but sends nothing, so the save reports Error.
                    case KlineRDITypes.KlineRdmtLicense:
                        break;
                }

                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Saves every dirty entry in list order. A failure does not stop the loop. Only entries
        /// that saved lose their dirty flag, so failed ones can be retried. The result is false if
        /// any save failed.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Stored for the compound writers (warning expiry dates and ignition levels), which
            // read sibling entries from this list.
            _readModifyParams = readModifyParams;
            // Starts true, so an empty list, or one with no dirty entries, returns true without
            // sending anything.
            bool result = true;

            ReadModify param = null;

            // Comms for saving are set up once per run, before the loop, with the shared state and
            // the fingerprint.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            // The dirty flag is checked when each entry is reached. Siblings that an earlier
            // compound save has already cleared are therefore skipped, and their block is not sent
            // twice.
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];
                if (param.IsDirty)
                {
                    // Save single parameter
                    var singleParamResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                    // Only Error counts as a failure. A successful entry is marked clean at once,
                    // even if a later entry fails.
                    if (singleParamResult == EnumReadModifyDataProviderSaveSingleParameterResult.Error)
                        result = false;
                    else
                        param.IsDirty = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Delegates without change, so this too writes only dirty entries and returns false if any
        /// of them fails.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }


        /// <summary>
        /// Save a single ReadModify parameter of the given type to the tacho. 
        /// Only settable parameters will be saved. 
        /// </summary>
        /// <param name="readModifyParams">List of all read/modify parameters.</param>
        /// <param name="type">Parameter type.</param>
        /// <returns>Enum indicating the result.</returns>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool success = false;

            // SecurityLevelDataProvider is made up front, but it raises the level only in the
            // ignition voltage branch.
            ReadModify param = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            SecurityLevelDataProvider securityProvider = new SecurityLevelDataProvider(InterfaceComms);
            // A type with no case below sends nothing, and the result is Error.
            if (CanTachoSaveSingleParams())
            {
                // The switch uses the type of the extracted entry, and that decides which writer
                // and which message type are used.
                switch (param.Type)
                {
                    // compound ignition parameter
                    case ReadModifyParameterType.ReadModifyParameterTypeActivityValue1On:
                    case ReadModifyParameterType.ReadModifyParameterTypeActivityValue2On:
                    case ReadModifyParameterType.ReadModifyParameterTypeActivityValue1Off:
                    case ReadModifyParameterType.ReadModifyParameterTypeActivityValue2Off:
                    case ReadModifyParameterType.ReadModifyParameterTypeActivityTimeOfChange:
                        // Always extracts all five activity entries by type, whichever one of them
                        // triggered the save.
                        ReadModify[] compoundParams = new ReadModify[5];
                        compoundParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeActivityValue1On);
                        compoundParams[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeActivityValue2On);
                        compoundParams[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeActivityValue1Off);
                        compoundParams[3] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeActivityValue2Off);
                        compoundParams[4] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeActivityTimeOfChange);

                        // The loop assumes the entries from Value2On through TimeOfChange sit next
                        // to each other in list order. Their dirty flags are cleared so that
                        // SaveReadModifyParams does not write the same block again for each of
                        // them.
                        int compoundParameterIndex = readModifyParams.IndexOf(compoundParams[1]);
                        // Need to set all of the IsDirty flags to false before entering.
                        for (byte _ii = 0; _ii < 4; _ii++)
                        {
                            readModifyParams[compoundParameterIndex].IsDirty = false;
                            compoundParameterIndex++;
                        }

                        // Any of the five activity types leads here, and the block is built from
                        // the current values of all five.
                        success = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtActivityValues, compoundParams);
                        break;
                    // Analogue ReadModifys
                    case ReadModifyParameterType.ReadModifyParameterTypeCrewAutoDuty:
                        // Every list-backed entry goes through ValueFromValueList to turn the
                        // chosen option into its raw value. Text entries such as the ratio or the
                        // service delay pass Value unchanged.
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtCrewAutoduty, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeDualAxleRatio:
                        // The ratio is passed as decimal text. The analogue writer scales it by
                        // 10000.
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtDualAxleRatio, param.Value);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeEcuInstallationDate:
                        // The installation date goes over the digital path without session
                        // restore, or the analogue path with session restore, depending on the
                        // tachograph kind.
                        success = TachoType.IsDigital
                                      ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtExpiryDate, param.Value)
                                      : UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtExpiryDate, param.Value);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeOdometerLeadingOs:
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtOdoLeadingZroes, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeRpmDisplay:
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtRpm, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeServiceDelay:
                        // The raw text the user entered is passed here, and the 125 offset is
                        // added inside the analogue writer.
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtServiceDelay, param.Value);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeCustomerType:
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtCustomerType, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeDualAxle:
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtDualAxle, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    // Digital ReadModifys.
                    case ReadModifyParameterType.ReadModifyParameterTypeDefaultLanguage:
                        // The type argument passed here is the same as the writer's default.
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtDefLanguage, param.Value,
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    // The overspeed flash is written over the analogue path with session restore,
                    // although it sits among the digital settings here.
                    case ReadModifyParameterType.ReadModifyParameterTypeOverspeedFlash:
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtOverspeedFlash, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypePreCalibWarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtPrenextCalibWarning, param.Value,
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypePreOverspeedWarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtPreoverspeedWarning, param.Value,
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeSevenDayEjectPin:
                        // The seven day eject PIN is always written over the analogue path.
                        success = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineRdmtSevDayEjctPin, param.Value);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeSpeedWarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtSpeedwarning, param.Value,
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCalibration:
                    case ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateDriverCard:
                    case ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateWorkshopCard:
                    case ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCompanyCard:
                    case ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateControlCard:
                        // Any one of the five expiry entries sends all five together.
                        success = UpdateWarningExpiryDateParameters(KlineDigitalRDITypes.KlineRdmtWarningExpDate, LatestWarnExpDateParams(readModifyParams));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeDdsFormat:
                        // DDS format and the download reminder send raw option values through the
                        // digital path.
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtDdsFormat, ReadModifyValueListHelper.ValueFromValueList(param),
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeSpeedMeanFilter:
                        // Only the option text "DAF" causes a write. Any other text returns false,
                        // so this type reports Error.
                        success = ExpandSmfParameter(KlineDigitalRDITypes.KlineRdmtSpeedMeanFilterParameters, param);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeDriverCardDownloadReminder:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtDcdlReminder, ReadModifyValueListHelper.ValueFromValueList(param),
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeNoIgnitionWarning:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtPreRtcWarning, param.Value,
                                                                   ReadModifyParameterType.ReadModifyParameterTypeNoStatus);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OffHigh:
                    case ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OnLow:
                        // System level security is needed for the ignition thresholds. It is reset
                        // to standard only when the write succeeds.
                        securityProvider.SetToSystemLevelSecurity();
                        // The off and on entries are taken from the stored list, off first, and
                        // the shared kl15Levels carries them into the write.
                        success = UpdateIgnitionVoltageLevels(KlineDigitalRDITypes.KlineRdmtIgnitionThresholds, LatestIgnitionVoltageLevelParams(_readModifyParams));
                        if (success)
                        {
                            securityProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        }
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeQuarirexChanoNumber:
                        // The whole entry is passed, and its text replaces the chano bytes of the
                        // object kept from the last read.
                        success = UpdateQuarirexChanoNumber(KlineDigitalRDITypes.KlineRdmtChanoNumber, param);
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeCentralizedLanguage:
                        // Centralised language and sleep mode both take the raw value of the
                        // chosen option.
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtCentralisedLanguage, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ReadModifyParameterTypeSleepMode:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KlineRdmtMultipleValue, ReadModifyValueListHelper.ValueFromValueList(param));
                        break;
                }
            }

            // Success means that the writer for this type returned true. A type with no case, or
            // any false reply, becomes Error.
            return success ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Error;
        }

        /// <summary>
        /// Parses the version with a decimal point and the invariant culture, so "3" gives 3.0.
        /// Text that cannot be parsed throws an SyleliaException rather than returning -1.
        /// </summary>
        private double GetTachoVersion(string version)
        {
            // The -1 is always overwritten by TryParse before it could be returned, so it is never
            // a result.
            double retVal = -1;

            // AllowDecimalPoint alone rejects signs, spaces and thousands separators. "3" and "03"
            // both give 3, "3.1" gives 3.1, and " 3" throws.
            if (!Double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out retVal))
                throw new SyleliaException(string.Format("Failure trying to parse an DTCO1381 version number of: {0}.", version), EnumErrorCode.EC_INVALID_SW_FOUND,
                                       new SyleliaAppExtendedExceptionInfo { SupportingData = "version = " + version, TachoType = TachoType.TachoId });

            return retVal;
        }

        /// <summary>
        /// Order matters: UpdateWarningExpiryDateParameters reads index 0 as calibration, then
        /// driver, workshop, company and control card.
        /// </summary>
        private ReadModify[] LatestWarnExpDateParams(List<ReadModify> readModifyParams)
        {
            // Each slot is found by type. If an entry is missing from the list, the write later
            // fails in the block writer.
            ReadModify[] result =
                {
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCalibration),
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateDriverCard),
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateWorkshopCard),
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCompanyCard),
                    ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateControlCard)
                };
            return result;
        }

        /// <summary>
        /// The entry text becomes ASCII bytes, and Encoding.ASCII turns any character outside ASCII
        /// into '?'. If no chano has been read, the response field is still null and this throws
        /// before the send, outside any try block, so the exception is not wrapped.
        /// </summary>
        private bool UpdateQuarirexChanoNumber(KlineDigitalRDITypes digitalParam, ReadModify param)
        {
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();

            bool res = false;

            // Changes the object kept from the last chano read and sends it back whole, so any
            // fields not edited here keep what the device returned.
            _quarirexChanoNumberResponse.Item1.JalberexTorronixNumber = Encoding.ASCII.GetBytes(param.Value);
            // The edited object goes back with no session restore, like the other digital writes.
            res = paramServicesDataProvider.FormatChanoNumber(InterfaceComms, TachoType.TachoNameId, _quarirexChanoNumberResponse.Item1,
                                                              (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
            return res;
        }

        private bool UpdateWarningExpiryDateParameters(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();
            // A new block is filled, so only the five fields set below carry values from the
            // entries.
            WarningExpiryDateParameters newVals = new WarningExpiryDateParameters();

            // Stays false for any digital type other than the warning expiry dates.
            bool res = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.KlineRdmtWarningExpDate:
                        // Each value must parse as a byte from 0 to 255, or Convert.ToByte throws
                        // and the error is wrapped as a general exception.
                        newVals.Calibration = ValueToByte(compoundParams[0].Value.ToString());
                        newVals.DriverCard = ValueToByte(compoundParams[1].Value.ToString());
                        newVals.WorkshopCard = ValueToByte(compoundParams[2].Value.ToString());
                        newVals.CompanyCard = ValueToByte(compoundParams[3].Value.ToString());
                        newVals.ControlCard = ValueToByte(compoundParams[4].Value.ToString());

                        // All five values go in one message. If any of the five fails to convert,
                        // nothing is sent.
                        res = paramServicesDataProvider.FormatWarningExpiryDate(InterfaceComms, TachoType.TachoNameId, newVals,
                                                                                (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        break;
                }
                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }


        /// <summary>
        /// Index 0 is the off level and index 1 the on level, matching the order
        /// UpdateIgnitionVoltageLevels reads.
        /// </summary>
        private ReadModify[] LatestIgnitionVoltageLevelParams(List<ReadModify> readModifyParams)
        {
            // Both slots are found by type. Their order fixes which value is written as off and
            // which as on.
            ReadModify[] result =
                {
                    ReadModify.Utility.ExtractParameter(readModifyParams,
                                                        ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OffHigh),
                    ReadModify.Utility.ExtractParameter(readModifyParams,
                                                        ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OnLow)
                };
            return result;
        }

        private bool UpdateIgnitionVoltageLevels(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();
            // A byte index is enough while the stored list holds no more than 255 entries.
            byte index = 0;
            // Stays false, and no metadata is touched, for any type other than the ignition
            // thresholds.
            bool res = false;

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.KlineRdmtIgnitionThresholds:
                        // The new levels are written into the shared kl15Levels, so any other
                        // fields it holds keep the values from the last read.
                        kl15Levels.IgnitionOffVoltage = ValueToByte(compoundParams[0].Value.ToString());
                        kl15Levels.IgnitionOnVoltage = ValueToByte(compoundParams[1].Value.ToString());

                        // The call takes kl15Levels by ref. The limits it leaves there are copied
                        // into the entries' metadata so that the next edit is checked against
                        // them.
                        res = paramServicesDataProvider.FormatKl15Levels(InterfaceComms, TachoType.TachoNameId, ref kl15Levels,
                                                                         (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                        // Walks the stored list and does not use compoundParams, so the limits
                        // reach the very entries the caller keeps on screen.
                        foreach (ReadModify rm in _readModifyParams)
                        {
                            if (rm.Type == ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OffHigh)
                            {
                                // index follows the foreach position, so this updates the entry rm
                                // itself.
                                _readModifyParams[index].Metadata.MaxValue = kl15Levels.UpperLimit;
                            }
                            else if (rm.Type == ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OnLow)
                            {
                                // The on entry gets its new minimum from LowerLimit, just as the
                                // off entry gets its maximum from UpperLimit.
                                _readModifyParams[index].Metadata.MinValue = kl15Levels.LowerLimit;
                            }
                            index++;
                        }
                        // The metadata is updated whether or not the write succeeded, using
                        // whatever limits the call left in kl15Levels.
                        break;
                }
                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }


        /// <summary>
        /// Every model this provider reads takes single-parameter saves: the settings read only on
        /// the 1324, 2200 and 2400 are written through UpdateAnalogueReadModifyParameter.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            // Always true, so SaveSingleReadModifyParameter never skips its switch.
            return true;
        }

        private ReadModify[] GetActivityAtIgnitionOnOffParameters(IgnitionActivityParameters value)
        {
            // All four activity options share one value list, keyed by the activity-values message
            // type.
            int index = (int)KlineDigitalRDITypes.KlineRdmtActivityValues;
            // Each of the first four entries looks up its current option from the byte's text in
            // the shared list. The fifth carries the time of change as text with no value list and
            // no metadata.
            return new[] {
                                      new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityValue1On,
                                                     WPResources.S1On,
                                                     _ValListHelper.GetCurrentOption((ushort)index, value.S1On.ToString()),
                                                     _ValListHelper.GetValueList((ushort)index)),
                                      new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityValue2On,
                                                     WPResources.S2On,
                                                     _ValListHelper.GetCurrentOption((ushort)index, value.S2On.ToString()),
                                                     _ValListHelper.GetValueList((ushort)index)),
                                      new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityValue1Off,
                                                     WPResources.S1Off,
                                                     _ValListHelper.GetCurrentOption((ushort)index, value.S1Off.ToString()),
                                                     _ValListHelper.GetValueList((ushort)index)),
                                      new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityValue2Off,
                                                     WPResources.S2Off,
                                                     _ValListHelper.GetCurrentOption((ushort)index, value.S2Off.ToString()),
                                                     _ValListHelper.GetValueList((ushort)index)),
                                      new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityTimeOfChange,
                                                     WPResources.WPTimeOfChange, value.TimeOfChange)
                                  };
        }

        /// <summary>
        /// Only the current option is given, with no value list, so this entry offers no options to
        /// pick from.
        /// </summary>
        private ReadModify GetActivityChangeAtKeyOnOff(string value)
        {
            // A fixed value list key, used as it stands.
            int index = 64871;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeActivityChangeAtKeyOnOff,
                                  WPResources.ActivityChangeAtKeyOnPerOff,
                                  _ValListHelper.GetCurrentOption((ushort)index, value));
        }

        private ReadModify GetCrewAutoDuty(string value)
        {
            // The analogue message type number is the key both for the shown option and for the
            // list. The save maps the chosen option back through ValueFromValueList.
            int index = (int)KlineRDITypes.KlineRdmtCrewAutoduty;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeCrewAutoDuty,
                                  WPResources.CrewAutoDuty,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        /// <summary>
        /// Only ISO software builds may change the customer type. On other builds the entry and
        /// every option are disabled, but the current value is still shown.
        /// </summary>
        private ReadModify GetCustomerType(string value)
        {
            int index = (int)KlineRDITypes.KlineRdmtCustomerType;

            bool enabled = true;
            // possibleValues is changed in place below, and the entry receives that same list.
            var possibleValues = _ValListHelper.GetValueList((ushort)index);
            // First check tacho type...
            switch (((ITachoTypeExt)TachoType).SoftwareBuildType)
            {
                case 0x00: // DTCO 1324/DTCO 1381 ISO Builds
                case 0x37: // DTCO 2200/DTCO 2400 ISO Builds
                case 0x4B: // DTCO 2500 ISO Builds
                    break;
                default:
                    enabled = false;
                    // Every option is disabled one by one, so even a control that ignores the
                    // entry-level flag offers nothing to choose.
                    for (int optionIndex = 0; optionIndex < possibleValues.Count; optionIndex++)
                    {
                        possibleValues[optionIndex].Enabled = false;
                    }
                    break;
            }
            // The current option is looked up from the raw value whatever the build type, so the
            // value is always shown.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeCustomerType,
                                  WPResources.CustomerType,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  possibleValues, enabled);
        }

        private ReadModify GetDefaultLanguage(string value)
        {
            // The language is free text of one to two characters, with no numeric limits.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeDefaultLanguage,
                                  WPResources.DefaultLanguage,
                                  value, new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2));
        }

        private ReadModify GetDualAxle(string value)
        {
            // Like the other list entries, the dual axle is keyed by its analogue message type
            // number.
            int index = (int)KlineRDITypes.KlineRdmtDualAxle;

            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeDualAxle,
                                  WPResources.DualAxle,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetDualAxleRatio(ushort value)
        {
            // Limits of 0 to 6.4255 with four decimals keep the value inside a ushort once scaled
            // by 10000.
            ReadModifyParameterMetadata metadata = new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeDouble, 1, 6, 0, 6.4255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric);
            // Four decimals match the scale factor of 10000 used when the ratio is written.
            metadata.Precision = 4;

            // The stored value is ten thousandths. Example: 32000 reads as 3.2.
            double newVal = value / 10000.0;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeDualAxleRatio, WPResources.DualAxleRatio, newVal.ToString(), metadata);
        }

        private ReadModify GetEcuInstallationDate(string value)
        {
            // These models get the date as plain text with no date keyboard metadata.
            if (TachoType.TachoNameId == "Smartach"
                || TachoType.TachoNameId == "Efkon"
                || TachoType.TachoNameId == "Intellic_1C")
            {
                // Smartach is checked here, although the full read has no switch case for it. Its
                // date still comes from the read made before the switch.
                return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeEcuInstallationDate,
                                  WPResources.InstallDate, value.Replace(".", _separator));
            }

            // Other models edit the date as text of one to ten characters on the date keyboard,
            // with the culture separator already in place.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeEcuInstallationDate,
                                  WPResources.InstallDate, value.Replace(".", _separator),
                                  new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 10, -1, -1, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardDate));
        }

        private ReadModify GetOdoLeadingZeros(string value)
        {
            // This is built only when the customer type option reads "ISO" in the full read, but
            // always in the single read.
            int index = (int)KlineRDITypes.KlineRdmtOdoLeadingZroes;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeOdometerLeadingOs,
                                  WPResources.OdometerLeading0S,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetOverspeedFlash(string value)
        {
            // The overspeed flash option list is keyed by the analogue message type number.
            int index = (int)KlineRDITypes.KlineRdmtOverspeedFlash;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeOverspeedFlash,
                                  WPResources.OverspeedFlash,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetPreNextCalibDateWarning(string value)
        {
            // The value is byte text, edited as one to three digits from 0 to 255, which is the
            // range ValueToByte accepts on save.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypePreCalibWarning,
                                  WPResources.PreNextcalib, value.Replace(".", _separator),
                                  new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
        }

        private ReadModify GetPreOverspeedWarning(string value)
        {
            // The 0 to 255 limit matches the byte that the digital writer sends.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypePreOverspeedWarning,
                                  WPResources.PreOverspeed, value, new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
        }

        private ReadModify GetRpmDisplay(string value)
        {
            // RPM display is a list entry, and it is saved through the analogue path.
            int index = (int)KlineRDITypes.KlineRdmtRpm;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeRpmDisplay,
                                  WPResources.RPMDisplay,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetDDSFormat(string value)
        {
            // The DDS format option list is keyed by the digital message type number.
            int index = (int)KlineDigitalRDITypes.KlineRdmtDdsFormat;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeDdsFormat,
                                  WPResources.DDSFormat,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetDriverCardDownloadReminder(string value)
        {
            // On save the raw value is sent first, then a second message with 0x07.
            int index = (int)KlineDigitalRDITypes.KlineRdmtDcdlReminder;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeDriverCardDownloadReminder,
                                  WPResources.DCDLReminder,
                                  _ValListHelper.GetCurrentOption((ushort)index, value),
                                  _ValListHelper.GetValueList((ushort)index));
        }

        /// <summary>
        /// The list holds only option 1. enable decides whether the user may pick it.
        /// </summary>
        private ReadModify GetSpeedMeanFilter(string value, bool enable)
        {
            int index = (int)KlineDigitalRDITypes.KlineRdmtSpeedMeanFilterParameters;
            // The current option is looked up from "0" or "1". The value list holds only the item
            // at index 1 of the full list.
            ReadModify smfParameter = new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeSpeedMeanFilter,
                                  WPResources.SpeedMeanFilterParameters, _ValListHelper.GetCurrentOption((ushort)index, value), GetSingleValueListItem((ushort)index, 1));

            // ValueList[0] is that single item, so disabling it stops the user from choosing it
            // again when the reference block is already in place.
            smfParameter.ValueList[0].Enabled = enable;
            return smfParameter;
        }

        /// <summary>
        /// The 1324 shows the raw byte, 0 to 255. Other models show the raw value less 125.
        /// Example: raw 130 shows 5, and raw 0 shows -125.
        /// </summary>
        private ReadModify GetServiceDelay(string value)
        {
            // The value is byte text from 0 to 255, so it always fits a short.
            var actualValue = Convert.ToInt16(value);

            // Digital_6, Digital_2_0 and the 1324 get keyboard metadata. Every other model gets
            // plain text without limits.
            if (TachoType.TachoId == EnumSupportedTachographModel.Digital_6 || TachoType.TachoId == EnumSupportedTachographModel.Digital_2_0 || TachoType.TachoId == EnumSupportedTachographModel.Tacho1324)
            {
                short minValue;
                short maxValue;
                short displayDiff;
                Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType keyboardType;
                if (TachoType.TachoId == EnumSupportedTachographModel.Tacho1324)
                {
                    // The 1324 edits the raw byte directly as an unsigned number of up to three
                    // digits.
                    minValue        = 0;
                    maxValue        = 255;
                    displayDiff     = 3;
                    keyboardType    = Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric;
                }
                else
                {
                    // The other models edit from -125 to 125 on the signed keyboard. The wider
                    // length of 4 leaves room for the minus sign in -125.
                    minValue        = -125;
                    maxValue        = 125;
                    displayDiff     = 4;
                    keyboardType    = Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumericSigned;

                    // Due to the numerical diff between the HMI Width and the Tacho Dta Range, it is necessary to subtract 125 from value for correct display.
                    actualValue -= 125;
                }

                return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeServiceDelay,
                                      WPResources.ServiceDelay, actualValue.ToString(),
                                      new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, displayDiff, minValue, maxValue, keyboardType));
            }
            else
            {
                // Due to the numerical diff between the HMI Width and the Tacho Dta Range, it is necessary to subtract 125 from value for correct display.
                actualValue -= 125;

                return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeServiceDelay,
                                      WPResources.ServiceDelay, actualValue.ToString());
            }
        }

        private ReadModify GetSevenDayEjectPIN(string value)
        {
            // The PIN is exactly four numeric characters. Because it is string typed, leading
            // zeros such as "0042" are kept.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeSevenDayEjectPin,
                                  WPResources.Str7DayEjectPIN, value, new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 4, 4, 0, 9999, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
        }

        private ReadModify GetSpeedWarning(string value)
        {
            // The speed warning is edited from 0 to 60 with one to three digits.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeSpeedWarning,
                                  WPResources.SpeedWarning, value, new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, 0, 60, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
        }

        /// <summary>
        /// Each expiry warning takes 1 to 2 digits from 0 to 92, so it fits the byte it is written
        /// as.
        /// </summary>
        private ReadModify[] GetWarningExpiryDate(WarningExpiryDateParameters value)
        {
            // The entries are built in the same order LatestWarnExpDateParams uses. Each value is
            // byte text shown with the invariant culture.
            var warningExpDateArray = new[]
                                         {
                                             new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCalibration,
                                                            WPResources.WarningExpiryDateCalibration, value.Calibration.ToString(CultureInfo.InvariantCulture),
                                                            new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2, 0, 92, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric)),
                                             new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateDriverCard,
                                                            WPResources.WarningExpiryDateDriverCard, value.DriverCard.ToString(CultureInfo.InvariantCulture),
                                                            new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2, 0, 92, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric)),
                                             new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateWorkshopCard,
                                                            WPResources.WarningExpiryDateWorkshopCard, value.WorkshopCard.ToString(CultureInfo.InvariantCulture),
                                                            new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2, 0, 92, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric)),
                                             new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateCompanyCard,
                                                            WPResources.WarningExpiryDateCompanyCard, value.CompanyCard.ToString(CultureInfo.InvariantCulture),
                                                            new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2, 0, 92, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric)),
                                             new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeWarningExpiryDateControlCard,
                                                            WPResources.WarningExpiryDateControlCard, value.ControlCard.ToString(CultureInfo.InvariantCulture),
                                                            new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 1, 2, 0, 92, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric)),
                                         };
            return warningExpDateArray;
        }

        private ReadModify GetChanoNumber(QuarirexChanoNumber value)
        {
            // Read as ASCII and edited as exactly 11 characters.
            string chano = Encoding.ASCII.GetString(value.ChanoNumber);
            // The metadata requires exactly 11 characters, so an edited number always has that
            // length when it is written.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeQuarirexChanoNumber,
                                    WPResources.WPChanoNumber, chano,
                                    new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeString, 11, 11));
        }

        private ReadModify GetCentralizedLanguage(string value)
        {
            // The centralised language option list is keyed by the digital message type number.
            int index = (int)KlineDigitalRDITypes.KlineRdmtCentralisedLanguage;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeCentralizedLanguage,
                                WPResources.WPCentralizedLanguage,
                                _ValListHelper.GetCurrentOption((ushort)index, value),
                                _ValListHelper.GetValueList((ushort)index));
        }

        private ReadModify GetSleepActivation(string value)
        {
            // KlineRdmtMultipleValue is the key for the sleep mode list, and the same type drives
            // its write under system security.
            int index = (int)KlineDigitalRDITypes.KlineRdmtMultipleValue;
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeSleepMode,
                            WPResources.SleepMode,
                            _ValListHelper.GetCurrentOption((ushort)index, value),
                            _ValListHelper.GetValueList((ushort)index));
        }

        private bool ExpandSmfParameter(KlineDigitalRDITypes digitalParam, ReadModify param)
        {
            // Stays false unless the DAF write happens and succeeds.
            bool res = false;
            FormatSendSettingsAndServiceParameters paramServicesDataProvider = new FormatSendSettingsAndServiceParameters();

            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.KlineRdmtSpeedMeanFilterParameters:
                        {
                            // An exact, case-sensitive comparison with the shown option text.
                            // "daf" or any other text skips the write.
                            if (param.Value == "DAF")
                            {
                                SecurityLevelDataProvider securityProvider = new SecurityLevelDataProvider(InterfaceComms);
                                securityProvider.SetToSystemLevelSecurity();
                                // The reference block dafSmfp itself is sent, so the device ends
                                // up holding exactly the bytes the read compares against.
                                res = paramServicesDataProvider.FormatSpeedMeanFilterParameters(InterfaceComms, TachoType.TachoNameId, dafSmfp,
                                                                                                (byte)KlineMessageConstRdbi.RdbiPosRespRoutineControlNoSessionRestore);
                                // On a failed write the system security level is left as it is.
                                if (res)
                                {
                                    securityProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                                }
                            }
                            break;
                        }
                }
                return res;
            }
            catch (SyleliaCommunicationException)
            {
                // Rethrow this so that the top level handles it.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Reduces the value list to the single item at index. It throws if the list has index or
        /// fewer items.
        /// </summary>
        private List<ValueListItem> GetSingleValueListItem(ushort msgType, byte index)
        {
            // possibleValues is the list returned by GetValueList, which is cleared and refilled
            // below.
            var possibleValues = _ValListHelper.GetValueList(msgType);
            // Taken before the Clear, because afterwards the index would no longer exist.
            var item = possibleValues[index];
            possibleValues.Clear();
            // After this the list holds one item, so callers use index 0 for it.
            possibleValues.Add(item);

            return possibleValues;
        }

        private ReadModify GetNoIgnitionWarning(string value)
        {
            // The no-ignition warning is edited from 0 to 255 with one to three digits.
            return new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeNoIgnitionWarning,
                                  WPResources.NoIgnitionDelay, value,
                                  new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, 0, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
        }

        /// <summary>
        /// Derives the edit limits through ref, so the caller's copy keeps them, and keeps a gap of
        /// 11 between the two levels. Off may rise to on - 11, capped at 70 when on is above 80; on
        /// may fall to off + 11, with a floor of 55 when off is below 45. Example: on 60 and off 50
        /// give an off maximum of 49 and an on minimum of 61.
        /// </summary>
        private ReadModify[] GetIgnitionVoltageLevel(ref IgnitionVoltageParameters value)
        {
            ReadModify[] retVal = new ReadModify[2];

            // Example: an on level of 90 is above 80, so the off maximum is capped at 70 and not
            // set to 79.
            if (value.IgnitionOnVoltage > 80)
            {
                value.UpperLimit = 70;
            }
            else
            {
                value.UpperLimit = (byte)(value.IgnitionOnVoltage - 11);
            }

            // Example: an off level of 40 is below 45, so the on minimum becomes 55 and not 51.
            if (value.IgnitionOffVoltage < 45)
            {
                value.LowerLimit = 55;
            }
            else
            {
                value.LowerLimit = (byte)(value.IgnitionOffVoltage + 11);
            }

            // The off entry ranges from 10 up to UpperLimit. With on 90 and off 40 that is 10 to
            // 70.
            retVal[0] = new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OffHigh, WPResources.IgnitionOffLevel, value.IgnitionOffVoltage.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, 10, value.UpperLimit, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
            // The on entry ranges from LowerLimit up to 255. With on 90 and off 40 that is 55 to
            // 255.
            retVal[1] = new ReadModify(ReadModifyParameterType.ReadModifyParameterTypeIgnitionLevelKL15OnLow, WPResources.IgnitionOnLevel, value.IgnitionOnVoltage.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeShort, 1, 3, value.LowerLimit, 255, Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.KeyboardNumeric));
            return retVal;
        }

        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        private static byte ValueToByte(string value)
        {
            // Convert.ToByte with the current culture throws FormatException on text that is not a
            // number and OverflowException outside 0 to 255. A null string gives 0.
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Scales by 10 to the power of precision and rounds. Any precision outside 1 to 4 is not
        /// scaled. The cast to ushort drops any fraction. Example: "1.23456" at precision 4 gives
        /// 12346.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value, byte precision)
        {
            // Uses the current culture, matching the ToString that formatted the ratio for
            // display.
            double dubVal = Convert.ToDouble(value);

            switch (precision)
            {
                case 1:
                    // Math.Round rounds a midpoint to the even neighbour. For example, 12.5 after
                    // scaling becomes 12.
                    dubVal = Math.Round(dubVal * 10);
                    break;
                case 2:
                    dubVal = Math.Round(dubVal * 100);
                    break;
                case 3:
                    dubVal = Math.Round(dubVal * 1000);
                    break;
                case 4:
                    dubVal = Math.Round(dubVal * 10000);
                    break;
            }

            // The result stays in range for the ratio, because its keyboard limit of 6.4255 scales
            // to at most 64255.
            return (ushort)dubVal;
        }

        /// <summary>
        /// Each activity value must parse as a byte, or Convert.ToByte throws. The time of change
        /// is passed through as text.
        /// </summary>
        private static IgnitionActivityParameters ValueToIgnitionParams(string s1On, string s2On, string s1Off, string s2Off, string timeOfChange)
        {
            // The four activity values come from ValueFromValueList, so each is a raw option value
            // that ValueToByte can convert.
            IgnitionActivityParameters newParams = new IgnitionActivityParameters
                                                       {
                                                           S1On = ValueToByte(s1On),
                                                           S2On = ValueToByte(s2On),
                                                           S1Off = ValueToByte(s1Off),
                                                           S2Off = ValueToByte(s2Off),
                                                           TimeOfChange = timeOfChange
                                                       };
            return newParams;
        }
    }


}
