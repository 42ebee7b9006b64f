/*
 * Reads and writes a tachograph's remote-download settings as ReadModify entries. Each read goes
 * through FormatDisplayRemoteDownloadParameters over InterfaceComms, which returns a value and an
 * error code; the value is used only when the error code marks it as supported. A value-list
 * helper then turns the raw value into a current option and a list of choices, keyed by a
 * KlineDigitalRDITypes code. Saving runs the other way: each dirty entry's selected value is
 * mapped back to a KlineDigitalRDITypes code and written through
 * FormatSendRemoteDownloadParameters. The QUARIREX compound value is written as one unit, so a
 * read must set _CAN2TC01 before that parameter is saved.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Kline.Parameters.Additional.ValueLists;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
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
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Behaviour depends on two tacho identifiers. TachoNameId, a string, chooses what is read and
    /// which write path FD81 takes. TachoId, an enum, decides whether single saves are allowed at
    /// all.
    /// </summary>
    public class ReadModifyRemoteDownloadParametersDataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Each of these three fields holds the most recent formatter response of its kind, as a
        /// value and an error code. Every read overwrites it, and only Item2 decides whether Item1
        /// is used.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        private Tuple<bool, EnumErrorCode> _boolResponse;
        private Tuple<QUARIREXRemoteDownloadCAN2Parameters, EnumErrorCode> _quarirexResponse;
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Built once from the model and version in the constructor. It feeds _ValListHelper, which
        /// supplies the current option and the choices for every parameter this class builds.
        /// </summary>
        private ParameterMappings _params;
        private ReadModifyValueListHelperStub _ValListHelper;
        /// <summary>
        /// Kept only so that it can be passed to InitialiseCommsForSaving at the start of every
        /// save.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Holds the CAN2TC01 half of the QUARIREX compound value. It is never returned to the caller,
        /// but it must survive until save time, because the device value is written as one unit
        /// holding both flags.
        /// </summary>
        private ReadModify _CAN2TC01;
        /// <summary>
        /// Set together with _CAN2TC01 each time the QUARIREX compound parameter is built, so both
        /// always describe the same device read.
        /// </summary>
        private ReadModify _CAN2WakeUpOnD3;

        #region Constructors and Destructors

        public ReadModifyRemoteDownloadParametersDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            // Converts TachoId to its name and parses it back into the enum, ignoring case. A name
            // with no matching member makes Enum.Parse throw ArgumentException.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The cast needs tachoType to also implement ITachoTypeExt, or it throws
            // InvalidCastException. The version string selects the parameter mappings used for
            // every value list.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0);
            _ValListHelper = new ReadModifyValueListHelperStub(_params);
        }

        #endregion

        #region Public Methods

        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

        /// <summary>
        /// bool.ToString gives "True" or "False", so true becomes "1" and false becomes "0". This
        /// is the raw form that the value-list helper and ValueToBool expect.
        /// </summary>
        private static string BoolToString(bool val)
        {
            return val.ToString().ToLowerInvariant() == "true" ? "1" : "0";
        }

        /// <summary>
        /// Builds the parameter list from the tacho name. "1381" gives up to two entries read from
        /// the device, "SE5000" gives five entries from TachoParamDataStub, and any other name
        /// gives an empty list.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayRemoteDownloadParameters formatter = new FormatDisplayRemoteDownloadParameters();
            List<ReadModify> readModifyParams = new List<ReadModify>();

            // Only the shared flag is set here. Unlike GetSingleReadModifyParameter, this method
            // does not call OpenComms.
            if (CommsState.CommsOpen == false)
            {
                CommsState.CommsOpen = true;
            }
             
            switch (TachoType.TachoNameId)
            {
                case "1381":
                    // Reads the compound value over InterfaceComms. Item1 holds both flags, and
                    // Item2 is the error code checked below.
                    _quarirexResponse = formatter.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, this.TachoType.TachoNameId);
                    // Support is decided from the error code alone. An unsupported read adds
                    // nothing and leaves _CAN2TC01 from any earlier read in place.
                    if (KLineMessageRoutines.CheckForParameterSupported(_quarirexResponse.Item2))
                    {
                        ReadModify[] quarirexParams = new ReadModify[2];
                        double version = GetTachoVersion(((ITachoTypeExt)TachoType).Version);
                        // This stays false, so every option of the QUARIREX compound parameter is
                        // disabled below and the value is shown but cannot be chosen.
                        bool supports2xCAN2WakeUpParams = false;
                        // This call also refreshes _CAN2TC01 and _CAN2WakeUpOnD3. A later save of
                        // the QUARIREX parameter needs this read to have run first.
                        quarirexParams = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);

                        if (!supports2xCAN2WakeUpParams)
                        {
                            // The called method returns a one-element array, so this loop disables
                            // the choices of the single wake-up entry.
                            foreach (ReadModify quarirexParam in quarirexParams)
                            {
                                foreach (var item in quarirexParam.ValueList)
                                    item.Enabled = false;
                            }
                        }

                        foreach (ReadModify param in quarirexParams)
                        {
                            readModifyParams.Add(param);
                        }
                    }

                    // Read even when the QUARIREX compound read is unsupported, because it is a
                    // separate device value.
                    _boolResponse = formatter.FormatCAN2RemoteDownload(InterfaceComms, this.TachoType.TachoNameId);
                    // An unsupported reply leaves the list without a CAN2RemoteDownload entry
                    // rather than adding an empty one.
                    if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                        readModifyParams.Add(GetCAN2RemoteDownload(BoolToString(_boolResponse.Item1)));
                    break;

                case "SE5000":
                    // SE5000 values come from the static TachoParamDataStub data, not from the
                    // device, and have no support check. Each is formatted with the invariant
                    // culture, so a number such as 3 becomes "3" on any system.
                    readModifyParams.Add(GetRemoteDownloadActivationStatus(TachoParamDataStub.RemoteDownload.RemoteDownloadActivationStatus.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetRemoteDownloadCANConfig(TachoParamDataStub.RemoteDownload.RemoteDownloadCANConfig.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetRemoteDownloadCardWriting(TachoParamDataStub.RemoteDownload.RemoteDownloadCardWriting.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetShowRemoteDownload(TachoParamDataStub.RemoteDownload.ShowRemoteDownload.ToString(CultureInfo.InvariantCulture)));
                    readModifyParams.Add(GetRemoteDownloadCANWakeup(TachoParamDataStub.RemoteDownload.RemoteDownloadCANWakeup.ToString(CultureInfo.InvariantCulture)));
                    break;
            } // End of switch

            return readModifyParams;
        }

        /// <summary>
        /// Accepts digits and a decimal point only, with the invariant culture: "1.4" gives 1.4,
        /// while "1,4", "-1" or a value with spaces throws SyleliaException.
        /// </summary>
        private double GetTachoVersion(string version)
        {
            double vers = -1;
            if (!double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out vers))
            {
                throw new SyleliaException(string.Format("Failure trying to parse an DTCO1381 version number of: {0}.", version), EnumErrorCode.ErrorProgrammerInvalidVersionNumber);
            }

            return vers;
        }

        /// <summary>
        /// Reads one parameter from the device. It returns null when the reply is unsupported or
        /// the type has no case here. For the QUARIREX type it returns only the wake-up entry, but
        /// it still refreshes _CAN2TC01 for a later save.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayRemoteDownloadParameters formatter = new FormatDisplayRemoteDownloadParameters();

            ReadModify readModifyParam = null;

            try
            {
                // If comms are closed, it opens them and stores the reported status. A failed open
                // leaves the flag false, and the reads below still run.
                if (!CommsState.CommsOpen)
                {
                    responseMesssage response = OpenComms();
                    CommsState.CommsOpen = response.status;
                }
                switch (parameterType)
                {
                    case ReadModifyParameterType.CAN2OnOff:
                        _boolResponse = formatter.FormatCAN2OnOff(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                            readModifyParam = GetCAN2OnOff(BoolToString(_boolResponse.Item1));
                        break;
                    case ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters:
                        ReadModify[] quarirexParams = new ReadModify[2];

                        _quarirexResponse = formatter.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_quarirexResponse.Item2))
                        {
                            quarirexParams = GetQUARIREXRemoteDownloadCAN2Parameters(_quarirexResponse.Item1);
                            readModifyParam = quarirexParams[0];
                        }
                        break;
                    case ReadModifyParameterType.CAN2RemoteDownload:
                        _boolResponse = formatter.FormatCAN2RemoteDownload(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_boolResponse.Item2))
                            readModifyParam = GetCAN2RemoteDownload(BoolToString(_boolResponse.Item1));
                        break;
                    case ReadModifyParameterType.RemoteDownloadActivationStatus:
                        _byteResponse = formatter.FormatRemoteDownloadActivationStatus(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            readModifyParam = GetRemoteDownloadActivationStatus(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANConfig:
                        _byteResponse = formatter.FormatRemoteDownloadCANConfig(InterfaceComms, this.TachoType.TachoNameId);
                        readModifyParam = GetRemoteDownloadCANConfig(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCardWriting:
                        _byteResponse = formatter.FormatRemoteDownloadCardWriting(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            readModifyParam = GetRemoteDownloadCardWriting(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ReadModifyParameterType.ShowRemoteDownload:
                        _byteResponse = formatter.FormatShowRemoteDownload(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            readModifyParam = GetShowRemoteDownload(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANWakeup:
                        _byteResponse = formatter.FormatCANWakeup(InterfaceComms, this.TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            readModifyParam = GetRemoteDownloadCANWakeup(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception from opening comms, reading or building the entry is replaced by
                // this communication exception. The original exception is not attached.
                throw new SyleliaCommunicationException("kFactor parameter not read", EnumErrorCode.ServiceNoComms);
            }

            return readModifyParam;
        }

        /// <summary>
        /// Writes one plain value and returns the device's success result. FD81 and FD66 depend on
        /// the tacho name and are handled first. FD32, FD63 and FD65 are handled in the shared
        /// switch that follows. Any code with no case, FD64 included, returns false.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            FormatSendRemoteDownloadParameters formatter = new FormatSendRemoteDownloadParameters();
            bool result = false;
            try
            {
                // On SE5000, FD81 writes the value as a CAN config byte. Elsewhere FD81 writes it
                // as the CAN2 remote-download flag. Example: "1" becomes byte 1 on SE5000 and true
                // on any other tacho.
                if (this.TachoType.TachoNameId == "SE5000")
                {
                    switch (digitalParam)
                    {
                        case KlineDigitalRDITypes.Type_FD81:
                            result = formatter.FormatRemoteDownloadCANConfig(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), 0x6E);
                            break;
                        case KlineDigitalRDITypes.Type_FD66:
                            // The CAN wake-up write runs at system security level. Standard level
                            // is restored only after a successful write, so a failed write leaves
                            // the tacho at system level.
                            SecurityLevelDataProviderStub t = new SecurityLevelDataProviderStub(InterfaceComms);
                            t.SetToSystemLevelSecurity();

                            result = formatter.FormatCANWakeUp(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), 0x6E);
                            if (result)
                            {
                                t.ResetToStandardLevelSecurity(this.TachoType.TachoNameId);
                            }
                            break;
                    }
                }
                else
                {
                    switch (digitalParam)
                    {
                        case KlineDigitalRDITypes.Type_FD81:
                            result = formatter.FormatCAN2RemoteDownload(InterfaceComms, this.TachoType.TachoNameId, ValueToBool(value), 0x6E);
                            break;
                    }
                }

                // This switch runs after the name-specific one above. Because FD81 and FD66 have
                // no case here, their results are kept.
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.Type_FD32:
                        result = formatter.FormatCAN2OnOff(InterfaceComms, this.TachoType.TachoNameId, ValueToBool(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.Type_FD63:
                        result = formatter.FormatRemoteDownloadCardWriting(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.Type_FD65:
                        result = formatter.FormatShowRemoteDownload(InterfaceComms, this.TachoType.TachoNameId, ValueToByte(value), 0x6E);
                        break;
                    case KlineDigitalRDITypes.Type_FD64:
                        break;
                }

                return result;
            }
            catch (SyleliaCommunicationException)
            {
                // Communication failures pass through unchanged, so callers can still tell lost
                // comms apart from other failures.
                throw;
            }
            catch (Exception exc)
            {
                // Other failures, such as a FormatException or OverflowException from ValueToByte,
                // become a plain Exception. That exception carries the caught exception's
                // InnerException.
                throw new Exception("General Exception", exc.InnerException);
            }
        }

        /// <summary>
        /// Writes the QUARIREX compound value. compoundParams[0] supplies CAN2WakeUpOnD3 and _CAN2TC01
        /// supplies CAN2TC01OnOff, so _CAN2TC01 must already have been set by a read, or this
        /// throws.
        /// </summary>
        private bool UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
        {
            FormatSendRemoteDownloadParameters formatter = new FormatSendRemoteDownloadParameters();
            bool result = false;
            try
            {
                switch (digitalParam)
                {
                    case KlineDigitalRDITypes.Type_FD3A:
                        string value1 = ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[0]);
                        string value2 = ReadModifyValueListHelperStub.ValueFromValueList(this._CAN2TC01);
                        
                        // ValueToQUARIREXParams takes CAN2TC01 first and wake-up second, which is the
                        // reverse of the order the values are read above.
                        result = formatter.FormatQUARIREXRemoteDownloadCAN2Parameters(InterfaceComms, this.TachoType.TachoNameId, ValueToQUARIREXParams(value2, value1), 0x6E);
                        break;

                }
               
                return result;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new Exception("General Exception", exc.InnerException);
            }
        }

        /// <summary>
        /// Saves every dirty entry in list order and keeps going after a failure. A failed entry
        /// stays dirty, and a single failure makes the overall result false.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool saveSuccessful = true;
            ReadModify param;

            // Comms are prepared once, before the loop. Every single-parameter write below relies
            // on that setup.
            InitialiseCommsForSaving(CommsState,_fingerprint);

            for (int index = 0; index < readModifyParams.Count; index++)
            {
                param = readModifyParams[index];
                if (param.IsDirty)
                {
                    var result = SaveSingleReadModifyParameter(readModifyParams, param.Type);

                    if (result == EnumReadModifyDataProviderSaveSingleParameterResult.Failed)
                    {
                        saveSuccessful = false;
                    }
                    else
                    {
                        param.IsDirty = false;
                    }
                }
            }

            return saveSuccessful;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Finds the entry of the given type and writes its selected value. It returns OK only when
        /// the write reports success. When single saves are blocked for this model, nothing is
        /// written and the result is Failed.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool result = false;

            ReadModify param = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // For ATC5006, SE4410 and SE5000_5010 this is false, so every dirty entry on those
            // models fails and stays dirty.
            if (CanTachoSaveSingleParams())
            {
                switch (param.Type)
                {
                    case ReadModifyParameterType.CAN2OnOff:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD32, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters:
                        
                        ReadModify[] QUARIREXParams = new ReadModify[1];
                        QUARIREXParams[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters);
                        // Clears the dirty flag before the write. When the write fails, the
                        // caller's loop does not set the flag back, so the QUARIREX parameter stays
                        // clean and is not retried.
                        int index = readModifyParams.IndexOf(QUARIREXParams[0]);
                        readModifyParams[index].IsDirty = false;

                        result = UpdateCompundDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD3A, QUARIREXParams );
                        break;
                    case ReadModifyParameterType.CAN2RemoteDownload:
                        // CAN2RemoteDownload and RemoteDownloadCANConfig both map to FD81. The
                        // tacho name alone decides which device value is written.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD81, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.RemoteDownloadActivationStatus:
                        // UpdateDigitalReadModifyParameter has no case for FD62, so this type
                        // always returns Failed.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD62, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANConfig:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD81, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCardWriting:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD63, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.ShowRemoteDownload:
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD65, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                    case ReadModifyParameterType.RemoteDownloadCANWakeup:
                        // FD66 is handled only in the SE5000 branch. On any other tacho name this
                        // write returns false.
                        result = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.Type_FD66, ReadModifyValueListHelperStub.ValueFromValueList(param));
                        break;
                }
            }

            return result ? EnumReadModifyDataProviderSaveSingleParameterResult.OK : EnumReadModifyDataProviderSaveSingleParameterResult.Failed;
        }

        /// <summary>
        /// Returns false for the three listed models and true for every other model.
        /// </summary>
        private Boolean CanTachoSaveSingleParams()
        {
            Boolean result = true;
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.ATC5006:
                case EnumSupportedTachographModel.SE4410:
                case EnumSupportedTachographModel.SE5000_5010:
                    result = false;
                    break;
            }
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The value is "1" or "0" from BoolToString. The helper maps it to the current option
        /// within the FD32 value list.
        /// </summary>
        private ReadModify GetCAN2OnOff(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD32;
            return new ReadModify(
                ReadModifyParameterType.CAN2OnOff,
                WPResources.CAN2,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        /// <summary>
        /// Builds the wake-up entry, which is the one returned, and the CAN2TC01 entry, which is
        /// kept in a field. Both use the FD3A value list, so the two flags share one set of
        /// choices.
        /// </summary>
        private ReadModify[] GetQUARIREXRemoteDownloadCAN2Parameters(QUARIREXRemoteDownloadCAN2Parameters value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD3A;
            ReadModify[] parameters = new ReadModify[1];
            parameters[0] = new ReadModify(
                ReadModifyParameterType.QUARIREXRemoteDownloadCAN2Parameters,
                WPResources.CAN2WakeUpOnD3,
                _ValListHelper.GetCurrentOption(paramType,  BoolToString(value.CAN2WakeUpOnD3)),
                _ValListHelper.GetValueList(paramType),
                 true);

            this._CAN2WakeUpOnD3 = parameters[0];

            // The label here is a literal string, not a resource. This entry is not shown to the
            // caller, but it supplies the CAN2TC01 value when the compound value is saved.
            _CAN2TC01 = new ReadModify(ReadModifyParameterType.CAN2TC01OnOff,
                "CAN2TC01OnOff",
                _ValListHelper.GetCurrentOption(paramType, BoolToString(value.CAN2TC01OnOff)),
                _ValListHelper.GetValueList(paramType),
                true);

            return parameters;
        }

        private ReadModify GetCAN2RemoteDownload(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD81;
            return new ReadModify(
                ReadModifyParameterType.CAN2RemoteDownload,
                WPResources.CAN2RemoteDownload,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        /// <summary>
        /// Unlike the other builders, this one passes no value list and no final flag to
        /// ReadModify. Only the current option is supplied.
        /// </summary>
        private ReadModify GetRemoteDownloadActivationStatus(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD62;
            return new ReadModify(
                ReadModifyParameterType.RemoteDownloadActivationStatus,
                WPResources.RemoteDownloadActivationStatus,
                _ValListHelper.GetCurrentOption(paramType, value));
        }

        /// <summary>
        /// Uses the same FD81 value list as CAN2RemoteDownload, although on SE5000 the value is
        /// written as a byte.
        /// </summary>
        private ReadModify GetRemoteDownloadCANConfig(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD81;
            return new ReadModify(
                ReadModifyParameterType.RemoteDownloadCANConfig,
                WPResources.RemoteDownloadCCANConfig,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        private ReadModify GetRemoteDownloadCardWriting(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD63;
            return new ReadModify(
                ReadModifyParameterType.RemoteDownloadCardWriting,
                WPResources.RemoteDownloadCardWriting,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        private ReadModify GetShowRemoteDownload(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD65;
            return new ReadModify(
                ReadModifyParameterType.ShowRemoteDownload,
                WPResources.ShowRemoteDownload,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        private ReadModify GetRemoteDownloadCANWakeup(string value)
        {
            ushort paramType = (ushort)KlineDigitalRDITypes.Type_FD66;
            return new ReadModify(
                ReadModifyParameterType.RemoteDownloadCANWakeup,
                WPResources.CANWakeUp,
                _ValListHelper.GetCurrentOption(paramType, value),
                _ValListHelper.GetValueList(paramType),
                 true);
        }

        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Convert.ToByte parses with the current culture. "200" gives 200, "256" throws
        /// OverflowException, "abc" throws FormatException, and null gives 0.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }

        /// <summary>
        /// The first argument is CAN2TC01 and the second is the wake-up flag. Each becomes true
        /// only for the exact string "1".
        /// </summary>
        internal static QUARIREXRemoteDownloadCAN2Parameters ValueToQUARIREXParams(string can2TC01OnOff, string can2WakeUpOnD3)
        {
            var val = new QUARIREXRemoteDownloadCAN2Parameters(); 
            val.CAN2TC01OnOff = ValueToBool(can2TC01OnOff);
            val.CAN2WakeUpOnD3 = ValueToBool(can2WakeUpOnD3);

            return val;
            
        }

        /// <summary>
        /// The comparison is exact and ordinal. "1" gives true, while "true", " 1", "01" and null
        /// all give false.
        /// </summary>
        internal static bool ValueToBool(string value)
        {
            if (value == "1") return true;

            return false;
        }

        #endregion
    }
}
