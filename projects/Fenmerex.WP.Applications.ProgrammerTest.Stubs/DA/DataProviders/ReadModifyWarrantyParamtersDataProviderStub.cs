/*
 * Serves the five warranty read/modify parameters as ReadModify entries, using the CommsState and
 * InterfaceComms held with the base class. Reading all parameters takes canned values from
 * TachoParamDataStub, and only for SE5000. Reading one parameter asks
 * FormatDisplayWarrantyParameters over InterfaceComms and keeps the reply only when its error code
 * passes CheckForParameterSupported. Saving walks the dirty entries, sends each value as a byte
 * through FormatSendwarrantyParameters and clears IsDirty on success. Time-of-activation and
 * validity values have '.' swapped for a culture separator that is fetched once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyWarrantyParamtersDataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Last byte-valued reply from a single read: Item1 is the value and Item2 the error code
        /// that CheckForParameterSupported tests. Each such read overwrites it.
        /// </summary>
        private Tuple<byte, EnumErrorCode> _byteResponse;
        /// <summary>
        /// Last string-valued reply from a single read, with the same value and error-code layout
        /// as _byteResponse.
        /// </summary>
        private Tuple<string, EnumErrorCode> _strResponse;
        /// <summary>
        /// Passed to InitialiseCommsForSaving before every save run.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// GetTimeOfActivation and GetWarrantyValidityTime put this in place of '.' in their
        /// values.
        /// </summary>
        private string _separator;
        private readonly DateTimeConversion dc = new DateTimeConversion();

        public ReadModifyWarrantyParamtersDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms,
            IKLineFingerprint fingerprint, IReadModifyComms commsState) : base(interfaceComms, tachoType)
        {
            _fingerprint = fingerprint;
            CommsState = commsState;
            // The separator is only read here, so this instance does not pick up a later culture
            // change.
            _separator = dc.GetValueForCulture("S");
        }

        public override List<ReadModify> GetAllReadModifyParameters()
        {
            FormatDisplayWarrantyParameters formatDisplayWarrantyParameters = new FormatDisplayWarrantyParameters();
            List<ReadModify> readModifyParams = new List<ReadModify>();
            try
            {
                // Only the flag is set here; no comms call is made, because the values below come
                // from TachoParamDataStub.
                if (!CommsState.CommsOpen)
                {
                    CommsState.CommsOpen = true;
                }
                // Any tacho other than SE5000 matches no case and returns an empty list.
                switch (TachoType.TachoNameId)
                {
                    case TachographType.System.SE5000:
                        // Numbers are converted with the invariant culture, so the text does not
                        // depend on the current culture.
                        readModifyParams.Add(
                            GetMaxWarrantyTime(
                                TachoParamDataStub.Warranty.MaxWarrantyTime.ToString(
                                    CultureInfo.InvariantCulture)));
                        readModifyParams.Add(
                            GetNumberWritingsToWarrantyTime(
                                TachoParamDataStub.Warranty.NumberWritingsToWarrantyTime.ToString(
                                    CultureInfo.InvariantCulture)));
                        readModifyParams.Add(
                            GetTimeOfActivation(TachoParamDataStub.Warranty.TimeOfActivation));
                        readModifyParams.Add(GetWarrantyTime(
                            TachoParamDataStub.Warranty.WarrantyTime.ToString(CultureInfo.InvariantCulture)));
                        readModifyParams.Add(GetWarrantyValidityTime(
                            TachoParamDataStub.Warranty.WarrantyValidityTime));
                        break;
                }

                return readModifyParams;
            }
            catch (Exception)
            {
                // Every exception becomes a Timeout SyleliaCommunicationException without the
                // original attached. This includes a communication exception that carried another
                // code.
                throw new SyleliaCommunicationException("kLine parameter not read", EnumErrorCode.Timeout);
            }
        }

        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            FormatDisplayWarrantyParameters formatDisplayWarrantyParameters = new FormatDisplayWarrantyParameters();
            ReadModify digitalTachoProgParamToReturn = null;
            try
            {
                if (!CommsState.CommsOpen)
                {
                    // The flag takes the status returned by the base OpenComms, so after a failed
                    // open it stays false and the next call tries again. The read below runs in
                    // both cases.
                    KlineHeader.responseMesssage openCommsReturnMessage = OpenComms();
                    CommsState.CommsOpen = openCommsReturnMessage.status;
                }
                        // An unsupported reply, or a type with no case here, leaves the result
                        // null, so the caller gets null rather than an exception.
                        switch (parameterType)
                        {
                            case ReadModifyParameterType.MaxWarrantyTime:
                                _byteResponse = formatDisplayWarrantyParameters.FormatMaxWarrantyTime(InterfaceComms,
                                    TachoType.TachoNameId);
                                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                    digitalTachoProgParamToReturn =
                                        GetMaxWarrantyTime(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                                break;
                            case ReadModifyParameterType.NumberWritingsToWarrantyTime:
                                _byteResponse =
                                    formatDisplayWarrantyParameters.FormatNumberWritingsToWarrantyTime(InterfaceComms,
                                        TachoType.TachoNameId);
                                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                    digitalTachoProgParamToReturn =
                                        GetNumberWritingsToWarrantyTime(
                                            _byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                                break;
                            case ReadModifyParameterType.TimeOfActivation:
                                _strResponse = formatDisplayWarrantyParameters.FormatTimeOfActivation(InterfaceComms,
                                    TachoType.TachoNameId);
                                if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                                    digitalTachoProgParamToReturn = GetTimeOfActivation(_strResponse.Item1);
                                break;
                            // WarrantyTime is read with the WarrantyTime formatter and returned
                            // as a WarrantyTime entry.
                            case ReadModifyParameterType.WarrantyTime:
                                _byteResponse = formatDisplayWarrantyParameters.FormatWarrantyTime(InterfaceComms,
                                    TachoType.TachoNameId);
                                if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
                                    digitalTachoProgParamToReturn =
                                        GetWarrantyTime(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
                                break;
                            case ReadModifyParameterType.WarrantyValidityTime:
                                _strResponse = formatDisplayWarrantyParameters.FormatWarrantyValidityTime(InterfaceComms,
                                    TachoType.TachoNameId);
                                if (KLineMessageRoutines.CheckForParameterSupported(_strResponse.Item2))
                                    digitalTachoProgParamToReturn = GetWarrantyValidityTime(_strResponse.Item1);
                                break;
                        }
                return digitalTachoProgParamToReturn;
            }
            catch (Exception)
            {
                // As in GetAllReadModifyParameters, any failure, including a failed open or a null
                // reply value, surfaces as Timeout.
                throw new SyleliaCommunicationException("Parameter not read", EnumErrorCode.Timeout);
            }
        }

        /// <summary>
        /// Parses value to a byte, sends it through FormatSendwarrantyParameters.FormatWarrantyTime
        /// with the constant 110 and returns that call's bool.
        /// </summary>
        private bool UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes digitalParam, string value)
        {
            FormatSendwarrantyParameters formatSendwarrantyParameters = new FormatSendwarrantyParameters();

            bool returnstate = false;
            try
            {
                                // Convert.ToByte accepts "0" to "255" and turns null into 0. For
                                // example, "12" sends 12, while "300" throws OverflowException and
                                // "x" throws FormatException, and both land in the general catch
                                // below.
                                returnstate = formatSendwarrantyParameters.FormatWarrantyTime(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
                return returnstate;
            }
            catch (SyleliaCommunicationException)
            {
                // Comms exceptions pass through unchanged, so callers keep their error code.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as a plain Exception whose inner exception is the
                // caught exception's InnerException.
                throw new Exception("General Exception", ex.InnerException);
            }
        }

        /// <summary>
        /// Sends each dirty entry in list order and keeps going past a failed one, returning false
        /// if any save reported Error. An empty list, or one with no dirty entries, returns true
        /// once comms have been set up.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            bool result = true;
            ReadModify digitalTachoProgParam;
            // Comms are set up once before the loop, from the shared comms state and the
            // fingerprint.
            InitialiseCommsForSaving(CommsState, _fingerprint);
            for (int a = 0; a < readModifyParams.Count; a++)
            {
                digitalTachoProgParam = readModifyParams[a];
                if (digitalTachoProgParam.IsDirty)
                {
                    // Exceptions from the save are not caught here, so they end the loop and leave
                    // the later entries dirty.
                    if (SaveSingleReadModifyParameter(readModifyParams, digitalTachoProgParam.Type) == EnumReadModifyDataProviderSaveSingleParameterResult.Error)
                    {
                        result = false;
                    }
                    else
                    {
                        // Only a successful save clears the flag. A failed entry stays dirty and
                        // is sent again on the next save.
                        digitalTachoProgParam.IsDirty = false;
                    }

                }
            }

            return result;
        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            // Delegates, so saving all sends only the dirty entries, just as SaveReadModifyParams
            // does.
            return SaveReadModifyParams(readModifyParams);
        }

        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            bool result = false;
            // Finds the entry of the requested type; its Value text is what gets sent.
            ReadModify digitalTachoProgParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);
            result = UpdateDigitalReadModifyParameter(KlineMessage.KlineDigitalRDITypes.WarrantyTime, digitalTachoProgParam.Value);

            // true maps to NoError and false to Error.
            return result ? EnumReadModifyDataProviderSaveSingleParameterResult.NoError : EnumReadModifyDataProviderSaveSingleParameterResult.Error;
        }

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
            // Example: with a separator of "/", "a.b.c" is shown as "a/b/c". A null value throws
            // here.
            return new ReadModify(ReadModifyParameterType.TimeOfActivation, WPResources.TimeOfActivation, value.Replace(".", _separator));
        }
        private ReadModify GetWarrantyTime(string value)
        {
            // Only this entry carries ReadModifyParameterMetadata, which sets integer keyboard
            // data and Required input.
            return new ReadModify(ReadModifyParameterType.WarrantyTime, WPResources.WarrantyTime, value, new ReadModifyParameterMetadata(KeyboardDataType.Integer, 2, 2, 1, 2, KeyboardInputType.Required));
        }
        private ReadModify GetWarrantyValidityTime(string value)
        {
            return new ReadModify(ReadModifyParameterType.WarrantyValidityTime, WPResources.WarrantyValidityTime, value.Replace(".", _separator));
        }

        private static ushort ValueToUShort(string value)
        {
            return Convert.ToUInt16(value);
        }

        /// <summary>
        /// Convert.ToByte throws for text outside 0 to 255 or text that is not numeric, and returns
        /// 0 for null.
        /// </summary>
        private static byte ValueToByte(string value)
        {
            return Convert.ToByte(value);
        }
    }
}
