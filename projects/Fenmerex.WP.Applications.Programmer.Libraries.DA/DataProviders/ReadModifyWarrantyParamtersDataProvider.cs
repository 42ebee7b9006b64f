/*
 * Reads and writes the warranty parameters of a tachograph over the K-line link and turns them
 * into ReadModify entries for display and editing. Before reading, comms are opened through the
 * shared CommsState if it is not yet marked open. Each value is then fetched through
 * FormatDisplayWarrantyParameters, and a value appears only when its returned error code passes
 * CheckForParameterSupported. Saving goes the other way: SaveReadModifyParams prepares comms with
 * the fingerprint, then sends each dirty entry one at a time as a single byte through
 * FormatSendwarrantyParameters. Text replies have their dots replaced by a culture separator that
 * is read once at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifyWarrantyParamtersDataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Holds the last numeric reply from the device: Item1 is the raw byte value and Item2 is
        /// the error code that decides whether the parameter counts as supported. Each read
        /// overwrites it, so it holds nothing useful between calls.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Works like _byteResponse but holds the replies that come back as text, namely the
        /// activation and validity times.
        /// </summary>
        private Tuple<string, EnumErrorCode> _strResponse;
        /// <summary>
        /// Used only when saving, where it is handed to InitialiseCommsForSaving before any write.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// The culture-specific separator that replaces each '.' in text replies. It is read once,
        /// so a culture change after construction is not picked up.
        /// </summary>
        private string _separator;

        /// <summary>
        /// This field is initialised before the constructor body runs, which is why the constructor
        /// can already use it to fill _separator.
        /// </summary>
        private DateTimeConversion dc = new DateTimeConversion();
        public ReadModifyWarrantyParamtersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
            : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            _separator = dc.GetValueForCulture("S");
        }

        /// <summary>
        /// Builds the list of warranty parameters that the connected unit supports. Only the SE5000
        /// and SE5000_Connekt names are handled; any other TachoNameId falls through the switch and
        /// yields an empty list, not null. The five reads run in a fixed order and each unsupported
        /// one is left out, so the list holds zero to five entries.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            var _FormatDisplayWarrantyParameters = new FormatDisplayWarrantyParameters();
            var lst = new List<ReadModify>();

            try
            {
                // If OpenComms reports false, the flag stays false but the reads below still run,
                // and any failure there comes out through the catch.
                if (!(CommsState.CommsOpen))
                {
                    //OpenComms brings back status false and response so configured but if false don't set comms open
                    var response = OpenComms();
                    CommsState.CommsOpen = response.status;
                }


                switch (TachoType.TachoNameId)
                {
                    case "SE5000":
                    case "SE5000_Connekt":
                        {
                            // Byte replies are turned into text with the invariant culture, so a
                            // reply of 12 becomes "12" whatever the locale.
                            _byteResponse = _FormatDisplayWarrantyParameters.FormatMaxWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                lst.Add(GetMaxWarrantyTime(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            }
                            _byteResponse = _FormatDisplayWarrantyParameters.FormatNumberWritingsToWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                lst.Add(GetNumberWritingsToWarrantyTime(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            }
                            _strResponse = _FormatDisplayWarrantyParameters.FormatTimeOfActivation(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                            {
                                lst.Add(GetTimeOfActivation(_strResponse.Item1));
                            }
                            _byteResponse = _FormatDisplayWarrantyParameters.FormatWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            {
                                lst.Add(GetWarrantyTime(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
                            }
                            _strResponse = _FormatDisplayWarrantyParameters.FormatWarrantyValidityTime(InterfaceComms, TachoType.TachoNameId);
                            if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                            {
                                lst.Add(GetWarrantyValidityTime(_strResponse.Item1));
                            }
                            break;
                        }
                }
                return lst;
            }
            catch (Exception ex)
            {
                // Every failure, including one that is already a SyleliaCommunicationException, is
                // wrapped in a new communication exception with an Undefined error code and the
                // tacho id, so callers see a single exception type.
                throw new SyleliaCommunicationException("kLine parameter not read", ex, EnumErrorCode.Undefined,
                                                    new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }
        }

        /// <summary>
        /// Reads one parameter the same way GetAllReadModifyParameters does, but without filtering
        /// on the tacho name. Returns null when the type is not one of the five handled here or
        /// when the device reports the parameter unsupported.
        /// </summary>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            var _FormatDisplayWarrantyParameters = new FormatDisplayWarrantyParameters();
            ReadModify rm = null;
            try
            {
                if (!(CommsState.CommsOpen))
                {
                    //OpenComms brings back status false and response so configured but if false don't set comms open
                    var response = OpenComms();
                    CommsState.CommsOpen = response.status;
                }
                switch (parameterType)
                {
                    case ReadModifyParameterType.MaxWarrantyTime:
                        _byteResponse = _FormatDisplayWarrantyParameters.FormatMaxWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            rm = GetMaxWarrantyTime(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.NumberWritingsToWarrantyTime:
                        _byteResponse = _FormatDisplayWarrantyParameters.FormatNumberWritingsToWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            rm = GetNumberWritingsToWarrantyTime(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.TimeOfActivation:
                        _strResponse = _FormatDisplayWarrantyParameters.FormatTimeOfActivation(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                            rm = GetTimeOfActivation(_strResponse.Item1);
                        break;
                    case ReadModifyParameterType.WarrantyTime:
                        _byteResponse = _FormatDisplayWarrantyParameters.FormatWarrantyTime(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                            rm = GetWarrantyTime(_byteResponse.Item1.ToString());
                        break;
                    case ReadModifyParameterType.WarrantyValidityTime:
                        _strResponse = _FormatDisplayWarrantyParameters.FormatWarrantyValidityTime(InterfaceComms, TachoType.TachoNameId);
                        if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                            rm = GetWarrantyValidityTime(_strResponse.Item1);
                        break;
                }
                return rm;
            }
            catch (Exception ex)
            {
                throw new SyleliaCommunicationException("Parameter not read", ex, EnumErrorCode.Undefined, new SyleliaAppExtendedExceptionInfo() { TachoType = TachoType.TachoId });
            }
        }

        /// <summary>
        /// Converts the text to one byte and writes it through the warranty-time send, passing 0x6E
        /// as the last argument, then returns the device's write result. Communication exceptions
        /// pass through unchanged. Any other exception, such as a FormatException or
        /// OverflowException from ValueToByte, is rethrown as a plain Exception.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
        {
            var _FormatSendWarrantyParameters = new FormatSendwarrantyParameters();
            bool wroteOk = false;
            try
            {
                wroteOk = _FormatSendWarrantyParameters.FormatWarrantyTime(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), (byte)0x6E);
                return wroteOk;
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

        #region Override Methods

        /// <summary>
        /// Method that send all the parameters that are dirty
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Starts as true and can only flip to false, so one failed parameter makes the whole
            // save report false while the remaining parameters are still tried.
            bool wroteOk = true;

            ReadModify param = null;

            // Comms must be set up for writing before the loop. This step runs even for an empty
            // list, which then returns true.
            InitialiseCommsForSaving(CommsState, _fingerprint);

            for (int i = 0; i < readModifyParams.Count; i++)
            {
                param = readModifyParams[i];
                // Clean entries are skipped. A failed entry keeps IsDirty set, so a later save
                // sends it again. Exceptions from the single save are not caught here and end the
                // loop early.
                if (param.IsDirty)
                {
                    var resultOfSendingSingleReadModifyParameter = SaveSingleReadModifyParameter(readModifyParams, param.Type);
                    if (resultOfSendingSingleReadModifyParameter == EnumReadModifyDataProviderSaveSingleParameterResult.Failure)
                        wroteOk = false;
                    else
                        param.IsDirty = false;
                }
            }

            return wroteOk;
        }

        /// <summary>
        /// Method that send all the parameters that are dirty
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Behaves exactly like SaveReadModifyParams: only dirty entries are written.
            return SaveReadModifyParams(readModifyParams);
        }

        /// <summary>
        /// Finds the entry of the given type in the list and sends its Value. Whatever type is
        /// requested, the write goes through UpdateDigitalReadModifyParameter and its warranty-time
        /// send, and the boolean write result is mapped onto Success or Failure.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool wroteOk = false;

            //extract the relavant parameter from the list
            var param = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            //send single
            wroteOk = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.EnableDigitalSensorChallenge, param.Value);
            return wroteOk ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Failure;
        }

        #endregion

        #region Get Parameters Methods

        private ReadModify GetMaxWarrantyTime(string value)
        {
            return new ReadModify(ReadModifyParameterType.MaxWarrantyTime, WPResources.MaxWarrantyTime, value);
        }

        private ReadModify GetNumberWritingsToWarrantyTime(string value)
        {
            return new ReadModify(ReadModifyParameterType.NumberWritingsToWarrantyTime, WPResources.NumberOfWritingsToWarrantyTime, value);
        }

        private ReadModify GetTimeOfActivation(string value)
        {
            // Each '.' in the device text becomes the culture separator; with a separator of '/',
            // the text "01.02" would read "01/02".
            return new ReadModify(ReadModifyParameterType.TimeOfActivation, WPResources.TimeOfActivation, value.Replace(".", _separator));
        }

        private ReadModify GetWarrantyTime(string value)
        {
            // This is the only entry built with editing metadata, which gives it a limited numeric
            // up-down keyboard; the other four entries carry no metadata.
            return new ReadModify(ReadModifyParameterType.WarrantyTime, WPResources.WarrantyTime, value, new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 2, 2, 1d, 2d, KeyboardInputType.NumericUpDownLimited));
        }

        private ReadModify GetWarrantyValidityTime(string value)
        {
            return new ReadModify(ReadModifyParameterType.WarrantyValidityTime, WPResources.WarrantyValidityTime, value.Replace(".", _separator));
        }
        #endregion

        #region ConvertValues
        private static ushort ValueToUShort(string value)
        {
            // Convert.ToUInt16 accepts values from 0 to 65535. A null string gives 0, non-numeric
            // text throws FormatException, and larger values throw OverflowException.
            return Convert.ToUInt16(value);
        }

        private static byte ValueToByte(string value)
        {
            // The accepted range is 0 to 255: "2" gives 2, "256" throws OverflowException, "abc"
            // throws FormatException, and a null string gives 0.
            return Convert.ToByte(value);
        }
        #endregion
    }
}
