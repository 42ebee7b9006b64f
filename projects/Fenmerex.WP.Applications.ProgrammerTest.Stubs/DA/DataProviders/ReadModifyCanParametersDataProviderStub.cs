/*
 * Builds and saves the CAN-related read/modify parameters of a tachograph for the programmer test
 * stubs. GetAllReadModifyParameters picks a parameter set from the tachograph name id and mixes
 * fixed values from TachoParamDataStub with values read over InterfaceComms;
 * GetSingleReadModifyParameter reads one parameter on demand. Each value is wrapped by a private
 * builder into a ReadModify whose options come from the shared value list helper, keyed by an RDI
 * type number. Saving runs SaveReadModifyParams, then InitialiseCommsForSaving, then
 * SaveSingleReadModifyParameter for each dirty entry, which routes to the digital, analogue or
 * compound write helper. The CAN2 wake-up flag read during the list call is kept in a field and
 * reused when the compound value is saved, so that read has to come before the save.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using KlineInterface = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.KLineMessageRoutines;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Kline.Parameters.Additional.ValueLists;
using SREParamStringFormatter = Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.FormatDisplayCANParameters;
using SREParamStringSend = Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.FormatSendCANParameters;
using KlineIntegration = Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;

#endregion
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
       /// <summary>
       /// InterfaceComms, TachoType, CommsState, OpenComms and the comms start and stop helpers
       /// used throughout are not declared in this class and come through the base stub, which
       /// receives the interface and tacho type from the constructor.
       /// </summary>
       public class ReadModifyCanParametersDataProviderStub : ReadModifyBaseDataProviderStub
        {
            #region  Private Variables
            /// <summary>
            /// Holds the last byte reply and its error code. Each byte read overwrites it, so its
            /// contents only belong to the call that filled it last.
            /// </summary>
            private Tuple<Byte, EnumErrorCode> _byteResponse;
            /// <summary>
            /// Holds the last boolean reply and its error code, filled by the CAN2 on/off read in
            /// the 1381 branch.
            /// </summary>
            private Tuple<bool, EnumErrorCode> _boolResponse;
            /// <summary>
            /// Holds the last ushort reply and its error code. Only the single output shaft factor
            /// read fills it, and that value is still in thousandths.
            /// </summary>
            private Tuple<ushort, EnumErrorCode> _ushortResponse;
            /// <summary>
            /// Holds the model parsed from the tacho id in the constructor. Here it is only used to
            /// build the parameter mappings.
            /// </summary>
            private EnumSupportedTachographModel _enumTacho;
            /// <summary>
            /// Holds the mappings for this model, version and software build type. The value list
            /// helper is built from them, so option lists follow the connected tachograph.
            /// </summary>
            private ParameterMappings _params;
            /// <summary>
            /// Supplies every option list and current option used by the private Get builders
            /// below. It is created once per provider.
            /// </summary>
            private ReadModifyValueListHelperStub _ValListHelper;
            /// <summary>
            /// Holds the fingerprint passed to InitialiseCommsForSaving at the start of each
            /// multi-parameter save.
            /// </summary>
            private readonly IKLineFingerprint _fingerprint;
            /// <summary>
            /// Holds the compound CAN2 remote download reply, whose two flags are split into two
            /// ReadModify entries.
            /// </summary>
            private Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> _quarirexResponse;
            /// <summary>
            /// Holds the first entry of the compound pair. It is the same object that is returned
            /// in the array and added to the list.
            /// </summary>
            private ReadModify _CAN2TC01;
            /// <summary>
            /// Holds the wake-up entry built during the read. It stays null until a 1381 list read
            /// has built the compound parameter, and the compound save reads its selected value
            /// from here.
            /// </summary>
            private ReadModify _CAN2WakeUpOnD3;
            /// <summary>
            /// Each provider gets its own K-Line message routines instance when the object is
            /// created.
            /// </summary>
            protected readonly KlineIntegration.Messaging.IKLineMessageRoutines _kLine = new KlineInterface();
            #endregion

           
            #region Public Functions        
            /// <summary>
            /// The order of steps matters here. The model enum must be parsed before the mappings
            /// are built, and the mappings must exist before the value list helper, which takes
            /// them as its only argument.
            /// </summary>
            public ReadModifyCanParametersDataProviderStub(ITachoType tachoType, Fenmerex.WP.Common.Services.Libraries.IFBoardComms.IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
                    : base(interfaceComms, tachoType)
            {
                // The fingerprint is kept for later saves. It is not used during reads.
                _fingerprint = fingerprint;
                // The comms state object is shared with the caller, so open and save-initialised
                // flags set through it are visible outside this provider.
                CommsState = commsState;
                // This parse is case-insensitive. It throws if the tacho id text names no
                // supported model.
                _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
                // The tacho type must also implement ITachoTypeExt, because this cast is unchecked
                // and throws otherwise.
                _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, ((ITachoTypeExt)tachoType).SoftwareBuildType);
                // Built last because it needs _params.
                _ValListHelper = new ReadModifyValueListHelperStub(_params);


            }
        

            /// <summary>
            /// Returns the parameters shown for the current tachograph. The output shaft factor
            /// entry is added first in every case, so the list is never empty. What follows depends
            /// on the name id branch, and only the 1381 and 2400 branches read anything over the
            /// interface.
            /// </summary>
            public override List<ReadModify> GetAllReadModifyParameters()
            {
                // A new read formatter is created per call. Each Format call takes InterfaceComms
                // and the name id and returns the value paired with an error code.
                var formatCanParams = new SREParamStringFormatter();
                var readModifyParams = new List<ReadModify>();

                // Unlike GetSingleReadModifyParameter, this only sets the flag and does not call
                // OpenComms.
                if (!CommsState.CommsOpen) 
                {
                    CommsState.CommsOpen = true;
                }

                // The factor comes from the stub data as a raw ushort. The builder divides it by
                // 1000 for display.
                readModifyParams.Add(GetPulsesPerRevolutionOfOutputShaft(TachoParamDataStub.CAN.PulsesPerRevolutionOfOutputShaft));
                // Which parameters are listed depends on the tachograph name id. An unrecognised
                // id gets only the output shaft factor.
                if (TachoType.TachoNameId == "Efkon" ||
                    TachoType.TachoNameId == "1324" ||
                    TachoType.TachoNameId == "Smartach")
                {
                    // For these three ids the CAN bus type is built from the fixed stub value. No
                    // device read is made.
                    readModifyParams.Add(GetCANbusType(TachoParamDataStub.CAN.CANbusType.ToString(CultureInfo.InvariantCulture)));
                }//end if
                else if (TachoType.TachoNameId == "1381")
                {
                    // The 1381 branch starts with three fixed entries, then adds entries read from
                    // the device.
                    readModifyParams.Add(GetCANbusType(TachoParamDataStub.CAN.CANbusType.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetResetHeartbeatMessage(TachoParamDataStub.CAN.ResetHeartbeat.ToString(CultureInfo.InvariantCulture)));
                    // The out-of-scope warning is always shown with the value "1" rather than a
                    // value read from the device.
                    readModifyParams.Add(GetOutOfScopeWarning((1).ToString(CultureInfo.InvariantCulture)));


                    // The CAN1 baud rate is read first. Its reply byte becomes the value list key
                    // through GetCAN1BaudRate.
                    _byteResponse = formatCanParams.FormatCAN1BaudRate(InterfaceComms, TachoType.TachoNameId);
                    // Each optional parameter is read from the tachograph and added only when the
                    // reply's error code shows that it is supported.
                    if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                    { 
                        // The byte is turned into invariant digit text so it can be looked up as
                        // an option key.
                        readModifyParams.Add(GetCAN1BaudRate(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }//end if

                     // The reply is a bool, which BoolToString maps to the "1" or "0" key before
                     // the option lookup.
                     _boolResponse = formatCanParams.FormatCAN2OnOff(InterfaceComms, TachoType.TachoNameId);
                    if (KlineInterface.CheckForParameterSupported(_boolResponse.Item2))
                    {
                        readModifyParams.Add(GetCAN2OnOff(BoolToString(_boolResponse.Item1)));
                    }//end if

                    // _byteResponse is reused here, so the CAN1 reply above is no longer held
                    // after this line.
                    _byteResponse = formatCanParams.FormatCAN2BaudRate(InterfaceComms, TachoType.TachoNameId);
                    if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        readModifyParams.Add(GetCAN2BaudRate(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }//end if

                    // The CAN2 remote download options arrive as one compound reply.
                    _quarirexResponse = formatCanParams.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId);
                    // An unsupported error code skips the whole compound block, so neither CAN2
                    // remote download entry appears and both fields keep their previous values.
                    if (KlineInterface.CheckForParameterSupported(_quarirexResponse.Item2))
                    {
                        // This array is replaced by the helper's result below.
                        var can2Items = new ReadModify[2];
                       
                        // GetTachoVersion throws when the version text cannot be parsed. That
                        // exception leaves this method, so no list is returned for such a device.
                        var tachoVersion = GetTachoVersion(((ITachoTypeExt)TachoType).Version);

                        // The CAN2 remote download options are still listed for versions below
                        // 2.0, but every value list item is disabled so the user cannot choose
                        // one. For example, version "1.9" shows them disabled and "2.0" enables
                        // them.
                        var supported = tachoVersion >= 2.0;

                        // This call also sets _CAN2TC01 and _CAN2WakeUpOnD3 as a side effect. It
                        // returns one entry.
                        can2Items = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);
                        if(!supported)
                        {
                            // Disabling is done item by item on each value list entry, and the
                            // entries themselves stay in the list.
                            foreach (var item in can2Items)
                            {
                                foreach(var valueListItem in item.ValueList)
                                    valueListItem.Enabled = false;
                            }
                        }
                        // Only the entries in the returned array are added. The wake-up entry
                        // stays in its field.
                        foreach (var item in can2Items)
                        {
                            readModifyParams.Add(item);
                        }
                    }//end if


                }//end else
                else if (TachoType.TachoNameId == "2400")
                {
                    // For the 2400 model only these two parameters are offered, and each one only
                    // if the device supports it.
                    _byteResponse = formatCanParams.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);
                    // Only the 2400 branch reads the reset heartbeat from the device; the other
                    // branches use the stub value.
                    if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // The read byte is passed as invariant digit text to the heartbeat
                        // builder, which picks the digital or analogue option list.
                        readModifyParams.Add(GetResetHeartbeatMessage(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }//end if

                    // The CAN enable reply replaces the heartbeat reply held in _byteResponse.
                    _byteResponse = formatCanParams.FormatCANEnable(InterfaceComms, TachoType.TachoNameId);
                    if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                    {
                        // GetCanEnable chooses its option list from TachoType.IsDigital.
                        readModifyParams.Add(GetCanEnable(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                    }//end if
                }
                else if (TachoType.TachoNameId == "SE5000")
                {
                    // The SE5000 branch makes no device reads. Every entry is built from fixed
                    // stub values in a fixed order, and that order is the display order.
                    readModifyParams.Add(GetCANbusType(TachoParamDataStub.CAN.CANbusType.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetResetHeartbeatMessage(TachoParamDataStub.CAN.ResetHeartbeat.ToString(CultureInfo.InvariantCulture)));
                    // The CAN trip reset entry uses the service component id builder, which maps
                    // to the CANTripReset parameter type.
                    readModifyParams.Add(GetCANTripResetServiceComponentId(TachoParamDataStub.CAN.CanTripReset.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetCanEnable(TachoParamDataStub.CAN.CanEnable.ToString(CultureInfo.InvariantCulture)));
                    // The ACAN values come from the SE5000 configuration stub rather than the CAN
                    // stub.
                    readModifyParams.Add(GetACANType(TachoParamDataStub.SE5000Config.ACanType.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetACANDiagnostics(TachoParamDataStub.SE5000Config.ACanDiagVariant.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetCANTermination(TachoParamDataStub.CAN.CanTermination.ToString(CultureInfo.InvariantCulture)));
                    // CCAN and CCAN type are both built from the same CCanType stub value.
                    readModifyParams.Add(GetCCAN(TachoParamDataStub.SE5000Config.CCanType.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetCCANType(TachoParamDataStub.SE5000Config.CCanType.ToString(CultureInfo.InvariantCulture)));
                    // The CCAN diagnostics entry uses the RdiCCanDiagVariant stub value.
                    readModifyParams.Add(GetCCANDiagnostics(TachoParamDataStub.SE5000Config.RdiCCanDiagVariant.ToString(CultureInfo.InvariantCulture)));
                }

                // Types not added by the matching branch are simply absent from the result.
                return readModifyParams;
            }

            /// <summary>
            /// Reads one parameter from the device and wraps it with the same builders as the list
            /// call. A type without a case, such as CAN2OnOff or OutOfScopeWarning, returns null
            /// without any read.
            /// </summary>
            public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
            {
                // A fresh formatter is used, as in the list call.
                var formatCanParams = new SREParamStringFormatter();
                // This stays null when the type is not handled or the device reports it
                // unsupported.
                ReadModify readModifyParam = null;
                // Comms are opened here only when the shared flag is false.
                if (!CommsState.CommsOpen)
                {
                    // Comms are opened for real here, and the flag records whether the open
                    // succeeded.
                    KlineIntegration.KlineHeader.responseMesssage response = OpenComms();
                    // If the open fails, the flag stays false, so the next call to this method
                    // tries OpenComms again. The read below still goes ahead.
                    CommsState.CommsOpen = response.status;
                }
                // Each case reads with the matching Format call and builds the entry only when the
                // error code shows support.
                switch(parameterType)
                {
                    case ReadModifyParameterType.CANTermination:
                        // The termination reply is read into the shared byte field.
                        _byteResponse = formatCanParams.FormatCANTermination(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The byte becomes the option key for the CANTermination value list.
                            readModifyParam = GetCANTermination(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CANTripReset:
                        _byteResponse = formatCanParams.FormatCANTripReset(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The trip reset read feeds the service component id builder.
                            readModifyParam = GetCANTripResetServiceComponentId(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CANEnable:
                        _byteResponse = formatCanParams.FormatCANEnable(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The option list is picked from IsDigital inside GetCanEnable.
                            readModifyParam = GetCanEnable(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CANType:
                        // The CANType read feeds the same builder used for the CAN bus type entry
                        // in the list call.
                        _byteResponse = formatCanParams.FormatCANType(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            readModifyParam = GetCANbusType(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.PulsesPerRevolutionOfOutputShaft:
                        // This is the only case that reads a ushort.
                        _ushortResponse = formatCanParams.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_ushortResponse.Item2))
                        {
                            // The raw ushort is passed unconverted, and the builder scales it to
                            // the displayed decimal.
                            readModifyParam = GetPulsesPerRevolutionOfOutputShaft(_ushortResponse.Item1);
                        }//end if
                        break;
                    case ReadModifyParameterType.ResetHeartbeatMessage:
                        _byteResponse = formatCanParams.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The heartbeat builder also picks its option list from IsDigital.
                            readModifyParam = GetResetHeartbeatMessage(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.ACANType:
                        _byteResponse = formatCanParams.FormatACANType(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The ACAN type read needs no special security level. Only the ACAN
                            // type write raises it.
                            readModifyParam = GetACANType(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.ACANDiag:
                        _byteResponse = formatCanParams.FormatACANDiagnostics(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The ACAN diagnostics byte becomes the ACANDiag option key.
                            readModifyParam = GetACANDiagnostics(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CCAN:
                        _byteResponse = formatCanParams.FormatCCAN(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The CCAN read uses its own Format call, unlike the SE5000 list
                            // branch, which fills CCAN from the CCanType stub value.
                            readModifyParam = GetCCAN(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CCANType:
                        _byteResponse = formatCanParams.FormatCCANType(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The CCAN type byte becomes the CCANType option key.
                            readModifyParam = GetCCANType(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                    case ReadModifyParameterType.CCANDiag:
                        _byteResponse = formatCanParams.FormatCCANDiagnostics(InterfaceComms, TachoType.TachoNameId);
                        if (KlineInterface.CheckForParameterSupported(_byteResponse.Item2))
                        {
                            // The CCAN diagnostics byte becomes the CCANDiag option key.
                            readModifyParam = GetCCANDiagnostics(_byteResponse.Item1.ToString());
                        }//end if
                        break;
                     
                }//end switch
                
                // Callers get null both for an unsupported reply and for a type with no case.
                return readModifyParam;
            }//end function
      
            /// <summary>
            /// Writes one digital parameter and returns the writer's success flag. The string value
            /// is converted per type to a byte, a ushort or a bool before sending. Communication
            /// exceptions pass through unchanged, while any other exception, such as a failed
            /// ValueToByte conversion, leaves as a general Exception with the message "General
            /// Exception".
            /// </summary>
            private bool UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes digitalParam,  string value)
            {
                // A new send formatter is created for each write.
                var formatSendCanParams = new SREParamStringSend();
                try
                {
                    // Stays false for the types that fall to the default branch.
                    var success = false;
                    switch (digitalParam)
                    {
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTermination:
                            // Digital tachographs tag writes with the RemoteDownLoad major type.
                            // The analogue path below uses TestAndCalibrate instead.
                            success = formatSendCanParams.FormatCANTermination(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTripReset:
                            // The trip reset value must convert to a byte, so only the digits 0 to
                            // 255 get through.
                            success = formatSendCanParams.FormatCANTripReset(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANEnable:
                            // CAN enable on a digital tachograph is written here. Analogue units
                            // use the TestAndCalibrate path below.
                            success = formatSendCanParams.FormatCANEnable(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANType:
                            // The CAN type byte is written under the RemoteDownLoad major type.
                            success = formatSendCanParams.FormatCANType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.PulsesPerRevOutputShaft:
                            // The displayed factor text is scaled back to thousandths before
                            // sending. For example, "12.345" is sent as 12345.
                            success = formatSendCanParams.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.ResetHeartbeatMessage:
                            // The reset heartbeat byte is written under the RemoteDownLoad major
                            // type.
                            success = formatSendCanParams.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2OnOff:
                            // The on/off value is converted to a bool by a helper on the remote
                            // download stub, not by a method in this class.
                            success = formatSendCanParams.FormatCAN2OnOff(InterfaceComms, TachoType.TachoNameId, ReadModifyRemoteDownloadParametersDataProviderStub.ValueToBool(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;

                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.OutOfScopeWarning:
                            // The out-of-scope warning byte is written like the other single-byte
                            // values.
                            success = formatSendCanParams.FormatOutOfScopeWarning(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;

                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANDiag:
                            // ACAN diagnostics needs no security change, unlike ACAN type below.
                            success = formatSendCanParams.FormatACANDiagnostics(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANType:
                            // ACAN type can only be written after raising the link to system level
                            // security. The level is put back to standard only when the write
                            // succeeds.
                            var secLvlDataStub = new SecurityLevelDataProviderStub(InterfaceComms);
                            secLvlDataStub.SetToSystemLevelSecurity();

                            success = formatSendCanParams.FormatACANType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);

                            if (success)
                            {
                                secLvlDataStub.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                            }

                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN1BaudRate:
                            // Baud rates are written as the byte key taken from the selected
                            // option.
                            success = formatSendCanParams.FormatCAN1BaudRate(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2BaudRate:
                            // The CAN2 baud rate is written like CAN1 but through its own Format
                            // call.
                            success = formatSendCanParams.FormatCAN2BaudRate(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCAN:
                            // The CCAN byte is written under the RemoteDownLoad major type.
                            success = formatSendCanParams.FormatCCAN(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANType:
                            // The CCAN type byte is written under the RemoteDownLoad major type.
                            success = formatSendCanParams.FormatCCANType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANDiag:
                            // The CCAN diagnostics byte is written under the RemoteDownLoad major
                            // type.
                            success = formatSendCanParams.FormatCCANDiagnostics(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.C2CANType:
                            // C2CAN type is written here.
                            success = formatSendCanParams.FormatC2CANType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;

                        // These types are not written through this method, so the result stays
                        // false.
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.QUARIREXRemoteDownloadCAN2Parameters:
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.GeolocationCanMode:
                        default:
                            break;
                    }//end switch
                    // Returns the writer's result unchanged.
                    return success;

                }
                catch (SyleliaCommunicationException)
                {
                    // Communication exceptions keep their type so callers can tell link failures
                    // apart from other errors.
                    throw;
                }
                catch (Exception ex)
                {
                    throw new Exception("General Exception", ex.InnerException);
                }
            }//end function
       
            /// <summary>
            /// Writes one analogue parameter under the TestAndCalibrate major type. Only four types
            /// have a case: CAN enable, CAN type, output shaft factor and reset heartbeat.
            /// Exceptions are handled the same way as in the digital method.
            /// </summary>
            private bool UpdateAnalogueReadModifyParameter(KlineIntegration.KlineMessage.KlineRDITypes analogueParam, string value)  
            {
                var formatSendCanParams = new SREParamStringSend();
                try
                {
                    switch (analogueParam)
                    {
                        case KlineIntegration.KlineMessage.KlineRDITypes.CANEnable:
                            // Each case returns the writer's result at once, so nothing after the
                            // switch runs for these four types.
                            return formatSendCanParams.FormatCANEnable(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.TestAndCalibrate);
                        case KlineIntegration.KlineMessage.KlineRDITypes.CANType:
                            return formatSendCanParams.FormatCANType(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.TestAndCalibrate);
                        case KlineIntegration.KlineMessage.KlineRDITypes.PulsesPerRevOutputShaft:
                            // The output shaft factor is scaled by 1000 the same way as on the
                            // digital path.
                            return formatSendCanParams.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), (byte)InterfaceMessageRDITypeMajor.TestAndCalibrate);
                        case KlineIntegration.KlineMessage.KlineRDITypes.ResetHeartbeatMessage:
                            // The reset heartbeat byte is written under the TestAndCalibrate major
                            // type.
                            return formatSendCanParams.FormatResetHeartbeat(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)InterfaceMessageRDITypeMajor.TestAndCalibrate);
                        default:
                            break;
                    }//end switch
                }
                catch (SyleliaCommunicationException)
                {
                    // Communication exceptions pass through unchanged here as well.
                    throw;
                }
                catch (Exception ex)
                {
                    throw new Exception("General Exception", ex.InnerException);
                }
                // For analogue types not listed in the switch, the method reports false and sends
                // nothing.
                return false;
            }//end function

            /// <summary>
            /// Writes each dirty parameter in turn and returns false if any single save reported
            /// Failed. A list with no dirty entries returns true after comms initialisation. For
            /// DTCO2400 with one dirty entry, the single save reports Failed, so this returns false
            /// and the entry stays dirty.
            /// </summary>
            public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
            {
                // Starts true and can only become false, so one failure is enough to fail the
                // whole save.
                bool success = true;
                // Holds the entry currently being examined.
                ReadModify param = null;

                // Comms must be ready for writing before any dirty parameter is sent.
                InitialiseCommsForSaving(CommsState, _fingerprint);

                // The loop uses an index and does not change the list itself, only the IsDirty
                // flags on its entries.
                for (int i = 0; i < readModifyParams.Count; i++)
                {
                    param = readModifyParams[i];
                    // Only parameters the user changed are written. One failure marks the whole
                    // save as failed, but the loop still goes on to the remaining parameters.
                    if (param.IsDirty)
                    {
                        // The whole list is passed because the single save looks the entry up
                        // again by its type.
                        var result = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                        if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                        {
                            // A failed entry keeps its dirty flag.
                            success = false;
                        }
                        else
                        {
                            // DTCO1324 parameters keep their dirty flag after a save attempt.
                            // Every other model clears it unless the save reported Failed.
                            if (TachoType.TachoId != EnumSupportedTachographModel.DTCO1324)
                            {
                                // A cleared flag keeps the entry from being written again on the
                                // next save.
                                param.IsDirty = false;
                            }//end if

                        }
                    }//end if
                }//end foreach;

                // Returns the combined result after every entry has been visited.
                return success;
            }//end function

            /// <summary>
            /// This reports success without sending anything.
            /// </summary>
            public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
            {
                return true;
            }

            /// <summary>
            /// Saves the entry of the given type and maps the write result to Success or Failed. A
            /// type with no case leaves success false, so it reports Failed.
            /// </summary>
            public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
            {
                bool success = false;
                // The entry is looked up by type in the given list. Its Type then drives the
                // switch below.
                var param = ReadModify.Utility.ExtractParameter(readModifyParams, type);

                // DTCO1324, DTCO2400 and SE5000 cannot save single parameters. For those models
                // nothing is sent, and the result is always Failed.
                if (CanTachoSaveSingleParams())
                {
                    switch (param.Type)
                    {
                        case ReadModifyParameterType.CAN2OnOff:
                            // ValueFromValueList returns the key of the selected option. For CAN2
                            // that key is then turned into a bool by the digital writer.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2OnOff, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters:
                            // A one-element array holds the TC01 entry for the compound writer,
                            // which takes the wake-up value from its field.
                            ReadModify[] can2Parameters = new ReadModify[1];
                            can2Parameters[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters);
                            // IndexOf compares the extracted entry by reference to find its slot
                            // in the caller's list.
                            var index = readModifyParams.IndexOf(can2Parameters[0]);
                            // The dirty flag of the compound entry is cleared before the write is
                            // attempted.
                            readModifyParams[index].IsDirty = false;
                            // Both flags are written together in one message.
                            success = UpdateCompundDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.QUARIREXRemoteDownloadCAN2Parameters, can2Parameters);
                            break;
                        case ReadModifyParameterType.CANTermination:
                            // Termination has only a digital write path.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTermination, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CANTripReset:
                            // Trip reset has only a digital write path.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTripReset, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CANEnable:
                            // CAN enable is sent through the digital or the analogue write path
                            // depending on the tachograph type.
                            success = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANEnable, ReadModifyValueListHelperStub.ValueFromValueList(param))
                                                                  : UpdateAnalogueReadModifyParameter(KlineIntegration.KlineMessage.KlineRDITypes.CANEnable,ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.ResetHeartbeatMessage:
                            success = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.ResetHeartbeatMessage, ReadModifyValueListHelperStub.ValueFromValueList(param))
                                                                  : UpdateAnalogueReadModifyParameter(KlineIntegration.KlineMessage.KlineRDITypes.ResetHeartbeatMessage,ReadModifyValueListHelperStub.ValueFromValueList(param));

                            break;
                        case ReadModifyParameterType.PulsesPerRevolutionOfOutputShaft:
                            // The output shaft factor is passed as displayed text and scaled to
                            // thousandths by the writer.
                            success = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.PulsesPerRevOutputShaft, param.Value)
                                                                   : UpdateAnalogueReadModifyParameter(KlineIntegration.KlineMessage.KlineRDITypes.PulsesPerRevOutputShaft, param.Value);
                            break;
                        case ReadModifyParameterType.CANType:
                            // CAN type chooses its write path from IsDigital, like CAN enable.
                            success = TachoType.IsDigital ? UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANType, ReadModifyValueListHelperStub.ValueFromValueList(param))
                                                                   : UpdateAnalogueReadModifyParameter(KlineIntegration.KlineMessage.KlineRDITypes.CANType, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.OutOfScopeWarning:
                            // The out-of-scope warning is written from its selected option key.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.OutOfScopeWarning, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CAN1BaudRate:
                            // Baud rates are written as the byte key of the selected option.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN1BaudRate, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CAN2BaudRate:
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2BaudRate, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.ACANType:
                            // This case goes through the security level raise inside the digital
                            // writer.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANType, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.ACANDiag:
                            // ACAN diagnostics is written without changing the security level.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANDiag, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CCAN:
                            // The CCAN value is written from its selected option key.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCAN, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CCANType:
                            // The CCAN type value is written from its selected option key.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANType, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.CCANDiag:
                            // The CCAN diagnostics value is written from its selected option key.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANDiag, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;
                        case ReadModifyParameterType.C2CANType:
                            // C2CAN type is written from its selected option key.
                            success = UpdateDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes.C2CANType, ReadModifyValueListHelperStub.ValueFromValueList(param));
                            break;

                           

                    }//end switch
                }//end if

                // The bool from the writer is mapped to the result enum.
                return success ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
            }

            /// <summary>
            /// Converts the version text for the 2.0 check in the 1381 branch. Because only
            /// AllowDecimalPoint is given, leading or trailing spaces, a sign or thousands
            /// separators also make the parse fail.
            /// </summary>
            private double GetTachoVersion(string version)
            {
                double tachoVersion = -1;
                // The version must be a plain decimal in invariant culture. "2.1" parses to 2.1,
                // while text such as "v2" or an empty string throws SyleliaException carrying the
                // DTCO1381 version error code.
                if (!double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tachoVersion))
                {
                    throw new SyleliaException(String.Format("Failure trying to parse an DTCO1381 version number of: {0}.", version), EnumErrorCode.READ_MODIFY_DTCO1381_CAN_NO_VERSION);
                } //end

                // Returns the parsed number, for example 2.0 for "2.0".
                return tachoVersion;
            }

            /// <summary>
            /// Builds the CAN2 on/off entry. The value is the "1" or "0" key and the option list is
            /// keyed by the CAN2OnOff RDI number.
            /// </summary>
            private ReadModify GetCAN2OnOff(string value)
            {
                // The enum member is cast to ushort because the value list helper is keyed by a
                // 16-bit number.
                var valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2OnOff;
                return new ReadModify(ReadModifyParameterType.CAN2OnOff,
                                      WPResources.CAN2,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Splits the compound reply into two entries with the same option list and key, one
            /// per flag, and stores both in fields. Only the TC01 entry is returned.
            /// </summary>
            private ReadModify[] GetQUARIREXRemoteDownloadCAN2Parameters(QUARIREXRemoteDownloadCAN2Parameters value)
            {
                // unchecked keeps the constant cast from failing to compile and wraps it to 16
                // bits if needed.
                var valListDat = unchecked((ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.QUARIREXRemoteDownloadCAN2Parameters);
                // The array has a single slot, matching the single entry returned.
                ReadModify[] readModifyParams = new ReadModify[1];
                
                // The TC01 flag is mapped to its "1" or "0" key before the option lookup.
                readModifyParams[0] =  new ReadModify(ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters,
                                      WPResources.CAN2TCO1,
                                      _ValListHelper.GetCurrentOption(valListDat, BoolToString(value.CAN2TC01OnOff)),
                                      _ValListHelper.GetValueList(valListDat), true);
                // This keeps the first entry of the compound pair for later use.
                _CAN2TC01 = readModifyParams[0];

                // The wake-up flag is kept only in this field and not returned in the array. When
                // the compound value is saved, it is read back from here so both flags are written
                // together in one message.
                _CAN2WakeUpOnD3 = new ReadModify(ReadModifyParameterType.CAN2WakeUpOnD3,
                                      WPResources.CAN2WakeUpOnD3,
                                      _ValListHelper.GetCurrentOption(valListDat, BoolToString(value.CAN2WakeUpOnD3)),
                                      _ValListHelper.GetValueList(valListDat), true);

                // Callers see only the TC01 entry. The wake-up entry is reached through
                // _CAN2WakeUpOnD3.
                return readModifyParams;
            }
            /// <summary>
            /// Writes a compound parameter through the remote download send formatter rather than
            /// the CAN one. Only the QUARIREX CAN2 pair has a case, and any other type returns
            /// false without sending. Exceptions are handled as in the single-value writers.
            /// </summary>
            private bool UpdateCompundDigitalReadModifyParameter(KlineIntegration.KlineMessage.KlineDigitalRDITypes digitalParam,  ReadModify[] compoundParams)
            {
                // This is a different formatter from the one used by the other writers, because
                // the compound message is built there.
                var formatSendCanParams = new KlineIntegration.Parameters.Additional.FormatSendRemoteDownloadParameters();
                bool success = false;

                try
                {
                    switch (digitalParam)
                    {
                        case KlineIntegration.KlineMessage.KlineDigitalRDITypes.QUARIREXRemoteDownloadCAN2Parameters:
                            // Both halves of the compound parameter are sent in a single write.
                            // The TC01 flag comes from the list entry, and the wake-up flag comes
                            // from the field filled when the parameter was read.
                            var can2TC01OnOff = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[0]);
                            // The wake-up value comes from the field, so its selection is whatever
                            // that entry held, not anything in compoundParams.
                            var can2WakeUpOnD3Bool = ReadModifyValueListHelperStub.ValueFromValueList(_CAN2WakeUpOnD3);
                            // ValueToQUARIREXParams combines the two option keys into the compound
                            // value that the formatter sends.
                            success = formatSendCanParams.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, TachoType.TachoNameId, ReadModifyRemoteDownloadParametersDataProviderStub.ValueToQUARIREXParams(can2TC01OnOff, can2WakeUpOnD3Bool), (byte)InterfaceMessageRDITypeMajor.RemoteDownLoad);
                            break;
                        default:
                            break;
                    }//end switch
                    // Returns the formatter's result, or false for an unhandled type.
                    return success;

                }
                catch (SyleliaCommunicationException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception is replaced with a general Exception before leaving.
                    throw new Exception("General Exception", ex.InnerException);
                }
            }//end function

            /// <summary>
            /// Used for the CAN2 on/off reply and for both flags of the compound reply.
            /// </summary>
            private static string BoolToString(bool val)
            {
                // Booleans are turned into the "1"/"0" keys that the value lists use. For example,
                // true gives "1".
                return  val.ToString().ToLowerInvariant() == "true" ? "1" : "0";
            }

            /// <summary>
            /// This decides whether parameters can be written one at a time for the current model.
            /// </summary>
            private bool CanTachoSaveSingleParams()
            {
                // The decision is made from the model enum, not from the name id text used
                // elsewhere.
                switch (TachoType.TachoId)
                {
                    case EnumSupportedTachographModel.DTCO1324:
                    case EnumSupportedTachographModel.DTCO2400:
                    case EnumSupportedTachographModel.SE5000:
                        return false;
                    default:
                        // Every other model, including the one behind name id "1381", can save
                        // parameters one at a time.
                        return true;
                }//end switch
            }

            /// <summary>
            /// Each list-based builder follows the same pattern. It pairs the parameter type and a
            /// resource label with the current option found for value in the list keyed by the RDI
            /// number, plus the full list and a final true argument. Here the label is the ACAN
            /// termination text.
            /// </summary>
            private ReadModify GetCANTermination(string value)     //CANTermination
            {
                // Termination has only a digital key.
                ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTermination;
                return new ReadModify(ReadModifyParameterType.CANTermination,
                                      WPResources.ACANTermination,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }//end function

            /// <summary>
            /// Builds the CANTripReset entry, labelled with the CAN trip reset text.
            /// </summary>
            private ReadModify GetCANTripResetServiceComponentId(string value)     //CANTripResetServiceComponentId
            {
                ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANTripReset;
                return new ReadModify(ReadModifyParameterType.CANTripReset,
                                      WPResources.CANTripReset,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }//end function
         
          
            /// <summary>
            /// Builds the CANEnable entry, labelled with the ACAN text.
            /// </summary>
            private ReadModify GetCanEnable(string value)                         //CAN
            {
                // Digital and analogue tachographs use separate RDI enums, so the value list key
                // depends on IsDigital.
                ushort valListDat = TachoType.IsDigital ? (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANEnable
                                                         : (ushort)KlineIntegration.KlineMessage.KlineRDITypes.CANEnable;
                return new ReadModify(ReadModifyParameterType.CANEnable,
                                      WPResources.ACAN,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }//end function

            /// <summary>
            /// Builds the CANType entry, labelled with the TCO1 rate text. The list call uses it
            /// for the CAN bus type, and the single read uses it for the CANType read.
            /// </summary>
            private ReadModify GetCANbusType(string value)                        //TCO1Rate
            {
                // The value list key is chosen from the digital or analogue enum in the same way
                // here.
                ushort valListDat = TachoType.IsDigital ? (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CANType
                                                         : (ushort)KlineIntegration.KlineMessage.KlineRDITypes.CANType;
                return new ReadModify(ReadModifyParameterType.CANType,
                                      WPResources.TCO1rate,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }//end function

            /// <summary>
            /// Builds the output shaft factor entry as free numeric input rather than an option
            /// list, with its own metadata for the keyboard.
            /// </summary>
            private ReadModify GetPulsesPerRevolutionOfOutputShaft(ushort value)  //OperPShaftFactor
            {
                // Keyboard entry is limited to 0 through 64.255 with up to 6 characters. After
                // scaling by 1000, any value in this range still fits a ushort when it is saved.
                var readModifyParameterMetadata = new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Double, 
                    1, 6, 0, 64.255, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.Num );
                    // Three decimals matches the divide by 1000 below, so every value of the raw
                    // ushort can be shown exactly.
                    readModifyParameterMetadata.Precision = 3;
                // The tachograph reports this factor in thousandths, and the display shows it with
                // three decimals. For example, a raw 12345 is shown as 12.345.
                var conVal = value / 1000.0;
                // Unlike the other builders, this one passes metadata instead of an option list.
                return new ReadModify(ReadModifyParameterType.PulsesPerRevolutionOfOutputShaft,
                                      WPResources.OPerPShaftFactor,
                                      conVal.ToString(),
                                      readModifyParameterMetadata );
            }//end

            /// <summary>
            /// Builds the ResetHeartbeatMessage entry with the reset heartbeat label.
            /// </summary>
            private ReadModify GetResetHeartbeatMessage(string value)  //ResetHeartbeat
            {
                // The reset heartbeat key also depends on whether the tachograph is digital.
                ushort valListDat = TachoType.IsDigital ? (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.ResetHeartbeatMessage
                                                         : (ushort)KlineIntegration.KlineMessage.KlineRDITypes.ResetHeartbeatMessage;
                return new ReadModify(ReadModifyParameterType.ResetHeartbeatMessage,
                                      WPResources.ResetHeartbeat,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }//end function

            /// <summary>
            /// Builds the OutOfScopeWarning entry. The list call passes it the fixed "1".
            /// </summary>
            private ReadModify GetOutOfScopeWarning(string value)
            {
                // As in the compound builder, unchecked lets the constant cast compile and wraps
                // it to 16 bits if needed.
                const ushort valListDat = unchecked((ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.OutOfScopeWarning);
                return new ReadModify(ReadModifyParameterType.OutOfScopeWarning,
                                      WPResources.OutOfScopeWarning,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the CAN1 baud rate entry from the key of the read byte.
            /// </summary>
            private ReadModify GetCAN1BaudRate(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN1BaudRate;
                return new ReadModify(ReadModifyParameterType.CAN1BaudRate,
                                      WPResources.CAN1BaudRate,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the CAN2 baud rate entry in the same way as CAN1, with its own key.
            /// </summary>
            private ReadModify GetCAN2BaudRate(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CAN2BaudRate;
                return new ReadModify(ReadModifyParameterType.CAN2BaudRate,
                                      WPResources.CAN2BaudRate,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the ACANType entry. Its label resource is ACANType.
            /// </summary>
            private ReadModify GetACANType(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANType;
                return new ReadModify(ReadModifyParameterType.ACANType,
                                      WPResources.ACANType ,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the ACANDiag entry with the ACAN diagnostics label.
            /// </summary>
            private ReadModify GetACANDiagnostics(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.ACANDiag;
                return new ReadModify(ReadModifyParameterType.ACANDiag,
                                      WPResources.ACANDiagnostics,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the CCAN entry. The SE5000 list branch passes it the CCanType stub value.
            /// </summary>
            private ReadModify GetCCAN(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCAN;
                return new ReadModify(ReadModifyParameterType.CCAN,
                                      WPResources.CCAN,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the CCANType entry with the CCAN type label.
            /// </summary>
            private ReadModify GetCCANType(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANType;
                return new ReadModify(ReadModifyParameterType.CCANType,
                                      WPResources.CCANType,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds the CCANDiag entry with the CCAN diagnostics label.
            /// </summary>
            private ReadModify GetCCANDiagnostics(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.CCANDiag;
                return new ReadModify(ReadModifyParameterType.CCANDiag,
                                      WPResources.CCANDiagnostics,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            /// <summary>
            /// Builds a C2CANType entry with the same pattern and its own RDI key.
            /// </summary>
            private ReadModify GetC2CANType(string value)
            {
                const ushort valListDat = (ushort)KlineIntegration.KlineMessage.KlineDigitalRDITypes.C2CANType;
                return new ReadModify(ReadModifyParameterType.C2CANType,
                                      WPResources.C2CANType,
                                      _ValListHelper.GetCurrentOption(valListDat, value),
                                      _ValListHelper.GetValueList(valListDat), true);
            }

            private static byte ValueToByte(string value)
            {
                // Convert.ToByte accepts only whole numbers from 0 to 255. It throws
                // FormatException or OverflowException otherwise, and a null string gives 0.
                return  Convert.ToByte(value);
            }

            private static ushort ValueToDoubleToUShort(string value)
            {
                var convertVal = Convert.ToDouble(value);
                // This reverses the display scaling before sending. For example, "12.345" becomes
                // 12345. Math.Round rounds half to even, so "1.0005" gives 1000.5, which rounds to
                // 1000. The editor's maximum of 64.255 becomes 64255, which fits within ushort's
                // 65535.
                convertVal = Math.Round(convertVal*1000.0);
                // For values within the editor's range the cast keeps the rounded number
                // unchanged.
                return (ushort)convertVal; 
            }





            /// <summary>
            /// Releases comms resources through the base helper and stores the comms state it
            /// returns.
            /// </summary>
            public void StopCommsResources()
            {
                // Smartach skips stopping comms resources, so its comms state is left unchanged.
                if (TachoType.TachoNameId == "Smartach") return;
                    CommsState = StopCommsResources(CommsState);
            }


            /// <summary>
            /// Called at the start of SaveReadModifyParams before any entry is written.
            /// </summary>
            public override void InitialiseCommsForSaving(IReadModifyComms commsState, IKLineFingerprint fingerprint)
            {
                // Initialisation runs at most once per comms state and never for DTCO1324.
                if (commsState.SaveInitialised || TachoType.TachoId == EnumSupportedTachographModel.DTCO1324)
                    return;

                // Only the first save on a given comms state reaches the base initialisation,
                // unless something resets SaveInitialised.
                base.InitialiseCommsForSaving(commsState, fingerprint);
            }

            private void InterfaceCommsWait()
            {
                // The interface is paused by 20 units through its Wait call.
                InterfaceComms.Wait(20);
            }

            #endregion

        }//end class
}//end namespace
