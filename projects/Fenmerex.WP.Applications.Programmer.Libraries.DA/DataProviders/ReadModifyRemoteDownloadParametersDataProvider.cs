/*
 * Reads and writes a tachograph's remote-download and CAN2 settings over the K-line link, turning
 * each raw device value into a ReadModify entry with its current option and option list. Reads go
 * through FormatDisplayRemoteDownloadParameters, which returns a value paired with an error code.
 * An entry is built only when KLineMessageRoutines.CheckForParameterSupported accepts that code.
 * Saves go from SaveReadModifyParams through SaveSingleReadModifyParameter, which maps each
 * parameter type to a K-line RDI type and hands it to one of two update methods that call
 * FormatSendRemoteDownloadParameters. The model name decides which parameters exist, and the
 * parsed tachograph version gates some of them.
 */
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Model-specific provider for remote-download parameters. TachoType, InterfaceComms and
    /// CommsState are used from the base class. The value-list helper, built from the model's
    /// parameter mappings, supplies each entry's options.
    /// </summary>
    public class ReadModifyRemoteDownloadParametersDataProvider : ReadModifyBaseDataProvider
    {
        #region Private Members
        /// <summary>
        /// Last byte-valued read and its error code. Each read step overwrites it, so it only means
        /// something right after the call that set it.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse = null;
        /// <summary>
        /// Same pattern for single-flag reads such as CAN2 on/off and CAN2 remote download.
        /// </summary>
        private Tuple<bool, EnumErrorCode> _boolResponse = null;
        /// <summary>
        /// Last compound QUARIREX read, which carries both CAN2 flags in one result.
        /// </summary>
        private Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> _quarirexResponse = null;
        /// <summary>
        /// Instance used for session start, security access, fingerprint writing and tester
        /// present. The support check is called statically on the class instead.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// Model parsed from the tacho type's id in the constructor. It is used to build the
        /// parameter mappings and to tag the version-parse exception.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        private ParameterMappings _params;
        /// <summary>
        /// Maps a parameter key and a raw value string to the current option and the full option
        /// list of an entry.
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Status of the latest step in the SE5000 setup. Each step overwrites it, and only the
        /// session-start and security-access results decide whether later steps run.
        /// </summary>
        private KlineHeader.responseMesssage responseMessage;
        /// <summary>
        /// Companion CAN2 flag entry set by GetQUARIREXRemoteDownloadCAN2Parameters but not
        /// returned to callers. The compound save reads its value, so it stays null until a
        /// QUARIREX read has run on this instance.
        /// </summary>
        private ReadModify _CAN2TC01;
        /// <summary>
        /// Holds the same object as the wake-up entry handed back by the QUARIREX read.
        /// </summary>
        private ReadModify _CAN2WakeUpOnD3;
        #endregion

        #region Public Methods
        /// <summary>
        /// Order matters here: the model must be parsed before ParameterMappings is built from it,
        /// and the helper needs the mappings. Enum.Parse matches the id's name ignoring case and
        /// throws ArgumentException when no member matches. The casts to ITachoTypeExt throw
        /// InvalidCastException if the tacho type does not implement it.
        /// </summary>
        public ReadModifyRemoteDownloadParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState) :
            base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;

            // Comms state is kept in the supplied object rather than a local field, so whoever
            // supplied it sees the open and save-initialised flags this provider sets.
            CommsState = commsState;
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0);
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }
        #endregion
        /// <summary>
        /// Turns a device flag into the raw strings passed to GetCurrentOption. true gives "True",
        /// which is lowercased to "true" and so becomes "1"; false gives "0". ValueToBool reverses
        /// this for saves.
        /// </summary>
        private static string BoolToString(bool val)
        {
            return val.ToString().ToLowerInvariant() == "true" ? "1" : "0";
        }
        /// <summary>
        /// Builds the full list for the connected model by reading each parameter in turn. Entries
        /// the device reports as unsupported are left out. A model name outside the two handled
        /// groups yields an empty list.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayRemoteDownloadParameters fnFormat = new FormatDisplayRemoteDownloadParameters();
            List<ReadModify> parameters = new List<ReadModify>();

            KlineHeader.responseMesssage response;
            // Opens the link only when it is not already open. The stored flag then records
            // whether opening succeeded, so a failed open is tried again on the next call.
            if (!CommsState.CommsOpen)
            {
                // Ignore the message.
                response = OpenComms();
                CommsState.CommsOpen = response.status;
            }
            // SE5000 models go through session start, security access, a fingerprint write and
            // tester present before any reads here. This sequence runs on every call to this
            // method, not only the first.
            if ((TachoType.TachoId == EnumSupportedTachographModel.SE5000)||(TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt))
            {
                // If the session fails to start, security access, the fingerprint write and tester
                // present are all skipped, but the reads below still run.
                responseMessage = kLineMessageRoutines.StartKlineSession(InterfaceComms, 0x02, true);
                InterfaceComms.Wait(20);

                if (responseMessage.status)
                {
                    // Security access runs only inside an open session, and its result is the only
                    // one here that changes shared state.
                    responseMessage = kLineMessageRoutines.TachoDigitalSE5000CSSecurityAccess(InterfaceComms);
                    if (responseMessage.status)
                    {
                        // Set only on a successful security access; a failure leaves the flag as
                        // it was.
                        CommsState.SaveInitialised = true;
                    }
                    InterfaceComms.Wait(20);
                    // The fingerprint is written under the model's own name string. Its result
                    // overwrites responseMessage and nothing checks it afterwards.
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000)
                    {
                        responseMessage = kLineMessageRoutines.WriteFingerPrint(InterfaceComms, "SE5000", _fingerprint);
                    }
                    else
                    {
                        responseMessage = kLineMessageRoutines.WriteFingerPrint(InterfaceComms, "SE5000_Connekt", _fingerprint);
                    }
                    
                    InterfaceComms.Wait(20);
                    // Tester present starts after the fingerprint so the session is kept alive for
                    // the reads that follow.
                    kLineMessageRoutines.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.SECURITY_ACCESS);
                    InterfaceComms.Wait(50);
                }
                
            }

            // The switch uses the model name string, while the session block above used the model
            // enum. Both must agree for an SE5000 to get both the setup and its reads.
            switch (TachoType.TachoNameId)
            {
                case "1381":
                case "1381_1C":
                    // The compound read returns both CAN2 flags. Its converter also refreshes
                    // _CAN2TC01 for a later compound save.
                    _quarirexResponse = fnFormat.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_quarirexResponse.Item2))
                    {
                        ReadModify[] quarirexRdis = new ReadModify[2];
                        double tachoVersion = GetTachoVersion(((ITachoTypeExt)TachoType).Version);

                        quarirexRdis = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);
                        // Every option of the compound entries is disabled, so none of them can be
                        // chosen from this list.
                        foreach (ReadModify quarirexRdi in quarirexRdis)
                        {
                            foreach (ReadModify.ValueListItem Vli in quarirexRdi.ValueList)
                            {
                                Vli.Enabled = false;
                            }
                        }

                        foreach (ReadModify rm in quarirexRdis)
                        {
                            parameters.Add(rm);
                        }

                    }
                    // CAN2 remote download is read on its own, so it is added even when the
                    // compound read was unsupported.
                    _boolResponse = fnFormat.FormatCAN2RemoteDownload(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                    {
                        parameters.Add(GetCAN2RemoteDownload(BoolToString(_boolResponse.Item1)));
                    }
                    break;

                case "SE5000":
                case "SE5000_Connekt":
                    // The version is parsed once up front. A version the parser rejects throws
                    // here, before any SE5000 parameter is read.
                    double tachoVersion1 = GetTachoVersion(((ITachoTypeExt)TachoType).Version);


                    _byteResponse = fnFormat.FormatRemoteDownloadActivationStatus(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // Each byte becomes its decimal string in the invariant culture before the
                        // option lookup; for example, byte 1 becomes "1".
                        parameters.Add(GetRemoteDownloadActivationStatus(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = fnFormat.FormatRemoteDownloadCANConfig(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        parameters.Add(GetRemoteDownloadCANConfig(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The A-CAN setting is read only from version 7.6 on, or for the Connekt model
                    // at any version. For example, "7.5" on a plain SE5000 skips it. A version
                    // starting with "A" parses to 1.0 and also skips it unless the model is
                    // Connekt.
                    if ((tachoVersion1 >= 7.6) || ((TachoType.TachoNameId == "SE5000_Connekt")))
                    {
                        _byteResponse = fnFormat.FormatRemoteDownloadACANConfig(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetRemoteDownloadACANConfig(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                    }

                    _byteResponse = fnFormat.FormatRemoteDownloadCardWriting(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        parameters.Add(GetRemoteDownloadCardWriting(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = fnFormat.FormatShowRemoteDownload(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        parameters.Add(GetShowRemoteDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = fnFormat.FormatCANWakeup(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        parameters.Add(GetRemoteDownloadCANWakeup(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The five driver-card settings below are read only for the Connekt model.
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteResponse = fnFormat.FormatShowDriverCardDownload(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetShowDriverCardDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        _byteResponse = fnFormat.FormatRequestCardDownload(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetRequestCardDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        _byteResponse = fnFormat.FormatConfirmedDriverActivity(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetConfirmedDriverActivity(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        _byteResponse = fnFormat.FormatEnableDriverCardDlQuestion(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetEnableDriverCardDlQuestion(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        _byteResponse = fnFormat.FormatEnableDriverCardDlMenu(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            parameters.Add(GetEnableDriverCardDlMenu(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                    }

                    break;
            }

            // Entries come back in the order they were read above.
            return parameters;
        }

        /// <summary>
        /// Turns the version string into a number for the 7.6 gates. Any string starting with "A"
        /// counts as 1.0 without parsing. Otherwise it is parsed with the invariant culture,
        /// allowing only digits and a decimal point, so "7.6" gives 7.6, while "7,6", "-7" or "
        /// 7.6" fail and throw.
        /// </summary>
        private double GetTachoVersion(string version)
        {
            double convertedValue = -1.0;
            // An empty string has no first character, so Substring throws
            // ArgumentOutOfRangeException before any parse.
            if (version.Substring(0, 1) == "A")
            {
                convertedValue = 1.0;
            }
            else if (!Double.TryParse(version, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out convertedValue))
            {
                // The failure carries the read-version error code, plus the model and the raw
                // string for diagnosis.
                throw new SyleliaException(String.Format("Failure trying to parse an tachograph version number of: {0}.", version),
                    EnumErrorCode.KLINE_MODIFY_PARAMETERS_READ_VERSION, new SyleliaAppExtendedExceptionInfo() { TachoType = _enumTacho, SupportingData = "version = " + version });
            }
            return convertedValue;
        }

        /// <summary>
        /// Re-reads one parameter of the given type from the device. It returns null when the
        /// device reports the parameter unsupported, when a model or version check fails, or when
        /// the type has no case below.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayRemoteDownloadParameters fnFormat = new FormatDisplayRemoteDownloadParameters();
            ReadModify readModifyParameter = null;

            try
            {
                KlineHeader.responseMesssage response;
                // This is the same open step as in the full read, but no SE5000 session or
                // security setup runs here.
                if (!CommsState.CommsOpen)
                {
                    // Ignore the message.
                    response = OpenComms();
                    CommsState.CommsOpen = response.status;
                }

                switch (parameterType)
                {
                    // CAN2 on/off is read only through this single-read path, never in the full
                    // list.
                    case ReadModifyParameterType.CAN2OnOff:
                        _boolResponse = fnFormat.FormatCAN2OnOff(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                        {
                            readModifyParameter = GetCAN2OnOff(BoolToString(_boolResponse.Item1));
                        }
                        break;
                    // Only the wake-up entry is returned. The companion TC01 entry is refreshed in
                    // _CAN2TC01 as a side effect, which a later compound save uses.
                    case ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters:
                        ReadModify[] quarirexRdis = new ReadModify[2];
                        _quarirexResponse = fnFormat.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_quarirexResponse.Item2))
                        {
                            quarirexRdis = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);
                            readModifyParameter = quarirexRdis[0];
                        }
                        break;
                    case ReadModifyParameterType.RemoteDownloadOnCAN2:
                        _boolResponse = fnFormat.FormatCAN2RemoteDownload(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                        {
                            readModifyParameter = GetCAN2RemoteDownload(BoolToString(_boolResponse.Item1));
                        }
                        break;
                    case ReadModifyParameterType.RemoteDownloadActivationStatus:
                        _byteResponse = fnFormat.FormatRemoteDownloadActivationStatus(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameter = GetRemoteDownloadActivationStatus(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        }
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANConfig:
                        _byteResponse = fnFormat.FormatRemoteDownloadCANConfig(InterfaceComms, TachoType.TachoNameId);
                        readModifyParameter = GetRemoteDownloadCANConfig(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;

                    case ReadModifyParameterType.RemoteDownloadACANConfig:
                        // This is the same gate as in the full read: version 7.6 or later, or the
                        // Connekt model; otherwise null is returned without a device read. A
                        // version that fails to parse throws, and the catch below rewraps it.
                        double tachoVersion = GetTachoVersion(((ITachoTypeExt)TachoType).Version);
                        if ((tachoVersion >= 7.6)||(TachoType.TachoNameId=="SE5000_Connekt"))
                        {
                            _byteResponse = fnFormat.FormatRemoteDownloadACANConfig(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                readModifyParameter = GetRemoteDownloadACANConfig(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        break;
                    
                    case ReadModifyParameterType.RemoteDownloadCardWriting:
                        _byteResponse = fnFormat.FormatRemoteDownloadCardWriting(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameter = GetRemoteDownloadCardWriting(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        }
                        break;
                    case ReadModifyParameterType.ShowRemoteDownload:
                        _byteResponse = fnFormat.FormatShowRemoteDownload(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameter = GetShowRemoteDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        }
                        break;

                    case ReadModifyParameterType.RemoteDownloadCANWakeup:
                        _byteResponse = fnFormat.FormatCANWakeup(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParameter = GetRemoteDownloadCANWakeup(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        }
                        break;

                    // Driver-card entries are read only for Connekt; other models get null.
                    case ReadModifyParameterType.ShowDriverCardDownload:
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            _byteResponse = fnFormat.FormatShowDriverCardDownload(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                readModifyParameter = GetShowDriverCardDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        break;

                    case ReadModifyParameterType.CardDownloadRequest:
                        if (TachoType.TachoNameId == "SE5000_Connekt")
                        {
                            _byteResponse = fnFormat.FormatRequestCardDownload(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                readModifyParameter = GetRequestCardDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any failure, including the version-parse exception, is rewrapped with the
                // single-parameter read code, and the original is kept as the inner exception.
                throw new SyleliaCommunicationException("parameter not read", ex, EnumErrorCode.KLINE_MODIFY_PARAMETERS_READ_SINGLE_PARAM_FAILURE, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId });
            }

            return readModifyParameter;
        }

        /// <summary>
        /// Writes one value to the device and returns whether the write succeeded. SE5000 models
        /// take the byte writes in the first switch, and other models take only the CAN2
        /// remote-download flag write. The second switch then handles three types for every model.
        /// A type handled by neither switch returns false without any device traffic.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            FormatSendRemoteDownloadParameters fnFormat = new FormatSendRemoteDownloadParameters();
            bool success = false;

            try
            {
                if ((TachoType.TachoNameId == "SE5000") || (TachoType.TachoNameId == "SE5000_Connekt"))
                {
                    switch (digitalParam)
                    {
                        case KlineDigitalRDITypes.CAN2BootloaderOrRemoteDownload:
                            // On SE5000 models the CAN2 remote-download choice is written as a
                            // byte through the CAN config write; for example, "1" becomes byte 1.
                            // A value above 255 makes Convert.ToByte throw OverflowException.
                            success = fnFormat.FormatRemoteDownloadCANConfig(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            break;
                        case KlineDigitalRDITypes.ModifyCAN2WakeUp:
                            // CAN wake-up is written at system-level security. The standard level
                            // is restored only after a successful write, so a failed write leaves
                            // system level in place.
                            SecurityLevelDataProvider sldp = new SecurityLevelDataProvider(InterfaceComms);
                            sldp.SetToSystemLevelSecurity();
                            success = fnFormat.FormatCANWakeUp(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            if (success)
                            {
                                sldp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                            }
                            break;
                        case KlineDigitalRDITypes.ModifyGenericByte:
                            // Version 7.6 or later writes under raised security, and a Connekt
                            // below 7.6 writes without raising it. Any other model or version
                            // throws. A Connekt at 7.6 or above takes the first branch.
                            double tachoVersion = GetTachoVersion(((ITachoTypeExt)TachoType).Version);
                            
                            if (tachoVersion >= 7.6)
                            {
                                sldp = new SecurityLevelDataProvider(InterfaceComms);
                                sldp.SetToSystemLevelSecurity();
                                success = fnFormat.FormatRemoteDownloadACANConfig(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                                if (success)
                                {
                                    sldp.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                                }
                            }
                            else if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatRemoteDownloadACANConfig(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            else
                            {
                                // The exception is rethrown unchanged by the
                                // SyleliaCommunicationException handler below, so the caller sees this
                                // message and code.
                                throw new SyleliaCommunicationException( "Incorrect tacho type when processing parameter 0xFD80",
                                    EnumErrorCode.KLINE_MODIFY_PARAMETERS_SAVE_SINGLE_PARAM_TYPE, 
                                    new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId, SupportingData = "Tacho Version  = " + tachoVersion });
                            }
                            break;
                        case KlineDigitalRDITypes.ShowDriverCardDownload:
                            // Each driver-card write runs only for Connekt; on a plain SE5000,
                            // success stays false.
                            if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatShowDriverCardDownload(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            break;
                        case KlineDigitalRDITypes.ModifyRequestCardDownload:
                            if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatRequestCardDownload(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            break;
                        case KlineDigitalRDITypes.ModifyConfirmedDriverActivity:
                            if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatConfirmedDriverActivity(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            break;
                        case KlineDigitalRDITypes.ModifyEnableDriverCardDlQuestion:
                            if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatEnableDriverCardDlQuestion(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            break;
                        case KlineDigitalRDITypes.ModifyEnableDriverCardDlMenu:
                            if (TachoType.TachoNameId == "SE5000_Connekt")
                            {
                                success = fnFormat.FormatEnableDriverCardDlMenu(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                            }
                            break;
                    }
                }
                else 
                {
                    // Models outside the SE5000 family store the CAN2 remote-download choice as a
                    // flag, so only the exact string "1" writes true.
                    if (digitalParam == KlineDigitalRDITypes.CAN2BootloaderOrRemoteDownload)
                    {
                        success = fnFormat.FormatCAN2RemoteDownload(InterfaceComms, TachoType.TachoNameId, ValueToBool(value), 110);
                    }
                }
                // This switch runs after the model-specific one for every model. Its three types
                // never appear in the first switch, so it never overwrites a result set there.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.CAN2OnOff:
                        success = fnFormat.FormatCAN2OnOff(InterfaceComms, TachoType.TachoNameId, ValueToBool(value), 110);
                        break;
                    case KlineDigitalRDITypes.ModifyCardWritingEnable:
                        success = fnFormat.FormatRemoteDownloadCardWriting(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                        break;
                    case KlineDigitalRDITypes.ModifyShowRemoteDownload:
                        success = fnFormat.FormatShowRemoteDownload(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                        break;
                } 

                // Success reflects only the single write chosen above; nothing reads the value
                // back to confirm it.
                return success;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as non-numeric text reaching Convert.ToByte, is
                // rewrapped as a general exception.
                throw new Exception("General Exception", e.InnerException);
            }
        }
        /// <summary>
        /// Writes a setting made of more than one flag. The only handled case sends both CAN2 flags
        /// together: the wake-up value comes from the edited entry and the TC01 value from
        /// _CAN2TC01 as last read, so a QUARIREX read must come before this call.
        /// </summary>
        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendRemoteDownloadParameters fnFormat = new FormatSendRemoteDownloadParameters();
            bool success = false;
            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.VDOCAN2Configuration:
                        // Both raw values are option strings such as "1" or "0".
                        // ValueToQUARIREXParams takes the TC01 value first, which matches the
                        // argument order below.
                        string rx0x353 = ReadModifyValueListHelper.ValueFromValueList(compoundParams[0]);
                        string rx0x1A0 = ReadModifyValueListHelper.ValueFromValueList(_CAN2TC01);

                        success = fnFormat.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId, ValueToQUARIREXParams(rx0x1A0, rx0x353), 110);
                        break;
                }

                // Any other RDI type falls through and returns false without a write.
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
        /// Saves every dirty entry one at a time and carries on past failures, returning false if
        /// any save failed. A saved entry is marked clean, and a failed one stays dirty so a later
        /// call can retry it. An exception from a single save stops the loop and leaves later
        /// entries unsaved.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool allParamsSaved = true;
            ReadModify parameter = null;

            // Comms are prepared once for the whole batch rather than once per entry.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                parameter = readModifyParams[i];
                if (parameter.IsDirty)
                {
                    // Unlikely that attempt for all params will fail, but back-up just in case.
                    EnumReadModifyDataProviderSaveSingleParameterResult result = SaveSingleReadModifyParameter(readModifyParams, parameter.Type);
                    // On a QUARIREX Cockpit model, every dirty entry comes back Failed, because
                    // CanTachoSaveSingleParams refuses the save before any write.
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                    {
                        allParamsSaved = false;
                    }
                    else
                    {
                        parameter.IsDirty = false;
                    }
                }
            }

            return allParamsSaved;
        }

        /// <summary>
        /// Same behaviour as SaveReadModifyParams, so only dirty entries are written.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Finds the entry of the given type, converts its chosen option back to a raw string and
        /// routes it to the matching K-line write. It returns Success only when that write reports
        /// success. A type with no case below, or a model that CanTachoSaveSingleParams refuses,
        /// returns Failed.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool success = false;
            ReadModify parameter = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // Default to ignoring call for tachographs that will not support this.
            if (CanTachoSaveSingleParams())
            {
                switch (parameter.Type)
                {
                    case ReadModifyParameterType.CAN2OnOff:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CAN2OnOff, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters:
                        ReadModify[] compoundParams = new ReadModify[1];
                        // The compound entry is looked up again by type, which gives the same
                        // entry as parameter above. Its dirty flag is cleared in the list before
                        // the write runs, whatever the outcome of the write.
                        compoundParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters);
                        // Quick & dirty fix!
                        int index = readModifyParams.IndexOf(compoundParams[0]);
                        readModifyParams[index].IsDirty = false;
                        success = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.VDOCAN2Configuration, compoundParams);
                        break;
                    case ReadModifyParameterType.RemoteDownloadOnCAN2:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CAN2BootloaderOrRemoteDownload, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.RemoteDownloadActivationStatus:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyRemoteDownloadActivationStatus, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANConfig:
                        // This maps to the same RDI type as RemoteDownloadOnCAN2, so on SE5000
                        // both go through the CAN config byte write and on other models through
                        // the CAN2 flag write.
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CAN2BootloaderOrRemoteDownload, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.RemoteDownloadACANConfig:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyGenericByte, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCardWriting:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyCardWritingEnable, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.ShowRemoteDownload:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyShowRemoteDownload, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANWakeup:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyCAN2WakeUp, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.ShowDriverCardDownload:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ShowDriverCardDownload, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.CardDownloadRequest:
                        // The card-download request is a typed number rather than an option, so
                        // its raw Value is sent as it is; for example, "12" becomes byte 12.
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyRequestCardDownload, parameter.Value);
                        break;
                    case ReadModifyParameterType.EnableDriverCardDlQuestion:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyEnableDriverCardDlQuestion, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.EnableDriverCardDlMenu:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyEnableDriverCardDlMenu, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                    case ReadModifyParameterType.ConfirmedDriverActivity:
                        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.ModifyConfirmedDriverActivity, ReadModifyValueListHelper.ValueFromValueList(parameter));
                        break;
                }
            }

            // A false result from a write and a refused model both map to Failed, so the caller
            // cannot tell them apart.
            return success ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }

        /// <summary>
        /// Only the three QUARIREX Cockpit Premium models are refused; every other model, including
        /// the SE5000 family, may save single parameters.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.QUARIREX_Cockpit_Premium_Version1:
                case EnumSupportedTachographModel.QUARIREX_Cockpit_Premium_Version1C:
                case EnumSupportedTachographModel.QUARIREX_Cockpit_Premium_Version2:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Each builder below pairs a resource label with the current option and option list that
        /// the helper finds for a fixed parameter key. That key is what ties the entry to its
        /// option list.
        /// </summary>
        private ReadModify GetCAN2OnOff(string value)
        {
            int parameter = 0xFD32;

            return new ReadModify(ReadModifyParameterType.CAN2OnOff, WPResources.CAN2,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        /// <summary>
        /// Builds both CAN2 entries from one compound read and looks both flags up in the same
        /// option list. Only the wake-up entry is returned; the TC01 entry is kept in a field for
        /// the compound save.
        /// </summary>
        private ReadModify[] GetQUARIREXRemoteDownloadCAN2Parameters(QUARIREXRemoteDownloadCAN2Parameters value)
        {
            int parameter = 0xFD3A;

            ReadModify[] quarirexRdis = new ReadModify[1];
            quarirexRdis[0] = new ReadModify(ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters, WPResources.CAN2WakeUpOnD3,
                _ValListHelper.GetCurrentOption((ushort)parameter, BoolToString(value.CAN2WakeUpOnD3)),
                _ValListHelper.GetValueList((ushort)parameter), true);
            _CAN2WakeUpOnD3 = quarirexRdis[0];
            _CAN2TC01 = new ReadModify(ReadModifyParameterType.CAN2TC01OnOff, "CAN2TC01OnOff",
                _ValListHelper.GetCurrentOption((ushort)parameter, BoolToString(value.CAN2TC01OnOff)),
                _ValListHelper.GetValueList((ushort)parameter), true);
            return quarirexRdis;
        }
        
        /// <summary>
        /// Uses the same key as GetRemoteDownloadCANConfig, so both entries share one option list.
        /// </summary>
        private ReadModify GetCAN2RemoteDownload(string value)
        {
            int parameter = 0xFD81;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadOnCAN2, WPResources.CAN2RemoteDownload,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        /// <summary>
        /// Built with only a label and a current option, without the option list the other entries
        /// carry.
        /// </summary>
        private ReadModify GetRemoteDownloadActivationStatus(string value)
        {
            int parameter = 0xFD62;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadActivationStatus, WPResources.RemoteDownloadActivationStatus,
                _ValListHelper.GetCurrentOption((ushort)parameter, value));
        }

        private ReadModify GetRemoteDownloadCANConfig(string value)
        {
            int parameter = 0xFD81;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadCANConfig, WPResources.RemoteDownloadCCANConfig,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetRemoteDownloadACANConfig(string value)
        {
            int parameter = 0xFD80;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadACANConfig, WPResources.RemoteDownloadACANConfig,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetRemoteDownloadCardWriting(string value)
        {
            int parameter = 0xFD63;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadCardWriting, WPResources.RemoteDownloadCardWriting,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetShowRemoteDownload(string value)
        {
            int parameter = 0xFD65;

            return new ReadModify(ReadModifyParameterType.ShowRemoteDownload, WPResources.ShowRemoteDownload,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetRemoteDownloadCANWakeup(string value)
        {
            int parameter = 0xFD66;

            return new ReadModify(ReadModifyParameterType.RemoteDownloadCANWakeup, WPResources.CANWakeUp,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetShowDriverCardDownload(string value)
        {
            int parameter = 0xFE66;

            return new ReadModify(ReadModifyParameterType.ShowDriverCardDownload, WPResources.ShowDriverCardDownload,
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        /// <summary>
        /// Built as a numeric byte entry, with 0 and 255 given as bounds in its metadata instead of
        /// an option list, so the raw device value is shown as it is.
        /// </summary>
        private ReadModify GetRequestCardDownload(string value)
        {
            return new ReadModify(ReadModifyParameterType.CardDownloadRequest, WPResources.RequestCardDownload, value,
                new ReadModifyParameterMetadata(KeyboardDataType.Byte, 1, 3, 
                    0d, 255d, KeyboardInputType.Numeric));
        }
        /// <summary>
        /// Labels for the three Connekt-only driver-card entries come from Utils.Translate with a
        /// key rather than from a WPResources property.
        /// </summary>
        private ReadModify GetEnableDriverCardDlMenu(string value)
        {
            int parameter = 0xFE65;


            return new ReadModify(ReadModifyParameterType.EnableDriverCardDlMenu, Utils.Translate("WPEnableDriverCardDlMenu"),
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }

        private ReadModify GetEnableDriverCardDlQuestion(string value)
        {
            int parameter = 0xFE64;


            return new ReadModify(ReadModifyParameterType.EnableDriverCardDlQuestion, Utils.Translate("WPEnableDriverCardDlQuestion"),
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);

        }

        private ReadModify GetConfirmedDriverActivity(string value)
        {
            int parameter = 0xFE62;


            return new ReadModify(ReadModifyParameterType.ConfirmedDriverActivity, Utils.Translate("WPConfirmedDriverActivity"),
                _ValListHelper.GetCurrentOption((ushort)parameter, value),
                _ValListHelper.GetValueList((ushort)parameter), true);
        }
        /// <summary>
        /// Convert.ToUInt16 throws FormatException for non-numeric text and OverflowException above
        /// 65535; null gives 0.
        /// </summary>
        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Byte conversion follows the same rules and uses the current culture: "255" gives 255,
        /// "256" throws OverflowException, and null gives 0.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Builds the compound write payload from two raw option strings; each flag is true only
        /// when its string is exactly "1".
        /// </summary>
        internal static QUARIREXRemoteDownloadCAN2Parameters ValueToQUARIREXParams(string can2TC01OnOff, string can2WakeUpOnD3)
        {
            return new QUARIREXRemoteDownloadCAN2Parameters()
            {
                CAN2TC01OnOff = ValueToBool(can2TC01OnOff),
                CAN2WakeUpOnD3 = ValueToBool(can2WakeUpOnD3),
            };
        }
        /// <summary>
        /// Reverses BoolToString for saves: only "1" is true, so "0", "true", " 1" and null all
        /// give false.
        /// </summary>
        internal static bool ValueToBool(string value)
        {
            if (value == "1") 
                return true;
            else
                return false;
        }
    }
}
