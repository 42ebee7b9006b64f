/*
 * Reads GNSS status and settings from a tachograph over K-Line comms, turns them into ReadModify
 * entries for display and editing, and writes an edited antenna choice or maximum data quality
 * back to the device. Reads open comms if needed and pick which blocks to request from the model,
 * either by name string or by model enum. Each request returns a tuple of value and error code,
 * and an entry is built only when the code counts as supported. Parsing the setup block stores its
 * raw bytes in a field, and a later setup write sends those bytes back, so a read must come before
 * a save. Saving goes through the dirty parameters one by one, sends each to a per-type, per-model
 * write, and clears the dirty flag on success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using Kline.Parameters.Additional.ValueLists;

    /// <summary>
    /// Comms access and tacho type come from the base provider, and the comms-open flag lives in
    /// the shared CommsState so every call that reaches the device can see it.
    /// </summary>
    public class ReadModifyGNSSParametersDataProvider : ReadModifyBaseDataProvider
    {
        #region Interface Response Properties
        /// <summary>
        /// Each field keeps the last response of its request kind, as a value and an error code.
        /// The fields are overwritten on every read and are only used inside the method that filled
        /// them.
        /// </summary>
        private Tuple<GNSSInfoParameter, EnumErrorCode> _gnssInfoResponse;
        private Tuple<GNSSDopParameter, EnumErrorCode> _gnssDopResponse;
        private Tuple<GNSSFixTypeParameter, EnumErrorCode> _gnssFixTypeResponse;
        private Tuple<GNSSCurrentStateParameter, EnumErrorCode> _gnssCurrentStateResponse;
        private Tuple<byte[], EnumErrorCode> _byteArrayResponse;
        private Tuple<byte, EnumErrorCode> _byteResponse;
        private Tuple<uint, EnumErrorCode> _uintResponse;
        #endregion

        /// <summary>
        /// Kept only to hand to InitialiseCommsForSaving before a batch save.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        private EnumSupportedTachographModel _enumTacho;
        private ReadModifyValueListHelper _ValListHelper;
        private ParameterMappings _params;

        /// <summary>
        /// Raw setup block from the most recent GetGnssSetUpData call. FormatGnssSetUpData receives
        /// it along with the new byte. It stays null on this instance until a setup read has run.
        /// </summary>
        private byte[] _gnssSetUpDataOriginalValue;

        public ReadModifyGNSSParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            // Turns the tacho id into the model enum by its name, ignoring case. Enum.Parse throws
            // if the name is not a member.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            // The cast needs tachoType to also implement ITachoTypeExt, or an InvalidCastException
            // is thrown here. Its Version and the model choose the parameter mappings that the
            // value-list helper uses.
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0);
            _ValListHelper = new ReadModifyValueListHelper(_params);
        }

        #region Public Methods
        #region GetAllReadModifyParameters
        /// <summary>
        /// Builds the full list of GNSS entries for the connected model. Blocks the device reports
        /// as unsupported are skipped rather than treated as errors, so the list can be shorter
        /// than the set of cases below.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayGNSSParameters displayGNSSData = new FormatDisplayGNSSParameters();
            List<ReadModify> gnssParameters = new List<ReadModify>();
            try
            {
                // Comms are opened on demand, and the open status is stored so later calls in the
                // same session skip this step.
                if (!CommsState.CommsOpen)
                {
                    KlineHeader.responseMesssage result = OpenComms();
                    CommsState.CommsOpen = result.status;
                }

                // Matches on the model name string. A name with no case returns an empty list
                // without talking to the device.
                switch (TachoType.TachoNameId)
                {
                    case "SE5000_Connekt":
                        {
                            _gnssInfoResponse = displayGNSSData.FormatGNSSInfo(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_gnssInfoResponse.Item2))
                            {
                                var parameter = _gnssInfoResponse.Item1;
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLatitude, WPResources.WPLatitude, parameter.Latitude.ToString(CultureInfo.InvariantCulture)));
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLongitude, WPResources.WPLongitude, parameter.Longitude.ToString(CultureInfo.InvariantCulture)));
                                // The raw speed is divided by 256 before it is shown. For example,
                                // a raw value of 5120 is displayed as 20.
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLatitude, WPResources.WPVehicleGNSSBasedSpeed, Convert.ToString(parameter.VehicleGNSSBasedSpeed / 256, CultureInfo.InvariantCulture)));
                            }

                            _byteArrayResponse = displayGNSSData.FormatGNSSSetup(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                            {
                                // Index 0 of the parsed setup holds the antenna choice and index 1
                                // holds the maximum data quality. The block needs at least two
                                // bytes.
                                gnssParameters.Add(GetGnssSetUpData(_byteArrayResponse.Item1)[0]);
                                gnssParameters.Add(GetGnssSetUpData(_byteArrayResponse.Item1)[1]);
                            }

                            _gnssDopResponse = displayGNSSData.FormatGNSSDop(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_gnssDopResponse.Item2))
                            {
                                // GetGnssDopData always returns five entries, and they are
                                // appended in its order.
                                foreach (ReadModify parameter in GetGnssDopData(_gnssDopResponse.Item1))
                                {
                                    gnssParameters.Add(parameter);
                                }
                            }

                            _gnssFixTypeResponse = displayGNSSData.FormatGnssFixType(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_gnssFixTypeResponse.Item2))
                            {
                                foreach (ReadModify parameter in GetGnssFixData(_gnssFixTypeResponse.Item1))
                                {
                                    gnssParameters.Add(parameter);
                                }
                            }

                            _uintResponse = displayGNSSData.FormatGnssClockDrift(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_uintResponse.Item2))
                            {
                                // Clock drift is shown as the unsigned value, with no scaling.
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSClockDrift, Utils.Translate(@"WPGNSSClockDrift"), _uintResponse.Item1.ToString()));
                            }
                        }
                        break;
                    case "1381_1C":
                        {
                            _gnssInfoResponse = displayGNSSData.FormatGNSSInfo(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_gnssInfoResponse.Item2))
                            {
                                var parameter = _gnssInfoResponse.Item1;
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLatitude, WPResources.WPLatitude, parameter.Latitude.ToString(CultureInfo.InvariantCulture)));
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLongitude, WPResources.WPLongitude, parameter.Longitude.ToString(CultureInfo.InvariantCulture)));
                            }

                            // On this model the antenna setting is a single byte rather than part
                            // of a setup block. It is passed on as invariant-culture text for the
                            // value-list lookup.
                            _byteResponse = displayGNSSData.FormatVDOGNSSAntenna(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                gnssParameters.Add(GetQuarirexGnssSetUpData(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                        break;
                    case "Intellic_1C":
                        {
                            _gnssCurrentStateResponse = displayGNSSData.FormatGNSSCurrentState(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_gnssCurrentStateResponse.Item2))
                            {
                                var parameter = _gnssCurrentStateResponse.Item1;
                                // Coordinates from the current-state block are in thousandths and
                                // are divided as decimal. For example, 51507 becomes "51.507".
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLatitude, WPResources.WPLatitude, ((decimal)parameter.Latitude / 1000).ToString(CultureInfo.InvariantCulture)));
                                gnssParameters.Add(new ReadModify(ReadModifyParameterType.GNSSLongitude, WPResources.WPLongitude, ((decimal)parameter.Longitude / 1000).ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                        break;
                }

                return gnssParameters;
            }
            catch (Exception ex)
            {
                // Any failure, including one while opening comms, becomes a communication
                // exception with the read-parameter code. The original message is carried in
                // SupportingData.
                throw new SyleliaCommunicationException(@"kLine parameter not read", EnumErrorCode.ReadParameter,
                                                    new SyleliaAppExtendedExceptionInfo
                                                    {
                                                        TachoType =
                                                           TachoType.TachoId,
                                                        SupportingData =
                                                           "Original Exception message = " + ex.Message
                                                    });
            }
        }
        #endregion

        /// <summary>
        /// Returns one entry for the given type. It returns null when the type is not handled, when
        /// the model is not handled for antenna choice, or when the device reports the block as
        /// unsupported.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayGNSSParameters displayGNSSData = new FormatDisplayGNSSParameters();
            ReadModify singleParameter = null;
            try
            {
                if (!CommsState.CommsOpen)
                {
                    KlineHeader.responseMesssage result = OpenComms();
                    CommsState.CommsOpen = result.status;
                }

                switch (parameterType)
                {
                    case ReadModifyParameterType.GNSSAntennaChoice:
                       // Antenna choice is read from the setup block on SE5000_Exakt and from a
                       // single byte on QUARIREX_C1_G2. Other models return null.
                       if (TachoType.TachoId == EnumSupportedTachographModel.SE5000_Exakt)
                       {
                           _byteArrayResponse = displayGNSSData.FormatGNSSSetup(InterfaceComms, TachoType.TachoNameId);
                           if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                           {
                               singleParameter = GetGnssSetUpData(_byteArrayResponse.Item1)[0];
                           }
                       }
                       else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_C1_G2)
                       {
                           _byteResponse = displayGNSSData.FormatVDOGNSSAntenna(InterfaceComms, TachoType.TachoNameId);
                           if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                           {
                               singleParameter = GetQuarirexGnssSetUpData(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                           }
                       }
                       break;
                    case ReadModifyParameterType.GNSSMaximumDataQuality:
                        // The maximum data quality is read from the setup block on every model.
                        // The read also refreshes _gnssSetUpDataOriginalValue.
                        _byteArrayResponse = displayGNSSData.FormatGNSSSetup(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteArrayResponse.Item2))
                        {
                            singleParameter = GetGnssSetUpData(_byteArrayResponse.Item1)[1];
                        }
                        break;
                }

                    return singleParameter;
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(@"General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Calls GetGnssInfoReadModifyParameter, which reads the device and may throw, then returns
        /// a newly created list with no entries.
        /// </summary>
        public IList<ReadModify> GetGnssInfoReadModifySubParameters()
        {
            GNSSInfoParameter gnssInfoParameter = new GNSSInfoParameter();
            IList<ReadModify> gnssInfoSubParameters = new List<ReadModify>();

            gnssInfoParameter = GetGnssInfoReadModifyParameter();
            return gnssInfoSubParameters;
        }

        /// <summary>
        /// Returns the position for the connected model. Any error code other than EC_None raises a
        /// SyleliaException before the supported check, so that check is reached only with EC_None.
        /// </summary>
        public GNSSInfoParameter GetGnssInfoReadModifyParameter()
        {
            FormatDisplayGNSSParameters displayGNSSData = new FormatDisplayGNSSParameters();
            GNSSInfoParameter gnssInfoParameter = new GNSSInfoParameter();

            // On Intellic_DTCO the coordinates come from the current-state block in thousandths
            // and are scaled the same way as in the list read. Other models return the info block
            // as received.
            if (TachoType.TachoId == EnumSupportedTachographModel.Intellic_DTCO)
            {
                _gnssCurrentStateResponse = displayGNSSData.FormatGNSSCurrentState(InterfaceComms, TachoType.TachoNameId);
                if (_gnssCurrentStateResponse.Item2 != EnumErrorCode.EC_None)
                {
                    throw (new SyleliaException(_gnssCurrentStateResponse.Item2));
                }

                if (KLineMessageRoutines.CheckForParameterSupported(_gnssCurrentStateResponse.Item2))
                {
                    gnssInfoParameter.Latitude = (decimal)_gnssCurrentStateResponse.Item1.Latitude / 1000;
                    gnssInfoParameter.Longitude = (decimal)_gnssCurrentStateResponse.Item1.Longitude / 1000;
                }
            }
            else
            {
                _gnssInfoResponse = displayGNSSData.FormatGNSSInfo(InterfaceComms, TachoType.TachoNameId);
                if (_gnssInfoResponse.Item2 != EnumErrorCode.EC_None)
                {
                    throw (new SyleliaException(_gnssInfoResponse.Item2));
                }

                if (KLineMessageRoutines.CheckForParameterSupported(_gnssInfoResponse.Item2))
                {
                    gnssInfoParameter = _gnssInfoResponse.Item1;
                }
            }
            return gnssInfoParameter;
        }
        #endregion
        #region Private Methods
        #region Setup Data
        /// <summary>
        /// Splits the setup block into two entries: antenna choice from byte 0 and maximum data
        /// quality from byte 1. Fewer than two bytes throws an IndexOutOfRangeException.
        /// </summary>
        private ReadModify[] GetGnssSetUpData(byte[] value)
        {
            const ushort x = 0xFDB0;
            // Stored so a later save can resend the unchanged part of the block along with the
            // edited byte.
            _gnssSetUpDataOriginalValue = value;
            ReadModify[] parameters = new ReadModify[2];
            byte parameterCount = 0;

            byte antennaChoice = value[0];
            byte maximumDataQuality = value[1];

            ReadModifyParameterMetadata maxDataQualityMetadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 2, 0, 99, KeyboardInputType.Numeric);
            // The antenna byte is mapped to its option text through the value list under key
            // 0xFDB0. That list is attached and the entry is flagged true, which makes it a
            // value-list entry that UpdateDigital writes read back through ValueFromValueList.
            parameters[parameterCount++] = new ReadModify(ReadModifyParameterType.GNSSAntennaChoice, WPResources.GNSSAntennaChoice, _ValListHelper.GetCurrentOption(x, antennaChoice.ToString(CultureInfo.InvariantCulture)),
                                                          _ValListHelper.GetValueList(x), true);
            // The maximum data quality is shown as the plain byte, with numeric integer keyboard
            // metadata for editing.
            parameters[parameterCount++] = new ReadModify(ReadModifyParameterType.GNSSMaximumDataQuality, WPResources.GNSSSpeedQualityLimit, maximumDataQuality.ToString(CultureInfo.CurrentUICulture), maxDataQualityMetadata);

            return parameters;
        }
        #endregion

        #region DOP
        /// <summary>
        /// Builds five read-only entries in the fixed order GDOP, PDOP, TDOP, VDOP, HDOP, each
        /// shown with the value's default ToString.
        /// </summary>
        private ReadModify[] GetGnssDopData(GNSSDopParameter value)
        {
            ReadModify[] readModifyParams = new ReadModify[5];
            byte countParams = 0;

            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSGDOP, Utils.Translate("WPGDOP"), value.GDOP.ToString());
            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSPDOP, Utils.Translate("WPPDOP"), value.PDOP.ToString());
            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSTDOP, Utils.Translate("WPTDOP"), value.TDOP.ToString());
            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSVDOP, Utils.Translate("WPVDOP"), value.VDOP.ToString());
            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSHDOP, Utils.Translate("WPHdop"), value.HDOP.ToString());
            return readModifyParams;
        }
        #endregion

        #region Fix Data
        /// <summary>
        /// The fix type is shown as option text from the value list under key 0xFDB6, with no list
        /// attached for editing. The satellite count is shown as the raw number.
        /// </summary>
        private ReadModify[] GetGnssFixData(GNSSFixTypeParameter value)
        {
            const ushort x = 0xFDB6;

            ReadModify[] readModifyParams = new ReadModify[2];
            byte countParams = 0;

            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSFixType, Utils.Translate("WPGNSSFixType"), _ValListHelper.GetCurrentOption(x, value.FixType.ToString(CultureInfo.InvariantCulture)));
            readModifyParams[countParams++] = new ReadModify(ReadModifyParameterType.GNSSNoOfSatellites, Utils.Translate("WPNoOfSatellites"), value.NoOfSatellites.ToString());
            return readModifyParams;
        }
        #endregion

        #region QUARIREX GNSS Setup
        /// <summary>
        /// QUARIREX antenna setting comes as a single byte passed in as invariant-culture text. It is
        /// shown with its own value list so it can be edited.
        /// </summary>
        private ReadModify GetQuarirexGnssSetUpData(string value)
        {
            const ushort x = 0xFE26;
            // Uses the same parameter type as the SE5000_Exakt antenna entry, so a save of either
            // goes through the same switch case and is told apart there by model.
            return new ReadModify(ReadModifyParameterType.GNSSAntennaChoice, WPResources.GNSSAntennaChoice, _ValListHelper.GetCurrentOption(x, value), _ValListHelper.GetValueList(x), true);
        }
        #endregion
        #endregion

        #region SaveParameters
        /// <summary>
        /// Writes one edited byte to the device and returns whether the format routine reported
        /// success. Digital types other than the two handled return false. A value that
        /// Convert.ToByte rejects, such as "300" or "abc", throws and is rewrapped by the general
        /// catch.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes digitalParam, string value, ReadModifyParameterType paramType = ReadModifyParameterType.Unspecified)
        {
            FormatSendGNSSParameters writeGNSSData = new FormatSendGNSSParameters();
            try
            {
                bool result = false;
                switch (digitalParam)
                {
                    case KlineMessage.KlineDigitalRDITypes.GNSSSetUp:
                        // Setup writes are done at system-level security. The level is raised
                        // before the write and restored in the finally block.
                        SecurityLevelDataProvider securityLevelDataProvider = new SecurityLevelDataProvider(InterfaceComms);
                        securityLevelDataProvider.SetToSystemLevelSecurity();
                        try
                        {
                            // The stored original block, the parameter type being changed and its
                            // new byte are all passed. This lets the format routine rebuild the
                            // block with only that byte altered.
                            result = writeGNSSData.FormatGnssSetUpData(InterfaceComms, TachoType.TachoNameId, _gnssSetUpDataOriginalValue, paramType, ValueToByte(value), 0x6E);
                        }
                        // Security is reset to the standard level after the write, whether or not
                        // it succeeds.
                        finally
                        {
                            securityLevelDataProvider.ResetToStandardLevelSecurity(TachoType.TachoNameId);
                        }
                       break;
                    case KlineMessage.KlineDigitalRDITypes.VDOGNSSAntenna:
                        // QUARIREX_C1_G2 is the only model that sends the antenna byte here. Any other
                        // model returns false without touching the device.
                        if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_C1_G2)
                        {
                            result = writeGNSSData.FormatQuarirexGnssSetUpData(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 0x6E);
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
                throw new Exception(@"General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Saves each dirty entry on its own. A failure marks the overall result false but does not
        /// stop the loop. For example, with three dirty entries where the second fails, the first
        /// and third are cleared and false is returned. An empty list returns true.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool result = true;
            ReadModify param = null;
            // Comms are prepared once, with the fingerprint, before any single-parameter write in
            // the batch.
            InitialiseCommsForSaving(CommsState, _fingerprint);
            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];
                if (param.IsDirty)
                {
                    // The whole list and the type are passed on, and the entry is looked up again
                    // by its type inside SaveSingleReadModifyParameter.
                    EnumReadModifyDataProviderSaveSingleParameterResult singleParamSaveResult = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                    if (singleParamSaveResult == EnumReadModifyDataProviderSaveSingleParameterResult.Failure)
                    {
                        result = false;
                    }
                    else
                    {
                        // The flag is cleared only after a successful write, so failed entries
                        // stay dirty and are tried again on the next save.
                        param.IsDirty = false;
                    }
                }
            }
            return result;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // A full save is the same as saving the dirty entries.
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Maps one parameter type and the connected model to a device write. It reports Success
        /// only when that write returns true.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool canSave = false;
            ReadModify param = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // Fenmerex_Exakt, SE5000_Connekt and SE5000_ExaktDuo always report Failure here,
            // whatever the parameter.
            if (CanTachoSaveSingleParams())
            {
                switch (param.Type)
                {
                    case ReadModifyParameterType.GNSSAntennaChoice:
                        if(TachoType.TachoId == EnumSupportedTachographModel.SE5000_Exakt)
                        {
                              // The displayed option is turned back into its raw value through the
                              // value list before it is converted to a byte.
                              canSave = UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes.GNSSSetUp, ReadModifyValueListHelper.ValueFromValueList(param), ReadModifyParameterType.GNSSAntennaChoice);
                        }
                        else if(TachoType.TachoId == EnumSupportedTachographModel.QUARIREX_C1_G2)
                        {
                             canSave = UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes.VDOGNSSAntenna, ReadModifyValueListHelper.ValueFromValueList(param), ReadModifyParameterType.GNSSAntennaChoice);
                        }
                        break;

                    case ReadModifyParameterType.GNSSMaximumDataQuality:
                        // The maximum data quality text is written as entered and converted
                        // directly to a byte. This path is taken for every model that passes
                        // CanTachoSaveSingleParams.
                        canSave = UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes.GNSSSetUp, param.Value,
                                                                   ReadModifyParameterType.GNSSMaximumDataQuality);
                        break;
                }
            }

            // Parameter types not handled above, and antenna saves on models other than
            // SE5000_Exakt or QUARIREX_C1_G2, leave canSave false and report Failure.
            return canSave ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failure;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns false for the three listed models and true for every other model.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            //check to see this only applies for certain versions of a tacho. 
            if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_Exakt ||
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_Connekt ||
                TachoType.TachoId == EnumSupportedTachographModel.SE5000_ExaktDuo)
            {
                return false;
            }
            return true;
        }
         
        /// <summary>
        /// Parses decimal text into a byte with Convert.ToByte. For example, "42" gives 42, while
        /// "256" throws an OverflowException and non-numeric text throws a FormatException.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }
        #endregion
    }
}
