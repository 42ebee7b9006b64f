/*
 * Reads the CAN bus settings of a connected tachograph over the K-Line link, turns each raw value
 * into a ReadModify entry with a value list or keyboard metadata, and turns edited entries back
 * into bytes for the device. Reading opens comms on demand, then chooses by tacho name which
 * settings to query. Each query returns a value and an error code, and only supported values
 * become entries. Saving walks the dirty entries and sends each one by type to a digital or
 * analogue write, some inside a raised security level. The TCO states, TCO events and DSRC records
 * and the CAN2 wake-up entry are captured while reading and reused when writing, so the matching
 * read must come before those saves.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    using Kline.Parameters.Additional.ValueLists;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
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
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Class to handle all of the reading of Read\Modify canbus parameters
    /// </summary>
    public class ReadModifyCanParametersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Timeout used when writing parameters to a digital tacho
        /// </summary>
        private const byte VelocityTimeout = 110;

        /// <summary>
        /// Timeout used when writing parameters to an analogue tacho
        /// </summary>
        private const byte AnalogueTimeout = 123;

        #region Reading Variables
        #region Tuple Variables for return values from Formatters
        /// <summary>
        /// These four tuple fields hold the result of the last formatter call: the decoded value
        /// and an error code. They are reused from one query to the next, so each one only holds
        /// the most recent answer of its type. An Item1 value is used only after its Item2 has
        /// passed CheckForParameterSupported.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        private Tuple<byte[], EnumErrorCode> _byteArrayResponse;
        private Tuple<bool, EnumErrorCode> _boolResponse;
        private Tuple<ushort, EnumErrorCode> _ushortResponse;
        #endregion

        /// <summary>
        /// Enumerated Tacho Type variable for compariton purposes
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;

        /// <summary>
        /// Storage for the parameter mappings for data types and value lists
        /// </summary>
        private ParameterMappings _params;

        /// <summary>
        /// Class to help to get current value list options when constructing RDI Parameters
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;
        #endregion

        #region Saving Variables
        /// <summary>
        /// Store the reference of the Kline fingerprint received from the higher level protocol identifier 
        /// programming the <see cref="tacho" />.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// Store the QUARIREX RD download CAN2 parameters
        /// </summary>
        private Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> _quarirexResponse;

        /// <summary>
        /// Set while the CAN2 remote-download parameters are built. It refers to the same CAN2TC01
        /// object that is placed in the list returned to the caller.
        /// </summary>
        private ReadModify _CAN2TC01;

        /// <summary>
        /// NG variant
        /// </summary>
        private ReadModify _CAN2WakeUpOnD3;

        /// <summary>
        /// Holds the result of the extra K-Line session started for SE5000_ExaktDuo2. It is passed
        /// to CheckForException straight after it is set.
        /// </summary>
        private responseMesssage responseMessage;
        #endregion

        #region Local Variables
        /// <summary>
        /// Storage for the original TCO States value received from the tacho
        /// </summary>
        private byte[] _canTCOStatesOriginalValue;

        /// <summary>
        /// Storage for the original TCO Events value received from the tacho
        /// </summary>
        private byte[] _canTCOEventsOriginalValue;

        /// <summary>
        /// Storage for the original DSRC CAN select value received from the tacho
        /// </summary>
        private byte[] _dsrcCanSelectOriginalValue;

        /// <summary>
        /// Storage for the original DSRC Source value received from the tacho
        /// </summary>
        private byte[] _dsrcSourceOriginalValue;
        #endregion


        /// <summary>
        /// Instance of  <see cref="IKLineMessageRoutines" />   providing methods for starting and closing a KLine session, protocol timing and response formatting.
        /// </summary>
        protected readonly IKLineMessageRoutines _kLine = new KLineMessageRoutines();

        #region Constructor
        /// <summary>
        /// Base Initializes a new instance of the <see cref="ReadModifyCanParametersDataProvider" /> class.
        /// </summary>
        /// <param name="tachoType">The tacho type.</param>
        /// <param name="interfaceComms">The interface comms.</param>
        /// <param name="fingerprint">The fingerprint.</param>
        /// <param name="commsState">State of the comms.</param>
        public ReadModifyCanParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            // Kept for the InitialiseCommsForSaving call made at the start of
            // SaveReadModifyParams.
            _fingerprint = fingerprint;
            // The comms state object is the one passed in. When the read methods open comms they
            // write CommsOpen back to it, so anyone holding the same object sees the flag change.
            CommsState = commsState;
            // The tacho id must parse as a model name, otherwise Enum.Parse throws.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The version and software build type choose which value lists apply.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, ((ITachoTypeExt)tachoType).SoftwareBuildType);
            // Every Get builder in this class goes through this helper. It maps a raw value string
            // onto its current option and returns the full option list for a given RDI id, using
            // the mappings chosen in the constructor.
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }
        #endregion

        #region Reading Methods
        /// <summary>
        /// Gets the read modify parameter value list lines.
        /// </summary>
        /// <returns></returns>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            // A new formatter is made for each call. Each Format method used below takes the
            // interface comms and the tacho name and returns a tuple of the decoded value and an
            // error code.
            FormatDisplayCANParameters kline = new FormatDisplayCANParameters();
            List<ReadModify> readmodifyParams = new List<ReadModify>();

            // Comms are opened only when the state says they are closed. The open flag takes the
            // status returned by OpenComms, so a failed open leaves CommsOpen false, and the reads
            // below still run.
            if (!CommsState.CommsOpen)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // This model needs its own K-Line session opened before any parameter can be read.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_ExaktDuo2)
            {
                responseMessage = KLine.StartKlineSession(InterfaceComms, 2, true);
                KLine.CheckForException(responseMessage); //handle supported status
            }

            // The output shaft factor is queried for every model before the switch. Whenever it is
            // supported it is therefore the first entry in the list. The raw unsigned value is
            // scaled to a decimal in GetPulsesPerRevolutionOfOutputShaft.
            _ushortResponse = kline.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId);

            if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
            {
                readmodifyParams.Add(GetPulsesPerRevolutionOfOutputShaft(_ushortResponse.Item1));
            }

            // The switch uses the TachoNameId string rather than the model enum. A name that is
            // not listed adds nothing beyond the shaft factor. Inside each case the queries run in
            // a fixed order, and that order is the order of the entries in the returned list.
            switch (TachoType.TachoNameId)
            {
                case "Efkon":
                case "Intellic_1C":
                case "1324":
                case "Smartach":

                    // These four names read only the CAN type, plus the DSRC selection when the
                    // model is the single-CAN Efkon.
                    _byteResponse = kline.FormatCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // The byte is turned into an invariant-culture string because the value
                        // list helper matches options by their string key. For example, a raw 2 is
                        // looked up as "2".
                        readmodifyParams.Add(GetCANbusType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // dlt 3506
                    if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381_SingleCAN)
                    {
                        // The DSRC record is read only for the single-CAN Efkon model within this
                        // group of names.
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            // GetDsrcCanSelection is called once for each index. Each call parses
                            // the same bytes again and stores them again as the original DSRC
                            // value. For the single-CAN model it returns a two-element array, so
                            // only indexes 0 and 1 are taken here.
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[0]);
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[1]);
                        }
                    }

                    break;
                // The 1381 names read the widest set of settings: CAN type, heartbeat reset,
                // out-of-scope warning, both baud rates, CAN2 on/off and the CAN2 remote-download
                // settings. The DSRC record is added only for the dual-CAN Efkon model.
                case "1381":
                case "1381_1C":
                    _byteResponse = kline.FormatCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANbusType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetResetHeartbeatMessage(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatOutOfScopeWarning(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetOutOfScopeWarning(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCAN1BaudRate(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCAN1BaudRate(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // CAN2 on/off arrives as a bool. It is turned into "1" or "0" before the value
                    // list lookup, because those are the option keys.
                    _boolResponse= kline.FormatCAN2OnOff(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                        readmodifyParams.Add(GetCAN2OnOff(BoolToString(_boolResponse.Item1)));

                    _byteResponse = kline.FormatCAN2BaudRate(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCAN2BaudRate(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The remote-download answer is a compound structure holding two flags. Only
                    // the CAN2TC01 flag becomes a visible entry.
                    _quarirexResponse = kline.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_quarirexResponse.Item2))
                    {
                        // This two-element array is replaced by the array that the builder
                        // returns, which has one element. So only the CAN2TC01 entry is added from
                        // this block.
                        var compundParams = new ReadModify[2];

                        // we need to check if the tacho supports CAN2 Wakeup on drivers activity
                        double version = GetTachoVersion(((ITachoTypeExt)TachoType).Version);
                        // Before version 2 the CAN2 remote-download options are still shown, but
                        // every choice is disabled so that they cannot be edited.
                        bool bConvert = version >= 2;

                        // Besides returning the CAN2TC01 entry, this call stores the wake-up entry
                        // in _CAN2WakeUpOnD3. The CAN2 save later reads that field, so this read
                        // has to happen before the CAN2 remote-download setting can be written.
                        compundParams = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);

                        // The version comes from GetTachoVersion, which throws when the string
                        // does not parse. Example: version "1.5" gives 1.5, so every option of the
                        // entry is disabled. Version "2.0" leaves the options as the value list
                        // built them.
                        if (!bConvert)
                        {
                            foreach (ReadModify cpd in compundParams)
                            {
                                foreach (var item in cpd.ValueList)
                                    item.Enabled = false;
                            }
                        }

                        foreach (var cp in compundParams)
                        {
                            readmodifyParams.Add(cp);
                        }
                    }

                    // dlt 3506
                    if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381)
                    {
                        // The dual-CAN Efkon model reads all three DSRC fields: selection, address
                        // and PGN.
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            // Each index is a separate call to the builder. Index 2 exists only in
                            // the three-element arrays built for Efkon_DTCO1381 and
                            // SE5000_Connekt.
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[0]);
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[1]);
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[2]);
                        }
                    }

                    break;
                case "2200":
                case "2400":

                    // The 2200 and 2400 names read heartbeat reset, CAN enable, CAN type and CAN
                    // diagnostic. The diagnostic entry is built through GetCANDiagnosticType,
                    // which uses the analogue CanDiagnostic id.
                    _byteResponse = kline.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetResetHeartbeatMessage(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANEnable(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // GetCanEnable chooses the digital or the analogue RDI id from IsDigital.
                        // The same raw byte can therefore map to a different value list depending
                        // on the tacho kind.
                        readmodifyParams.Add(GetCanEnable(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANbusType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANDiagnostic(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANDiagnosticType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    break;
                case "SE5000":
                case "SE5000_Connekt":

                    // Both SE5000 names read CAN type, heartbeat reset, trip reset, CAN enable,
                    // the ACAN and CCAN settings and termination. Only SE5000_Connekt goes on to
                    // read the second-channel settings below.
                    _byteResponse = kline.FormatCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANbusType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetResetHeartbeatMessage(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANTripReset(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANTripResetServiceComponentId(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANEnable(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCanEnable(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatACANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetACANType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatACANDiagnostics(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetACANDiagnostics(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCANTermination(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCANTermination(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCCAN(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCCAN(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCCANType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = kline.FormatCCANDiagnostics(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetCCANDiagnostics(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // Only SE5000_Connekt adds the second channel type, the TCO states and events
                    // and the DSRC record. The builders for those records store the raw bytes in
                    // fields, and later writes of these entries rebuild the device record from
                    // them.
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteResponse = kline.FormatC2CANType(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readmodifyParams.Add(GetC2CANType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }

                        _byteArrayResponse = kline.FormatCANTCOStates(InterfaceComms, TachoType.TachoNameId);

                        // An explicit not-supported answer skips this parameter without adding it.
                        // Other results still go through the normal supported check.
                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                // Example: a TCO states reply of two bytes gives the ACAN entry
                                // from byte 0 and the CCAN entry from byte 1. Both entries use the
                                // same RDI value list.
                                readmodifyParams.Add(GetCANTCOStates(_byteArrayResponse.Item1)[0]);
                                readmodifyParams.Add(GetCANTCOStates(_byteArrayResponse.Item1)[1]);
                            }
                        }

                        _byteArrayResponse = kline.FormatCANTCOEvents(InterfaceComms, TachoType.TachoNameId);
                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                // The events record is split the same way: byte 0 becomes the ACAN
                                // entry and byte 1 the CCAN entry.
                                readmodifyParams.Add(GetCANTCOEvents(_byteArrayResponse.Item1)[0]);
                                readmodifyParams.Add(GetCANTCOEvents(_byteArrayResponse.Item1)[1]);
                            }
                        }

                        // added 3506
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);
                        // Unlike the TCO reads, the DSRC read has no separate not-supported test.
                        // Only the usual supported check decides whether the three entries are
                        // added.
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[0]);
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[1]);
                            readmodifyParams.Add(GetDsrcCanSelection(_byteArrayResponse.Item1)[2]);
                        }
                    }

                    // The format of optional CAN messages 3 depends on model and version. The new
                    // format reads a 16-bit value that is shown as four hex digits. The old format
                    // reads one byte that is shown as two.
                    if (Se5000NewRdiFormat(this.TachoType)) // dlt 4749
                    {
                        _ushortResponse = kline.FormatOptionalCanMessages3(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        {
                            readmodifyParams.Add(GetOptCanMsg3(_ushortResponse.Item1));
                        }
                    }
                    else
                    {
                        _byteResponse = kline.FormatOptionalCanMessages3Old(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The byte widens to ushort on its own, so one builder serves both
                            // formats. The builder then asks Se5000NewRdiFormat again to choose
                            // two or four digits.
                            readmodifyParams.Add(GetOptCanMsg3(_byteResponse.Item1));
                        }
                    }

                    // Optional CAN messages 4 is read as a single byte for both SE5000 names,
                    // whatever their version.
                    _byteResponse = kline.FormatOptionalCanMessages4(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParams.Add(GetOptCanMsg4(_byteResponse.Item1));
                    }

                    break;
            }

            // The list is never null. It is empty when no queried setting was supported or the
            // tacho name matched no case and the shaft factor was not supported.
            return readmodifyParams;
        }

        ///<inheritdoc />
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayCANParameters kline = new FormatDisplayCANParameters();

            // The result stays null when the type has no case here, the setting is not supported,
            // or the model check in a case fails. Callers have to handle a null result.
            ReadModify readmodifyParam = null;

            if (!CommsState.CommsOpen)
            {
                var response = OpenComms();
                CommsState.CommsOpen = response.status;
            }

            // Each case repeats, for one setting, the query made by the full read. Unlike the full
            // read, no extra SE5000_ExaktDuo2 session is started here, and most cases do not check
            // the tacho model before querying.
            switch (parameterType)
            {
                case ReadModifyParameterType.CanTermination:
                    _byteResponse = kline.FormatCANTermination(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCANTermination(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CanTripReset:
                    _byteResponse = kline.FormatCANTripReset(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCANTripResetServiceComponentId(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CanAcan:
                    _byteResponse = kline.FormatCANEnable(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCanEnable(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CanCanTyp:
                    _byteResponse = kline.FormatCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCANbusType(_byteResponse.Item1.ToString());
                    }

                    break;
                // The shaft factor is scaled from thousandths in the builder, the same way as in
                // the full read.
                case ReadModifyParameterType.CanOutputShaftFactor:
                    _ushortResponse = kline.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        readmodifyParam = GetPulsesPerRevolutionOfOutputShaft(_ushortResponse.Item1);
                    }

                    break;
                case ReadModifyParameterType.CanResetHeartbeat:
                    _byteResponse = kline.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetResetHeartbeatMessage(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.ACANType:
                    _byteResponse = kline.FormatACANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetACANType(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.ACANDiagnostics:
                    _byteResponse = kline.FormatACANDiagnostics(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetACANDiagnostics(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CCAN:
                    _byteResponse = kline.FormatCCAN(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCCAN(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CCANType:
                    _byteResponse = kline.FormatCCANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCCANType(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CCANDiagnostics:
                    _byteResponse = kline.FormatCCANDiagnostics(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetCCANDiagnostics(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.C2CANType:
                    _byteResponse = kline.FormatC2CANType(InterfaceComms, TachoType.TachoNameId);

                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readmodifyParam = GetC2CANType(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                // The TCO cases first check the tacho name, because only SE5000_Connekt has these
                // records. Each case reads the whole two-byte record and returns one half. The
                // read also refreshes the stored original, so a later save of this entry starts
                // from fresh bytes.
                case ReadModifyParameterType.ACANTCOStates:
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteArrayResponse = kline.FormatCANTCOStates(InterfaceComms, TachoType.TachoNameId);

                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                readmodifyParam = GetCANTCOStates(_byteArrayResponse.Item1)[0];
                            }
                        }
                    }

                    break;
                case ReadModifyParameterType.CCANTCOStates:
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteArrayResponse = kline.FormatCANTCOStates(InterfaceComms, TachoType.TachoNameId);

                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                // Index 1 is the CCAN half of the states record. Index 0, used by
                                // the ACANTCOStates case, is the ACAN half.
                                readmodifyParam = GetCANTCOStates(_byteArrayResponse.Item1)[1];
                            }
                        }
                    }

                    break;
                case ReadModifyParameterType.ACANTCOEvents:
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteArrayResponse = kline.FormatCANTCOEvents(InterfaceComms, TachoType.TachoNameId);

                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                readmodifyParam = GetCANTCOEvents(_byteArrayResponse.Item1)[0];
                            }
                        }
                    }

                    break;
                case ReadModifyParameterType.CCANTCOEvents:
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        _byteArrayResponse = kline.FormatCANTCOEvents(InterfaceComms, TachoType.TachoNameId);

                        if (_byteArrayResponse.Item2 != EnumErrorCode.ReadModifyParameterNotSupported)
                        {
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                readmodifyParam = GetCANTCOEvents(_byteArrayResponse.Item1)[1];
                            }
                        }
                    }

                    break;
                case ReadModifyParameterType.WPDSRCCANSelection:
                    // Selection and address are allowed for three names, but the PGN case below
                    // allows only two. Inside GetDsrcCanSelection the layout is chosen by TachoId,
                    // not by name, so the entries returned depend on the model enum.
                    if (TachoType.TachoNameId == "SE5000_Connekt" || TachoType.TachoNameId == "1381_1C" || TachoType.TachoNameId == "Intellic_1C")
                    {
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            readmodifyParam = GetDsrcCanSelection(_byteArrayResponse.Item1)[0];
                        }
                    }

                    break;
                case ReadModifyParameterType.WPDSRCCANAddress:
                    if (TachoType.TachoNameId == "SE5000_Connekt" || TachoType.TachoNameId == "1381_1C" || TachoType.TachoNameId == "Intellic_1C")
                    {
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            readmodifyParam = GetDsrcCanSelection(_byteArrayResponse.Item1)[1];
                        }
                    }

                    break;
                case ReadModifyParameterType.WPDSRCParameterGroupNumber:
                    // Only the SE5000_Connekt and dual-CAN Efkon layouts have a PGN field. Their
                    // builders return three entries, so index 2 exists for them.
                    if (TachoType.TachoNameId == "SE5000_Connekt" || TachoType.TachoNameId == "1381_1C")
                    {
                        _byteArrayResponse = kline.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);

                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            readmodifyParam = GetDsrcCanSelection(_byteArrayResponse.Item1)[2];
                        }
                    }

                    break;
            }

            return readmodifyParam;
        }
        #endregion

        #region Writing Methods
        /// <summary>
        /// Digitals the update read modify parameter.
        /// </summary>
        /// <param name="digitalParam">The digital param.</param>
        /// <param name="value">The value.</param>
        /// <param name="paramType"> </param>
        /// <returns>
        /// reponse true false
        /// </returns>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.None)
        {
            // A new CAN writer is made for each update. Each Format call on it sends one setting
            // and returns true when the write succeeded.
            FormatSendCANParameters canParams = new FormatSendCANParameters();

            try
            {
                var result = false;

                // Each RDI type maps to one write. A type with no case leaves the result false, so
                // the caller reports Failed.
                switch (digitalParam)
                {
                    // CANTermination
                    case KlineDigitalRDITypes.RDICanTermination:
                        // Digital tachos use the VelocityTimeout value for every write.
                        result = canParams.FormatCANTermination(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // CanTripReset
                    case KlineDigitalRDITypes.RDICanTripReset:
                        result = canParams.FormatCANTripReset(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // CanAcan
                    case KlineDigitalRDITypes.RDICanEnable:
                        result = canParams.FormatCANEnable(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // CanCanTyp
                    case KlineDigitalRDITypes.RDICanType:
                        {
                            // Each write that needs it creates its own security provider on the
                            // same interface comms. For the CAN type, level 1 security is raised
                            // only on QUARIREX_DTCO1381_V02_02, and it is reset only when the
                            // write succeeds.
                            SecurityLevelDataProvider securityLevelDataProvider = new SecurityLevelDataProvider(InterfaceComms);

                            // send the QUARIREX level one security
                            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO1381_V02_02)
                            {
                                securityLevelDataProvider.SetToQUARIREXLevel1Security();
                            }

                            result = canParams.FormatCANType(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);

                            // reset the security now to standard level
                            if (result && TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO1381_V02_02)
                            {
                                securityLevelDataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                            }
                        }

                        break;

                    // CanOutputShaftFactor
                    case KlineDigitalRDITypes.RDIS5000PulsesPerShaft:
                        // The shaft factor text is scaled back to thousandths before sending.
                        // Example: "12.345" becomes 12345.
                        result = canParams.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), VelocityTimeout);
                        break;

                    // CanResetHeartbeat
                    case KlineDigitalRDITypes.RDIResetBufferOnHeartBeat:
                        result = canParams.FormatResetHeartbeat(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // CAN2TC01
                    case KlineDigitalRDITypes.RDICAN2Enable:
                        // The value list gives the "1" or "0" option key. The remote-download
                        // provider's ValueToBool turns that key into the bool the CAN2 write
                        // takes.
                        result = canParams.FormatCAN2OnOff(InterfaceComms, this.TachoType.TachoNameId, ReadModifyRemoteDownloadParametersDataProvider.ValueToBool(value), VelocityTimeout);
                        break;

                    // OutOfScopeWarn
                    case KlineDigitalRDITypes.RDIOutOfScopeWarning:
                        {
                            SecurityLevelDataProvider securityLevelDataProvider = new SecurityLevelDataProvider(InterfaceComms);
                            // Writing out-of-scope needs QUARIREX level 1 security. When the write
                            // fails the raised level is left as it is.
                            securityLevelDataProvider.SetToQUARIREXLevel1Security();
                            result = canParams.FormatOutOfScopeWarning(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                            if (result)
                            {
                                securityLevelDataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                            }
                        }

                        break;

                    // 1381 CAN1 Baud Rate
                    case KlineDigitalRDITypes.RDICan1Rate:
                        {
                            // CAN1 baud rate needs the same raised QUARIREX level 1 as the
                            // out-of-scope warning. It follows the same rule: reset only after a
                            // successful write.
                            SecurityLevelDataProvider securityLevelDataProvider = new SecurityLevelDataProvider(InterfaceComms);
                            securityLevelDataProvider.SetToQUARIREXLevel1Security();
                            result = canParams.FormatCAN1BaudRate(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                            if (result)
                            {
                                securityLevelDataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                            }
                        }

                        break;

                    // CAN2BaudRate
                    case KlineDigitalRDITypes.RDICan2Rate:
                        // CAN2 baud rate is written without any change of security level.
                        result = canParams.FormatCAN2BaudRate(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // 1381 ACANDiagnostics
                    case KlineDigitalRDITypes.RDIC1DiagnosticMode:
                        result = canParams.FormatACANDiagnostics(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // SE5000 CCAN
                    case KlineDigitalRDITypes.RDIC2Enable:
                        result = canParams.FormatCCAN(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // SE5000 CCAN Type
                    case KlineDigitalRDITypes.RDIC2BusType:
                        result = canParams.FormatCCANType(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // SE5000 CCAN Diagnostics
                    case KlineDigitalRDITypes.RDIC2DiagnosticMode:
                        result = canParams.FormatCCANDiagnostics(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // C2CANType
                    case KlineDigitalRDITypes.RDIC2ChannelParameterType:
                        result = canParams.FormatC2CANType(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        break;

                    // ACANTCOStates
                    // CCANTCOStates
                    case KlineDigitalRDITypes.RDIC1TcoStateInformation:
                        // The stored two-byte TCO states record is passed together with paramType,
                        // so the writer can tell whether the ACAN or the CCAN half is changing.
                        // Both entry types arrive here with the same RDI type. The stored field is
                        // null until GetCANTCOStates has run.
                        result = canParams.FormatCANTCOStates(InterfaceComms, this.TachoType.TachoNameId, _canTCOStatesOriginalValue, paramType, ValueToByte(value), VelocityTimeout);
                        break;

                    // ACANTCOEvents
                    // RDIC2TCOEvents
                    case KlineDigitalRDITypes.RDIC2TCOEvents:
                        // Events work like states: the stored record from GetCANTCOEvents plus
                        // paramType say which half the new byte replaces.
                        result = canParams.FormatCANTCOEvents(InterfaceComms, this.TachoType.TachoNameId, _canTCOEventsOriginalValue, paramType, ValueToByte(value), VelocityTimeout);
                        break;

                    // WPDSRCCANSelection
                    case KlineDigitalRDITypes.RDIDSRCCanSelection:
                        // The DSRC RDI type carries three sub-fields, and paramType chooses which
                        // one is written. Any other paramType writes nothing and leaves the result
                        // false.
                        if (paramType == ReadModifyParameterType.WPDSRCCANSelection)
                        {
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANSelection, ValueToByte(value), VelocityTimeout);
                        }
                        else if (paramType == ReadModifyParameterType.WPDSRCCANAddress)
                        {
                            // The address is decoded as two hex digits by DsrcValueToByte, not as
                            // decimal by ValueToByte, because the address entry is edited in hex.
                            // Example: "1F" gives 0x1F.
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANAddress, DsrcValueToByte(value), VelocityTimeout);
                        }
                        else if (paramType == ReadModifyParameterType.WPDSRCParameterGroupNumber)
                        {
                            // The SE5000_Connekt PGN goes through the separate FormatDsrcCanPgn as
                            // four bytes packed from eight hex digits.
                            result = canParams.FormatDsrcCanPgn(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCParameterGroupNumber, DsrcValueToArray(value), VelocityTimeout);
                        }

                        break;
                    // For Efkon_DTCO1381, SaveSingleReadModifyParameter sends the DSRC fields
                    // through this RDI type. The sub-fields are handled as in the SE5000_Connekt
                    // case, except for the PGN width.
                    case KlineDigitalRDITypes.RDIOptionalCANMessage3:
                        if (paramType == ReadModifyParameterType.WPDSRCCANSelection)
                        {
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANSelection, ValueToByte(value), VelocityTimeout);
                        }
                        else if (paramType == ReadModifyParameterType.WPDSRCCANAddress)
                        {
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANAddress, DsrcValueToByte(value), VelocityTimeout);
                        }
                        else if (paramType == ReadModifyParameterType.WPDSRCParameterGroupNumber)
                        {
                            // The Efkon_DTCO1381 PGN is two bytes, packed from four hex digits by
                            // DsrcValueTo1381Array. This matches the 16-bit PGN read from its
                            // record.
                            result = canParams.FormatDsrcCanPgn(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCParameterGroupNumber, DsrcValueTo1381Array(value), VelocityTimeout);
                        }

                        break;
                    // The single-CAN variant has only selection and address. A PGN paramType
                    // matches no branch here and returns false.
                    case KlineDigitalRDITypes.RDIDSRCCanSelectionSingleCan:
                        if (paramType == ReadModifyParameterType.WPDSRCCANSelection)
                        {
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANSelection, ValueToByte(value), VelocityTimeout);
                        }
                        else if (paramType == ReadModifyParameterType.WPDSRCCANAddress)
                        {
                            result = canParams.FormatDsrcCanSelection(InterfaceComms, this.TachoType.TachoNameId, _dsrcCanSelectOriginalValue, ReadModifyParameterType.WPDSRCCANAddress, DsrcValueToByte(value), VelocityTimeout);
                        }

                        break;
                    // the follwing are the old MDI 4.3 security
                    // MDI 4.3 Efkon 1381 Security
                    case KlineDigitalRDITypes.RDI1381Level1Security: // mdi x'FD56' 1381 CAN1 Type, Efkon
                        // The ACAN type write raises system-level security on every model that
                        // reaches this case, not only one model as in the CAN type case.
                        SecurityLevelDataProvider securityLevel1DataProvider = new SecurityLevelDataProvider(InterfaceComms);
                        // The ACAN type write needs system-level security, and the level is reset
                        // only after a write that succeeds.
                        securityLevel1DataProvider.SetToSystemLevelSecurity();
                        result = canParams.FormatACANType(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), VelocityTimeout);
                        if (result)
                        {
                            securityLevel1DataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                        }

                        break;

                    // 1381 Level 3 (System Supplier) Security
                    case KlineDigitalRDITypes.RDI1381Level3Security: // mdi x'FD58' 1381 TCO Broadcast, CAN1
                        SecurityLevelDataProvider securityLevel3DataProvider = new SecurityLevelDataProvider(InterfaceComms);
                        // Here the parameter is written in the 16-bit form or the older one-byte
                        // form, chosen by the same version rule used when reading.
                        securityLevel3DataProvider.SetToSystemLevelSecurity();
                        if (Se5000NewRdiFormat(TachoType))
                        {
                            // The new format sends the four-digit hex text as a 16-bit value.
                            // Example: "01FF" gives 0x01FF. The old format sends two digits as one
                            // byte.
                            result = canParams.FormatOptionalCanMessages3(InterfaceComms, TachoType.TachoNameId, HexStringToUInt16(value), VelocityTimeout);
                        }
                        else
                        {
                            result = canParams.FormatOptionalCanMessages3Old(InterfaceComms, this.TachoType.TachoNameId, HexStringToByte(value), VelocityTimeout);
                        }

                        if (result)
                        {
                            securityLevel3DataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                        }

                        break;
                    case KlineDigitalRDITypes.RDIOptionalCANMessage4:
                        SecurityLevelDataProvider securityLevel4DataProvider = new SecurityLevelDataProvider(InterfaceComms);
                        securityLevel4DataProvider.SetToSystemLevelSecurity(); // level 3 (mdi read 4.3, write 5.9 system level)
                        // Optional CAN messages 4 is always sent as one byte decoded from two hex
                        // digits.
                        result = canParams.FormatOptionalCanMessages4(InterfaceComms, this.TachoType.TachoNameId, HexStringToByte(value), VelocityTimeout);
                        if (result)
                        {
                            securityLevel4DataProvider.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                        }

                        break;
                }

                // A write that returns false does not throw. It comes back as false and, where
                // security was raised, the level is not reset.
                return result;
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only the inner exception is wrapped, so the message and stack of ex itself are
                // not kept.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Analogues the update read modify parameter.
        /// </summary>
        /// <param name="analogueParam">The analogue param.</param>
        /// <param name="value">The value.</param>
        /// <returns>reponse true false</returns>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            FormatSendCANParameters canParams = new FormatSendCANParameters();

            try
            {
                // Each case returns the write result directly, and every write uses
                // AnalogueTimeout. The try block covers only these writes.
                switch (analogueParam)
                {
                    // CanAcan
                    case KlineRDITypes.CanAcan:
                        // Analogue tachos use AnalogueTimeout, and only these five parameter types
                        // can be written.
                        return canParams.FormatCANEnable(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), AnalogueTimeout);

                    // CanCanTyp
                    case KlineRDITypes.CN_CAN_TYP:
                    // Both analogue CAN type ids lead to the same write, so either id in the
                    // caller's mapping works.
                    case KlineRDITypes.CanCanTyp:
                        return canParams.FormatCANType(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), AnalogueTimeout);

                    // CanOutputShaftFactor
                    case KlineRDITypes.CN_OUT_SHAFT_FAC:
                        // Shaft factor scaling is the same as on the digital path: decimal text
                        // times 1000, rounded, into a ushort.
                        return canParams.FormatPulsesPerRevOutputShaft(InterfaceComms, this.TachoType.TachoNameId, ValueToDoubleToUShort(value), AnalogueTimeout);

                    // CanResetHeartbeat
                    case KlineRDITypes.CanResetHeartbeat:
                        return canParams.FormatResetHeartbeat(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), AnalogueTimeout);

                    // 1381ACANDiagnostics
                    case KlineRDITypes.CanDiagnostic:
                        // CanDiagnostic is the analogue counterpart of the digital ACAN diagnostic
                        // mode. SaveSingleReadModifyParameter chooses between the two with
                        // IsDigital.
                        return canParams.FormatCANDiagnostic(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), AnalogueTimeout);
                }
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("General Exception", ex.InnerException);
            }

            // A parameter type that is not listed here gives false.
            return false;
        }

        /// <summary>
        /// Saves all the ReadModify canbus parameters in the provided list
        /// </summary>
        /// <param name="readModifyParams">List of ReadModify parameters</param>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // The response starts as true and turns false on any Failed result. One failure makes
            // the whole save report false, while later entries are still written.
            bool response = true;
            ReadModify readModifyParam = null;
            // Save initialisation runs once, before the loop. The override of
            // InitialiseCommsForSaving below skips it when it has already been done, and always
            // skips it for Intellic_1C.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                readModifyParam = readModifyParams[i];

                // Only changed entries are written. A failure does not stop the loop, and the
                // entry stays dirty.
                if (readModifyParam.IsDirty)
                {
                    // The single save gets the whole list and the type, and looks the entry up
                    // again through ExtractParameter. A communication exception thrown inside it
                    // leaves this loop, so later dirty entries are not saved.
                    EnumReadModifyDataProviderSaveSingleParameterResult result =
                        SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                    {
                        response = false;
                        continue;
                    }

                    // On Intellic_1C entries are left dirty even after a save that does not fail.
                    if (TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                        continue;

                    // Clearing here happens only after a result that is not Failed. The CAN2
                    // remote-download case has already cleared its own flag before writing.
                    readModifyParam.IsDirty = false;
                }
            }

            return response;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Bulk saving does nothing here. Changes are saved one by one through
            // SaveReadModifyParams.
            return true;
        }

        ///<inheritdoc />
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // The entry is found again by type. Its Type then drives the switch below, so it is
            // expected to equal the type that was asked for.
            ReadModify singleParameter = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            bool response = false;

            // On the models that cannot save single parameters nothing is written, and the result
            // reports Failed.
            if (CanTachoSaveSingleParams())
            {
                // Entries picked from a value list are written as the chosen option key, from
                // ValueFromValueList. Entries edited as text are written from Value: the shaft
                // factor, the DSRC address and PGN, and the optional messages.
                switch (singleParameter.Type)
                {
                    case ReadModifyParameterType.CanAcan:
                        // IsDigital chooses the digital RDI type with VelocityTimeout or the
                        // analogue type with AnalogueTimeout. The same value string goes to either
                        // path.
                        response = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICanEnable, ReadModifyValueListHelper.ValueFromValueList(singleParameter)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.CanAcan, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;

                    case ReadModifyParameterType.CanResetHeartbeat:
                        response = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIResetBufferOnHeartBeat, ReadModifyValueListHelper.ValueFromValueList(singleParameter)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.CanResetHeartbeat, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;

                    case ReadModifyParameterType.CanOutputShaftFactor:
                        // The shaft factor is edited as decimal text, so its Value is passed as it
                        // stands and scaled inside the update.
                        response = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIS5000PulsesPerShaft, singleParameter.Value) : UpdateAnalogueReadModifyParameter(KlineRDITypes.CN_OUT_SHAFT_FAC, singleParameter.Value);
                        break;

                    case ReadModifyParameterType.CanCanTyp:
                        response = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICanType, ReadModifyValueListHelper.ValueFromValueList(singleParameter)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.CanCanTyp, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;

                    case ReadModifyParameterType.CAN2OnOff:
                        // CAN2 on/off exists only on the digital path. An analogue tacho reaching
                        // this case would still be written as digital.
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICAN2Enable, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;

                    // CAN2 RemoteDownload Value List
                    case ReadModifyParameterType.CAN2RemoteDownloadValueList:
                        // Holds only the CAN2TC01 entry. The wake-up flag is taken from the field
                        // filled in at read time.
                        ReadModify[] compundParams = new ReadModify[1];
                        compundParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.CAN2RemoteDownloadValueList);

                        // The flag is cleared here before the write is attempted, so a failed
                        // write still leaves this entry marked clean.
                        int nIndex = readModifyParams.IndexOf(compundParams[0]);
                        // IndexOf returns -1 when the extracted entry is not the same object found
                        // in the list, and setting IsDirty through index -1 would throw.
                        readModifyParams[nIndex].IsDirty = false;

                        response = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.RDICAN2RemoteDownload, compundParams);
                        break;
                    case ReadModifyParameterType.CanTermination:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICanTermination, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.CanTripReset:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICanTripReset, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.Can1BaudRate:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICan1Rate, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.Can2BaudRate:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDICan2Rate, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    // This type is always sent on the digital path, whatever the tacho type is.
                    case ReadModifyParameterType.ACANType:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDI1381Level1Security, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.ACANDiagnostics:
                        response = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC1DiagnosticMode, ReadModifyValueListHelper.ValueFromValueList(singleParameter)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.CanDiagnostic, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.CCAN:
                        // The CCAN cases and the cases after them are written on the digital path
                        // only, because they are read only from digital models.
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2Enable, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.CCANType:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2BusType, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.CCANDiagnostics:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2DiagnosticMode, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.C2CANType:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2ChannelParameterType, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.ACANTCOStates:
                        // States and events for ACAN and CCAN share one RDI type each. The last
                        // argument tells the update which half of the stored record to replace.
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC1TcoStateInformation, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.ACANTCOStates);
                        break;
                    case ReadModifyParameterType.CCANTCOStates:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC1TcoStateInformation, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.CCANTCOStates);
                        break;
                    case ReadModifyParameterType.ACANTCOEvents:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2TCOEvents, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.ACANTCOEvents);
                        break;
                    case ReadModifyParameterType.CCANTCOEvents:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIC2TCOEvents, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.CCANTCOEvents);
                        break;
                    // The DSRC cases choose the RDI route by TachoId. A model not listed leaves
                    // the response false, so the result is Failed. For Efkon_DTCO1381 the route is
                    // the optional-message-3 RDI type, whose digital case handles the DSRC
                    // sub-fields.
                    case ReadModifyParameterType.WPDSRCCANSelection:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIDSRCCanSelection, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.WPDSRCCANSelection);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIOptionalCANMessage3, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.WPDSRCCANSelection);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381_SingleCAN)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIDSRCCanSelectionSingleCan, ReadModifyValueListHelper.ValueFromValueList(singleParameter), ReadModifyParameterType.WPDSRCCANSelection);
                        }

                        break;
                    case ReadModifyParameterType.WPDSRCCANAddress:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                        {
                            // Address and PGN use Value, the hex text typed by the user, not a
                            // value list key.
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIDSRCCanSelection, singleParameter.Value, ReadModifyParameterType.WPDSRCCANAddress);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIOptionalCANMessage3, singleParameter.Value, ReadModifyParameterType.WPDSRCCANAddress);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381_SingleCAN)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIDSRCCanSelectionSingleCan, singleParameter.Value, ReadModifyParameterType.WPDSRCCANAddress);
                        }

                        break;
                    // No branch handles the single-CAN model here, matching its record having no
                    // PGN. The result is Failed if such an entry is dirty.
                    case ReadModifyParameterType.WPDSRCParameterGroupNumber:
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIDSRCCanSelection, singleParameter.Value, ReadModifyParameterType.WPDSRCParameterGroupNumber);
                        }
                        else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381)
                        {
                            response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIOptionalCANMessage3, singleParameter.Value, ReadModifyParameterType.WPDSRCParameterGroupNumber);
                        }

                        break;
                    // This parameter can only be written with QUARIREX level 1 security, which the
                    // digital update raises.
                    case ReadModifyParameterType.OutOfScopeWarning:  // Write using 24300b|b
                        // we can write only with QUARIREX Level1 Security
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIOutOfScopeWarning, ReadModifyValueListHelper.ValueFromValueList(singleParameter));
                        break;
                    case ReadModifyParameterType.OptionalCANMessage3:
                        // The Value is the hex text shown when the entry was read, for example
                        // "01FF" in the new format or "FF" in the old. The update decodes it in
                        // the width the version rule chooses.
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDI1381Level3Security, singleParameter.Value);
                        break;
                    case ReadModifyParameterType.OptionalCANMessage4:
                        response = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RDIOptionalCANMessage4, singleParameter.Value);
                        break;
                }
            }

            // False becomes Failed in every case, including when no case matched or the model
            // cannot save single parameters.
            return response == true ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }

        /// <summary>
        /// Convert the QUARIREX version string to a double
        /// </summary>
        /// <param name="version"> </param>
        /// <returns> </returns>
        private double GetTachoVersion(string version)
        {
            // The starting value is replaced by TryParse, which sets it to 0 when parsing fails;
            // the method then throws. Example: "2.1" gives 2.1, while "2,1" and "v2" throw,
            // because only digits and a decimal point are allowed.
            var converted = -1.0;
            // Only a decimal point is allowed, with the invariant culture, so "2.1" parses the
            // same on every locale. A version that does not parse is raised as an error rather
            // than defaulted.
            if (!double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out converted))
            {
                // The unparsed string is put in both the message and the supporting data, so the
                // failing version can be seen in logs.
                throw new Common.XCut.SyleliaExceptions.SyleliaException(string.Format("Failure trying to parse an DTCO1381 version number of: {0}.", version), EnumErrorCode.DevelopmentError, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo { SupportingData = "version = " + version });
            }

            return converted;
        }

        private ReadModify GetCAN2OnOff(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDICAN2Enable;
            // The raw value here is "1" or "0" from BoolToString. The entry uses the RDICAN2Enable
            // value list.
            return new ReadModify(ReadModifyParameterType.CAN2OnOff, WPResources.CAN2, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        /// <summary>
        /// build all the RemoteDown Load CAN2 Parameters
        /// </summary>
        /// <param name="value"> </param>
        /// <returns>ReadModify[] of Compound Data Types</returns>
        private ReadModify[] GetQUARIREXRemoteDownloadCAN2Parameters(QUARIREXRemoteDownloadCAN2Parameters value)
        {
            // MDI 24x0a
            int paramID = (int)KlineDigitalRDITypes.RDICAN2RemoteDownload;

            ReadModify[] results = new ReadModify[1];
            // The CAN2TC01 entry and the wake-up entry use the same RDI value list, so the same
            // "1"/"0" keys pick their current options.
            results[0] = new ReadModify(
                ReadModifyParameterType.CAN2RemoteDownloadValueList,
                WPResources.CAN2TCO1,
                _ValListHelper.GetCurrentOption((ushort)paramID, BoolToString(value.CAN2TC01OnOff)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            // The field refers to the same object as the first element of the returned array.
            _CAN2TC01 = results[0];

            // The wake-up entry is never added to the list that is returned. It is kept in a field
            // so that the CAN2 write can send both flags in one message.
            _CAN2WakeUpOnD3 = new ReadModify(
                ReadModifyParameterType.CAN2WakeUpD3ValueList,
                WPResources.CAN2WakeUpOnD3,
                _ValListHelper.GetCurrentOption((ushort)paramID, BoolToString(value.CAN2WakeUpOnD3)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            return results;
        }

        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            // The remote-download writer is used instead of the CAN writer, because the CAN2 flags
            // are sent as one remote-download parameter block.
            FormatSendRemoteDownloadParameters canParams = new FormatSendRemoteDownloadParameters();
            var result = false;

            try
            {
                // Only the CAN2 remote-download type is handled. Any other type returns false
                // without sending.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.RDICAN2RemoteDownload:
                        // The first element is the CAN2TC01 entry taken from the caller's list, so
                        // the user's edited choice is sent.
                        string can2TC01OnOff = ReadModifyValueListHelper.ValueFromValueList(compoundParams[0]);
                        // Uses the wake-up value captured at read time, so the read must come
                        // before this save.
                        string can2WakeUpOnD3 = ReadModifyValueListHelper.ValueFromValueList(_CAN2WakeUpOnD3);
                        // ValueToQUARIREXParams turns the two option keys into one parameter
                        // object. Both flags are written in a single message with VelocityTimeout.
                        result = canParams.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId, ReadModifyRemoteDownloadParametersDataProvider.ValueToQUARIREXParams(can2TC01OnOff, can2WakeUpOnD3), VelocityTimeout);
                        break;
                    default:
                        return false;
                }

                return result;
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

        private static string BoolToString(bool val)
        {
            // Gives "1" or "0", which is the option key form used by the value lists.
            return (val.ToString().ToLowerInvariant()) == "true" ? "1" : "0";
        }

        /// <summary>
        /// These three models return false. For them every single save reports Failed, so
        /// SaveReadModifyParams returns false whenever any entry is dirty, and the entries stay
        /// dirty.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.Hienzl_1324:
                case EnumSupportedTachographModel.Intellic_1C:
                case EnumSupportedTachographModel.Fenmerex_Smartach:
                    return false;
            }

            return true;
        }

        private ReadModify GetCANTermination(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDICanTermination;
            // Each simple builder follows the same pattern: the RDI id chooses the value list, and
            // the raw value string chooses the current option within it.
            return new ReadModify(ReadModifyParameterType.CanTermination, WPResources.ACANTermination, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCANTripResetServiceComponentId(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDICanTripReset;
            // Trip reset is read only on the SE5000 names, with the digital RDI id.
            return new ReadModify(ReadModifyParameterType.CanTripReset, WPResources.CANTripReset, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCanEnable(string value)
        {
            // Digital and analogue tachos use different RDI ids for the value list.
            int paramID = Convert.ToInt32(TachoType.IsDigital ? (int)KlineDigitalRDITypes.RDICanEnable : (int)KlineRDITypes.CanAcan);
            return new ReadModify(ReadModifyParameterType.CanAcan, WPResources.ACAN, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCANbusType(string value)
        {
            // These QUARIREX models take their value list from the analogue CN_CAN_TYP id, even when
            // the tacho is digital.
            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_1381 || TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO1381_V01)
            {
                // For these two models the analogue CN_CAN_TYP id is also the id whose analogue
                // write accepts CN_CAN_TYP.
                return new ReadModify(ReadModifyParameterType.CanCanTyp, WPResources.TCO1rate, _ValListHelper.GetCurrentOption((ushort)KlineRDITypes.CN_CAN_TYP, value), _ValListHelper.GetValueList((ushort)KlineRDITypes.CN_CAN_TYP), true);
            }
            else
            {
                // Other models choose between the digital and analogue CAN type ids with
                // IsDigital, matching the save path's choice.
                int paramID = Convert.ToInt32(TachoType.IsDigital ? (int)KlineDigitalRDITypes.RDICanType : (int)KlineRDITypes.CanCanTyp);
                return new ReadModify(ReadModifyParameterType.CanCanTyp, WPResources.TCO1rate, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
            }
        }

        private ReadModify GetCANDiagnosticType(string value)
        {
            // The analogue CanDiagnostic id is used whatever IsDigital says. The entry has the
            // ACANDiagnostics type, so its save goes through the IsDigital choice in
            // SaveSingleReadModifyParameter.
            return new ReadModify(ReadModifyParameterType.ACANDiagnostics, WPResources.ACANDiagnostics, _ValListHelper.GetCurrentOption((ushort)KlineRDITypes.CanDiagnostic, value), _ValListHelper.GetValueList((ushort)KlineRDITypes.CanDiagnostic), true);
        }

        private ReadModify GetPulsesPerRevolutionOfOutputShaft(ushort value)
        {
            // The entry is edited as a float on the keyboard within 0.0 to 64.255. Together with
            // the thousandths scaling, this keeps the written value inside the ushort range.
            ReadModifyParameterMetadata metaData =
                new ReadModifyParameterMetadata(KeyboardDataType.Float,
                1,
                6,
                0.0,
                64.255,
                KeyboardInputType.Alphanumeric);

            metaData.Precision = 3;

            // The device holds the factor in thousandths. Example: a raw 12345 shows as 12.345,
            // which matches Precision = 3 and the 64.255 upper limit.
            double convertedValue = (value / (double)1000);
            // ToString uses the current culture, and ValueToDoubleToUShort parses with the current
            // culture too. So on a comma-decimal locale "12,345" is shown and parsed back
            // consistently.
            return new ReadModify(ReadModifyParameterType.CanOutputShaftFactor, WPResources.OPerPShaftFactor, convertedValue.ToString(), metaData);
        }

        private ReadModify GetOptCanMsg3(ushort value)
        {
            // Each checkbox has one bit of the raw value. The metadata gets the option list, the
            // raw value and the number of hex digits to show.
            List<CheckboxData> messages = new List<CheckboxData>();

            // sr8000/wt3000 used RDI 24403B.
            // sr5000 uses 24a03b/24B03B RDI
            if (!Se5000NewRdiFormat(TachoType))
            {
                // The old format has eight options filling bits 0x01 to 0x80 of one byte. Example:
                // 0x0B is 0x01 + 0x02 + 0x08.
                messages = new List<CheckboxData>
                {
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1DriveTimes", null), NumericValue = 0x01 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1BreakTimes", null), NumericValue = 0x02 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1DriveRestLimits", null), NumericValue = 0x04 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCOA", null), NumericValue = 0x08 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO2", null), NumericValue = 0x10 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO3", null), NumericValue = 0x20 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO4", null), NumericValue = 0x40 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDRTD1", null), NumericValue = 0x80 }
                };

                // The old format is one byte shown as two hex digits. The new format adds bit
                // 0x100 and is shown as four digits.
                return new ReadModify(ReadModifyParameterType.OptionalCANMessage3, Utils.Translate("WPOptionalCANMessage3", null), value.ToString("X2"), new ReadModifyParameterMetadata(messages, value, 2));
            }
            else
            {
                // The new format adds a ninth option at 0x100, which is why it needs the 16-bit
                // read and four display digits.
                messages = new List<CheckboxData>
                {
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1DriveTimes", null), NumericValue = 0x01 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1BreakTimes", null), NumericValue = 0x02 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver1DriveRestLimits", null), NumericValue = 0x04 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCOA", null), NumericValue = 0x08 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO2", null), NumericValue = 0x10 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO3", null), NumericValue = 0x20 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastTCO4", null), NumericValue = 0x40 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastDRTD1", null), NumericValue = 0x80 },
                    new CheckboxData { OptionText = Utils.Translate("WPBroadcastQUARIREX1", null), NumericValue = 0x100 }
                };

                return new ReadModify(ReadModifyParameterType.OptionalCANMessage3, Utils.Translate("WPOptionalCANMessage3", null), value.ToString("X4"), new ReadModifyParameterMetadata(messages, value, 4));
            }
        }

        private ReadModify GetOptCanMsg4(byte value)
        {
            // Only three low bits have options. Example: 0x05 is the sum of the 0x01 and 0x04
            // options, shown as "05".
            List<CheckboxData> messages = new List<CheckboxData>
            {
                new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver2DriveTimes", null), NumericValue = 0x01 },
                new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver2BreakTimes", null), NumericValue = 0x02 },
                new CheckboxData { OptionText = Utils.Translate("WPBroadcastDriver2DriveRestLimits", null), NumericValue = 0x04 }
            };

            return new ReadModify(ReadModifyParameterType.OptionalCANMessage4, Utils.Translate("WPOptionalCANMessage4", null), value.ToString("X2"), new ReadModifyParameterMetadata(messages, value, 2));
        }

        private ReadModify GetResetHeartbeatMessage(string value)
        {
            // Heartbeat reset, like CAN enable, uses the digital or the analogue RDI id depending
            // on IsDigital.
            int paramID = Convert.ToInt32(TachoType.IsDigital ? (int)KlineDigitalRDITypes.RDIResetBufferOnHeartBeat : (int)KlineRDITypes.CanResetHeartbeat);

            return new ReadModify(ReadModifyParameterType.CanResetHeartbeat, WPResources.ResetHeartbeat, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetOutOfScopeWarning(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIOutOfScopeWarning;
            // The out-of-scope warning is read only on the 1381 names and uses the digital RDI id.
            return new ReadModify(ReadModifyParameterType.OutOfScopeWarning, WPResources.OutOfScopeWarning, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCAN1BaudRate(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDICan1Rate;
            // The two baud-rate builders use separate RDI ids, so CAN1 and CAN2 can offer
            // different rate lists.
            return new ReadModify(ReadModifyParameterType.Can1BaudRate, WPResources.CAN1BaudRate, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCAN2BaudRate(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDICan2Rate;
            return new ReadModify(ReadModifyParameterType.Can2BaudRate, WPResources.CAN2BaudRate, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetACANType(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDI1381Level1Security;
            // The ACAN type list uses the same RDI id that the ACAN type save routes through, so
            // read and write agree on the option keys.
            return new ReadModify(ReadModifyParameterType.ACANType, WPResources.ACANType, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetACANDiagnostics(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIC1DiagnosticMode;
            // Digital ACAN diagnostics use the C1 diagnostic mode id, while GetCANDiagnosticType
            // uses the analogue id for the 2200 and 2400 names.
            return new ReadModify(ReadModifyParameterType.ACANDiagnostics, WPResources.ACANDiagnostics, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCCAN(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIC2Enable;
            // CCAN settings are read only on the SE5000 names.
            return new ReadModify(ReadModifyParameterType.CCAN, WPResources.CCAN, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCCANType(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIC2BusType;
            return new ReadModify(ReadModifyParameterType.CCANType, WPResources.CCANType, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetCCANDiagnostics(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIC2DiagnosticMode;
            return new ReadModify(ReadModifyParameterType.CCANDiagnostics, WPResources.CCANDiagnostics, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify GetC2CANType(string value)
        {
            int paramID = (int)KlineDigitalRDITypes.RDIC2ChannelParameterType;
            // The second channel type is read only on SE5000_Connekt.
            return new ReadModify(ReadModifyParameterType.C2CANType, WPResources.C2CANType, _ValListHelper.GetCurrentOption((ushort)paramID, value), _ValListHelper.GetValueList((ushort)paramID), true);
        }

        private ReadModify[] GetCANTCOStates(byte[] value)
        {
            // dlt 3506
            int paramID = (int)KlineDigitalRDITypes.RDIC1TcoStateInformation;

            // The whole two-byte record is kept. A later write of either the A or the C entry then
            // rebuilds the record from this value, so this must be read before that entry is
            // saved.
            _canTCOStatesOriginalValue = value;

            // The record needs at least two bytes. A shorter array throws IndexOutOfRangeException
            // when byte 1 is read, before any entry is built.
            ReadModify[] results = new ReadModify[2];

            byte i = 0;
            byte byte0 = value[0];
            byte byte1 = value[1];

            // The post-increment fills index 0 with the ACAN entry and leaves i at 1 for the CCAN
            // entry.
            results[i++] = new ReadModify(
                ReadModifyParameterType.ACANTCOStates,
                WPResources.ACANTCOStates,
                _ValListHelper.GetCurrentOption((ushort)paramID, byte0.ToString(CultureInfo.InvariantCulture)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            results[i] = new ReadModify(
                ReadModifyParameterType.CCANTCOStates,
                WPResources.CCANTCOStates,
                _ValListHelper.GetCurrentOption((ushort)paramID, byte1.ToString(CultureInfo.InvariantCulture)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            return results;
        }

        private ReadModify[] GetCANTCOEvents(byte[] value)
        {
            // dlt 3506
            int paramID = (int)KlineDigitalRDITypes.RDIC2TCOEvents;

            // Kept for the same reason as the TCO states: both entries share one record on the
            // device.
            _canTCOEventsOriginalValue = value;

            // The same two-byte rule as the states record applies: byte 0 is ACAN and byte 1 is
            // CCAN.
            ReadModify[] results = new ReadModify[2];

            byte i = 0;
            byte byte0 = value[0];
            byte byte1 = value[1];

            results[i++] = new ReadModify(
                ReadModifyParameterType.ACANTCOEvents,
                WPResources.ACANTCOEvents,
                _ValListHelper.GetCurrentOption((ushort)paramID, byte0.ToString(CultureInfo.InvariantCulture)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            results[i] = new ReadModify(
                ReadModifyParameterType.CCANTCOEvents,
                WPResources.CCANTCOEvents,
                _ValListHelper.GetCurrentOption((ushort)paramID, byte1.ToString(CultureInfo.InvariantCulture)),
                _ValListHelper.GetValueList((ushort)paramID),
                true);

            return results;
        }

        /// <summary>
        /// The byte layout and the number of entries depend on TachoId. A model outside the three
        /// branches gets back a three-element array of nulls, and no original value is stored.
        /// </summary>
        private ReadModify[] GetDsrcCanSelection(byte[] value)
        {
            int paramID;
            ReadModify[] results = new ReadModify[3];
            byte i = 0;
            byte source;
            byte cstAddress;
            uint pgn = 0;

            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
            {
                paramID = (int)KlineDigitalRDITypes.RDIDSRCCanSelection;
                // The raw bytes are kept so that a later write can change one field and send back
                // the others unchanged.
                _dsrcCanSelectOriginalValue = value;
                // Only the first six bytes are used. A longer record is accepted, and the whole
                // array is kept for the write back.
                if (value.Length >= 6)
                {
                    source = value[0];
                    cstAddress = value[1];
                    // The SE5000_Connekt record is read as source, address, then a 32-bit
                    // big-endian PGN. Example: bytes 00 00 FE F1 give 0x0000FEF1.
                    pgn = (uint)value[2] << 24;
                    pgn += (uint)value[3] << 16;
                    pgn += (uint)value[4] << 8;
                    pgn += value[5];
                }
                else
                {
                    throw new Common.XCut.SyleliaExceptions.SyleliaException("Incorrect message length for DSRC CAN Selection", EnumErrorCode.GeneralMessageError, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Byte array must be at least 6 bytes long" });
                }

                results[i++] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANSelection,
                    WPResources.WPDSRCCANSelection,
                    _ValListHelper.GetCurrentOption((ushort)paramID, source.ToString()),
                    _ValListHelper.GetValueList((ushort)paramID),
                    true);

                // The address is shown as two hex digits and edited on a hex keyboard.
                // DsrcValueToByte decodes that text back when writing.
                results[i++] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANAddress,
                    WPResources.WPDSRCCANAddress,
                    cstAddress.ToString("X2"),
                    new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 255, KeyboardInputType.Hex));

                // The PGN is shown as eight hex digits, which DsrcValueToArray packs back into
                // four bytes on save. Example: 0xFEF1 shows as "0000FEF1".
                results[i] = new ReadModify(
                    ReadModifyParameterType.WPDSRCParameterGroupNumber,
                    WPResources.WPDSRCParameterGroupNumber,
                    pgn.ToString("X8"),
                    new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 8, 0, 65535, KeyboardInputType.Hex));
            }
            else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381)
            {
                paramID = (int)KlineDigitalRDITypes.RDIOptionalCANMessage3;
                _dsrcCanSelectOriginalValue = value;
                // Four bytes are needed here, compared with six for SE5000_Connekt.
                if (value.Length >= 4)
                {
                    source = value[0];
                    // The Efkon 1381 layout differs from the SE5000_Connekt layout: source, a
                    // 16-bit big-endian PGN, then the address last. The stored original keeps this
                    // byte order for the write back.
                    pgn = (uint)value[1] << 8;
                    pgn += value[2];
                    cstAddress = value[3];
                }
                else
                {
                    throw new Common.XCut.SyleliaExceptions.SyleliaException("Incorrect message length for DSRC CAN Selection", EnumErrorCode.GeneralMessageError, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Byte array must be at least 4 bytes long" });
                }

                results[i++] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANSelection,
                    WPResources.WPDSRCCANSelection,
                    _ValListHelper.GetCurrentOption((ushort)paramID, source.ToString()),
                    _ValListHelper.GetValueList((ushort)paramID),
                    true);

                results[i++] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANAddress,
                    WPResources.WPDSRCCANAddress,
                    cstAddress.ToString("X2"),
                    new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 255, KeyboardInputType.Hex));

                // Four hex digits match the 16-bit PGN and DsrcValueTo1381Array. Example: bytes FE
                // 6C show as "FE6C".
                results[i] = new ReadModify(
                    ReadModifyParameterType.WPDSRCParameterGroupNumber,
                    WPResources.WPDSRCParameterGroupNumber,
                    pgn.ToString("X4"),
                    new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 4, 0, 65535, KeyboardInputType.Hex));
            }
            else if (TachoType.TachoId == EnumSupportedTachographModel.Efkon_DTCO1381_SingleCAN)
            {
                // The single-CAN variant has no PGN, so only two entries are returned. The callers
                // in the Efkon single-CAN path index [0] and [1] only.
                results = new ReadModify[2];
                paramID = (int)KlineDigitalRDITypes.RDIDSRCCanSelectionSingleCan;
                _dsrcCanSelectOriginalValue = value;
                // Two bytes are enough, because this layout holds only the source and the address.
                if (value.Length >= 2)
                {
                    source = value[0];
                    cstAddress = value[1];
                }
                else
                {
                    throw new Common.XCut.SyleliaExceptions.SyleliaException("Incorrect message length for DSRC CAN Selection", EnumErrorCode.GeneralMessageError, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Byte array must be at least 2 bytes long" });
                }

                results[i++] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANSelection,
                    WPResources.WPDSRCCANSelection,
                    _ValListHelper.GetCurrentOption((ushort)paramID, source.ToString()),
                    _ValListHelper.GetValueList((ushort)paramID),
                    true);

                results[i] = new ReadModify(
                    ReadModifyParameterType.WPDSRCCANAddress,
                    WPResources.WPDSRCCANAddress,
                    cstAddress.ToString("X2"),
                    new ReadModifyParameterMetadata(KeyboardDataType.String, 1, 2, 0, 255, KeyboardInputType.Hex));
            }

            return results;
        }

        /// <summary>
        /// Convert DSRC Address or Source to byte
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static byte ValueToByte(string value)
        {
            // The value list keys and text are parsed as decimal. Example: "3" gives 3.
            // Non-numeric text throws FormatException, and values above 255 throw
            // OverflowException.
            return Convert.ToByte(value);
        }

        /// <summary>
        /// Converts a Hex String to a Byte
        /// </summary>
        /// <param name="value">The HEx String value.</param>
        /// <returns></returns>
        private static byte HexStringToByte(string value)
        {
            // Parses base-16 text. Example: "1F" gives 31. Text above "FF" throws
            // OverflowException.
            return Convert.ToByte(value, 16);
        }

        /// <summary>
        /// Converts a Hex String to a UInt16
        /// </summary>
        /// <param name="value">The HEx String value.</param>
        /// <returns></returns>
        private static ushort HexStringToUInt16(string value)
        {
            // Parses base-16 text into 16 bits. Example: "01FF" gives 511. Text above "FFFF"
            // overflows.
            return Convert.ToUInt16(value, 16);
        }

        /// <summary>
        /// Convert DSRC address first 2 hex digits to byte
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static byte DsrcValueToByte(string value)
        {
            byte returnByte;

            // A lone "0" is handled on its own; the two-digit decode below would also give 0, as
            // it pads a one-character string with a leading zero.
            if (value == "0")
            {
                returnByte = 0;
            }
            else
            {
                // Each hex digit is decoded by its ASCII code: letters subtract 55 ('A' = 65 gives
                // 10) and digits subtract 48 ('0' = 48 gives 0). Only upper-case A-F decode
                // correctly, and a one-character string is read with a leading zero. Example: "1F"
                // gives (1 << 4) + 15 = 0x1F.
                value = value.PadLeft(2, '0');
                // Only the first two characters are read, so with longer text any characters past
                // the second are ignored. Example: "1F3" is decoded as 0x1F.
                if (value[0] > '9')   // Hex value (> 9)
                {
                    returnByte = (byte)((System.Convert.ToByte(value[0]) - 55) << 4);
                }
                else    // Decimal value (<= 9)
                {
                    returnByte = (byte)((System.Convert.ToByte(value[0]) - 48) << 4);
                }

                if (value[1] > '9')   // Hex value (> 9)
                {
                    returnByte += (byte)(System.Convert.ToByte(value[1]) - 55);
                }
                else    // Decimal value (<= 9)
                {
                    returnByte += (byte)(System.Convert.ToByte(value[1]) - 48);
                }
            }

            return returnByte;
        }

        private static byte[] DsrcValueToArray(string value)
        {
            // The four-byte result is filled most significant byte first, matching the order in
            // which the SE5000_Connekt record stores the PGN.
            byte[] cstAddressReturn = new byte[4];

            // The "0" special case returns all four bytes as zero. This is the same result the
            // padded loop would give for "00000000".
            if (value == "0")
            {
                cstAddressReturn[0] = 0;
                cstAddressReturn[1] = 0;
                cstAddressReturn[2] = 0;
                cstAddressReturn[3] = 0;
            }
            else
            {
                // Packs eight hex characters into four bytes, most significant first, so i walks
                // the output and idx walks pairs of characters. Example: "0000FEF1" gives { 0x00,
                // 0x00, 0xFE, 0xF1 }. A shorter string is read with leading zeros.
                value = value.PadLeft(8, '0');
                // The loop runs exactly four times, and idx advances by 2 each time. Only the
                // first eight characters after padding are read.
                for (byte i = 0, idx = 0; i < 4; i++, idx += 2)
                {
                    if (value[idx] > '9')   // Hex value (> 9)
                    {
                        cstAddressReturn[i] = (byte)((System.Convert.ToByte(value[idx]) - 55) << 4);
                    }
                    else    // Decimal value (<= 9)
                    {
                        cstAddressReturn[i] = (byte)((System.Convert.ToByte(value[idx]) - 48) << 4);
                    }

                    if (value[idx + 1] > '9')   // Hex value (> 9)
                    {
                        cstAddressReturn[i] += (byte)(System.Convert.ToByte(value[idx + 1]) - 55);
                    }
                    else    // Decimal value (< 9)
                    {
                        cstAddressReturn[i] += (byte)(System.Convert.ToByte(value[idx + 1]) - 48);
                    }
                }
            }

            return cstAddressReturn;
        }

        private static byte[] DsrcValueTo1381Array(string value)
        {
            // Two bytes are filled, high byte first, matching the 16-bit big-endian PGN in the
            // Efkon 1381 record.
            byte[] cstAddressReturn = new byte[2];

            if (value == "0")
            {
                cstAddressReturn[0] = 0;
                cstAddressReturn[1] = 0;
            }
            else
            {
                // Two-byte form for the 1381 PGN, which is read back from the device as a 16-bit
                // value. Example: "FE6C" gives { 0xFE, 0x6C }. A shorter string is read with
                // leading zeros.
                value = value.PadLeft(4, '0');
                // The loop runs twice, reading characters 0-1 and 2-3 of the padded text. Any
                // characters past the fourth are ignored.
                for (byte i = 0, idx = 0; i < 2; i++, idx += 2)
                {
                    if (value[idx] > '9')   // Hex value (> 9)
                    {
                        cstAddressReturn[i] = (byte)((System.Convert.ToByte(value[idx]) - 55) << 4);
                    }
                    else    // Decimal value (<= 9)
                    {
                        cstAddressReturn[i] = (byte)((System.Convert.ToByte(value[idx]) - 48) << 4);
                    }

                    if (value[idx + 1] > '9')   // Hex value (> 9)
                    {
                        cstAddressReturn[i] += (byte)(System.Convert.ToByte(value[idx + 1]) - 55);
                    }
                    else    // Decimal value (< 9)
                    {
                        cstAddressReturn[i] += (byte)(System.Convert.ToByte(value[idx + 1]) - 48);
                    }
                }
            }

            return cstAddressReturn;
        }

        /// <summary>
        /// Converts the value to ushort after * 1000
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static ushort ValueToDoubleToUShort(string value)
        {
            // This is the inverse of the read-side scaling: "12.345" becomes 12345. Rounding stops
            // float error such as 12344.999 from truncating down. The parse uses the current
            // culture, and values above 65.535 overflow the ushort cast.
            double valueToDouble = Convert.ToDouble(value);
            valueToDouble = Math.Round(valueToDouble * 1000);
            return (ushort)valueToDouble;
        }

        private bool Se5000NewRdiFormat(ITachoType tacho) // dlt 4749
        {
            // The result defaults to true, so every model other than plain SE5000 uses the new
            // format without a version check.
            bool status = true;

            // dlt 4749
            var dver = 1.0;
            // When the parse fails, dver is left at 0, so an SE5000 with an unreadable version
            // falls into the old format.
            if (!double.TryParse(((ITachoTypeExt)TachoType).Version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dver))
            {
                // A parse failure is only traced, not thrown. This differs from GetTachoVersion,
                // which throws on a bad version.
                Trace.WriteLine(string.Format("Failure trying to parse an SE5000's version number of: {0}.", ((ITachoTypeExt)TachoType).Version));
            }

            // Older SE5000 builds use the one-byte optional-message format: versions below 7.6, or
            // 7.6 with build type 1, 3 or 5. Every other model, including SE5000_Connekt, is
            // treated as the new 16-bit format.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 && (dver < 7.6 || (dver == 7.6 && (((ITachoTypeExt)TachoType).SoftwareBuildType == 1 || ((ITachoTypeExt)TachoType).SoftwareBuildType == 3 || ((ITachoTypeExt)TachoType).SoftwareBuildType == 5))))
            {
                // Examples: version "7.5" gives the old format. "7.6" with build type 3 gives the
                // old format. "7.6" with build type 2 and "7.7" give the new format.
                status = false;
            }

            return status;
        }

        public void StopCommsResources()
        {
            // Comms resources are never stopped on Smartach.
            if (TachoType.TachoNameId != "Smartach")
                CommsState = StopCommsResources(CommsState);
        }

        public override void InitialiseCommsForSaving(IReadModifyComms commsState, IKLineFingerprint fingerprint)
        {
            // Save initialisation is skipped once it has been done, and always skipped for
            // Intellic_1C.
            if (commsState.SaveInitialised || TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)
                return;
            base.InitialiseCommsForSaving(commsState, fingerprint);
        }

        #region private methods

        /// <summary>
        /// Wait while waiting for any communication pausing
        /// </summary>
        private void InterfaceCommsWait()
        {
            // The wait goes through the interface comms, with 20 passed as the argument.
            InterfaceComms.Wait(20);
        }

        #endregion
        #endregion
    }
}
