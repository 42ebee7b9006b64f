/*
 * Reads, shows and writes a tachograph's output parameters as ReadModify items for an editing
 * screen. A read either asks FormatDisplayOutputParameters for every parameter a tacho name
 * supports, or for one parameter by type. Each answer comes back as a value paired with an error
 * code, and is kept only when that code counts as supported. Each kept value goes through a
 * private Get* builder that adds a resource label and either numeric keyboard limits or a value
 * list. Saving sends each dirty parameter through FormatSendOutputParameters on a digital or
 * analogue path chosen by TachoType.IsDigital, after converting its text to a byte or ushort. The
 * comms flag in CommsState is shared across calls, and InitialiseCommsForSaving runs before any
 * parameter is sent.
 */
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.TachoParameters;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using EnumTacho = Fenmerex.WP.Common.XCut.Enum.EnumSupportedTachographModel;
using Properties = Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// The base class supplies InterfaceComms, TachoType, CommsState, OpenComms and
    /// InitialiseCommsForSaving, which every read and save here depends on.
    /// </summary>
    public class ReadModifyOutputParametersDataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Holds the (value, error code) tuple from the latest byte-sized read; each read
        /// overwrites it, and nothing reads it once the method that set it returns.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Same role as _byteResponse, for the ushort-sized reads of RPM factor and D6 factor.
        /// </summary>
        private Tuple<ushort, EnumErrorCode> _ushortResponse;
        /// <summary>
        /// Set once from TachoId in the constructor and used only to build _params.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Built once for the tacho model and version and handed to the value-list helper, so later
        /// changes to TachoType do not reach it.
        /// </summary>
        private ParameterMappings _params;
        /// <summary>
        /// Used only when saving, where it is passed to InitialiseCommsForSaving together with
        /// CommsState.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;

        /// <summary>
        /// Resolves the current option and the option list for parameters that are edited from a
        /// list; it is created once from _params in the constructor.
        /// </summary>
        private ReadModifyValueListHelperStub _ValListHelper;

        public ReadModifyOutputParametersDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;

            // Enum.Parse matches the text of TachoId against member names with case ignored. A
            // name with no matching member throws ArgumentException, so the object is never
            // constructed for such a tacho.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The mappings depend on both the parsed model and the tacho version; the third
            // argument is passed as written.
            _params = new ParameterMappings(_enumTacho, tachoType.Version, 0x00);

            // The helper shares these mappings, so every value-list lookup below follows the same
            // model and version.
            _ValListHelper = new ReadModifyValueListHelperStub(_params);
        }

        // parameter getters
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayOutputParameters parameters = new FormatDisplayOutputParameters();
            List<ReadModify> readModifyList = new List<ReadModify>();

            // On this path only the flag is set; OpenComms is not called.
            if (!CommsState.CommsOpen)
			{
                CommsState.CommsOpen = true;
			}

            // The branch is picked by the text in TachoNameId, not by TachoId. A name other than
            // the three listed leaves the list empty, and the method returns that empty list
            // rather than null.
            switch (TachoType.TachoNameId)
            {
                // Tacho grey
                case "1381":
                    // FindC3Factor Tacho Grey
                    _ushortResponse = parameters.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, TachoType.Version);
                    // Each Format* call returns a (value, error code) tuple. A parameter the tacho
                    // reports as unsupported is left out of the list and raises no error.
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2)) 
                        readModifyList.Add(GetRPMFactor(_ushortResponse.Item1));

                    // FindVImpulse Tacho Grey
                    _byteResponse = parameters.FormatVImpulse(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2)) 
                        readModifyList.Add(GetVImpulse(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    break;
                // Tacho DAB2400
                case "2400":
                    // FindKLineSpeedo Tacho DAB2400
                    _byteResponse = parameters.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetKlineSpeedo(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindD4pinenabledGeneralWarningOutput Tacho DAB2400
                    _byteResponse = parameters.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindD6pinenabledSpeedPulseOutput Tacho DAB2400
                    _byteResponse = parameters.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindLowSpeedLimit Tacho DAB2400
                    _byteResponse = parameters.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindRevsInput Tacho DAB2400
                    _byteResponse = parameters.FormatRevsInput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetRevsInput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindRPMFactor Tacho DAB2400
                    _ushortResponse = parameters.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, TachoType.Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2)) 
                        readModifyList.Add(GetRPMFactor(_ushortResponse.Item1));

                    // FindSerialDataOutput Tacho DAB2400
                    _byteResponse = parameters.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        readModifyList.Add(GetSerialDataOutput(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));

                    // FindD6Factor Tacho DAB2400
                    _ushortResponse = parameters.FormatD6Factor(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2)) 
                        readModifyList.Add(GetD6Factor(_ushortResponse.Item1));
                    break;
                // Tacho SE5000
                case "SE5000":           
                    // No tacho is queried for this name. All twelve parameters are built from the
                    // fixed values in TachoParamDataStub.Output and always added, with no
                    // supported-code check.
                    readModifyList.Add(GetC1PinFunction(TachoParamDataStub.Output.C1PinFunction.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetD4PinFunction(TachoParamDataStub.Output.D4PinFunction.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetD5PinFunction(TachoParamDataStub.Output.D5PinFunction.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetD6PinFunction(TachoParamDataStub.Output.D6PinFunction.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetPinD6(TachoParamDataStub.Output.PinD6.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetD7PinFunction(TachoParamDataStub.Output.D7PinFunction.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetFilterPinB3(TachoParamDataStub.Output.FilterPinB3.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetLowSpeedLimit(TachoParamDataStub.Output.LowSpeedLimit.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetRevsInput(TachoParamDataStub.Output.RevsInput.ToString(CultureInfo.InvariantCulture)));
                    // RPM factor and D6 factor go in as numbers because their builders take ushort
                    // and format the value themselves.
                    readModifyList.Add(GetRPMFactor(TachoParamDataStub.Output.RPMFactor));
                    readModifyList.Add(GetSerialDataOutput(TachoParamDataStub.Output.SerialDataOutput.ToString(CultureInfo.InvariantCulture)));
                    readModifyList.Add(GetD6Factor(TachoParamDataStub.Output.D6Factor));
                    break;
            }

            return readModifyList;
        }

        /// <summary>
        /// Reads one parameter by type and returns its ReadModify. It returns null when the type
        /// has no case below or the tacho reports the parameter as unsupported.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayOutputParameters parameters = new FormatDisplayOutputParameters();
            ReadModify result = null;

            // Unlike the bulk read, this opens comms and stores the real status. A failed open
            // leaves the flag false, so the next call tries again, and the read below still runs
            // either way.
            if (!CommsState.CommsOpen)
            {
                responseMesssage commsOpenResult = OpenComms();
                CommsState.CommsOpen = commsOpenResult.status;
            }

            // Each case does the same thing: read through the matching Format* call, check the
            // error code, then build the item with the matching Get* method.
            switch (parameterType)
            {
                case ReadModifyParameterType.C1PinFunction:
                    // FindC1pinfunctionsSpeedometerOutput
                    _byteResponse = parameters.FormatC1PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetC1PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.D4PinFunction:
                    // FindD4pinfunctionsGeneralWarningOutput
                    _byteResponse = parameters.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetD4PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.D5PinFunction:
                    // FindD5pinfunctionsOverSpeedOutput
                    _byteResponse = parameters.FormatD5PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetD5PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.D6Factor:
                    // FindD6factorSpeedometerFactor
                    _ushortResponse = parameters.FormatD6Factor(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2))
                        result = GetD6Factor(_ushortResponse.Item1);
                    break;

                case ReadModifyParameterType.D6PinFunction:
                    // FindD6pinfunctionsSpeedPulseOutput
                    _byteResponse = parameters.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetD6PinFunction(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.D7PinFunction:
                    // FindD7pinenabled
                    _byteResponse = parameters.FormatD7PinFunction(InterfaceComms, TachoType.TachoNameId);
                    // This and some later cases call ToString with no culture. For a byte, that
                    // still gives the same plain digits as the invariant form.
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetD7PinFunction(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.FilterPinB3:
                    // FindFilterOnSpeedSensorSignalPinB3
                    _byteResponse = parameters.FormatFilterPinB3(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetFilterPinB3(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.KlineSpeedo:
                    // FindKLineSpeedo
                    _byteResponse = parameters.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetKlineSpeedo(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.LowSpeedLimit:
                    // FindLowSpeedLimit
                    _byteResponse = parameters.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetLowSpeedLimit(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                    break;

                case ReadModifyParameterType.PinD6:
                    // Find PinD6
                    _byteResponse = parameters.FormatPinD6(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetPinD6(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.RPMFactor:
                    // FindRPMFactor
                    _ushortResponse = parameters.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, TachoType.Version);
                    if (KLineMessageRoutines.CheckForParameterSupported(_ushortResponse.Item2)) 
                        result = GetRPMFactor(_ushortResponse.Item1);
                    break;

                case ReadModifyParameterType.VImpulse:
                    // FindVImpulse
                    _byteResponse = parameters.FormatVImpulse(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetVImpulse(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.RevsInput:
                    //FindRevsInput Tacho DAB2400
                    _byteResponse = parameters.FormatRevsInput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetRevsInput(_byteResponse.Item1.ToString());
                    break;

                case ReadModifyParameterType.SerialDataOutput:
                    // FindSerialDataOutput Tacho DAB2400
                    _byteResponse = parameters.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId);
                    if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                        result = GetSerialDataOutput(_byteResponse.Item1.ToString());
                    break;
            }

            // Holds null when no case matched or the parameter was reported unsupported.
            return result;
        }

        // save methods
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            // Sends one parameter on the digital path. It returns the sender's bool, and returns
            // false for a type with no case.
            var formatSende = new FormatSendOutputParameters();

            try
            {
                var result = false;

                // Every digital case passes 0x6E as the last argument, where the analogue path
                // passes 0x7B.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.D6Factor:
                        // ValueToUShort accepts whole numbers from 0 to 65535. Non-numeric text
                        // throws FormatException and larger values throw OverflowException, and
                        // both are caught below.
                        result = formatSende.FormatD6Factor(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.D6PinFunction:
                        // ValueToByte accepts 0 to 255; for example, "256" throws
                        // OverflowException and ends up in the general catch.
                        result = formatSende.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.D4PinFunction:
                        result = formatSende.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.RPMFactor:
                        // The plain RPM factor is shown and edited as a raw integer, so it is sent as typed.
                        result = formatSende.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.RPMFactorCAN:
                        // The CAN variant takes the text as a decimal and sends it scaled by 1000,
                        // through ValueToDoubleToUShort.
                        result = formatSende.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.D7PinFunction:
                        result = formatSende.FormatD7PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.LowSpeedLimit:
                        // For a digital tacho, LowSpeedLimit arrives as the typed text, not
                        // through the value list, so it must parse as a byte.
                        result = formatSende.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.VImpulse:
                        result = formatSende.FormatVImpulse(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.RevsInputC3PerCAN:
                        // The RevsInput parameter maps to this digital type and is converted from
                        // its value-list value.
                        result = formatSende.FormatRevsInput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.KLineSerialDataOutput:
                        result = formatSende.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.C1PinFunction:
                        result = formatSende.FormatC1PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                    case KlineDigitalRDITypes.FilterPinB3:
                        result = formatSende.FormatFilterPinB3(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.PinD6:
                        result = formatSende.FormatPinD6(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.D5PinFunction:
                        result = formatSende.FormatD5PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;

                }
                // Reached after any case, or with false when the type matched none of them.
                return result;
            }
            catch (SyleliaCommunicationException ex)
            {
                // Communication exceptions are rethrown with their stack unchanged, so callers can
                // still catch them by type.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, including bad number text, is replaced by a new Exception
                // with the message "General Exception". Its inner exception is the caught
                // exception's own InnerException, not the caught exception itself.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Sends one parameter on the analogue path, which covers only eight types. Each case
        /// returns the sender's result directly.
        /// </summary>
        private bool UpdateAnalogueReadModifyParameter(KlineRDITypes analogueParam, string value)
        {
            var formatSender = new FormatSendOutputParameters();
            
            try
            {
                switch (analogueParam)
                {
                    case KlineRDITypes.D6Factor:
                        // D6 factor is sent as an integer here as well, so text such as "1.5"
                        // fails to convert.
                        return formatSender.FormatD6Factor(InterfaceComms, TachoType.TachoNameId, ValueToUShort(value),0x7B);

                    case KlineRDITypes.D4PinFunction:
                        return formatSender.FormatD4PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x7B);

                    case KlineRDITypes.D6PinFunction:
                        return formatSender.FormatD6PinFunction(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),0x7B);

                    case KlineRDITypes.KlinePulsePeriodMultiplier:
                        // The KlineSpeedo parameter is saved through this type, as a byte from 0
                        // to 255.
                        return formatSender.FormatKlineSpeedo(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),0x7B);

                    case KlineRDITypes.LowSpeedLimit:
                        return formatSender.FormatLowSpeedLimit(InterfaceComms, TachoType.TachoNameId, ValueToByte(value),0x7B);

                    case KlineRDITypes.RPMFactor:
                        // On the analogue path the RPM factor is always scaled by 1000; for
                        // example, "1.5" is sent as 1500.
                        return formatSender.FormatRPMFactor(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), 0x7B);

                    case KlineRDITypes.RevsInput:
                        return formatSender.FormatRevsInput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x7B);

                    case KlineRDITypes.SerialDataOut:
                        return formatSender.FormatSerialDataOutput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x7B);
                }
            }
            catch (SyleliaCommunicationException ex)
            {
                // Communication exceptions keep their original type and stack trace, as on the
                // digital path.
                throw;
            }
            catch (Exception ex)
            {
                // Wraps other failures in the same way as the digital path, using the caught
                // exception's InnerException.
                throw new Exception("General Exception", ex.InnerException);
            }

            // Reached only when the type has none of the cases above.
            return false;
        }

        /// <summary>
        /// Saves every dirty parameter in the list. It returns true only if none of those saves
        /// reports CommsFail.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            var success = true;
            ReadModify readModify = null;

            // Comms are prepared once, before any parameter is sent, using the shared CommsState
            // and the fingerprint.
            InitialiseCommsForSaving(CommsState,_fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                readModify = readModifyParams[i];

                // Parameters that are not dirty are skipped, so a list with nothing changed sends
                // nothing and returns true.
                if (readModify.IsDirty)
                {
                    // The whole list is passed along with the type, and the parameter to send is
                    // looked up again inside the call.
                    EnumReadModifyDataProviderSaveSingleParameterResult result = SaveSingleReadModifyParameter(readModifyParams, readModify.Type);

                    // A failure does not stop the loop, so later parameters are still tried. The
                    // failed one keeps IsDirty set and is retried on the next save.
                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.CommsFail)
                    {
                        success = false;
                    }
                    else
                    {
                        // Only a save that did not fail clears the dirty flag.
                        readModify.IsDirty = false;
                    }
                }
            }

            // An empty list, or one with no dirty items, gives true.
            return success;
        }

        /// <summary>
        /// Follows the same dirty-only rules as SaveReadModifyParams, so parameters that are not
        /// dirty are not sent.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Sends one parameter of the given type. Any outcome other than a true result from the
        /// sender is reported as CommsFail.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool result = false;
            // Picks the parameter of this type from the list. If the result is null, reading its
            // Type below throws NullReferenceException.
            ReadModify paramToSave = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // For the SE5000 models nothing is sent and result stays false. The parameter is
            // therefore reported as CommsFail, and the bulk save keeps it dirty.
            if (CanTachoSaveSingleParams())
            {
                switch (paramToSave.Type)
                {
                    // Numeric parameters (KlineSpeedo, LowSpeedLimit, RPMFactor, D6Factor) send
                    // their Value text as typed. List-based ones send what ValueFromValueList
                    // derives from the parameter.
                    case ReadModifyParameterType.KlineSpeedo:
                        // KlineSpeedo always takes the analogue path, whatever IsDigital says.
                        result = UpdateAnalogueReadModifyParameter(KlineRDITypes.KlinePulsePeriodMultiplier, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.C1PinFunction:
                        // C1, D5, PinD6, D7, FilterPinB3 and VImpulse are sent only on the digital
                        // path.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.C1PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D4PinFunction:
                        // Parameters that exist on both kinds of tacho use IsDigital to choose the
                        // path.
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D4PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.D4PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D5PinFunction:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D5PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D6PinFunction:
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D6PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.D6PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.PinD6:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.PinD6, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D7PinFunction:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D7PinFunction, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.FilterPinB3:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.FilterPinB3, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.LowSpeedLimit:
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.LowSpeedLimit, paramToSave.Value) : UpdateAnalogueReadModifyParameter(KlineRDITypes.LowSpeedLimit, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.RevsInput:
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RevsInputC3PerCAN, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.RevsInput, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.RPMFactor:
                        if (TachoType.IsDigital)
                        {
                            // DTCO1381 sends the typed integer as it is. Other digital models send
                            // the text scaled by 1000, which matches GetRPMFactor dividing by 1000
                            // for them; for example, "2.048" is sent as 2048.
                            result = TachoType.TachoId == EnumTacho.DTCO1381 ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RPMFactor, paramToSave.Value) : UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.RPMFactorCAN, paramToSave.Value);
                        }
                        else
                        {
                            // Analogue tachos also scale by 1000 inside
                            // UpdateAnalogueReadModifyParameter.
                            result = UpdateAnalogueReadModifyParameter(KlineRDITypes.RPMFactor, paramToSave.Value);
                        }
                        break;
                    case ReadModifyParameterType.SerialDataOutput:
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.KLineSerialDataOutput, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave)) : UpdateAnalogueReadModifyParameter(KlineRDITypes.SerialDataOut, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                    case ReadModifyParameterType.D6Factor:
                        result = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.D6Factor, paramToSave.Value) : UpdateAnalogueReadModifyParameter(KlineRDITypes.D6Factor, paramToSave.Value);
                        break;
                    case ReadModifyParameterType.VImpulse:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.VImpulse, ReadModifyValueListHelperStub.ValueFromValueList(paramToSave));
                        break;
                }
            }

            // A false result covers a refused save, a type with no case and a tacho that cannot
            // save single parameters; all of them map to CommsFail.
            return result ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.CommsFail;
        }

        /// <summary>
        /// Returns false for the three SE5000 models and true for every other model.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (TachoType.TachoId)
            {
                case EnumTacho.SE5000: return false;
                case EnumTacho.SE5000Rev7: return false;
                case EnumTacho.SE5000Rev8: return false;
            }
            return true;
        }

        // get individual read modify parameters from tachograph

        private ReadModify GetC1PinFunction(string value)
        {
            // Value-list parameters are keyed by a KLine sender id; this one uses the same id for
            // every tacho type.
            const int KLineSender = KlineSender_1381.RdiKlineC1pinfunctionsSpeedometerOutput;
            
            // The stored value is the option that matches the raw text, and the full option list
            // is attached for editing.
            return new ReadModify(ReadModifyParameterType.C1PinFunction, Properties.WPResources.C1PinFunction, _ValListHelper.GetCurrentOption(KLineSender, value), _ValListHelper.GetValueList(KLineSender));
        }

        private ReadModify GetD4PinFunction(string value)
        {
            // Digital tachos use the KlineSender_1381 id and others use the KlineRDITypes value.
            // Either one is cast to ushort for the helper.
            var klineParam = TachoType.IsDigital ? KlineSender_1381.RdiKlineD4pinfunctionsGeneralWarningOutput : (int)KlineRDITypes.D4PinFunction;

            return new ReadModify(ReadModifyParameterType.D4PinFunction, Properties.WPResources.D4pinfunctionsGeneralWarningOutput, _ValListHelper.GetCurrentOption((ushort)klineParam, value), _ValListHelper.GetValueList((ushort)klineParam));
        }

        private ReadModify GetD5PinFunction(string value)
        {
            const int KLineSender = KlineSender_1381.RdiKlineD5pinenabledOverSpeedOutput;

            return new ReadModify(ReadModifyParameterType.D5PinFunction, Properties.WPResources.D5pinenabledOverSpeedOutput, _ValListHelper.GetCurrentOption(KLineSender, value), _ValListHelper.GetValueList(KLineSender));
        }

        private ReadModify GetD6Factor(ushort value)
        {
            // DTCO1381 gets different keyboard limits: 3 instead of 1 in the second position and
            // 245 instead of 500 in the fourth. Both limits share 5 and 64255.
            if (TachoType.TachoId == EnumTacho.DTCO1381)
            {
                // The raw ushort is shown as plain digits, for example 1200 as "1200".
                return new ReadModify(ReadModifyParameterType.D6Factor, Properties.WPResources.D6factorSpeedometerOPFactor, value.ToString(), new ReadModifyParameterMetadata(KeyboardDataType.Integer, 3, 5, 245, 64255, KeyboardInputType.Direct));
            }
            else
            {
                return new ReadModify(ReadModifyParameterType.D6Factor, Properties.WPResources.D6factorSpeedometerOPFactor, value.ToString(), new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 5, 500, 64255, KeyboardInputType.Direct));
            }
        }

        private ReadModify GetD6PinFunction(string value)
        {
            // Chooses the key the same way as GetD4PinFunction, by whether the tacho is digital.
            var klineParam = TachoType.IsDigital ? KlineSender_1381.RdiKlineD6pinfunctionsSpeedPulseOutput : (int)KlineRDITypes.D6PinFunction;

            return new ReadModify(ReadModifyParameterType.D6PinFunction, Properties.WPResources.D6pinfunctionsSpeedPulseOutput, _ValListHelper.GetCurrentOption((ushort)klineParam, value), _ValListHelper.GetValueList((ushort)klineParam));
        }

        private ReadModify GetD7PinFunction(string value)
        {
            const int klineParam = KlineSender_1381.RdiKlineD7pinenabledKLineRear;

            return new ReadModify(ReadModifyParameterType.D7PinFunction, Properties.WPResources.D7pinenabledKLineRear, _ValListHelper.GetCurrentOption(klineParam, value), _ValListHelper.GetValueList(klineParam));
        }

        private ReadModify GetFilterPinB3(string value)
        {
            const int KLineSender = KlineSender_1381.RdiKlineFilterOnSpeedSensorSignalPinB3;

            return new ReadModify(ReadModifyParameterType.FilterPinB3, Properties.WPResources.FilterOnSpeedSensorSignalPinB3, _ValListHelper.GetCurrentOption(KLineSender, value), _ValListHelper.GetValueList(KLineSender));
        }

        private ReadModify GetKlineSpeedo(string value)
        {
            // The raw text is stored unchanged and edited as an integer, with 0 and 255 in the
            // keyboard limit positions.
            return new ReadModify(ReadModifyParameterType.KlineSpeedo, Properties.WPResources.KlineSpeedo, value, new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 3, 0, 255, KeyboardInputType.Direct));
        }

        private ReadModify GetLowSpeedLimit(string value)
        {
            // As with KlineSpeedo, except that 250 fills the upper position instead of 255.
            return new ReadModify(ReadModifyParameterType.LowSpeedLimit, Properties.WPResources.LowSpeedLimit, value, new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 3, 0, 250, KeyboardInputType.Direct));
        }

        private ReadModify GetPinD6(string value)
        {
            const int KLineSender = KlineSender_1381.RdiKlinePinD6;

            return new ReadModify(ReadModifyParameterType.PinD6, Properties.WPResources.PinD6, _ValListHelper.GetCurrentOption(KLineSender, value), _ValListHelper.GetValueList(KLineSender));
        }

        private ReadModify GetRPMFactor(ushort value)
        {
            double maxRange;
            double multiplier;
            int size;
            int precision;

            // Sets up float entry for models other than DTCO1381. Only maxRange and multiplier
            // differ between cases, while size 5 and precision 6 are the same in every case.
            // DTCO1381 falls to default, but those values go unused because it returns from the
            // integer branch.
            switch (TachoType.TachoId)
            {
                case EnumTacho.DTCO1386:
                    maxRange = 64.000;
                    multiplier = 1.000;
                    size = 5;
                    precision = 6;
                    break;
                case EnumTacho.DTCO1381TrueC3:
                    maxRange = 64.000;
                    multiplier = 2.000;
                    size = 5;
                    precision = 6;
                    break;
                case EnumTacho.DTCO1381PulsedSensorC3:
                    maxRange = 64.255;
                    multiplier = 0.001;
                    size = 5;
                    precision = 6;
                    break;
                default:
                    maxRange = 64.255;
                    multiplier = 0.000;
                    size = 5;
                    precision = 6;
                    break;
            }
            
            // DTCO1381 shows the raw ushort as an integer from 0 to 64535, matching the save path
            // that sends it without scaling.
            if (TachoType.TachoId == EnumTacho.DTCO1381)
            {
                return new ReadModify(ReadModifyParameterType.RPMFactor, Properties.WPResources.RpmFactorC3Factor, value.ToString(), new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 5, 0, 64535, KeyboardInputType.Direct));
            }
            else
            {
                // multiplier and maxRange go into the positions that the integer branch fills with
                // 0 and 64535.
                var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Float, size, precision, multiplier, maxRange, KeyboardInputType.Direct);
                // Setting Precision after construction replaces the value that came from
                // precision, so three decimals are used for every model.
                metadata.Precision = 3;
                // The raw value is shown in thousandths; for example, 2048 becomes "2.048".
                return new ReadModify(ReadModifyParameterType.RPMFactor, Properties.WPResources.RpmFactorC3Factor, ShortToDoubleFormat(value.ToString()), metadata);
            }
        }

        private ReadModify GetRevsInput(string value)
        {
            var klineParam = TachoType.IsDigital ? KlineSender_1381.RdiKlineRevsInputC3PerCAN : (int)KlineRDITypes.RevsInput;

            return new ReadModify(ReadModifyParameterType.RevsInput, Properties.WPResources.RevsInputC3PerCAN, _ValListHelper.GetCurrentOption((ushort)klineParam, value), _ValListHelper.GetValueList((ushort)klineParam));
        }

        private ReadModify GetSerialDataOutput(string value)
        {
            var klineParam = TachoType.IsDigital ? KlineSender_1381.RdiKlineKLineSerialDataOutput : (int)KlineRDITypes.SerialDataOut;

            return new ReadModify(ReadModifyParameterType.SerialDataOutput, Properties.WPResources.SerialDataOut, _ValListHelper.GetCurrentOption((ushort)klineParam, value), _ValListHelper.GetValueList((ushort)klineParam));
        }

        private ReadModify GetVImpulse(string value)
        {
            const int KLineSender = KlineSender_1381.RdiKlineVImpulse;

            return new ReadModify(ReadModifyParameterType.VImpulse, Properties.WPResources.VImpulse, _ValListHelper.GetCurrentOption(KLineSender, value), _ValListHelper.GetValueList(KLineSender));
        }


        // Parameter Converting Tools
        static ushort ValueToUShort(string value)
        {
            // Convert.ToUInt16 parses with the current culture and returns 0 for null text.
            return Convert.ToUInt16(value);
        }

        static byte ValueToByte(string value)
        {
            // Convert.ToByte also returns 0 for null text and throws OverflowException above 255.
            return Convert.ToByte(value);
        }

        static ushort ValueToDoubleToUShort(string value)
        {
            // Parses with the current culture, so the decimal separator must match the one
            // ShortToDoubleFormat produced on the same machine.
            var temp = Convert.ToDouble(value);
            // Scales to thousandths and rounds to a whole number; for example, "1.5" becomes
            // 1500.0, and digits beyond three decimals are rounded away.
            temp = Math.Round(temp * 1000);
            return (ushort)temp;
        }

        static string ShortToDoubleFormat(string value)
        {
            // The input is the digits of a ushort, so the parse never sees a decimal separator.
            double result = System.Convert.ToDouble(value);

            // Undoes the scaling in ValueToDoubleToUShort; for example, 1500 becomes 1.5.
            result = result / 1000;

            // Formats with the current culture, so the separator follows the machine settings, for
            // example "1,5" under a culture that uses a comma.
            return result.ToString();
        }



    }
}
