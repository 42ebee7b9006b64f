/*
 * Reads and writes a tachograph's output settings over the K-line link and turns each setting into
 * a ReadModify entry that the caller can edit. On a read, FormatDisplayOutputParameters returns
 * each raw value paired with an error code. An entry is built only when KLineMessageRoutines
 * reports that parameter as supported, and the Get helpers attach either a value list from the
 * model-specific ParameterMappings or numeric keyboard limits. On a save, the link is initialised
 * first, then each dirty entry is routed to the digital or analogue writer, which converts its
 * text to a byte or ushort and sends it through FormatSendOutputParameters with one of two send
 * codes. The shared CommsState flag decides whether a read has to open the link first.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
    using Fenmerex.WP.Common.XCut.DTO;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Read modify data provider for the output parameters of the supported tachographs.
    /// </summary>
    public class ReadModifyOutputParametersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Passed as the final argument of every write made by UpdateDigitalReadModifyParameter,
        /// whatever the parameter is.
        /// </summary>
        private const byte DigitalSendCode = 110;
        /// <summary>
        /// Passed as the final argument of every write made by UpdateAnalogueReadModifyParameter.
        /// The two writers differ in this code and in which list identifiers they accept.
        /// </summary>
        private const byte AnalogueSendCode = 123;

        /// <summary>
        /// Holds the most recent byte-sized read and its error code. Every byte read overwrites it,
        /// and both read methods share it, so its contents mean nothing once the method that set
        /// them has returned.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Holds the most recent ushort read, which is the RPM factor or the D6 factor, together
        /// with its error code. Like _byteResponse, each read overwrites it.
        /// </summary>
        private Tuple<ushort, EnumErrorCode> _ushortResponse;
        private Tuple<Byte[], EnumErrorCode> _byteArrayResponse;
        /// <summary>
        /// The model parsed from TachoId in the constructor. It is used there only to build
        /// _params.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Value-list mappings for the model and firmware version seen at construction. Every
        /// list-based Get helper reads them through _ValListHelper.
        /// </summary>
        private Kline.Parameters.Additional.ValueLists.ParameterMappings _params;
        /// <summary>
        /// Maps a raw value's text to the current option and supplies the full option list for each
        /// list identifier. It wraps _params, so it must be built after _params.
        /// </summary>
        private ReadModifyValueListHelper _ValListHelper;
        /// <summary>
        /// Handed to InitialiseCommsForSaving at the start of every save batch. The read methods do
        /// not use it.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// TachoType is later cast to ITachoTypeExt to get the firmware version. If the object
        /// passed in does not implement that interface, the cast throws InvalidCastException, both
        /// here and in the RPM factor reads.
        /// </summary>
        public ReadModifyOutputParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            // Stored only for the save path.
            _fingerprint = fingerprint;
            // The comms state is injected rather than created here, so several providers can share
            // one open-link flag.
            CommsState = commsState;

            // The model enum is parsed from the TachoId text, ignoring case. If no member of
            // EnumSupportedTachographModel has that name, Enum.Parse throws, so the provider
            // cannot be built for that recorder.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), TachoType.TachoId.ToString(), true);
            // The value-list mappings depend on the model and the firmware version. They are built
            // once here, so a provider instance serves only the recorder that was connected when
            // it was created.
            _params = new Kline.Parameters.Additional.ValueLists.ParameterMappings(_enumTacho, ((ITachoTypeExt)TachoType).Version, 0);
            // Built after _params because it needs the mappings. Every list-based Get helper
            // depends on this helper, so it has to be ready before any read.
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }

        /// <summary>
        /// Gets all the Read Modify Parameters for the Output Screens.
        /// </summary>
        /// <returns>
        /// The supported output parameters of the connected tacho.
        /// </returns>
        public override List<Common.XCut.DTO.ReadModify> GetAllReadModifyParameters()
        {
            // A new read formatter is made on each call. Only its return values are used, so no
            // state carries over between calls through this object.
            FormatDisplayOutputParameters _kLineDisplayOutputFormat = new FormatDisplayOutputParameters();
            // Entries are appended in the fixed order of the case block chosen below, and that is
            // the order returned to the caller.
            List<Common.XCut.DTO.ReadModify> lstReadModifyParameters = new List<Common.XCut.DTO.ReadModify>();

            // Open the line only when the shared comms state says it is closed. The state object
            // is shared, so whatever status OpenComms returns is recorded for other providers as
            // well.
            if (!CommsState.CommsOpen)
            {
                // OpenComms returns a header, and its status field becomes the shared open flag.
                // If the open fails, the flag stays false, so the next read tries again. The reads
                // below are still attempted in either case.
                var returnHeader = OpenComms();
                CommsState.CommsOpen = returnHeader.status;
            }

            // The parameters offered depend on the model name. A name not listed here gives an
            // empty list. Each parameter is read separately and added only when the recorder
            // reports it as supported, so the list may be partial.
            switch (TachoType.TachoNameId)
            {
                // For the 1381 names only the RPM factor and V impulse are read.
                case "1381":
                // A switch on a string compares the exact, case-sensitive text. A name such as
                // "1381_1c" matches no case here, so the method returns an empty list.
                case "1381_1C":

                    // The RPM factor comes back as a ushort count of thousandths. GetRPMFactor
                    // turns it into decimal text, for example 2317 becomes "2.317".
                    _ushortResponse = _kLineDisplayOutputFormat.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    // Only the error code in Item2 decides support. When the check fails, the
                    // value in Item1 is ignored and no entry is added for this parameter.
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetRPMFactor(_ushortResponse.Item1));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatVImpulse(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // The byte is turned into text because value-list lookups match by text.
                        // For example, a raw byte 3 becomes "3" before GetCurrentOption looks for
                        // the option with that code.
                        lstReadModifyParameters.Add(GetVImpulse(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    break;
                // For 2200 and 2400 the K-line speedo is read, and V impulse is not.
                case "2200":
                // Both names share one branch, so they read the same parameters in the same order.
                case "2400":

                    // Each read below goes through InterfaceComms separately. An unsupported
                    // parameter is skipped and the reads after it still run.
                    _byteResponse = _kLineDisplayOutputFormat.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetKlineSpeedo(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The low speed limit is a free numeric entry and not a value list, so the
                    // text is passed straight through to GetLowSpeedLimit.
                    _byteResponse = _kLineDisplayOutputFormat.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatRevsInput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetRevsInput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The RPM factor read needs the firmware version because the way it is read
                    // depends on the version.
                    _ushortResponse = _kLineDisplayOutputFormat.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetRPMFactor(_ushortResponse.Item1));
                    }

                    // Serial data output is list-based. GetSerialDataOutput chooses the digital or
                    // analogue list identifier from IsDigital.
                    _byteResponse = _kLineDisplayOutputFormat.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetSerialDataOutput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The D6 factor is a ushort. GetD6Factor attaches keyboard limits that depend
                    // on the model instead of a value list.
                    _ushortResponse = _kLineDisplayOutputFormat.FormatD6Factor(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD6Factor(_ushortResponse.Item1));
                    }

                    // This branch never reads the V impulse or C1 pin function parameters.
                    break;

                case "SE5000":
                // The largest branch. It reads every pin-function parameter, the speed, revs, RPM,
                // serial and D6 factor settings, and card support for one of the two names.
                case "SE5000_Connekt":

                    // This branch is the only one in GetAllReadModifyParameters that reads the C1
                    // pin function.
                    _byteResponse = _kLineDisplayOutputFormat.FormatC1PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetC1PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD5PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD5PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // PinD6 is separate from the D6 pin function read above. It has its own read,
                    // its own ReadModifyParameterType and its own value list.
                    _byteResponse = _kLineDisplayOutputFormat.FormatPinD6(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetPinD6(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatD7PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD7PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The filter setting for pin B3 is read only in this branch.
                    _byteResponse = _kLineDisplayOutputFormat.FormatFilterPinB3(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetFilterPinB3(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatRevsInput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetRevsInput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    // The RPM factor read again receives the firmware version, as in the other
                    // branches.
                    _ushortResponse = _kLineDisplayOutputFormat.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetRPMFactor(_ushortResponse.Item1));
                    }

                    _byteResponse = _kLineDisplayOutputFormat.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetSerialDataOutput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }

                    _ushortResponse = _kLineDisplayOutputFormat.FormatD6Factor(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        lstReadModifyParameters.Add(GetD6Factor(_ushortResponse.Item1));
                    }

                    // Card support is read only for the Connekt variant of this pair.
                    if (TachoType.TachoNameId == "SE5000_Connekt")
                    {
                        // Reached only for the exact name "SE5000_Connekt". The plain "SE5000"
                        // name shares the rest of the branch but never gets a card-support entry.
                        _byteResponse = _kLineDisplayOutputFormat.FormatCardSupport(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            lstReadModifyParameters.Add(GetCardSupport(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                        }
                    }

                    break;
            }

            // The list is never null. It is empty when the name matched no case or when no
            // parameter was reported as supported.
            return lstReadModifyParameters;
        }

        /// <summary>
        /// Gets a single read modify parameter for the output display screens.
        /// </summary>
        /// <param name="parameterType">The parameter type.</param>
        /// <returns>An output display object</returns>
        public override Common.XCut.DTO.ReadModify GetSingleReadModifyParameter(Common.XCut.Enum.ReadModifyParameterType parameterType)
        {
            // Stays null when the type is not handled here, or when the recorder reports the
            // parameter as unsupported. Callers must handle a null result.
            Common.XCut.DTO.ReadModify paramValue = null;
            // As in GetAllReadModifyParameters, a fresh read formatter is made for this single
            // read.
            FormatDisplayOutputParameters _kLineDisplayOutputFormat = new FormatDisplayOutputParameters();

            // This is the same lazy open as in GetAllReadModifyParameters. A failed open is
            // recorded in the shared flag and the read below is still attempted.
            if (!CommsState.CommsOpen)
            {
                var returnHeader = OpenComms();
                CommsState.CommsOpen = returnHeader.status;
            }

            // This switch is on the requested type, not on the model name. Any listed type is read
            // even when GetAllReadModifyParameters would not offer it for the connected model, and
            // the recorder's error code then decides whether a value is returned.
            switch (parameterType)
            {
                case ReadModifyParameterType.C1PinFunction:
                    _byteResponse = _kLineDisplayOutputFormat.FormatC1PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetC1PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                case ReadModifyParameterType.D4PinFunction:
                    _byteResponse = _kLineDisplayOutputFormat.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                case ReadModifyParameterType.D5PinFunction:
                    _byteResponse = _kLineDisplayOutputFormat.FormatD5PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetD5PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                // The D6 factor is one of two ushort reads here. The other is the RPM factor,
                // which also needs the firmware version.
                case ReadModifyParameterType.D6Factor:
                    // The raw ushort goes straight to GetD6Factor without any text conversion.
                    _ushortResponse = _kLineDisplayOutputFormat.FormatD6Factor(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        paramValue = GetD6Factor(_ushortResponse.Item1);
                    }

                    break;
                case ReadModifyParameterType.D6PinFunction:
                    _byteResponse = _kLineDisplayOutputFormat.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                case ReadModifyParameterType.D7PinFunction:
                    _byteResponse = _kLineDisplayOutputFormat.FormatD7PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // These cases format the byte without InvariantCulture. A byte's string
                        // form contains no separators, so the text comes out the same either way.
                        paramValue = GetD7PinFunction(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.FilterOnSpeedSensorSignalPinB3:
                    _byteResponse = _kLineDisplayOutputFormat.FormatFilterPinB3(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetFilterPinB3(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.KlineSpeedo:
                    _byteResponse = _kLineDisplayOutputFormat.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetKlineSpeedo(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.LowSpeedLimit:
                    _byteResponse = _kLineDisplayOutputFormat.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
                case ReadModifyParameterType.PinD6:
                    _byteResponse = _kLineDisplayOutputFormat.FormatPinD6(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetPinD6(_byteResponse.Item1.ToString());
                    }

                    break;

                // The RPM factor read is the only one that passes the version from ITachoTypeExt.
                case ReadModifyParameterType.RPMFactor:
                    // The cast to ITachoTypeExt is repeated on each call, so the version is read
                    // at request time and not taken from the constructor.
                    _ushortResponse = _kLineDisplayOutputFormat.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                    {
                        // GetRPMFactor divides the count by 1000 for display, so a raw 64255 is
                        // shown as "64.255".
                        paramValue = GetRPMFactor(_ushortResponse.Item1);
                    }

                    break;
                case ReadModifyParameterType.VImpulse:
                    _byteResponse = _kLineDisplayOutputFormat.FormatVImpulse(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetVImpulse(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.RevsInput:
                    _byteResponse = _kLineDisplayOutputFormat.FormatRevsInput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetRevsInput(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.SerialDataOut:
                    _byteResponse = _kLineDisplayOutputFormat.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        paramValue = GetSerialDataOutput(_byteResponse.Item1.ToString());
                    }

                    break;
                case ReadModifyParameterType.CardSupport:
                    // Card support is read only when the model is QUARIREX_CONNECKT. For any other
                    // model the result is null.
                    if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_CONNECKT)
                    {
                        // Reached only when the model check above passes. Otherwise no K-line read
                        // happens for this type.
                        _byteResponse = _kLineDisplayOutputFormat.FormatCardSupport(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            paramValue = GetCardSupport(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    break;
                // Types not listed, for example NoReadModifyType, return null without any exchange
                // with the recorder.
                default:
                    break;
            }

            return paramValue;
        }

        /// <summary>
        /// Writes one parameter using the digital send code. It returns false when the parameter
        /// type is not handled, or when the model check rejects the write. In both cases nothing is
        /// sent.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.NoReadModifyType)
        {
            // A new send formatter is made per write. Each case below hands it the converted value
            // and DigitalSendCode.
            FormatSendOutputParameters _kLineSendFormat = new FormatSendOutputParameters();

            try
            {
                // The flag stays false for the default case and for every model check that refuses
                // a write, so the caller cannot tell those cases apart from a refused send.
                bool bParameterSaved = false;

                // The switch is on the digital list identifier, not on ReadModifyParameterType.
                // SaveSingleReadModifyParameter does the mapping from one to the other.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.D6FactoryLen:
                        // ValueToUShort and ValueToByte throw on text that is not a number or is
                        // out of range. That exception is caught below and rethrown as a general
                        // exception.
                        bParameterSaved = _kLineSendFormat.FormatD6Factor(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value), DigitalSendCode);
                        break;

                    // The V impulse is written under the D6VImpulseLen identifier, the same
                    // identifier GetVImpulse uses for its value list.
                    case KlineDigitalRDITypes.D6VImpulseLen:
                        bParameterSaved = _kLineSendFormat.FormatVImpulse(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalSendCode);
                        break;

                    // The value here is the option code from the value list, already turned into
                    // text by the caller. ValueToByte turns it back into a byte.
                    case KlineDigitalRDITypes.D4PinFunctionLen:
                        bParameterSaved = _kLineSendFormat.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.D6PinFunctionLen:
                        bParameterSaved = _kLineSendFormat.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.D7PinFunctionLen:
                        // The D7 pin function is written only when the model is QUARIREX_1381. For
                        // other models this case returns false without sending anything.
                        if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_1381)
                            bParameterSaved = _kLineSendFormat.FormatD7PinFunction(
                                InterfaceComms,
                                TachoType.TachoNameId,
                                ValueToByte(value),
                                DigitalSendCode);

                        break;

                    // The D5 pin function has no model check, unlike C1 and D7, so it is sent for
                    // whatever model is connected.
                    case KlineDigitalRDITypes.D5PinFunctionLen:
                        bParameterSaved = _kLineSendFormat.FormatD5PinFunction(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    // PinD6 has no model check either.
                    case KlineDigitalRDITypes.PinD6Len:
                        bParameterSaved = _kLineSendFormat.FormatPinD6(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.C1PinFunctionLen:
                        // The C1 pin function is written only for QUARIREX_1381. For other models this
                        // case returns false.
                        if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_1381)
                            bParameterSaved = _kLineSendFormat.FormatC1PinFunction(
                                InterfaceComms,
                                TachoType.TachoNameId,
                                ValueToByte(value),
                                DigitalSendCode);

                        break;

                    case KlineDigitalRDITypes.FilterPinB3Len:
                        bParameterSaved = _kLineSendFormat.FormatFilterPinB3(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    // The low speed limit is typed text. ValueToByte accepts "250", but "256"
                    // throws OverflowException and "12.5" throws FormatException. Both are caught
                    // below and wrapped.
                    case KlineDigitalRDITypes.LowSpeedLimitLen:
                        bParameterSaved = _kLineSendFormat.FormatLowSpeedLimit(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.RevsInputLen:
                        bParameterSaved = _kLineSendFormat.FormatRevsInput(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    // The 1381 and C3 RPM factor types are sent the same way. Only the list
                    // identifier differs.
                    case KlineDigitalRDITypes.RPMFactor1381Len:
                        // ValueToDoubleToUShort scales the decimal text by 1000, so "2.317" is
                        // sent as 2317.
                        bParameterSaved = _kLineSendFormat.FormatRPMFactor(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToDoubleToUShort(value),
                            DigitalSendCode);
                        break;

                    // This call is the same as the 1381 case, apart from which identifier reached
                    // this method.
                    case KlineDigitalRDITypes.RPMFactorC3Len:
                        bParameterSaved = _kLineSendFormat.FormatRPMFactor(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToDoubleToUShort(value),
                            DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.SerialDataOutputLen:
                        bParameterSaved = _kLineSendFormat.FormatSerialDataOutput(
                            InterfaceComms,
                            TachoType.TachoNameId,
                            ValueToByte(value),
                            DigitalSendCode);
                        break;

                    case KlineDigitalRDITypes.CardSupportLen:

                        // Card support is written only for SE5000_Connekt, the one model it is read
                        // for. For other models this case returns false.
                        if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt)
                        {
                            bParameterSaved = _kLineSendFormat.FormatCardSupport(
                                InterfaceComms,
                                TachoType.TachoNameId,
                                ValueToByte(value),
                                DigitalSendCode);
                        }

                        break;

                    default:
                        break;
                }

                // True only when the send formatter reported success for the selected case.
                return bParameterSaved;
            }
            catch (SyleliaCommunicationException)
            {
                // Communication exceptions are rethrown unchanged, so callers still receive that
                // exception type and its original stack.
                throw;
            }
            catch (Exception ex)
            {
                // Only the inner exception of the caught exception is kept. Its own type and
                // message are dropped.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Writes one parameter using the analogue send code. Types that are not listed fall
        /// through to the return of false after the try block.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            // A new send formatter is made per write. The cases below pass AnalogueSendCode.
            FormatSendOutputParameters _kLineSendFormat = new FormatSendOutputParameters();

            try
            {
                // Each case returns straight from the switch. C1, D5, D7, PinD6, the B3 filter, V
                // impulse and card support have no case here, so they reach the final return of
                // false.
                switch (analogueParam)
                {
                    case KlineRDITypes.D4PinFunction:
                        return _kLineSendFormat.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);

                    // The analogue D6 factor is read as a ushort, the same as on the digital path,
                    // so typed text up to 65535 converts.
                    case KlineRDITypes.D6FactoryLen:
                        return _kLineSendFormat.FormatD6Factor(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value), AnalogueSendCode);

                    case KlineRDITypes.D6PinFunction:
                        return _kLineSendFormat.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);

                    // The K-line speedo is written only through this analogue writer.
                    // SaveSingleReadModifyParameter never sends it through the digital one.
                    case KlineRDITypes.KlineSpeedo:
                        return _kLineSendFormat.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);

                    case KlineRDITypes.LowSpeedLimit:
                        return _kLineSendFormat.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);

                    // The analogue RPM factor uses the same thousandths scaling as the digital
                    // one.
                    case KlineRDITypes.RPMFactorC3:
                        return _kLineSendFormat.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), AnalogueSendCode);

                    case KlineRDITypes.RevsInput:
                        return _kLineSendFormat.FormatRevsInput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);

                    case KlineRDITypes.SerialDataOutput:
                        return _kLineSendFormat.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), AnalogueSendCode);
                }
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // If the caught exception has no inner exception, the new one carries none either,
                // so nothing of the original failure survives in the wrapper.
                throw new Exception("General Exception", ex.InnerException);
            }

            // Reached only for identifiers that have no case above.
            return false;
        }

        /// <summary>
        /// Saves the read modify parameters.
        /// </summary>
        /// <param name="readModifyParams">The read modify parameters.</param>
        /// <returns>
        /// An OK or Not OK after a set has been completed.
        /// </returns>
        public override bool SaveReadModifyParams(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            // This starts true and only ever changes to false, so one failed parameter makes the
            // whole batch report false while the rest are still attempted.
            var returnValue = true;
            // Declared outside the loop and reassigned on each pass. It is not used after the
            // loop.
            Common.XCut.DTO.ReadModify paramToSave = null;

            // Initialise the coms so that all the following saves are in a consistent state.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            // A null list throws NullReferenceException when Count is read. An exception thrown by
            // a writer, other than a refused send, leaves this loop, so later entries are not sent
            // and earlier ones keep their cleared flags.
            for (int index = 0; index < readModifyParams.Count; index++)
            {
                // The entry is taken by index, but the single save below looks it up again by
                // type, so the value sent is the first entry of that type that ExtractParameter
                // finds.
                paramToSave = readModifyParams[index];

                // Only parameters marked dirty are sent, in list order.
                if (paramToSave.IsDirty)
                {
                    // Attempt to save the read modify parameter.
                    var result = SaveSingleReadModifyParameter(readModifyParams, paramToSave.Type);

                    // If the save is not successful, report the failure.
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.SaveCommunicationExceptionOccurred)
                    {
                        // A failed entry keeps IsDirty set, so the next call to
                        // SaveReadModifyParams sends it again.
                        returnValue = false;
                    }
                    else
                    {
                        // The dirty flag is cleared only here, after the single save reports
                        // Success.
                        paramToSave.IsDirty = false;
                    }
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Saves all read modify parameters.
        /// </summary>
        /// <param name="readModifyParams">The read modify parameters.</param>
        /// <returns>
        /// True if the values were saved, false otherwise.
        /// </returns>
        public override bool SaveAllReadModifyParameters(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            // Because it delegates, this still sends only the entries marked dirty, not every
            // entry in the list.
            return SaveReadModifyParams(readModifyParams);
        }
        
        /// <summary>
        /// Saves the single read modify parameter.
        /// </summary>
        /// <param name="readModifyParams">The read modify parameters.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// The result of the save attempt.
        /// </returns>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<Common.XCut.DTO.ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // This stays false for the default case and for models that cannot save single
            // parameters, and so becomes the failure result at the end.
            bool returnValue = false;

            // The parameter is looked up by type in the given list. The value sent is the one held
            // in that entry.
            var paramToSave = Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // On models that cannot save single parameters nothing is sent. returnValue then stays
            // false, so the result is reported as a communication failure.
            if (CanTachoSaveSingleParams())
            {
                // The switch uses the Type of the entry that was found, which is normally the same
                // as the type argument.
                switch (paramToSave.Type)
                {
                    // The K-line speedo always goes through the analogue writer, whatever
                    // IsDigital says.
                    case ReadModifyParameterType.KlineSpeedo:
                        returnValue = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlineSpeedo, paramToSave.Value);
                        break;

                    case ReadModifyParameterType.C1PinFunction:
                        // List-based parameters send the code taken from the selected value-list
                        // option. Free numeric parameters send the typed text as it is.
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.C1PinFunctionLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // IsDigital picks the writer, and with it the send code and list identifier.
                    // The same option code from the value list is sent either way.
                    case ReadModifyParameterType.D4PinFunction:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D4PinFunctionLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.D4PinFunction, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    case ReadModifyParameterType.D5PinFunction:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D5PinFunctionLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // This follows the same digital or analogue choice as D4, and it must match
                    // the list identifier GetD6PinFunction used when the entry was built.
                    case ReadModifyParameterType.D6PinFunction:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D6PinFunctionLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.D6PinFunction, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;
                    // PinD6 goes only through the digital writer. That writer applies no model
                    // check to it.
                    case ReadModifyParameterType.PinD6:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.PinD6Len, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // The digital writer sends this only for QUARIREX_1381. Otherwise it returns
                    // false, which is reported as a communication failure.
                    case ReadModifyParameterType.D7PinFunction:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D7PinFunctionLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    case ReadModifyParameterType.FilterOnSpeedSensorSignalPinB3:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.FilterPinB3Len, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // The low speed limit has no value list, so the raw Value text is sent, for
                    // example "80" becomes byte 80.
                    case ReadModifyParameterType.LowSpeedLimit:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.LowSpeedLimitLen, paramToSave.Value) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.LowSpeedLimit, paramToSave.Value);

                        break;

                    // Revs input is list-based, and its option code is sent through whichever
                    // writer matches IsDigital.
                    case ReadModifyParameterType.RevsInput:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RevsInputLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.RevsInput, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    case ReadModifyParameterType.RPMFactor:
                        if (TachoType.IsDigital)
                        {
                            // 1381 and Connekt use the 1381 RPM list identifier. Other digital
                            // models use the C3 identifier.
                            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_1381 || TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_CONNECKT)
                            {
                                returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RPMFactor1381Len, paramToSave.Value);
                            }
                            else
                            {
                                returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RPMFactorC3Len, paramToSave.Value);
                            }
                        }
                        else
                        {
                            // Analogue recorders always use the C3 RPM identifier.
                            returnValue = UpdateAnalogueReadModifyParameter(KlineRDITypes.RPMFactorC3, paramToSave.Value);
                        }

                        break;

                    // Serial data output follows the same IsDigital routing as the other
                    // list-based settings.
                    case ReadModifyParameterType.SerialDataOut:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.SerialDataOutputLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave)) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.SerialDataOutput, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // The D6 factor sends the typed text. The keyboard limits of 245 or 500 to
                    // 64255 are not checked here, and any whole number up to 65535 converts.
                    case ReadModifyParameterType.D6Factor:
                        returnValue = TachoType.IsDigital ?
                            UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D6FactoryLen, paramToSave.Value) :
                            UpdateAnalogueReadModifyParameter(KlineRDITypes.D6FactoryLen, paramToSave.Value);
                        break;

                    // The V impulse goes only through the digital writer, which sends it with no
                    // model check.
                    case ReadModifyParameterType.VImpulse:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D6VImpulseLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // The digital writer sends card support only when TachoId equals
                    // SE5000_Connekt, and returns false for every other model.
                    case ReadModifyParameterType.CardSupport:
                        returnValue = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CardSupportLen, ReadModifyValueListHelper.ValueFromValueList(paramToSave));
                        break;

                    // Unknown types leave returnValue false, which becomes
                    // SaveCommunicationExceptionOccurred.
                    default:
                        break;
                }
            }

            // Any false result, including an unsupported type or a model refused by a check, is
            // reported as SaveCommunicationExceptionOccurred.
            return returnValue
                ? EnumReadModifyDataProviderSaveSingleParameterResult.Success
                : EnumReadModifyDataProviderSaveSingleParameterResult.SaveCommunicationExceptionOccurred;
        }

        /// <summary>
        /// Some tacho types do not support the saving of a single parameter.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            // TachoId is matched against a fixed list. Only the three models named below return
            // false, and every other value, including any added to the enum later, reaches the
            // true at the end.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.ACTIA_SMARTACH:
                case EnumSupportedTachographModel.EFKON_EFAS:
                case EnumSupportedTachographModel.INTELLIC_EFAS:
                    return false;
                default:
                    break;
            }

            // Any model not listed above may save single parameters.
            return true;
        }

        private Common.XCut.DTO.ReadModify GetC1PinFunction(string value)
        {
            // C1 always uses the digital list identifier. There is no analogue branch here.
            var list = KlineDigitalRDITypes.C1PinFunctionLen;

            // The current option is found by matching the raw value's text in the list, and the
            // full list is attached so that a different option can be chosen.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.C1PinFunction,
WPResources.C1PinFunction,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The D4 pin function is read for both the 2200/2400 branch and the SE5000 branch, so the
        /// choice of list matters here.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetD4PinFunction(string value)
        {
            // Digital and analogue recorders use different value-list identifiers for the same
            // pin.
            var list = TachoType.IsDigital ? (ushort)KlineDigitalRDITypes.D4PinFunctionLen : (ushort)KlineRDITypes.D4PinFunction;

            // Both the current option and the list come from the same identifier, so they stay
            // consistent with each other.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D4PinFunction,
WPResources.D4pinfunctionsGeneralWarningOutput,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The D5 pin function always uses the digital list identifier.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetD5PinFunction(string value)
        {
            // SE5000 only
            var list = KlineDigitalRDITypes.D5PinFunctionLen;

            // The entry's current option comes from the value-list text, which the save path later
            // turns back into a code through ValueFromValueList.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D5PinFunction,
WPResources.D5pinenabledOverSpeedOutput,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The raw ushort is shown unscaled, unlike the RPM factor, so 64255 is displayed as
        /// "64255".
        /// </summary>
        private Common.XCut.DTO.ReadModify GetD6Factor(ushort value)
        {
            // 1381 and Connekt allow a smaller lower limit and a longer value length than other
            // models. The upper limit of 64255 is the same for all models.
            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_1381 || TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_CONNECKT)
            {
                // Invariant formatting keeps the text free of culture-specific characters before
                // ValueToUShort parses it back on save.
                return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D6Factor,
WPResources.D6factorSpeedometerOPFactor,
value.ToString(CultureInfo.InvariantCulture),

new Common.XCut.DTO.ReadModifyParameterMetadata(
KeyboardDataType.NUMERIC, // datatype
3, // valuelength
5, // decimal
245, // lower limit
64255, // upper limit
KeyboardInputType.NO_LIMIT));
            }
            else
            {
                // For all other models the lower limit is 500 and the value length is 1.
                return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D6Factor,
WPResources.D6factorSpeedometerOPFactor,
value.ToString(CultureInfo.InvariantCulture),

new Common.XCut.DTO.ReadModifyParameterMetadata(
KeyboardDataType.NUMERIC, // datatype
1, // valuelength
5, // decimal
500, // lower limit
64255, // upper limit
KeyboardInputType.NO_LIMIT));
            }
        }

        /// <summary>
        /// The D6 pin function uses either a digital or an analogue list identifier, chosen from
        /// IsDigital.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetD6PinFunction(string value)
        {
            // This identifier has to match the writer chosen in SaveSingleReadModifyParameter,
            // which makes the same IsDigital check.
            var list = TachoType.IsDigital ? (ushort)KlineDigitalRDITypes.D6PinFunctionLen : (ushort)KlineRDITypes.D6PinFunction;

            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D6PinFunction,
WPResources.D6pinfunctionsSpeedPulseOutput,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The D7 pin function always uses the digital list, although the digital writer sends it
        /// only for QUARIREX_1381.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetD7PinFunction(string value)
        {
            // SE5000 only
            var list = KlineDigitalRDITypes.D7PinFunctionLen;

            // The value text is matched against the D7 options to find the current selection.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.D7PinFunction,
WPResources.D7pinenabledKLineRear,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The filter setting for pin B3 always uses the digital list identifier.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetFilterPinB3(string value)
        {
            // SE5000 only
            var list = KlineDigitalRDITypes.FilterPinB3Len;

            // The current option and the list both come from FilterPinB3Len.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.FilterOnSpeedSensorSignalPinB3,
WPResources.FilterOnSpeedSensorSignalPinB3,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// The K-line speedo is a free numeric entry, and its text goes straight to the entry as
        /// the value.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetKlineSpeedo(string value)
        {
            // not 1381
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.KlineSpeedo,
WPResources.KlineSpeedo,
value,

new Common.XCut.DTO.ReadModifyParameterMetadata(
KeyboardDataType.NUMERIC, // datatype
1, // valuelength
3, // decimal
0, // lower limit
255, // upper limit
KeyboardInputType.NO_LIMIT));
        }

        /// <summary>
        /// The low speed limit is also free numeric, edited as text and sent as a byte.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetLowSpeedLimit(string value)
        {
            // The upper limit of 250 is inside the byte range, so keyboard-valid input never
            // overflows ValueToByte.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.LowSpeedLimit,
WPResources.LowSpeedLimit,
value,

new Common.XCut.DTO.ReadModifyParameterMetadata(
KeyboardDataType.NUMERIC, // datatype
1, // valuelength
3, // decimal
0, // lower limit
250, // upper limit
KeyboardInputType.NO_LIMIT));
        }

        /// <summary>
        /// PinD6 always uses the digital list identifier.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetPinD6(string value)
        {
            // SE5000 only
            var list = KlineDigitalRDITypes.PinD6Len;
            // The current option is found from the raw value text in the PinD6Len list.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.PinD6,
WPResources.PinD6,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// Builds the RPM factor entry. The device holds a ushort count of thousandths and the user
        /// edits it as a decimal. The limits depend on the recorder model and are given in the same
        /// decimal unit.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetRPMFactor(ushort value)
        {
            // These four locals are not initialised here, but every branch of the switch below,
            // including the default, assigns all of them before they are used.
            double upperLimit;
            double lowerLimit;
            int valueLength;
            int decimals;

            switch (TachoType.TachoId)
            {
                // The first pair of cases uses the same 64.255 upper limit as the default, which
                // equals the raw count of 64255 divided by 1000.
                case EnumSupportedTachographModel.BOSCH_DTCO_110:
                case EnumSupportedTachographModel.FENMEREX_DTCO_1324:
                    upperLimit = 64.255;
                    // A lower limit of 0.001 is a raw count of 1, so zero cannot be entered for
                    // these models.
                    lowerLimit = 0.001D;
                    valueLength = 5;

                    // This should be 3 but because we convert it to a double (/1000) - number ends up as 2317.
                    decimals = 6;
                    break;
                case EnumSupportedTachographModel.QUARIREX_1381:
                case EnumSupportedTachographModel.QUARIREX_CONNECKT:
                    // The limit is the raw count divided by 1000 because the factor is edited in
                    // thousandths. Here 64535 gives 64.535.
                    upperLimit = (64535 / 1000.0D);
                    // A lower limit of 0.0 allows a raw count of 0 to be entered.
                    lowerLimit = 0.0D;
                    valueLength = 5;
                    decimals = 6;
                    break;
                case EnumSupportedTachographModel.COBO_1381:
                    // 64000 in thousandths gives an upper limit of 64.0.
                    upperLimit = (64000 / 1000.0D);
                    // A lower limit of 1.0 is 1000 raw counts.
                    lowerLimit = 1.0D;
                    valueLength = 5;
                    decimals = 6;
                    break;
                case EnumSupportedTachographModel.SE_5000_1C:
                case EnumSupportedTachographModel.MOTION_1C:
                    // 64000 in thousandths gives an upper limit of 64.0. The lower limit of 2.0 is
                    // 2000 raw counts.
                    upperLimit = (64000 / 1000.0D);
                    lowerLimit = 2.0D;
                    valueLength = 5;
                    decimals = 6;
                    break;
                // Any model not matched above, including analogue ones, gets 0.0 to 64.255.
                default:
                    upperLimit = 64.255;
                    lowerLimit = 0.0D;
                    valueLength = 5;
                    decimals = 6;
                    break;
            }

            // A DECIMAL keyboard is used because the factor is edited in units of 1000 raw counts,
            // for example 2.317 and not 2317.
            var paramMetadata = new Common.XCut.DTO.ReadModifyParameterMetadata(
                KeyboardDataType.DECIMAL, // datatype
                valueLength, // valuelength
                decimals, // decimal
                lowerLimit, // lower limit
                upperLimit, // upper limit
                KeyboardInputType.NO_LIMIT);

            // Remove trailing 0's.
            paramMetadata.Precision = 3;
            
            // The ushort is turned into text and then divided by 1000, so a raw 2317 becomes
            // "2.317" in the entry's value.
            return new Common.XCut.DTO.ReadModify(
                ReadModifyParameterType.RPMFactor,
                WPResources.RpmFactorC3Factor,
                ShortToDoubleFormat(value.ToString()),
                paramMetadata);
        }

        private Common.XCut.DTO.ReadModify GetRevsInput(string value)
        {
            // Revs input chooses its list identifier from IsDigital, the same way the save path
            // chooses its writer.
            var list = TachoType.IsDigital ? (ushort)KlineDigitalRDITypes.RevsInputLen : (ushort)KlineRDITypes.RevsInput;

            // The current option and the value list both come from the identifier chosen above.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.RevsInput,
WPResources.RevsInputC3PerCAN,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        private Common.XCut.DTO.ReadModify GetSerialDataOutput(string value)
        {
            // Serial data output follows the same digital or analogue list choice.
            var list = TachoType.IsDigital ? (ushort)KlineDigitalRDITypes.SerialDataOutputLen : (ushort)KlineRDITypes.SerialDataOutput;

            // The option's code is turned back into text by ValueFromValueList when the entry is
            // saved.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.SerialDataOut,
WPResources.SerialDataOut,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        private Common.XCut.DTO.ReadModify GetVImpulse(string value)
        {
            // not 2200/2400/SE5000
            var list = KlineDigitalRDITypes.D6VImpulseLen;

            // The V impulse always uses the D6VImpulseLen list, which is also the identifier the
            // digital writer uses.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.VImpulse,
WPResources.VImpulse,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// Card support always uses the digital list identifier.
        /// </summary>
        private Common.XCut.DTO.ReadModify GetCardSupport(string value)
        {
            // SE5000_Connekt only
            var list = KlineDigitalRDITypes.CardSupportLen;

            // The current option comes from the raw text in CardSupportLen, and the list is
            // attached for editing.
            return new Common.XCut.DTO.ReadModify(
ReadModifyParameterType.CardSupport,
WPResources.WPCardSupport,
_ValListHelper.GetCurrentOption((ushort)list, value),
_ValListHelper.GetValueList((ushort)list),
true);
        }

        /// <summary>
        /// Convert.ToUInt16 parses with the current culture. A null string gives 0, text outside 0
        /// to 65535 throws OverflowException, and text that is not a number throws FormatException.
        /// </summary>
        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Convert.ToByte accepts 0 to 255. A null string gives 0, "256" throws OverflowException,
        /// and "3.0" throws FormatException.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// This turns decimal text into a count of thousandths. For example "2.317" parses to
        /// 2.317, then 2317 after scaling and rounding, and then the ushort 2317.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value)
        {
            // The current culture sets the decimal separator, so in a comma-decimal culture the
            // text has to be "2,317".
            double dblValue = Convert.ToDouble(value);
            // Rounding after the multiply removes floating-point error, so a product such as
            // 2316.9999 becomes 2317 before the cast.
            dblValue = Math.Round(dblValue * 1000);

            return (ushort)dblValue;
        }

        /// <summary>
        /// Reverses ValueToDoubleToUShort for display by dividing the stored count by 1000.
        /// Example: 2317 becomes "2.317". Parsing and formatting both use the current culture, so
        /// the round trip holds only while the culture stays the same between read and save.
        /// </summary>
        private static string ShortToDoubleFormat(string value)
        {
            // The text is the plain digits of a ushort, so parsing it works in any culture.
            double dblValue = Convert.ToDouble(value);
            // Dividing by 1000 undoes the scaling in ValueToDoubleToUShort, for example 64255
            // gives 64.255.
            dblValue /= 1000.0D;

            // Formatting uses the current culture, so the separator shown matches what
            // ValueToDoubleToUShort expects when it parses the value back.
            return dblValue.ToString();
        }

        /// <summary>
        /// Unlike the other converters, this one parses with the UI culture.
        /// </summary>
        private static float ValueToFloat(string value)
        {
            // float.Parse throws FormatException on text that is not a number and
            // ArgumentNullException on null.
            return float.Parse(value, CultureInfo.CurrentUICulture);
        }
    }
}
