/*
 * Reads and writes tachograph parameters over K-Line, one RDI per parameter.
 * ReadParametersFromTacho fetches raw bytes through KLineReadData and decodes them with each
 * parameter's read format provider, chosen by the parameter's .NET type name.
 * WriteParametersToTacho does the reverse: it encodes each value with the write format provider
 * and sends it through KLineWriteData, which checks the reply status and a confirmation byte
 * picked by GetRdiSuccessResponse. Failures surface as SyleliaCommunicationException whose inner
 * message holds the K-Line error code as text. Both loops switch on that text: the read loop marks
 * rejected parameters TreatValueAsNull, and the write path sends refusals to
 * HandleParamWriteException, which tolerates some codes and rethrows the rest. On 2400 and 2200
 * tachos the customer type is written first, and the value written decides whether the legacy
 * customer type parameter is sent later.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.Messages;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
{
    using Contracts.KLine;
    using Contracts.KLine.Parameters.Enums;
    using Resources.Properties;
    
    public partial class TachoParametersKLineProvider : ITachoParametersKLineProvider, IHandle<ConnectedTachoChangedMessage>, IHandle<NewInterfaceCommsMessage>
    {
        #region Fields
        /// <summary>
        /// Compared against param.NetDataType.Name. For byte, ushort, uint, byte[] and string, the
        /// .NET Type.Name yields exactly these strings. A parameter whose type name matches none of
        /// them is neither encoded for writing nor decoded after reading.
        /// </summary>
        private const string byteDt = "Byte";
        private const string ushortDt = "UInt16";
        private const string uintDt = "UInt32";
        private const string byteArrayDt = "Byte[]";
        private const string stringDt = "String";

        /// <summary>
        /// Expected confirmation byte of a write. KLineWriteData compares it with one byte of the
        /// tacho reply, and KLineFormatWriteLegalData hands it to the legal parameter writer.
        /// GetRdiSuccessResponse decides which of the two applies.
        /// </summary>
        private const byte Analogue_RDI_Response = 0x7B;
        private const byte Digital_RDI_Response = 0x6E;

        /// <summary>
        /// The three ParameterId constants are compared with param.Id. The two Rdi constants are
        /// RDI codes: one is compared with param.RDI and the other is passed to KLineReadData. The
        /// two groups are separate numbering schemes and must not be mixed.
        /// </summary>
        private const int CustomerTypeParameterId = 194;
        private const int LegacyCustomerTypeParameterId = 192;
        private const int EcuSerialNumberParameterId = 230;
        private const uint CustomerTypeRdi = 21;
        private const uint EcuSerialNumberRdi = 146;
        #endregion

        #region Properties
        private string tachoName;
        private ITachographInformation tachoInformation;
        /// <summary>
        /// Not readonly, unlike kLine, because the NewInterfaceCommsMessage handler replaces it.
        /// Every later K-Line read and write, and every legal parameter reader and writer call,
        /// goes through the current value.
        /// </summary>
        private IInterfaceComms boardComms;
        private readonly IKLineMessageRoutines kLine;
        private IFormatDisplayAnnex1bParameters legalParamsReader;
        private IFormatSendAnnex1bParameters legalParamsWriter;

        /// <summary>
        /// Receives one trace entry per parameter that is read, or written without a refusal,
        /// alongside the Trace output.
        /// </summary>
        private LogFileManager _logFileManager;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the four dependencies exactly as given; the constructor makes no K-Line traffic.
        /// </summary>
        public TachoParametersKLineProvider(IInterfaceComms boardComms, IKLineMessageRoutines kLine, IFormatDisplayAnnex1bParameters legalParamsReader, IFormatSendAnnex1bParameters legalParamsWriter)
        {
            this.boardComms = boardComms;
            this.kLine = kLine;
            this.legalParamsReader = legalParamsReader;
            this.legalParamsWriter = legalParamsWriter;

            // Built once per provider in plain text format for a fixed log folder; the last
            // argument is passed unchanged to LogFileManager.
            _logFileManager = new LogFileManager(EnumLogFormat.PlainText, EnumAppCode.Syscan, "C:\\Your Documents\\TachoSwapLogs\\", false);
        }
        #endregion

        #region Tacho Parameter Provider interface Implementations

        /// <summary>
        /// Update the tacho name
        /// </summary>
        /// <param name="tachographInformation">ITachograpfInformation</param>
        public void UpdateTachoInformation(string tachoName, ITachographInformation tachographInformation)
        {
            // Kept for callers; rethrown write exceptions carry the type of the tacho being written.
            this.tachoName = tachoName;
            tachoInformation = tachographInformation;
        }

        /// <summary>
        /// Write parameters to tacho
        /// </summary>
        /// <param name="parameters">List of tacho parameters to be written to the connected tacho</param>
        /// <param name="connectedTacho">The connected tacho</param>
        /// <param name="sourceTachoVersionId"> The tacho version id of which the parameter set was read from</param>
        public void WriteParametersToTacho(
                LookUpTachoVersionId sourceTachoVersionId,
                IList<ITachoParameter> parameters,
                ITachographInformation connectedTacho)
        {
            // Both flags live for the whole method. writeValueAsNullDueToParameterUnsupported
            // records that the latest write was refused and tolerated, and it suppresses that
            // parameter's success trace. partialParameterSetWritten is passed by reference to
            // HandleParamWriteException, which sets it when it tolerates a refusal.
            var writeValueAsNullDueToParameterUnsupported = false;
            var partialParameterSetWritten = false;

            // Starts as the customer type the tacho reports. For a 2400 or 2200 it can be
            // overwritten below with the first byte just written. The remainder loop then uses it
            // to decide whether the legacy customer type parameter (id 192) is sent.
            var customerType = connectedTacho.CustomerType;

            // Special Processing for 2400 and 2200 to adjust data sent if copied from some older tacho versions 
            // that doesnt have the Customer Type concept.
            if (connectedTacho.TachoId == EnumSupportedTachographModel.Model2400)
            {
                // If the tacho version is v3.6.0(36) or lower written for a 2400 tacho, then write the Customer Type
                // parameter first with the initial data and then write the remaining parameters
                byte connectedTachoVersionNumber;
                // The normalised software version must parse as a byte, 0 to 255. For example "36"
                // gives 36, while "3.6" or "300" fails to parse. In that case the whole write
                // aborts before any parameter is sent.
                if (!byte.TryParse(connectedTacho.NormalisedSwVersion, out connectedTachoVersionNumber))
                {
                    throw new SyleliaException(string.Format("Failure trying to parse an 2400's version number of: {0}.", connectedTacho.NormalisedSwVersion), EnumErrorCode.Family3500DecodeError, new SyleliaAppExtendedExceptionInfo());
                }
                // The early customer type write runs only when the set was read from the special
                // 2400 source version or the source version is Ignore. In every other case id 194
                // is not written at all, because the remainder loop always skips it.
                if (sourceTachoVersionId == LookUpTachoVersionId.Special2400WithNoCustomerType
                    || sourceTachoVersionId == LookUpTachoVersionId.Ignore)
                {
                    foreach (var param in parameters)
                    {
                        // Special case: 2400 odd ball parameter: Customer Type defaults to a tacho value if tacho is not 'Customer Coded'.
                        if (param.Id == CustomerTypeParameterId)
                        {
                            var writeData = string.Empty;
                            // Parameter 194 is treated as a byte parameter, so the cast throws
                            // InvalidCastException if it carries another value type. The encoded
                            // bytes are sent as they are, and their first byte becomes the
                            // customer type used by the remainder loop.
                            var paramRdiValue = ((ITachoParameter<byte>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<byte>) param).Value);
                            try
                            {
                                KLineWriteData(param.RDI, paramRdiValue, connectedTacho, param.IsShortRdiCode);

                                // Need to remember what was written for 2400 ('customer coded', or else alwayys defaults to default customer type)
                                customerType = paramRdiValue[0];
                            }
                            catch (Exception ex)
                            {
                                writeValueAsNullDueToParameterUnsupported = true;
                                // From version 30 up, any failed customer type write is fatal.
                                // Version 36 throws at once, with the blocked error code when the
                                // inner message is "49" and the generic write failure code
                                // otherwise. Below 30, for example version 29, the failure goes to
                                // HandleParamWriteException, which tolerates only some codes.
                                if (connectedTachoVersionNumber >= 30)
                                {
                                    var syleliaErrorCode = EnumErrorCode.WriteParameterValueFailure;
                                    // When KLineWriteData saw a failed status, the inner message
                                    // is the decimal text of the K-Line error code, because it
                                    // wraps new Exception(errorCode.ToString()). When the
                                    // WriteData call itself threw, the inner exception is that
                                    // original exception with its own message.
                                    switch (ex.InnerException.Message)
                                    {
                                        case "49":
                                            syleliaErrorCode = EnumErrorCode.WriteParameterValueFailureBlocked;
                                            break;
                                        default:
                                            Trace.WriteLine(writeData);
                                            break;
                                    }
                                    throw new SyleliaCommunicationException(WPResources.CommunicationErr, new SyleliaCommunicationException(writeData, ex, EnumErrorCode.WriteParameterValueFailure), 
                                        syleliaErrorCode, new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
                                }
                                HandleParamWriteException(ex, connectedTacho, param, ref partialParameterSetWritten);
                            }

                            // Reached with the flag set only after HandleParamWriteException
                            // tolerated the refusal. In that case the success trace is left out
                            // and customerType keeps the tacho's reported value.
                            if (!writeValueAsNullDueToParameterUnsupported)
                            {
                                Trace.WriteLine("Connected tacho=" + connectedTacho.TachoName + " parameter data=" + param.ObjectValue +
                                                "(Display= " + param.DisplayValue + " ) written ok for rdi= " + param.RDI + " : " + param.RDIDescription +
                                                "\n----------------------------------------------------------------------------------");
                            }
                        }
                    }
                }
            }
            else if (connectedTacho.TachoId == EnumSupportedTachographModel.Model2200)
            {
                // If the tacho version is v3.6.0(36) or lower written for a 2400 tacho, then write the Customer Type
                // parameter first with the initial data and then write the remaining parameters
                byte connectedTachoVersionNumber;

                // Same sequence as the 2400 branch, keyed to the special 2200 source version. The
                // version parse, the version-30 threshold, the "49" mapping and the fallback to
                // HandleParamWriteException are the same.
                if (!byte.TryParse(connectedTacho.NormalisedSwVersion, out connectedTachoVersionNumber))
                {
                    throw new SyleliaException(string.Format("Failure trying to parse an 2200's version number of: {0}.", connectedTacho.NormalisedSwVersion), EnumErrorCode.Family3500DecodeError, new SyleliaAppExtendedExceptionInfo());
                }
                if (sourceTachoVersionId == LookUpTachoVersionId.Special2200
                    || sourceTachoVersionId == LookUpTachoVersionId.Ignore)
                {
                    foreach (var param in parameters)
                    {
                        // Special case: 2400 odd ball parameter: Customer Type defaults to a tacho value if tacho is not 'Customer Coded'.
                        if (param.Id == CustomerTypeParameterId)
                        {
                            var writeData = string.Empty;
                            // As on the 2400, a successful write makes the first encoded byte the
                            // customer type for the legacy parameter check further down.
                            var paramRdiValue = ((ITachoParameter<byte>)param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<byte>)param).Value);
                            try
                            {
                                KLineWriteData(param.RDI, paramRdiValue, connectedTacho, param.IsShortRdiCode);

                                // Need to remember what was written for 2400 ('customer coded', or else alwayys defaults to default customer type)
                                customerType = paramRdiValue[0];
                            }
                            catch (Exception ex)
                            {
                                writeValueAsNullDueToParameterUnsupported = true;
                                // Version 30 or above turns a failed 2200 customer type write into
                                // an immediate exception, which stops the rest of the parameter
                                // set.
                                if (connectedTachoVersionNumber >= 30)
                                {
                                    var syleliaErrorCode = EnumErrorCode.WriteParameterValueFailure;
                                    switch (ex.InnerException.Message)
                                    {
                                        case "49":
                                            syleliaErrorCode = EnumErrorCode.WriteParameterValueFailureBlocked;
                                            break;
                                        default:
                                            Trace.WriteLine(writeData);
                                            break;
                                    }
                                    throw new SyleliaCommunicationException(WPResources.CommunicationErr, new SyleliaCommunicationException(writeData, ex, EnumErrorCode.WriteParameterValueFailure),
                                        syleliaErrorCode, new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
                                }
                                HandleParamWriteException(ex, connectedTacho, param, ref partialParameterSetWritten);
                            }

                            if (!writeValueAsNullDueToParameterUnsupported)
                            {
                                Trace.WriteLine("Connected tacho=" + connectedTacho.TachoName + " parameter data=" + param.ObjectValue +
                                                "(Display= " + param.DisplayValue + " ) written ok for rdi= " + param.RDI + " : " + param.RDIDescription +
                                                "\n----------------------------------------------------------------------------------");
                            }
                        }
                    }
                }
            }

            // Process the remainder wrt to other tachos
            foreach (var param in parameters)
            {
                // Special case: 2400/2200 Customer type has already been written. 
                if (param.Id == CustomerTypeParameterId)
                {
                    // Id 194 is skipped here for every tacho model. It is only written by the 2400
                    // or 2200 pre-pass above.
                    continue;
                }

                // Special Processing for the customer type parameter of tachos without the concept of a Customer Type:
                // it is only written when the customer type is unknown (0x00) or 0x59.
                // 3400 V1.0.1     = output: (Analog: 00) = Unknown, input: 1.0.1
                // 3400 V1.0.3/4/5 = output: (Analog: 00) = Unknown, input: 2.0.1
                // 3400 V1.0.6     = output: (Analog: 00) = Unknown, input: 4.0.1
                if (param.Id == LegacyCustomerTypeParameterId
                        && customerType != 0x00
                        && customerType != 0x59)
                {
                    // Example: a 2400 that just had customer type 0x12 written skips parameter
                    // 192. A tacho whose customer type is 0x00 or 0x59 still gets 192 written.
                    continue;
                }

                // Reset for each parameter, so a refusal tolerated on the previous parameter does
                // not suppress this parameter's success trace.
                writeValueAsNullDueToParameterUnsupported = false;

                // Parameters that ReadParametersFromTacho marked TreatValueAsNull are not written
                // back. That mark is set when the tacho answered the read with an invalid-format
                // or out-of-range code.
                if (param.TreatValueAsNull)
                {
                    continue;
                }
                
                Trace.WriteLine(
                    "[WRITE PARAMETER] starting write operation for param id=" + param.Id + 
                    " RDI=" + param.RDI + " RDI Description=" + param.RDIDescription);

                #region Bug#100176 Hack to avoid writing customer type to tacho - this was an attempt to support backward compatibility for early versions of 2400/2200
                // On a 2400, any parameter addressed by RDI 21 (CustomerTypeRdi) is skipped
                // whatever its id. The customer type therefore reaches a 2400 only through the
                // id-194 pre-pass.
                if (connectedTacho.TachoId == EnumSupportedTachographModel.Model2400
                    && param.RDI == CustomerTypeRdi)
                {
                    continue;
                }
                #endregion

                if (writeValueAsNullDueToParameterUnsupported)
                {
                    KLineFormatWriteLegalData(param, connectedTacho);
                }
                else
                {
                    byte[] paramRdiValue = null;
                    try
                    {
                        // Casts to the generic parameter interface that matches the type name. The
                        // parameter's write format provider then encodes Value into the byte
                        // payload handed to KLineWriteData.
                        switch (param.NetDataType.Name)
                        {
                            case byteDt:
                                paramRdiValue = ((ITachoParameter<byte>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<byte>) param).Value);
                                break;
                            case ushortDt:
                                paramRdiValue = ((ITachoParameter<ushort>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<ushort>) param).Value);
                                break;
                            case uintDt:
                                paramRdiValue = ((ITachoParameter<uint>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<uint>) param).Value);
                                break;
                            case byteArrayDt:
                                paramRdiValue = ((ITachoParameter<byte[]>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<byte[]>) param).Value);
                                break;
                            case stringDt:
                                paramRdiValue = ((ITachoParameter<string>) param).TachoParameterDataType.WriteDataFormatProviderBase.Format(((ITachoParameter<string>) param).Value);
                                break;
                        }

                        // A type name outside the five constants leaves paramRdiValue null. No
                        // write is sent and no exception is raised for that parameter.
                        if (paramRdiValue != null)
                        {
                            #region Bug#100237 Check for special case: 1324 Hardware Serial Number with CANbus Option codes, e.g. 331239 and 3312221
                            // The ECU serial number is not written straight from the encoded
                            // value. The current value is read back under RDI 146 and decoded to
                            // its display string. It is then combined with the CAN bus type taken
                            // from the parameter's own value and encoded again. This requires a
                            // string parameter whose providers implement the Ascii read and write
                            // interfaces; otherwise the casts throw InvalidCastException, which
                            // the catch below does not handle.
                            if (param.Id == EcuSerialNumberParameterId)
                            {
                                // First read so that we can determine "the prefix i.e. whether 3500 or the 1320"
                                var paramReadResult = KLineReadData(EcuSerialNumberRdi, connectedTacho, false);

                                // NB: Must Display to get read its display value for writing and it is expecting a string
                                var result = ((ITachoParameter<string>)param).TachoParameterDataType.ReadDataFormatProviderBase.Format(paramReadResult);

                                // Update resultant value with the can bus number to write
                                var resultForWrite = ((IAsciiWriteFormatProvider)((ITachoParameter<string>)param).TachoParameterDataType.WriteDataFormatProviderBase).Update1324EcuHardwareNumberWithCanbusType(result, ((IAsciiReadFormatProvider<string>)((ITachoParameter<string>)param).TachoParameterDataType.ReadDataFormatProviderBase).DisplayFormat1324CanBusType(((ITachoParameter<string>)param).Value));

                                // Need this to write asc to bytes below
                                paramRdiValue = ((ITachoParameter<string>)param).TachoParameterDataType.WriteDataFormatProviderBase.Format(resultForWrite);
                            }
                            #endregion

                            // isShortRdiCode only matters on the analogue radio-style path of
                            // KLineWriteData; the digital path does not take it.
                            KLineWriteData(param.RDI, paramRdiValue, connectedTacho, param.IsShortRdiCode);
                        }
                    }
                    catch (SyleliaCommunicationException ex)
                    {
                        writeValueAsNullDueToParameterUnsupported = true;
                        HandleParamWriteException(ex, connectedTacho, param, ref partialParameterSetWritten);
                    }
                }

                if (!writeValueAsNullDueToParameterUnsupported)
                {
                    // Runs only when no refusal was tolerated for this parameter. It is reached
                    // even when no write was sent because the type name was unrecognised.
                    Trace.WriteLine("Connected tacho=" + connectedTacho.TachoName + " parameter data=" + param.ObjectValue +
                                    "(Display= " + param.DisplayValue + " ) written ok for rdi= " + param.RDI + " : " + param.RDIDescription +
                                    "\n----------------------------------------------------------------------------------");
                    _logFileManager.AddLogEntry(EnumLogEntryType.Trace, "Trace", "Parameters written to connected Tacho= " + connectedTacho.TachoName + " : " + param.RDIDescription + ", parameter data= " + param.DisplayValue);
                }
            }
        }

        /// <summary>
        /// Decides from the inner exception's message, the K-Line error code as text, whether a
        /// refused write is tolerated or fatal. Three cases are tolerated: invalid format, the code
        /// "19", and request out of range. Any other text is wrapped with the tacho name, the
        /// parameter's value and display value and its RDI, then thrown as
        /// WriteParameterValueFailure. The exception passed in must have an inner exception,
        /// because its Message is read unconditionally.
        /// </summary>
        private void HandleParamWriteException(Exception ex, ITachographInformation connectedTacho, ITachoParameter tachoParam, ref bool partialParameterSetWritten)
        {
            var throwException = false;
            var errorInfo = string.Empty;
            var paramWriteExtraInfo = string.Empty;

            const string paramUnavailableInfo = "Most likely means parameter is not available for writing on this tacho version.";
            const string heading = "[PARAMETER WRITE ERROR]";
            switch (ex.InnerException.Message)
            {
                case KlineMessage.RdiWrite_InvalidFormat:
                    // For the tolerated codes, only the wording of errorInfo depends on the tacho
                    // kind. Analogue radio-style or digital, the code is tolerated either way.
                    if (connectedTacho.IsAnalogue && connectedTacho.IsRadioStyle)
                    {
                        errorInfo = "[PARAMETER WRITE NOT SUPPORTED] Response error code 0x12(18): subFunctionNotSupported-invalidFormat. " + paramUnavailableInfo;
                    }
                    else
                    {
                        errorInfo = heading + "Response error code 0x12(18): subFunctionNotSupported-invalidFormat. ";
                    }
                    break;
                case "19":
                    // Note: This is NOT "PARAMETER WRITE ERROR" as this was caused by the special case hack
                    //       for a 2400 version where the customer type is prewritten and blocking subsequent
                    //       writes of the other parameters.
                    break;
                case KlineMessage.RdiWrite_RequestOutOfRange:
                    if (connectedTacho.IsDigital)
                    {
                        errorInfo = "[PARAMETER WRITE NOT SUPPORTED] Response error code 0x31(49): requestOutOfRange." + paramUnavailableInfo;
                    }
                    else
                    {
                        errorInfo = heading + "Response error code 0x31(49): requestOutOfRange.";
                    }
                    break;
                default:
                    // Marks every unlisted error code as fatal. Nothing after the switch can undo
                    // this.
                    throwException = true;
                    break;
            }

            errorInfo = errorInfo + " - " + paramUnavailableInfo;

            if (throwException)
            {
                // IMPORTANT: Unfortunately need to re-wrap exception here with updated message to make sure that it tags the tacho name 
                // when it is re-thrown - note that there are some situations where we cannot wrap this directly as the tachographInformation is 
                // attached by the caller, e.g. DS2, or 1324 E11, which gtraps this exception to determine that the W factor is not supported!!!
                paramWriteExtraInfo = "[ERROR][WriteParametersToTacho()]-" + ex.Message +
                                "\nConnected tacho=" + connectedTacho.TachoName + " parameter data=" + tachoParam.ObjectValue +
                                "(Display= " + tachoParam.DisplayValue + " ) write for rdi= " + tachoParam.RDI + " : " + tachoParam.RDIDescription +
                                "\n----------------------------------------------------------------------------------";
                Trace.WriteLine(paramWriteExtraInfo);

                // The outer exception carries the generic communication message and the tacho
                // model. The inner one carries the detailed text built above and wraps the
                // original exception.
                throw new SyleliaCommunicationException(WPResources.CommunicationErr, new SyleliaCommunicationException(paramWriteExtraInfo, ex, EnumErrorCode.WriteParameterValueFailure), EnumErrorCode.WriteParameterValueFailure, new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
            }

            // Reached only for tolerated codes, because every other code has thrown above. The
            // refused parameter is kept with its reason for the caller's fault list.
            partialParameterSetWritten = true;
            refusedParameters.Add((tachoParam, ex));
        }

        /// <summary>
        /// Write the full tacho parameter data including the RDI .
        /// </summary>
        /// <param name="rdi">RDI</param>
        /// <param name="data">Data to be send via KLine</param>
        /// <param name="connectedTacho">connected tacho</param>
        /// <param name="isShortRdi">bool to indicate Short RDI for 1324</param>
        private void KLineWriteData(uint rdi, byte[] data, ITachographInformation connectedTacho, bool isShortRdi = false)
        {
            // Defaulted so that, if the WriteData call itself throws, DetermineKlineResponseError
            // still gets a response value from which to derive an error code.
            KlineHeader.responseMesssage tachoResponse = default(KlineHeader.responseMesssage);
            byte[] dataResponse;
            // isDigital distinguish tachos response
            var rdiSuccessResponse = GetRdiSuccessResponse(connectedTacho, rdi);

            var isWriteSuccess = false;

            // Analogue radio-style tachos use the analogue RDI enum, together with the tacho name
            // and the short-RDI flag. Every other tacho, including analogue tachos that are not
            // radio style, uses the digital RDI enum. The uint RDI is cast to either enum without
            // a range check.
            try
            {
                // Not calling Analog/Digital wrapper methods in KLineProvider since the IsDigital flag distinguishes them anyway here
                tachoResponse = (connectedTacho.IsAnalogue && connectedTacho.IsRadioStyle) ?
                                kLine.WriteData(boardComms, connectedTacho.TachoName, (KlineMessage.KlineRDITypes)rdi, data, isShortRdi) :
                                kLine.WriteData(boardComms, (KlineMessage.KlineDigitalRDITypes)rdi, data);
            }
            catch (Exception ex)
            {
                throw new SyleliaCommunicationException(WPResources.CommunicationErr, ex, kLine.DetermineKlineResponseError(tachoResponse, connectedTacho.IsDigital), new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
            }

            dataResponse = tachoResponse.receivedData;

            // A failed status throws with an inner exception whose message is the decimal error
            // code, the text that the callers switch on. On success, the confirmation byte is at
            // index 3 for a tacho named "1324" and at index 4 for any other. A mismatch only
            // leaves isWriteSuccess false for the trace, and the method still returns normally. A
            // reply too short for the index throws IndexOutOfRangeException.
            if (tachoResponse.status)
            {
                //TACHO1324: KWP2000 -> [57, 1f, 87, 2e]
                //TACHO: KWP2000 -> [57, 6f, CD], [57, 1f, CD]
                if (connectedTacho.TachoName == "1324")
                {
                    if (dataResponse[3] == rdiSuccessResponse)
                    {
                        isWriteSuccess = true;
                    }
                }
                else
                {
                    if (dataResponse[4] == rdiSuccessResponse)
                    {
                        isWriteSuccess = true;
                    }
                }
            }
            else
            {
                throw new SyleliaCommunicationException(WPResources.CommunicationErr, new Exception((Convert.ToString(tachoResponse.errorCode))), kLine.DetermineKlineResponseError(tachoResponse, connectedTacho.IsDigital), new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
            }

            Trace.WriteLine("isWriteSuccess=" + Convert.ToString(isWriteSuccess));
        }

        /// <summary>
        /// Example: an analogue tacho writing Tac5000WritePinCode expects 0x6E, any other analogue
        /// RDI expects 0x7B, and a non-analogue tacho always expects 0x6E. Unlike KLineWriteData,
        /// this checks only IsAnalogue and not IsRadioStyle.
        /// </summary>
        private byte GetRdiSuccessResponse(ITachographInformation connectedTacho, uint rdi)
        {
            if (connectedTacho.IsAnalogue)
            {
                IList<KlineMessage.KlineRDITypes> shortResponseList = new List<KlineMessage.KlineRDITypes> { KlineMessage.KlineRDITypes.Tac5000WritePinCode };
                if (shortResponseList.IndexOf((KlineMessage.KlineRDITypes)rdi) >= 0)
                {
                    return Digital_RDI_Response; //0x6e;
                }

                return Analogue_RDI_Response; //0x7b;
            }

            return Digital_RDI_Response; //0x6e;
        }

        /// <summary>
        /// Picks one of three K-Line read calls and returns the raw received bytes. On a failed
        /// status it throws SyleliaCommunicationException whose inner message is the error code as
        /// text, which ReadParametersFromTacho matches against the read error constants.
        /// </summary>
        private byte[] KLineReadData(uint rdi, ITachographInformation connectedTacho, bool isShortRDICode = false)
        {
            KlineHeader.responseMesssage response;
            if (connectedTacho.IsAnalogue)
            {
                IList<KlineMessage.KlineRDITypes> rdi1324ShortCodeList = new List<KlineMessage.KlineRDITypes>
                    {
                        KlineMessage.KlineRDITypes.Tac5000ReadPinCode, 
                        KlineMessage.KlineRDITypes.FactoryEcuSerialNum,
                        KlineMessage.KlineRDITypes.TachoOdometer_1324, 
                        KlineMessage.KlineRDITypes.TachoBattery_1324
                    };

                // For a tacho named "1324", the four listed RDIs always use the 1324-specific read
                // with the short-RDI flag forced on, whatever the caller passed. Any other RDI on
                // an analogue tacho uses the generic analogue read with the caller's flag.
                if (connectedTacho.TachoName == "1324" && rdi1324ShortCodeList.IndexOf((KlineMessage.KlineRDITypes)rdi) >= 0)
                {
                    isShortRDICode = true;
                    response = kLine.ReadData1324(boardComms, connectedTacho.TachoName, (KlineMessage.KlineRDITypes)rdi, isShortRDICode);

                    if (response.status)
                    {
                        return response.receivedData;
                    }
                    throw new SyleliaCommunicationException("Failed to read data", new Exception((Convert.ToString(response.errorCode))), kLine.DetermineKlineResponseError(response, connectedTacho.IsDigital), new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
                }
                response = kLine.ReadData(boardComms, connectedTacho.TachoName, (KlineMessage.KlineRDITypes)rdi, isShortRDICode);
                if (response.status)
                {
                    return response.receivedData;
                }
                throw new SyleliaCommunicationException(WPResources.CommunicationErr, new Exception((Convert.ToString(response.errorCode))), kLine.DetermineKlineResponseError(response, connectedTacho.IsDigital), new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
            }

            // Non-analogue tachos read through the digital RDI enum, and isShortRDICode plays no
            // part on this path.
            response = kLine.ReadData(boardComms, (KlineMessage.KlineDigitalRDITypes)rdi);
            if (response.status)
            {
                return response.receivedData;
            }
            throw new SyleliaCommunicationException(WPResources.CommunicationErr, new Exception((Convert.ToString(response.errorCode))), kLine.DetermineKlineResponseError(response, connectedTacho.IsDigital), new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId });
        }

        /// <summary>
        /// Routes a parameter by its RDI to the matching legal parameter writer, accepting either
        /// the digital or the analogue RDI for the same quantity. The response id starts at 0x6E
        /// and becomes 0x7B only when the analogue RDI matched; for example TachoKFactor gives 0x7B
        /// while KFactor keeps 0x6E. Clock, time offset and next calibration date are recognised
        /// but nothing is written for them. An RDI that matches no branch also writes nothing.
        /// </summary>
        private void KLineFormatWriteLegalData(ITachoParameter tachoParam, ITachographInformation connectedTacho)
        {
            var responseId = Digital_RDI_Response; //0x6e;
            var isSuccessfulWrite = false;

            if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.WFactor)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoWFactor)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoWFactor))
                    responseId = Analogue_RDI_Response;
                // Numeric values go through Convert.ToUInt16, which throws OverflowException for
                // values above 65535. The odometer uses Convert.ToUInt32 instead, giving it the
                // full 32-bit range.
                isSuccessfulWrite = legalParamsWriter.FormatWfactor(boardComms, Convert.ToUInt16(tachoParam.ObjectValue),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.KFactor)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoKFactor)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoKFactor))
                    responseId = Analogue_RDI_Response;
                isSuccessfulWrite = legalParamsWriter.FormatKfactor(boardComms, Convert.ToUInt16(tachoParam.ObjectValue),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.Odometer)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoOdometer)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoOdometer))
                    responseId = Analogue_RDI_Response;
                isSuccessfulWrite = legalParamsWriter.FormatOdometer(boardComms, Convert.ToUInt32(tachoParam.ObjectValue),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.TimeDateTachoClock)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoClock)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoClock))
                    responseId = Analogue_RDI_Response;
                // not supported in legal parameters
            }
            else if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TimeOffset))
            {
                responseId = Analogue_RDI_Response;
                // not supported in legal parameters
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.KConstant)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoLFactor)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoLFactor))
                    responseId = Analogue_RDI_Response;
                isSuccessfulWrite = legalParamsWriter.FormatLFactor(boardComms, Convert.ToUInt16(tachoParam.ObjectValue),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.TyreCircumference))
            {
                // Tyre size, registration nation, registration number and VIN reach the writer as
                // the text from ObjectValue.ToString().
                isSuccessfulWrite = legalParamsWriter.FormatTyreSize(boardComms, tachoParam.ObjectValue.ToString(),
                                                         connectedTacho.TachoName, responseId);
            }
            else if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.NextCalibrationDate))
            {
                // not supported in legal parameters
            }
            else if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehicleRegNation))
            {
                isSuccessfulWrite = legalParamsWriter.FormatVehRegNation(boardComms, tachoParam.ObjectValue.ToString(),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehRegNum))
            {
                isSuccessfulWrite = legalParamsWriter.FormatVrn(boardComms, tachoParam.ObjectValue.ToString(),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.SpeedAuthorised)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoSpeedAuthorised)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoSpeedAuthorised))
                    responseId = Analogue_RDI_Response;
                isSuccessfulWrite = legalParamsWriter.FormatSpeedAuthorised(boardComms, Convert.ToUInt16(tachoParam.ObjectValue),
                                                                   connectedTacho.TachoName, responseId);
            }
            else if ((tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehicleIdentNumber)) ||
                (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoVin)))
            {
                if (tachoParam.RDI == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoVin))
                    responseId = Analogue_RDI_Response;
                isSuccessfulWrite = legalParamsWriter.FormatVin(boardComms, tachoParam.ObjectValue.ToString(),
                                                                   connectedTacho.TachoName, responseId);
            }
        }

        /// <summary>
        /// Uses the same RDI routing as the write side but returns the decoded value from the legal
        /// parameter reader as an object. Unlike the writer, it also serves time and date, time
        /// offset and next calibration date. Any other RDI returns null, and the callers cast or
        /// convert the result to the parameter's own type.
        /// </summary>
        private object KLineFormatReadLegalData(uint rdi, ITachographInformation connectedTacho)
        {
            if ((rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.WFactor)) ||
                (rdi  == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoWFactor)))
            {
                return legalParamsReader.FormatWfactor(boardComms, connectedTacho.TachoName);

            }
            if ((rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.KFactor)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoKFactor)))
            {
                return legalParamsReader.FormatKfactor(boardComms, connectedTacho.TachoName);

            }
            if ((rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.Odometer)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoOdometer)))
            {
                return legalParamsReader.FormatOdometer(boardComms, connectedTacho.TachoName);

            }
            if ((rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.TimeDateTachoClock)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoClock)))
            {
                return legalParamsReader.FormatTimeDate(boardComms, connectedTacho.TachoName);

            }
            if (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TimeOffset))
            {
                return legalParamsReader.FormatTimeOffset(boardComms, connectedTacho.TachoName);

            }
            if ((rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.KConstant)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoLFactor)))
            {
                return legalParamsReader.FormatLFactor(boardComms, connectedTacho.TachoName);

            }
            if (rdi == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.TyreCircumference))
            {
                return legalParamsReader.FormatTyreSize(boardComms, connectedTacho.TachoName);

            }
            if (rdi  == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.NextCalibrationDate))
            {
                return legalParamsReader.FormatNextCalDate(boardComms, connectedTacho.TachoName);

            }
            if (rdi  == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehicleRegNation))
            {
                return legalParamsReader.FormatVehRegNation(boardComms, connectedTacho.TachoName);

            }
            if (rdi  == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehRegNum))
            {
                return legalParamsReader.FormatVrn(boardComms, connectedTacho.TachoName);

            } 
            if ((rdi  == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.SpeedAuthorised)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoSpeedAuthorised)))
            {
                return legalParamsReader.FormatSpeedAuthorised(boardComms, connectedTacho.TachoName);

            }
            if ((rdi  == Convert.ToUInt16(KlineMessage.KlineDigitalRDITypes.VehicleIdentNumber)) ||
                (rdi == Convert.ToUInt16(KlineMessage.KlineRDITypes.TachoVin)))
            {
                return legalParamsReader.FormatVin(boardComms, connectedTacho.TachoName);
            }
            return null;
        }

        public void ReadParameterFromTacho(ref ITachoParameter tachoParam, ITachographInformation connectedTacho)
        {
            var data = new byte[] { 0x01, 0x02, 0x03 };
            switch (tachoParam.NetDataType.Name)
            {
                case byteDt:
                    ((ITachoParameter<byte>)tachoParam).Value = ((ITachoParameter<byte>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(data);
                    break;
                case ushortDt:
                    ((ITachoParameter<ushort>)tachoParam).Value = ((ITachoParameter<ushort>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(data);
                    break;
                case uintDt:
                    ((ITachoParameter<uint>)tachoParam).Value = ((ITachoParameter<uint>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(data);
                    break;
                case byteArrayDt:
                    ((ITachoParameter<byte[]>)tachoParam).Value = ((ITachoParameter<byte[]>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(data);
                    break;
                case stringDt:
                    ((ITachoParameter<string>)tachoParam).Value = ((ITachoParameter<string>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(data);
                    break;
            }
        }

        /// <summary>
        /// Reads each parameter's RDI and decodes the reply into that parameter's Value in place;
        /// the list itself is not replaced. Parameters the tacho rejects as invalid format or out
        /// of range are marked TreatValueAsNull, keep their previous Value and are not logged. Any
        /// other read error aborts the loop with a wrapped exception.
        /// </summary>
        public void ReadParametersFromTacho(ref IList<ITachoParameter> parameters,
                                            ITachographInformation connectedTacho)
        {
            var readValueAsNullDueToParameterUnsupported = false;
            byte[] tachoResponse = null;

            var errorInfo = string.Empty;

            foreach (var tachoParam in parameters)
            {
                readValueAsNullDueToParameterUnsupported = false;
                tachoResponse = null;
                Trace.WriteLine(string.Format("[READING PARAMETER FRON TACHO] RDI:{0} - {1}. Type ={2}", tachoParam.RDI, tachoParam.RDIDescription, tachoParam.NetDataType.Name));

                if (!readValueAsNullDueToParameterUnsupported)
                {
                    try
                    {
                        // The parameter's own short-RDI flag is passed on, but for a 1324 and the
                        // listed RDIs KLineReadData forces it on.
                        tachoResponse = KLineReadData(tachoParam.RDI, connectedTacho, tachoParam.IsShortRdiCode);

                        // A null reply leaves the parameter untouched: it is neither decoded nor
                        // logged, and TreatValueAsNull is not set.
                        if (tachoResponse == null)
                        {
                            continue;
                        }
                    }
                    catch (SyleliaCommunicationException ex)
                    {
                        // Specific error message
                        switch (ex.InnerException.Message)
                        {
                            case KlineMessage.RdiRead_InvalidFormat:
                                errorInfo = "Response error code 0x12(18): subFunctionNotSupported-invalidFormat. " +  "Most likely means parameter is not available on this tacho version.";
                                break;
                            case KlineMessage.RdiRead_RequestOutOfRange:
                                errorInfo = "Response error code 0x31(49): requestOutOfRange." +  "Most likely means parameter is not available on this tacho version.";
                                break;
                            default:
                                // Rethrown with the caught exception's error code. Parameters
                                // before this one keep their decoded values, and the ones after it
                                // are not read.
                                throw new SyleliaCommunicationException(WPResources.CommunicationErr, ex, ex.ErrorCode, new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId, SupportingData = "See inner exception for more detail" });
                        }

                        // Make the parameter null to indicate to the display that this parameter is null!
                        tachoParam.TreatValueAsNull = true;
                        continue;
                    }
                }

                // The generic interface is chosen by type name. An unrecognised name leaves Value
                // unchanged, but the parameter is still traced and logged as read.
                switch (tachoParam.NetDataType.Name)
                {
                    case byteDt:
                        if (readValueAsNullDueToParameterUnsupported)
                        {
                            ((ITachoParameter<byte>)tachoParam).Value = (byte)KLineFormatReadLegalData(tachoParam.RDI, connectedTacho);
                        }
                        else
                        {
                            ((ITachoParameter<byte>)tachoParam).Value = ((ITachoParameter<byte>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(tachoResponse);
                        }
                        break;
                    case ushortDt:
                        if (readValueAsNullDueToParameterUnsupported)
                        {
                            ((ITachoParameter<ushort>)tachoParam).Value = Convert.ToUInt16(KLineFormatReadLegalData(tachoParam.RDI, connectedTacho));
                        }
                        else
                        {
                            ((ITachoParameter<ushort>)tachoParam).Value = ((ITachoParameter<ushort>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(tachoResponse);
                        }
                        break;
                    case uintDt:
                        if (readValueAsNullDueToParameterUnsupported)
                        {
                            ((ITachoParameter<uint>)tachoParam).Value = Convert.ToUInt32(KLineFormatReadLegalData(tachoParam.RDI, connectedTacho));
                        }
                        else
                        {
                            ((ITachoParameter<uint>)tachoParam).Value = ((ITachoParameter<uint>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(tachoResponse);
                        }
                        break;
                    case byteArrayDt:
                        if (readValueAsNullDueToParameterUnsupported)
                        {
                            ((ITachoParameter<byte[]>)tachoParam).Value = (byte[])KLineFormatReadLegalData(tachoParam.RDI, connectedTacho);
                        }
                        else
                        {
                            ((ITachoParameter<byte[]>)tachoParam).Value = (((ITachoParameter<byte[]>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(tachoResponse) ?? new byte[1]);
                        }
                        break;
                    case stringDt:
                        if (readValueAsNullDueToParameterUnsupported)
                        {
                            ((ITachoParameter<string>)tachoParam).Value = (KLineFormatReadLegalData(tachoParam.RDI, connectedTacho)).ToString();
                        }
                        else //TACHO1324: KWP2000 -> Timeoffset - [1a, 00, 01, 01]
                        {
                            ((ITachoParameter<string>)tachoParam).Value = ((ITachoParameter<string>)tachoParam).TachoParameterDataType.ReadDataFormatProviderBase.Format(tachoResponse) ?? "empty";
                        }
                        break;
                }
                Trace.WriteLine("[TACHO PROVIDER][TachoParametersKLineProvider.ReadParametersFromTacho()]: Connected tacho=" + connectedTacho.TachoName + " parameter data=" + tachoParam.ObjectValue + "(Display= " + tachoParam.DisplayValue + " ) read for rdi= " + tachoParam.RDI + " : " + tachoParam.RDIDescription);
                _logFileManager.AddLogEntry(EnumLogEntryType.Trace, "Trace", "Parameters read from connected Tacho= " + connectedTacho.TachoName + " : " + tachoParam.RDIDescription + " parameter data= " + tachoParam.DisplayValue);
            }
        }
        #endregion

        #region Tacho Parameter Provider interface Implementations
        // Not Required to implement as this class is not working out of the MessageBus
        public System.Threading.Tasks.Task HandleAsync(ConnectedTachoChangedMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Connected-tacho changes need no action here, because each read and write takes the
            // connected tacho as an argument.
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion

        public System.Threading.Tasks.Task HandleAsync(NewInterfaceCommsMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Replaces the comms link that every K-Line read and write made after this point uses,
            // including calls made through the legal parameter reader and writer.
            boardComms = message.BoardComms;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
