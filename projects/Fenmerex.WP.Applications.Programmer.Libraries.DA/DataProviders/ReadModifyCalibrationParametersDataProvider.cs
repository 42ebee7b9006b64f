/*
 * Reads tachograph calibration parameters over K-Line into a list of ReadModify entries for
 * display and editing, and writes edited entries back. GetAllReadModifyParameters chooses a set of
 * reader methods by the tacho name string and runs them in order; each reader pulls a raw value,
 * turns it into display text and attaches keyboard metadata, and the loop throws once a reader
 * reports failure. SaveReadModifyParams walks the dirty entries, reshapes some values, and passes
 * each to SaveSingleReadModifyParameter. That method maps the parameter and model to an analogue
 * or digital identifier, and UpdateReadModifyParameter then routes it to the matching Store
 * method. The Store methods share link-open and save-initialised flags with other holders through
 * CommsState and keep this provider's own session flag in CommsOpen, so that start session,
 * security access and fingerprint run before a write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;

using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Builder;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Resources.Properties;

using System.Configuration;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Works against one tacho type for its whole lifetime; the model enum, parameter mappings and
    /// date separator are fixed at construction and never change afterwards.
    /// </summary>
    public class ReadModifyCalibrationParametersDataProvider : ReadModifyBaseDataProvider
    {
        #region Private Declarations
        /// <summary>
        /// Fingerprint written to the tacho after security access and before analogue or digital
        /// parameter writes.
        /// </summary>
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// Culture date separator, looked up once with key "S". Dates here are built or sent with
        /// '.' and then have '.' replaced by this value, both for display and before some writes.
        /// </summary>
        private string _separator;
        /// <summary>
        /// Supplies the current code page number and encoding used when sending the vehicle
        /// registration number; built from the ServerName and DatabaseName app settings.
        /// </summary>
        private AppEnvironmentDataProvider _appDataProvider;
        private ReadModifyValueListHelper _ValListHelper;
        private ParameterMappings _params;
        /// <summary>
        /// Model enum parsed from the tacho id text; Enum.Parse throws when that text matches no
        /// member.
        /// </summary>
        private EnumSupportedTachographModel _enumTacho;
        /// <summary>
        /// Used only in the constructor, to look up the culture separator.
        /// </summary>
        private readonly DateTimeConversion dateTimeConversion = new DateTimeConversion();
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the provider for the given tachograph type and comms interface.
        /// </summary>
        public ReadModifyCalibrationParametersDataProvider(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState) : base(interfaceComms, tachoType)
        {
            // A null interfaceComms is rejected here. tachoType has no check: it must be non-null
            // and also implement ITachoTypeExt, or the cast below throws InvalidCastException.
            if (interfaceComms == null) {
                throw new ArgumentNullException(nameof(interfaceComms));
            }

            // ConfigurationManager gives null for a missing key, and these values go straight to
            // AppEnvironmentDataProvider.
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];
            _fingerprint = fingerprint ?? throw new ArgumentNullException(nameof(fingerprint));
            // The parse ignores case, so an id whose text differs from a member only in case still
            // maps to that model.
            _enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(), true);
            _params = new ParameterMappings(_enumTacho, ((ITachoTypeExt)tachoType).Version, 0);
            _ValListHelper = new ReadModifyValueListHelper(_params);
            _separator = dateTimeConversion.GetValueForCulture("S");
            _appDataProvider = new AppEnvironmentDataProvider(serverName, databaseName);
            // The shared comms state is stored as a reference, so open and initialised flags set
            // through it are seen by every holder of the same object. CommsOpen starts false, so
            // the first write sets up a programming session.
            CommsState = commsState;
            CommsOpen = false;
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// Read again on every use, so it follows the calling thread's culture at that moment.
        /// Under a culture using a comma it gives ",", and odometer text such as "617,3" is both
        /// built and later stripped with it.
        /// </summary>
        private string DecimalDelimiter => Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        #endregion

        #region Public Members
        #region Public Virtual Methods
        /// <summary>
        /// List having all the Read Modify Parameters
        /// </summary>
        /// <returns></returns>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            List<ReadModify> paramsData;
            var dataFormat = new FormatDisplayCalibrationParameters();
            // Starts out as a failure with no error code; CheckCommsState overwrites it.
            responseMesssage response = default;
            response.status = false;
            response.errorCode = (int)EnumErrorCode.KNone;
            // The tacho name string, not the enum id, decides which readers run below.
            var tacho = TachoType.TachoNameId;
            // Error flag shared by all queued readers. Each reader lambda captures this variable,
            // and the loop below assigns each reader's result back to it.
            var paramsDataError = false;
            // Opens the shared link if nobody has yet and throws if it cannot be opened; the
            // returned response is not used afterwards.
            response = CheckCommsState(response);

            paramsData = new List<ReadModify>();

            // Readers are queued first and run in a single loop afterwards. The order in which
            // they are added therefore sets both the order of the K-Line reads and the order of
            // the entries in the returned list.
            var readModifyParmeters = new List<Func<bool>>();

            if (tacho == "SE5000" || tacho == "SE5000_Connekt" || tacho == "Smart_2" ||
                tacho == "1381" || tacho == "1381_1C" || tacho == "1381_1Cv2" ||
                tacho== "Smartach" || tacho== "Efkon"  ||
                tacho == "Intellic_1C")
            {
                // The builder picks a provider by tacho id, and that provider reads its
                // calibration parameters through the same comms interface.
                var tachoService = new TachoParametersDataProviderBuilder(InterfaceComms, TachoType);
                var tachoParams = tachoService.GetTachoParametersDataProvider(TachoType.TachoId);

                // These entries come first in the list, ahead of anything the queued readers add.
                paramsData.AddRange(tachoParams.GetCalibrationParameters());
                
#pragma warning disable S1067 // Expressions should not be too complex
                // Two names also get the DSRC serial number read.
                if ( tacho == "1381_1C" ||                
                     tacho == "Intellic_1C")
                  readModifyParmeters.Add(() => FormatDsrcSerialNumber(paramsData, dataFormat, tacho, paramsDataError));
#pragma warning restore S1067 // Expressions should not be too complex

                // The three names excluded here get no installation date or output shaft factor
                // reader; every other name in this group gets both.
                if (!string.Equals(tacho,"SE5000", StringComparison.Ordinal)
                    && !string.Equals(tacho,"SE5000_Connekt", StringComparison.Ordinal)
                    && !string.Equals(tacho, "Smart_2", StringComparison.Ordinal)
                    ) {
                    readModifyParmeters.Add(() => FormatEcuInstallationDate(paramsData, dataFormat, tacho, paramsDataError));
                    readModifyParmeters.Add(() => FormatOutputShaftFactor(paramsData, dataFormat, tacho, paramsDataError));
                }

            }
            else if (tacho == "2400" || tacho == "2200")

            {
                // The 2400 and 2200 names read everything through this class, in this fixed order.
                // Time, date and offset come from a single reader that adds three entries.
                var calibrationParameters = new List<Func<bool>>
                {
                    () => FormatWFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatKFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatOdometer(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatDateTimeValues(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatLFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatSpeedAuthorized(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatVin(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatEcuInstallationDate(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatOutputShaftFactor(paramsData, dataFormat, tacho, paramsDataError)
                };
                readModifyParmeters.AddRange(calibrationParameters);
            }
            else if (tacho == "1324" || tacho == "1391")
            {
                // The 1324 and 1391 names need a K-Line session started before any read.
                // CheckForException may throw first, and a false status then throws a
                // communication exception carrying the decoded K-Line error.
                response = KLine.StartKlineSession(InterfaceComms, 0x02);

                KLine.CheckForException(response);

                if (!response.status)
                {
                    throw new SyleliaCommunicationException("kLine comms not started", KLine.DetermineKlineResponseError(response), new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                }

                // Same readers as the 2400/2200 list, except that the authorised speed reader is
                // left out.
                var calibrationParameters = new List<Func<bool>>
                {
                    () => FormatWFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatKFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatOdometer(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatDateTimeValues(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatLFactor(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatVin(paramsData, dataFormat, tacho, paramsDataError),

                    //parameters in this range are not supported in error by 1324 and 1391, still they have been added to make sure it works once it is supported.
                    //Right now Ok to call FormatEcuInstallationDate , FormatOutputShaftFactor                    
                    () => FormatEcuInstallationDate(paramsData, dataFormat, tacho, paramsDataError),
                    () => FormatOutputShaftFactor(paramsData, dataFormat, tacho, paramsDataError)
                };

                readModifyParmeters.AddRange(calibrationParameters);
            }

            // A name in none of the groups queues nothing, so an empty list comes back once the
            // comms check has passed.
            foreach (Func<bool> functionParameter in readModifyParmeters)
            {
                // Checked before each reader runs: once a reader has returned true, the next pass
                // throws instead of calling any further reader.
                if (paramsDataError)
                {
                    throw new SyleliaCommunicationException("kline parameter not read", EnumErrorCode.KUnacceptableFrameOffset, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction"  });
                }
                // Each reader returns the flag it was given, set to true if its value could not be
                // read.
                paramsDataError = functionParameter();
            }

            return paramsData;
        }

#pragma warning disable CCN0004 // Unreachable SwitchSection
#pragma warning disable CCN0016 // File has multiple Classes or Interfaces.
        /// <summary>
        /// To be used when only one parameter needs to be updated instead of all
        /// </summary>
        /// <param name="parameterType"></param>
        /// <returns></returns>
        public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            // Stays null for any parameter type other than the three handled below.
            ReadModify readModifyParamer = null;

            if (parameterType == ReadModifyParameterType.Kfactor)
            {
                var dataFormat = new FormatDisplayCalibrationParameters();
                var tacho = TachoType.TachoNameId;
                // Short pause before each single read.
                InterfaceComms.Wait(50);
                var kFactor = dataFormat.FormatKfactor(InterfaceComms, tacho);
                // 0xFEFF is the value this class treats as a failed 16-bit read. Here it raises an
                // exception rather than returning null.
                if (kFactor != 0xFEFF)
                    readModifyParamer = GetKFactor(Convert.ToString(kFactor));
                else
                    throw new SyleliaCommunicationException("kFactor parameter not read", EnumErrorCode.KUnacceptableFrameOffset, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
            }
            else if (parameterType == ReadModifyParameterType.Wfactor)
            {
                var dataFormat = new FormatDisplayCalibrationParameters();
                var tacho = TachoType.TachoNameId;
                InterfaceComms.Wait(50);
                var wFactor = dataFormat.FormatWfactor(InterfaceComms, tacho);
                if (wFactor != 0xFEFF)
                    readModifyParamer = GetWFactor(Convert.ToString(wFactor));
                else
                    throw new SyleliaCommunicationException("wFactor parameter not read", EnumErrorCode.KUnacceptableFrameOffset, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
            }
            else if (parameterType == ReadModifyParameterType.NextCalDate)
            {
                var dataFormat = new FormatDisplayCalibrationParameters();
                var tacho = TachoType.TachoNameId;
                InterfaceComms.Wait(50);
                var nextCalDateBytes = dataFormat.FormatNextCalDate(InterfaceComms, tacho);
                // The date is built only when none of the three bytes is 0xFE; a single 0xFE byte
                // is enough to throw.
                if (nextCalDateBytes[0] != 0xFE && nextCalDateBytes[1] != 0xFE && nextCalDateBytes[2] != 0xFE)
                {
                    // The first two bytes are zero-padded to two digits (5 becomes "05") and
                    // joined with dots. The third byte plus 1985 gives the year, so a byte of 30
                    // becomes 2015.
                    var nextCalDate = Convert.ToString(nextCalDateBytes[0]).PadLeft(2, '0') + "."
                                      + Convert.ToString(nextCalDateBytes[1]).PadLeft(2, '0') + "."
                                      + Convert.ToString(nextCalDateBytes[2] + 1985);
                    // Dots are then replaced by the culture separator, as for every other date
                    // shown.
                    var nextCalDateSeperated = nextCalDate.Replace(".", _separator);
                    readModifyParamer = new ReadModify(ReadModifyParameterType.NextCalDate, WPResources.NextCalibrationDate, nextCalDateSeperated, new ReadModifyParameterMetadata(KeyboardDataType.None, 1, 10, -1, -1, KeyboardInputType.Date));
                }
                else
                {
                    throw new SyleliaCommunicationException("Next calibration date parameter not read", EnumErrorCode.KUnacceptableFrameOffset, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                }

            }

            return readModifyParamer;
        }

        /// <summary>
        /// Method that is used to save the read modify parameters
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <returns></returns>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            var parameterSaveSuccessfull = true;

            return parameterSaveSuccessfull;
        }

        /// <summary>
        /// Method that is used to save the read modify parameters
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <returns></returns>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            // Result of the most recent single save, checked after each dirty parameter.
            var readModifyParameterError = EnumReadModifyDataProviderSaveSingleParameterResult.Success;
            // Becomes true once any dirty parameter saves without an Unsuccessful result. With no
            // dirty parameters it stays false, so an empty or unchanged list returns false.
            var response = false;
            // Sticky failure flag: one Unsuccessful save makes the whole call return false, even
            // if later saves succeed.
            var saveFailed = false;

            // The indexed loop reads the list slot on each pass. If an entry at a later index is
            // replaced during the loop (the K factor after a W factor save), the replacement is
            // what gets processed when that slot is reached.
            for (var index = 0; index < readModifyParams.Count; index++)
            {
                var readModifyParam = readModifyParams[index];

                if (!readModifyParam.IsDirty)
                    continue;

                switch (readModifyParam.Type)
                {
                    case ReadModifyParameterType.Wfactor:
                        // The save looks the W factor up again in the list by type rather than
                        // using this local.
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams,readModifyParam.Type);
                        if (readModifyParameterError == EnumReadModifyDataProviderSaveSingleParameterResult.Success)
                        {

                            // On these models the tacho recalculates the K factor after a new W
                            // factor is written.
                            if ((TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381_1C)||
                                (TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C)||
                                (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_010PP ) ||
                                (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_010_1C ) ||
                                (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1324 )  ||
                                (TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000_1C ))
                            {
                                InterfaceComms.Wait(800); //WK factor calculation wait
                                //Read the Kfactor and update it. This will contain the recalculated kfactor
                                var indexOfKfactor = ReadModify.Utility.ExtractParameterIndex(readModifyParams,ReadModifyParameterType.Kfactor);
                                // Replaced only if a K factor entry exists. Marking it dirty means
                                // it is saved again when it sits after the W factor in the list;
                                // when it sits before, it simply stays marked dirty.
                                if (indexOfKfactor >= 0)
                                {
                                    readModifyParams[indexOfKfactor] = GetSingleReadModifyParameter(ReadModifyParameterType.Kfactor);
                                    readModifyParams[indexOfKfactor].IsDirty = true;
                                }
                            }
                        }
                        break;

                    case ReadModifyParameterType.Odometer:
                        // The display text has a decimal part. Removing the culture decimal
                        // separator and any comma turns tenths into an integer string, so "617.3"
                        // becomes "6173". uint.Parse throws on any other non-digit text and on a
                        // negative value.
                        var odometer = readModifyParam.Value.Replace(DecimalDelimiter, string.Empty);
                        odometer = odometer.Replace(",", string.Empty);
                        var odometerNumber = uint.Parse(odometer);
                        // The single save reads the parsed value, so it has to be set before the
                        // call.
                        readModifyParam.SetParsedValue(odometer);
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        // Afterwards the display form is rebuilt from the parsed number: 6173
                        // gives "617", the separator, then "3".
                        readModifyParam.SetParsedValue(Convert.ToString(odometerNumber / 10) + DecimalDelimiter + (odometerNumber % 10));
                        break;

                    case ReadModifyParameterType.Date:
                    case ReadModifyParameterType.Time:
                    case ReadModifyParameterType.TimeOffset:
                        // Time, date and offset are saved together. The three entries' values are
                        // joined as "time date offset" with single spaces, the same layout the
                        // reader splits on, so all three entries must be in the list.
                        var timeParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Time);
                        var dateParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.Date);
                        var timeOffsetParam = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.TimeOffset);
                        readModifyParam.SetParsedValue(timeParam.Value + " " + dateParam.Value + " " + timeOffsetParam.Value);
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        // After the save the combined text is dropped, and the entry's own value
                        // is set again with dots turned into the culture separator.
                        readModifyParam.ClearParsedValue();
                        readModifyParam.SetParsedValue(readModifyParam.Value.Replace(".", _separator));
                        break;

                    case ReadModifyParameterType.VehicleRegistratioinNation:
                        // Upper-cased before sending; the PINPUK case below does the same.
                        readModifyParam.SetParsedValue(readModifyParam.Value.ToUpper());
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        break;

                    // These dates are sent as entered, and only afterwards re-shown with the
                    // culture separator in place of dots.
                    case ReadModifyParameterType.NextCalDate:
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        readModifyParam.SetParsedValue(readModifyParam.Value.Replace(".", _separator));
                        break;

                    case ReadModifyParameterType.InstallationDate:
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        readModifyParam.SetParsedValue(readModifyParam.Value.Replace(".", _separator));
                        break;

                    case ReadModifyParameterType.VehicleRegistrationDate:
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        readModifyParam.SetParsedValue(readModifyParam.Value.Replace(".", _separator));
                        break;

                    case ReadModifyParameterType.SealSerialNumber:
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        break;

                    case ReadModifyParameterType.PINPUK:
                        readModifyParam.SetParsedValue(readModifyParam.Value.ToUpper());
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        break;

                    // A type without its own case is saved as entered;
                    // SaveSingleReadModifyParameter decides whether the model writes it.
                    default:
                        readModifyParameterError = SaveSingleReadModifyParameter(readModifyParams, readModifyParam.Type);
                        break;
                }

                // The overall result is false if any dirty parameter processed failed to save.
                if (readModifyParameterError == EnumReadModifyDataProviderSaveSingleParameterResult.Unsuccessful)
                    saveFailed = true;
                else
                {
                    // A NotSupported result (Kienzle_4070_ActiveTacho, Siemens_A1000PP,
                    // Dtco_4164_Digital) still counts as success here, but nothing was written,
                    // so the dirty flag is kept.
                    if(readModifyParameterError != EnumReadModifyDataProviderSaveSingleParameterResult.NotSupported)
                        readModifyParam.IsDirty = false;
                    response = true;
                }
                    
            }
            
            // Worked case: two dirty entries, one Success and one Unsuccessful, leave response
            // true and saveFailed true, so the method returns false.
            return response && !saveFailed;
        }

        /// <summary>
        /// To be used when only one parameter needs to be stored instead of all
        /// </summary>
        /// <param name="readModifyParams"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // The entry is found by type in the list, so the list should hold one entry per type;
            // its Value is what gets sent.
            var readModifyParam = ReadModify.Utility.ExtractParameter(readModifyParams, type);

            // These three models return NotSupported before anything is sent.
            switch (TachoType.TachoId)
            {
                case EnumSupportedTachographModel.Kienzle_4070_ActiveTacho:
                case EnumSupportedTachographModel.Siemens_A1000PP:
                case EnumSupportedTachographModel.Dtco_4164_Digital:
                    return EnumReadModifyDataProviderSaveSingleParameterResult.NotSupported;
            }

            // Stays false for any type and model pair that has no write below, which is then
            // reported as Unsuccessful.
            var result = false;

            switch (readModifyParam.Type)
            {
                case ReadModifyParameterType.Wfactor:
                    // For these models a W factor save writes both W and K with the same value and
                    // then reads both back.
                    if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5 ||
                        TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_DTCO ||
                        TachoType.TachoId == EnumSupportedTachographModel.DTCO1381_Falcon ||
                        TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                        TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_1381Std)
                    {
                        if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5 ||
                            TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_DTCO ||
                            TachoType.TachoId == EnumSupportedTachographModel.DTCO1381_Falcon)
                        {
                            // result keeps the K factor write's outcome, because that write runs
                            // second.
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor, readModifyParam.Value);
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.kFactor, readModifyParam.Value);
                        }
                        else if(TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                                TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_1381Std)
                        {
                            result = UpdateReadModifyParameter((int)KlineRDITypes.WFactor, readModifyParam.Value);
                            result = UpdateReadModifyParameter((int)KlineRDITypes.kFactor, readModifyParam.Value);
                        }

                        // Replaces the list's K and W entries with values read back from the tacho
                        // after the writes.
                        UpdateWKFactorParams(readModifyParams);
                    }
                    else if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381_1C ||
                             TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C ||
                             TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_010PP ||
                             TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_010_1C ||
                             TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000_1C)
                    {
                        // These models write only the W factor. For each of them,
                        // SaveReadModifyParams reads the K factor back afterwards.
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor, readModifyParam.Value);
                    }
                    else
                    {
                        // Other models send the W factor with the analogue identifier.
                        result = UpdateReadModifyParameter((int)KlineRDITypes.WFactor, readModifyParam.Value);
                    }

                    // Every W factor save then refreshes the next calibration date entry, if the
                    // list has one.
                    UpdateNextCalibrationDate(readModifyParams); // once saved for all tacho model both legal and PP
                    break;

                case ReadModifyParameterType.Kfactor:
                    // Digital models send the K factor; three of them first send the same value as
                    // the W factor.
                    if (TachoType.IsDigital)  // other than PP mode for all digital tacho's
                    {
                        if ((TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5) ||
                           (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_DTCO) ||
                           (TachoType.TachoId == EnumSupportedTachographModel.DTCO1381_Falcon))
                        {
                            result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.WFactor, readModifyParam.Value);
                        }
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.kFactor, readModifyParam.Value);
                            UpdateWKFactorParams(readModifyParams);
                    }
                    else if (TachoType.IsRadioStyle)  // PP and Legal mode for all analog tacho's
                    {
                        // On analogue models, two send W and K with the same value and the rest
                        // send only K. A model that is neither digital nor radio style sends
                        // nothing here.
                        if(TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                           TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_1381Std )
                     {
                            result = UpdateReadModifyParameter((int)KlineRDITypes.WFactor, readModifyParam.Value);
                            result = UpdateReadModifyParameter((int)KlineRDITypes.kFactor, readModifyParam.Value);
                     }
                        else result = UpdateReadModifyParameter((int)KlineRDITypes.kFactor, readModifyParam.Value);
                    }
                    
                    // The K and W entries and the next calibration date are refreshed for every
                    // model that reaches this case, whether or not the write succeeded.
                    UpdateWKFactorParams(readModifyParams);
                    UpdateNextCalibrationDate(readModifyParams);

                    break;

                case ReadModifyParameterType.Odometer:
                    // Digital models use the digital odometer id. Otherwise a write happens only
                    // on a radio-style model, and any other model gives false.
                    result = TachoType.IsDigital ? UpdateReadModifyParameter((int)KlineDigitalRDITypes.Odometer, readModifyParam.Value) : (TachoType.IsRadioStyle && UpdateReadModifyParameter((int)KlineRDITypes.Odometer, readModifyParam.Value));
                    break;

                case ReadModifyParameterType.Time:
                case ReadModifyParameterType.Date:
                case ReadModifyParameterType.TimeOffset:
                    // On these digital models, time, date and offset each map to one combined date
                    // write; SaveReadModifyParams has already set the combined text.
                    if (TachoType.IsDigital && TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP) // other than PP mode for all digital tacho's
                    {                   
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.Date, readModifyParam.Value);                        
                    }
                   else if (readModifyParam.Type == ReadModifyParameterType.TimeOffset && TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1324)
                   {
                       result = UpdateReadModifyParameter((int)KlineRDITypes.TimeOffset, readModifyParam.Value.Replace(".", _separator));
                   }
                   else
                   {
                        result = UpdateReadModifyParameter((int)KlineRDITypes.DateTime, readModifyParam.Value.Replace(".", _separator));
                    }
                    break;

                case ReadModifyParameterType.Lfactor:
                    // Uses the non-short-circuit &, so both sides are evaluated; with two plain
                    // bool reads the result is the same as with &&.
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP)) // for all digital tacho's other than PP
                    result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.LFactor, readModifyParam.Value);
                    else  //Legal and PP for all analog tachos
                    {
                        result = UpdateReadModifyParameter((int)KlineRDITypes.LFactor, readModifyParam.Value);
                    }
                    break;

                case ReadModifyParameterType.TyreSize:
                    // Only digital models write tyre size, and the same holds for next calibration
                    // date, registration nation and registration number below. Analogue models get
                    // Unsuccessful for these types.
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP)) // for all digital tacho's other than PP
                    result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.TyreSize, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.NextCalDate:
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP))
                      result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.NextCalDate, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.VehicleRegistratioinNation:
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP))
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.VehRegNation, readModifyParam.Value);
                   break;

                case ReadModifyParameterType.RegistrationNumber:
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP))
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.VehRegNum, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.SpeedAuthorisation:
                    if (TachoType.IsDigital & (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP))
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.SpeedAuth, readModifyParam.Value);
                    else result = UpdateReadModifyParameter((int)KlineRDITypes.SpeedAuth, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.Vin:
                    if (TachoType.IsDigital & TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP) // for all digital tacho's other than PP
                         result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.VIN, readModifyParam.Value);
                    else result = UpdateReadModifyParameter((int)KlineRDITypes.VIN, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.DsrcSerialNumber:
                    // Only four models write the DSRC serial number; for any other model result
                    // stays false.
                    if ((TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C ) ||
                        (TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000_1C ) ||
                        (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_DTCO ) ||
                        (TachoType.TachoId == EnumSupportedTachographModel.DTCO1381_Falcon))
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.DsrcSerialNumber, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.InstallationDate:
                    // Analogue models use the analogue ECU date id, and digital models use the
                    // digital one.
                    result = !TachoType.IsDigital || TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000PP ? UpdateReadModifyParameter((int)KlineRDITypes.ECUDate, readModifyParam.Value) : UpdateReadModifyParameter((int)KlineDigitalRDITypes.ECUDate, readModifyParam.Value);
                    break;

                case ReadModifyParameterType.OutputShaftFactor:
                    result = TachoType.IsDigital ?
                        UpdateReadModifyParameter((int)KlineDigitalRDITypes.ECUOutPutShaftFactor, readModifyParam.Value) :
                        UpdateReadModifyParameter((int)KlineRDITypes.OutputShaftFactor, readModifyParam.Value);
                    break;
                case ReadModifyParameterType.ExtVersion:
                    // Two models use the ExtVersion id and all others the variant id. Both are
                    // given the value looked up from the entry's value list.
                    if (TachoType.TachoId == EnumSupportedTachographModel.DTCO1381_Falcon || TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000_1C)
                    {
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.ExtVersion, ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                    }
                    else
                    {
                        result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.ExtVersionVariant1, ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                    }
                    break;
                case ReadModifyParameterType.SealSerialNumber:
                     // The seal serial number also comes from the value list and is then sent as a
                     // single byte.
                     result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.SealSerialNumber, ReadModifyValueListHelper.ValueFromValueList(readModifyParam));
                    break;
                case ReadModifyParameterType.PINPUK:
                    // PIN/PUK is sent as an ASCII string under the digital TCK PIN id.
                    result = UpdateReadModifyParameter((int)KlineDigitalRDITypes.TCKPin, readModifyParam.Value);
                    break;
            }

            // A true result is Success. False from any path, including types with no case, is
            // Unsuccessful.
            return result ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Unsuccessful;
        }
        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Ensures the shared link is open. It opens the link only when CommsState says it is
        /// closed, records the outcome in the shared state, and throws a communication exception if
        /// the link is still not open. When the link is already open, the incoming response is
        /// simply marked successful.
        /// </summary>
        private responseMesssage CheckCommsState(responseMesssage initResponse)
        {

            if (!CommsState.CommsOpen)
            {
                initResponse = OpenComms();
                CommsState.CommsOpen = initResponse.status;
            }
            else
            {
                initResponse.status = true;
            }

            if (!initResponse.status)
            {
                throw new SyleliaCommunicationException("kLine comms not started", KLine.DetermineKlineResponseError(initResponse), new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }

            return initResponse;
        }

        /// <summary>
        /// Replaces the K and W entries with values read back from the tacho and marks both dirty,
        /// so a later save pass sends them; nothing changes unless both entries are present. The
        /// 800 ms wait gives the tacho time to process the write, and GetSingleReadModifyParameter
        /// throws if either read returns the failure value.
        /// </summary>
        private void UpdateWKFactorParams(List<ReadModify> readModifyParams)
        {
            int indexOfKfactor = -1;
            int indexOfWfactor = -1;

            // Wait for the WK factor save to tacho to get processed           
            InterfaceComms.Wait(800); // Wait for few millisecond  > 500 mili Sec
            indexOfKfactor = ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.Kfactor);
            indexOfWfactor = ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.Wfactor);

            if (indexOfKfactor >= 0 && indexOfWfactor >= 0)
            {
                readModifyParams[indexOfKfactor] = GetSingleReadModifyParameter(ReadModifyParameterType.Kfactor);
                readModifyParams[indexOfKfactor].IsDirty = true;
                readModifyParams[indexOfWfactor] = GetSingleReadModifyParameter(ReadModifyParameterType.Wfactor);
                readModifyParams[indexOfWfactor].IsDirty = true;
            }
        }

        /// <summary>
        /// Replaces the next calibration date entry with a fresh read after a 400 ms wait. Unlike
        /// the K/W refresh, the new entry is not marked dirty, and a missing entry means no change.
        /// </summary>
        private void UpdateNextCalibrationDate(List<ReadModify> readModifyParams)
        {

            int indexOfNextCalibartionDate = -1;

            InterfaceComms.Wait(400); // Wait for few millisecond  > 300 mili Sec
            indexOfNextCalibartionDate = ReadModify.Utility.ExtractParameterIndex(readModifyParams, ReadModifyParameterType.NextCalDate);
            
            if (indexOfNextCalibartionDate >= 0)
            {
                // GetSingleReadModifyParameter throws here if any of the three date bytes is 0xFE.
                readModifyParams[indexOfNextCalibartionDate] = GetSingleReadModifyParameter(ReadModifyParameterType.NextCalDate);
            }
        }

        /// <summary>
        /// Routes a write by model kind. The int is cast to either the digital or the analogue
        /// identifier enum, so callers must pass an id from the enum that matches the model.
        /// Digital models other than the excluded PP model go to the digital store, radio-style
        /// models go to the analogue store, and every other case returns false without sending.
        /// </summary>
        private bool UpdateReadModifyParameter(int parameter, string value)
        {
            bool result = false;
            if (TachoType.IsDigital)
            {
                if (TachoType.TachoId != EnumSupportedTachographModel.Siemens_A1000PP ) 
                { 
                    result = StoreDigitalCalibrationParameters((KlineDigitalRDITypes)parameter, value);
                }
            }
            else if (TachoType.IsRadioStyle)
            {
                result = StoreAnalogueCalibrationParameters((KlineRDITypes)parameter, value);
            }

            return result;
        }

        /// <summary>
        /// Writes one analogue parameter, first setting up a K-Line programming session when this
        /// provider has not done so. Only the 2400/2200 and 1324/1391 names are accepted; any other
        /// name throws. Values arrive as text and are converted per parameter, so Convert throws on
        /// text that is not a number within range.
        /// </summary>
        private bool StoreAnalogueCalibrationParameters(KlineRDITypes parameter, string value)
        {
            var sendParameters = new FormatSendCalibrationParameters();
            responseMesssage response = default;
            response.status = false;
            response.errorCode = (int)EnumErrorCode.KNone;

            var tacho = TachoType.TachoNameId;
            var commsReady = false;
            var result = false;
            Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 1");

            if (tacho == "2400" || tacho == "2200")
            {
                Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 2");
                // The shared link is opened only if nobody has opened it yet.
                if (!CommsState.CommsOpen)
                {
                    // comms are only opened here for running on simulator or for testing outside context of the wizard.
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 3");
                    response = OpenComms();
                    CommsState.CommsOpen = response.status;
                    commsReady = response.status;
                }
                else
                {
                    commsReady = true;
                }

                if (commsReady)
                {
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 4");
                    // Session setup runs once per provider: start session, security access, then
                    // fingerprint, and CheckForException can throw at each step. SaveInitialised
                    // is set once security succeeds, and setting CommsOpen keeps later writes from
                    // repeating the steps.
                    if (!CommsOpen)
                    {
                        Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 5");

                        response = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                        KLine.CheckForException(response);

                        response = KLine.SecurityProcess(InterfaceComms, tacho);
                        KLine.CheckForException(response);
                        CommsState.SaveInitialised = true;

                        response = KLine.WriteFingerPrint(InterfaceComms, tacho, _fingerprint);
                        KLine.CheckForException(response);
                        // The fingerprint status decides whether the write below runs.
                        commsReady = response.status;
                        CommsOpen = true;
                    }
                    //Final check just to double check comms still open
                    Trace.WriteLine("[Annex1B][WriteAnalogueAnnexData] --- 6");
                    if (commsReady)
                    {
                        // Every analogue write passes 0x7B as its last argument, where the digital
                        // path passes 0x6E.
                        switch (parameter)
                        {
                            case KlineRDITypes.kFactor:
                                result = sendParameters.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                                break;

                            case KlineRDITypes.WFactor:
                                result = sendParameters.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                                break;

                            case KlineRDITypes.DateTime:
                                result = sendParameters.FormatTimeDate(InterfaceComms, value, tacho, 0x7B);
                                break;

                            case KlineRDITypes.Odometer:
                                result = sendParameters.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tacho, 0x7B);
                                break;

                            case KlineRDITypes.LFactor:
                                result = sendParameters.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                                break;

                            case KlineRDITypes.SpeedAuth:
                                result = sendParameters.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                                break;

                            case KlineRDITypes.VIN:
                                result = sendParameters.FormatVin(InterfaceComms, value, tacho, 0x7B);
                                break;
                            case KlineRDITypes.ECUDate:
                                // True for customer type 4 or 71; the flag is passed to the send
                                // method together with the tacho version.
                                bool isItTELSALIO = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71;
                                result = sendParameters.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, value.Replace(".", _separator), 0x7B, isItTELSALIO);
                                break;

                            case KlineRDITypes.OutputShaftFactor:
                                // Returns straight away with the send result. The value is scaled
                                // by 1000, so "8.5" is sent as 8500.
                                return sendParameters.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), 0x7B);

                            // Covers identifiers with no write in this branch, including
                            // TimeOffset, which only the 1324/1391 branch handles.
                            default:
                                throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KInvalidValueData, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Parameter = " + parameter });
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine programming session or security not valid", EnumErrorCode.KIncorrectProgSessionHex, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("kLine comms not started", KLine.DetermineKlineResponseError(response, false), new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                }
            }
            else if (tacho == "1324" || tacho == "1391")
            {
                // For 1324/1391, opening the link here also clears this provider's session flag,
                // which forces a new session setup.
                if (!CommsState.CommsOpen)
                {
                    // comms are only opened here for running on simulator or for testing outside context of the wizard.
                    response = OpenComms();
                    CommsState.CommsOpen = response.status;
                    commsReady = response.status;
                    CommsOpen = false;
                }
                else
                {
                    commsReady = true;
                }


                if (commsReady)
                {
                    if (!CommsOpen)
                    {
                        response = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                        KLine.CheckForException(response);

                        response = KLine.SecurityProcess(InterfaceComms, tacho);
                        KLine.CheckForException(response);
                        CommsState.SaveInitialised = true;

                        response = KLine.WriteFingerPrint(InterfaceComms, tacho, _fingerprint);
                        KLine.CheckForException(response);
                        commsReady = response.status;
                        CommsOpen = true;
                    }

                    //Final check just to double check comms still open
                    if (commsReady)
                    {
                        // Same writes as the other branch, minus K factor and authorised speed,
                        // plus time offset; any other id throws.
                        if (parameter == KlineRDITypes.WFactor)
                        {
                            result = sendParameters.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.DateTime)
                        {
                            result = sendParameters.FormatTimeDate(InterfaceComms, value, tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.TimeOffset)
                        {
                            result = sendParameters.FormatTimeOffset(InterfaceComms, value, tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.Odometer)
                        {
                            result = sendParameters.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.LFactor)
                        {
                            result = sendParameters.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.VIN)
                        {
                            result = sendParameters.FormatVin(InterfaceComms, value, tacho, 0x7B);
                        }
                        else if (parameter == KlineRDITypes.ECUDate)
                        {
                            bool isItTELSALIO = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71;
                            result = sendParameters.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, value.Replace(".", _separator), 0x7B, isItTELSALIO);
                        }
                        else if (parameter == KlineRDITypes.OutputShaftFactor)
                        {
                            result = sendParameters.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId, ValueToDoubleToUShort(value), 0x7B);
                        }
                        else
                        {
                            throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KInvalidValueData, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "parameter = " + parameter });
                        }
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("kLine programming session or security not valid", EnumErrorCode.KIncorrectProgSessionHex, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException("kLine comms not started", KLine.DetermineKlineResponseError(response, false), new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
                }
                // After each write on these names, tester present is stopped, a session is started
                // again, and both SaveInitialised and the shared open flag are cleared. The next
                // write therefore reopens the link, which resets CommsOpen and repeats security
                // and fingerprint.
                if (CommsOpen)
                {
                    KLine.StopTesterPresent();
                    response = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                    CommsState.SaveInitialised = false;
                    CommsState.CommsOpen = false;
                }
            }
            else
            {
                // Radio-style models with any other name cannot be written.
                throw new SyleliaCommunicationException("kLine comms not started", EnumErrorCode.KIncorrectKlineAddress, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }
            return result;
        }
#pragma warning restore CCN0004 // Unreachable SwitchSection
        /// <summary>
        /// Writes one digital parameter. For the listed names it opens the link if needed and
        /// starts a session on every call; names outside the 1381 family then also go through
        /// security access and fingerprint. For names not listed nothing is set up, and the write
        /// depends on CommsOpen left set by an earlier call.
        /// </summary>
        private bool StoreDigitalCalibrationParameters(KlineDigitalRDITypes parameter, string value)
        {
            var sendParameters = new FormatSendCalibrationParameters();
            responseMesssage response = default;
            response.status = false;
            response.errorCode = (int)EnumErrorCode.KNone;

            var tacho = TachoType.TachoNameId;
            var commsReady = false;
            var result = false;

#pragma warning disable S1067 // Expressions should not be too complex
            if (tacho == "SE5000" ||
                tacho == "SE5000_Connekt" ||
                tacho == "Smart_2" ||
                tacho == "1381" || tacho == "1381_1C" || tacho == "1381_1Cv2" ||
                tacho == "Efkon" ||
                tacho == "Intellic_1C")
#pragma warning restore S1067 // Expressions should not be too complex
            {
                if (!CommsState.CommsOpen)
                {
                    response = OpenComms();
                    // The shared flag records whether the link opened.
                    CommsState.CommsOpen = response.status;
                }
                else
                {
                    response.status = true;
                }

                // Pause after opening and before starting the session.
                InterfaceComms.Wait(50);
                
                // If the link failed to open, no session is started, and the write then depends on
                // CommsOpen from an earlier call.
                if (response.status)
                {
                    response = KLine.StartKlineSession(InterfaceComms, 0x02, true);
                    KLine.CheckForException(response);
                    InterfaceComms.Wait(50);
                    
#pragma warning disable S1067 // Expressions should not be too complex
                    // The three 1381-family names skip security and fingerprint and are marked
                    // ready straight away.
                    if (tacho != "1381" && tacho != "1381_1C" && tacho != "1381_1Cv2")
#pragma warning restore S1067 // Expressions should not be too complex
                    {
                        try
                        {
                            response = KLine.SecurityProcess(InterfaceComms, tacho);
                            KLine.CheckForException(response);
                            CommsState.SaveInitialised = true;
                            InterfaceComms.Wait(50);
                            response = KLine.WriteFingerPrint(InterfaceComms, tacho, _fingerprint);
                            KLine.CheckForException(response);
                            commsReady = response.status;
                            CommsOpen = true;
                        }
                        catch (Exception)
                        {
                            KLine.StopTesterPresent();
                            response = KLine.StartKlineSession(InterfaceComms, 0x04, true);
                            CommsState.SaveInitialised = false;
                            response = KLine.FastStopKlineComms(InterfaceComms);
                            CommsOpen = false;
                            CommsState.CommsOpen = false;
                            throw;
                        }
                    }
                    else
                    {
                        CommsState.SaveInitialised = true;
                        CommsOpen = true;
                    }
                }
            }
            // This provider's session flag, not the shared one, gates the write; when it is false
            // a programming-session exception is thrown.
            if (CommsOpen)
            {
                switch (parameter)
                {
                    case KlineDigitalRDITypes.kFactor:
                        result = sendParameters.FormatKfactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Odometer:
                        result = sendParameters.FormatOdometer(InterfaceComms, Convert.ToUInt32(value), tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.Date:
                        result = sendParameters.FormatTimeDate(InterfaceComms, value, tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.LFactor:
                        result = sendParameters.FormatLFactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.TyreSize:
                        result = sendParameters.FormatTyreSize(InterfaceComms, value, tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.WFactor:
                        result = sendParameters.FormatWfactor(InterfaceComms, Convert.ToUInt16(value), tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.NextCalDate:
                        result = sendParameters.FormatNextCalDate(InterfaceComms, value, tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.VehRegNation:
                        result = sendParameters.FormatVehRegNation(InterfaceComms, value, tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.VehRegNum:
                        // The registration number is sent with the current code page number and
                        // encoding from the app environment provider.
                        var currentCodePage = _appDataProvider.GetCurrentCodePage();
                        result = sendParameters.FormatVrn(InterfaceComms, value, tacho, 0x6E, currentCodePage.CodePageNr, currentCodePage.Encoding);
                        break;
                    case KlineDigitalRDITypes.SpeedAuth:
                        result = sendParameters.FormatSpeedAuthorised(InterfaceComms, Convert.ToUInt16(value), tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.VIN:
                        result = sendParameters.FormatVin(InterfaceComms, value, tacho, 0x6E);
                        break;
                        
                    case KlineDigitalRDITypes.DsrcSerialNumber:
                    // VIRG serial numbers use the same send as DSRC serial numbers.
                    case KlineDigitalRDITypes.VIRGSerialNumber:
                        result = sendParameters.FormatDsrcSerialNumber(InterfaceComms, value, tacho, 0x6E);
                        break;
                    case KlineDigitalRDITypes.ECUDate:
                        bool isItTELSALIO = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71;
                        result = sendParameters.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, value.Replace(".", _separator), 0x6e, isItTELSALIO);
                        break;
                        
                    case KlineDigitalRDITypes.ECUOutPutShaftFactor:
                        // For one model the shaft factor is sent as at least 1, so "0" goes out as
                        // 1. Other models send the value times 1000 as it is, for example "0.5" as
                        // 500.
                        var convertedValue = TachoType.TachoId != EnumSupportedTachographModel.DTCO1381_Falcon
                            ? ValueToDoubleToUShort(value)
                            : Math.Max(ValueToDoubleToUShort(value), (ushort)1);
                        result = sendParameters.FormatSendDigitalUshortParameter(InterfaceComms, convertedValue, parameter);
                        break;
                    case KlineDigitalRDITypes.ExtVersionVariant1:
                        break;
                    case KlineDigitalRDITypes.ExtVersion:
                        break;
                    case KlineDigitalRDITypes.SealSerialNumber:
                        // Convert.ToByte accepts only 0 to 255 and throws OverflowException
                        // outside that range.
                        result = sendParameters.FormatSendDigitalSingleByteParameter(InterfaceComms, Convert.ToByte(value), parameter);
                        break;
                    case KlineDigitalRDITypes.TCKPin:
                        result = sendParameters.FormatSendDigitalASCIIStringParameter(InterfaceComms, value, 3, parameter);
                        break;
                    case KlineDigitalRDITypes.VrnDate:
                        result = sendParameters.FormatVehRegDate(InterfaceComms, value, tacho, 0x6E);
                        break;
                    default:
                        throw new SyleliaCommunicationException("invalid data parameter", EnumErrorCode.KInvalidValueData, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Parameter = " + parameter });
                }
            }
            else
            {
                throw new SyleliaCommunicationException("kLine programming session or security not valid", EnumErrorCode.KIncorrectProgSessionHex, new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId });
            }
            return result;
        }

        /// <summary>
        /// Reads the DSRC serial number for three names and appends the entry; a null entry value
        /// sets the error flag instead. Other names add nothing and return the flag unchanged.
        /// </summary>
        private bool FormatDsrcSerialNumber(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat,
             string tacho, bool paramsDataError)
        {
            if ((tacho == "1381_1C") ||
                 (tacho == "Intellic_1C") || tacho == "1381_1Cv2")
            {
                var readModifyParam = GetDsrcSerialNumber(dataFormat.FormatDsrcSerialNumber(InterfaceComms, tacho));
                if (readModifyParam == null || readModifyParam.Value == null)
                {
                    paramsDataError = true;
                }
                else
                {
                    paramsData.Add(readModifyParam);
                }
            }
            return paramsDataError;
        }

        private ReadModify GetDsrcSerialNumber(string value)
        {
            ReadModify dsrcSerialNumber;

            // Two models get an editable entry whose metadata holds 18 and 18 with upper-case
            // alphanumeric input; all other models get an entry with no metadata.
            if (TachoType.TachoId == EnumSupportedTachographModel.Intellic_1C ||
                TachoType.TachoId == EnumSupportedTachographModel.Siemens_A1000_1C)
            {
                dsrcSerialNumber =
                     new ReadModify(ReadModifyParameterType.DsrcSerialNumber, WPResources.WPDsrcSerialNumber, value,
                     new ReadModifyParameterMetadata(KeyboardDataType.None, 18, 18, -1, -1, KeyboardInputType.AlphanumericUpperCase));
            }
            else
            {
                // For Fenmerex_I_E5_010_1C an empty serial is shown as the "invalid" resource
                // text, not as blank.
                if (TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_010_1C && value == string.Empty)
                {
                    value = WPResources.WPInvalid;
                }
                dsrcSerialNumber =
                    new ReadModify(ReadModifyParameterType.DsrcSerialNumber, WPResources.WPDsrcSerialNumber, value);
            }
            return dsrcSerialNumber;
        }

        /// <summary>
        /// One read returns time, date and offset as a single space-separated string, which is
        /// split into three entries. They are added as time, date, offset, and only when all three
        /// have values.
        /// </summary>
        private bool FormatDateTimeValues(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var timeDateOffset = dataFormat.FormatTimeDateOffset(InterfaceComms, tacho);
            // Each splitter needs the spaces it looks for; a string with too few spaces throws
            // inside the splitters rather than setting the error flag.
            var dateTypeDate = GetDatePartDate(timeDateOffset);
            var dateTypeTime = GetDatePartTime(timeDateOffset);
            var dateTypeOffset = GetDatePartOffset(timeDateOffset);
            if (dateTypeDate == null || dateTypeTime == null || dateTypeOffset == null ||
                dateTypeDate.Value == null || dateTypeTime.Value == null || dateTypeOffset.Value == null)
            {
                paramsDataError = true;
            }
            else
            {
                paramsData.Add(dateTypeTime);
                paramsData.Add(dateTypeDate);
                paramsData.Add(dateTypeOffset);
            }

            return paramsDataError;
        }

        /// <summary>
        /// Takes the text between the first and second spaces after dots have become the culture
        /// separator, so "T D O" gives "D". Fewer than two spaces makes Substring throw.
        /// </summary>
        private ReadModify GetDatePartDate(string value)
        {
            var timeDateOffsetTemp = value.Replace(".", _separator);

            var index = timeDateOffsetTemp.IndexOf(" ", StringComparison.Ordinal);
            timeDateOffsetTemp = timeDateOffsetTemp.Remove(0, (index + 1));

            index = timeDateOffsetTemp.IndexOf(" ", StringComparison.Ordinal);
            return new ReadModify(ReadModifyParameterType.Date, WPResources.WPDate,
                timeDateOffsetTemp.Substring(0, (index)),
                new ReadModifyParameterMetadata(KeyboardDataType.None, 1, 10, -1, -1, KeyboardInputType.Date));
        }

        /// <summary>
        /// Drops everything up to the second space, so "T D O" gives "O"; with only one space, the
        /// text after it is returned. Only models with an RTC fitted get editing metadata, and the
        /// offset keeps its dots, unlike the date.
        /// </summary>
        private ReadModify GetDatePartOffset(string value)
        {

            var index = value.IndexOf(" ", StringComparison.Ordinal);
            value = value.Remove(0, (index + 1));

            index = value.IndexOf(" ", StringComparison.Ordinal);
            if (((ITachoTypeExt)TachoType).IsRtcFitted)
            {
                return new ReadModify(ReadModifyParameterType.TimeOffset, WPResources.TimeOffset, value.Remove(0, (index + 1)),
                    new ReadModifyParameterMetadata(KeyboardDataType.None, 5, 6, -1, -1, KeyboardInputType.TimeOffset));
            }
            return new ReadModify(ReadModifyParameterType.TimeOffset, WPResources.TimeOffset, value.Remove(0, (index + 1)));
        }

        /// <summary>
        /// Text before the first space; with no space, Substring(0, -1) throws.
        /// </summary>
        private ReadModify GetDatePartTime(string value)
        {
            var index = value.IndexOf(" ", StringComparison.Ordinal);
            return new ReadModify(ReadModifyParameterType.Time, WPResources.WPTime, value.Substring(0, index),
                new ReadModifyParameterMetadata(KeyboardDataType.None, 4, 5, -1, -1, KeyboardInputType.Time));
        }

        /// <summary>
        /// A null VIN value sets the error flag, while an empty string is still added.
        /// </summary>
        private bool FormatVin(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var readModifyParam = GetVin(dataFormat.FormatVin(InterfaceComms, tacho));
            if (readModifyParam == null || readModifyParam.Value == null)
                paramsDataError = true;
            else
                paramsData.Add(readModifyParam);

            return paramsDataError;
        }

        /// <summary>
        /// The entry accepts alphanumeric input, with 1 and 17 in the metadata.
        /// </summary>
        private ReadModify GetVin(string value)
        {
            return new ReadModify(ReadModifyParameterType.Vin, WPResources.WPVIN, value,
                new ReadModifyParameterMetadata(KeyboardDataType.None, 1, 17, -1, -1, KeyboardInputType.Alphanumeric));
        }

        private bool FormatSpeedAuthorized(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var speedAuthorised = dataFormat.FormatSpeedAuthorised(InterfaceComms, tacho);
            // 0xFEFF marks a failed read, as in the other 16-bit readers.
            if (speedAuthorised == 0xFEFF)
                paramsDataError = true;
            else
            {
                var readModifyParam = GetSpeedAuthorised(speedAuthorised);
                if (readModifyParam != null)
                    paramsData.Add(readModifyParam);
            }

            return paramsDataError;
        }

        /// <summary>
        /// Builds the authorised speed entry from the raw 16-bit value. Integer division by 256
        /// keeps only the high byte, so 20480 and 20600 both show as 80. The metadata range is 0 to
        /// 250.
        /// </summary>
        private ReadModify GetSpeedAuthorised(ushort value)
        {
            ReadModify speedAuth = null;

            // For QUARIREX1324 no parameter is built. FormatSpeedAuthorized then adds nothing to the
            // list and does not set the error flag.
            if (TachoType.TachoId != EnumSupportedTachographModel.QUARIREX1324)
            {
                // Divided by 256 to convert from EU format = X km/h to Kline format = X *256 
                // EU V2 and below this value should not be shifted left by 8 bits and should be used directly as it is
                speedAuth = new ReadModify(ReadModifyParameterType.SpeedAuthorisation, WPResources.SpeedAuthorisation, Convert.ToString(value / 256),
                    new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 3, 0, 250, KeyboardInputType.NumericInteger));
            }

            return speedAuth;
        }

        /// <summary>
        /// Reads the W factor, checks it against the failure value and appends it as text; the L
        /// and K readers follow the same pattern.
        /// </summary>
        private bool FormatWFactor(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var wFactor = dataFormat.FormatWfactor(InterfaceComms, tacho);
            if (wFactor == 0xFEFF)
                paramsDataError = true;
            else
            {
                var readModifyParam = GetWFactor(Convert.ToString(wFactor));
                if (readModifyParam != null)
                    paramsData.Add(readModifyParam);
            }

            return paramsDataError;
        }

        /// <summary>
        /// Two models get 3 instead of 4 as the metadata's first numeric argument; the range limits
        /// come from the tacho type's W factor minimum and maximum.
        /// </summary>
        private ReadModify GetWFactor(string value)
        {
            var wfac = new ReadModify(ReadModifyParameterType.Wfactor, WPResources.WPWFactor, Convert.ToString(value));
            if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_1381Std)
                wfac.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 3, 5, TachoType.WFactorMin, TachoType.WFactorMax, KeyboardInputType.NumericInteger);
            else
                wfac.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 4, 5, TachoType.WFactorMin, TachoType.WFactorMax, KeyboardInputType.NumericInteger);

            return wfac;
        }

        private bool FormatLFactor(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var lFactor = dataFormat.FormatLFactor(InterfaceComms, tacho);
            if (lFactor == 0xFEFF)
                paramsDataError = true;
            else
            {
                var readModifyParam = GetLFactor(Convert.ToString(lFactor));
                if (readModifyParam != null)
                    paramsData.Add(readModifyParam);
            }

            return paramsDataError;
        }

        /// <summary>
        /// The range limits come from the tacho type's L factor minimum and maximum.
        /// </summary>
        private ReadModify GetLFactor(string value)
        {
            return new ReadModify(ReadModifyParameterType.Lfactor, WPResources.WPLFactor, value,
                new ReadModifyParameterMetadata(KeyboardDataType.Integer, 1, 4, TachoType.LFactorMin, TachoType.LFactorMax, KeyboardInputType.NumericInteger));
        }

        private bool FormatKFactor(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            var kFactor = dataFormat.FormatKfactor(InterfaceComms, tacho);
            if (kFactor == 0xFEFF)
                paramsDataError = true;
            else
            {
                var readModifyParam = GetKFactor(Convert.ToString(kFactor));
                if (readModifyParam != null)
                    paramsData.Add(readModifyParam);
            }

            return paramsDataError;
        }

        private ReadModify GetKFactor(string value)
        {
            var kfac = new ReadModify(ReadModifyParameterType.Kfactor, WPResources.WPKFactor, value);
            // QUARIREX1324 K factors get no editing metadata.
            if (TachoType.TachoId != EnumSupportedTachographModel.QUARIREX1324)
            {
                // Same metadata split as the W factor, using the K factor limits.
                if (TachoType.TachoId == EnumSupportedTachographModel.QUARIREX1381 ||
                    TachoType.TachoId == EnumSupportedTachographModel.Fenmerex_I_E5_1381Std)
                    kfac.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 3, 5, TachoType.KFactorMin, TachoType.KFactorMax, KeyboardInputType.NumericInteger);
                else
                    kfac.Metadata = new ReadModifyParameterMetadata(KeyboardDataType.Integer, 4, 5, TachoType.KFactorMin, TachoType.KFactorMax, KeyboardInputType.NumericInteger);
            }
            return kfac;
        }

        private bool FormatOdometer(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            // 0xFEFFFFFF marks a failed 32-bit read. Otherwise the raw count is divided by 20 and
            // shown with one decimal place: 123460 gives 6173, shown as "617.3" with a dot
            // separator. Integer division drops the remainder, so 123479 gives the same.
            var odo = dataFormat.FormatOdometer(InterfaceComms, tacho);
            if (odo == 0xFEFFFFFF)
                paramsDataError = true;
            else
            {
                var readModifyParam = GetOdometer(odo / 20);
                if (readModifyParam != null)
                    paramsData.Add(readModifyParam);
            }

            return paramsDataError;
        }

        /// <summary>
        /// Tenths become the whole part, the current decimal separator, then the last digit.
        /// SaveReadModifyParams relies on this layout when it strips the separator back out.
        /// </summary>
        private ReadModify GetOdometer(uint odometer)
        {

            return new ReadModify(ReadModifyParameterType.Odometer, WPResources.Odometer, Convert.ToString(odometer / 10) + DecimalDelimiter + (odometer % 10),
                new ReadModifyParameterMetadata(KeyboardDataType.DecimalOneDigit, 1, 9, 0, 9999999.9, KeyboardInputType.NumericInteger));
        }

        /// <summary>
        /// Format the ECU installation date.
        /// </summary>
        /// <param name="paramsData">The read modify objects list to store the parameters.</param>
        /// <param name="dataFormat">The data format for the parameter.</param>
        /// <param name="tacho">The tacho model.</param>
        /// <param name="paramsDataError">The boolean error flag.</param>
        /// <returns>The Bool indicating the success status of the <paramref name="paramsData"/> processing operation.</returns>
        private bool FormatEcuInstallationDate(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {
            // Customer type 4 or 71 sets a flag that is passed to the read, the same flag used on
            // the write side.
            var isTELSALIO = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71;
            var ecuInstallationDate = dataFormat.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, isTELSALIO);
            // Null or empty text sets the error flag; otherwise the text is added with dots
            // replaced by the culture separator.
            if (string.IsNullOrEmpty(ecuInstallationDate))
            {
                paramsDataError = true;
            }
            else
            {
                paramsData.Add(GetEcuInstallationDate(ecuInstallationDate.ToString(CultureInfo.InvariantCulture)));
            }

            return paramsDataError;
        }

        private ReadModify GetEcuInstallationDate(string value)
        {

            return new ReadModify(ReadModifyParameterType.InstallationDate, WPResources.InstallDate, value.Replace(".", _separator),
                new ReadModifyParameterMetadata(KeyboardDataType.None, 1, 10, -1, -1, KeyboardInputType.Date));
        }


        private bool FormatOutputShaftFactor(List<ReadModify> paramsData, FormatDisplayCalibrationParameters dataFormat, string tacho, bool paramsDataError)
        {

            // The read returns a value and an error code. Only a code accepted by
            // CheckForParameterSupported adds an entry; any other code sets the error flag, which
            // makes GetAllReadModifyParameters throw if another reader follows.
            var (outputShaftFactor, errorCode) = dataFormat.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId);
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                paramsData.Add(GetPulsesPerRevolutionOfOutputShaft(outputShaftFactor));
            }
            else
            {
                paramsDataError = true;
            }

            return paramsDataError;
        }

        /// <summary>
        /// The raw value is in thousandths, so 8500 gives 8.5, formatted with the current culture.
        /// The metadata allows 0 to 64.255 with precision 3, and 64.255 converts back through
        /// ValueToDoubleToUShort to 64255, which fits in a ushort.
        /// </summary>
        private ReadModify GetPulsesPerRevolutionOfOutputShaft(ushort value)
        {
            ReadModifyParameterMetadata metadata = new ReadModifyParameterMetadata(KeyboardDataType.DecimalOneDigit, 1, 6, 0, 64.255, KeyboardInputType.NumericInteger)
            {
                Precision = 3
            };

            var setValue = (double)value / 1000;
            return new ReadModify(ReadModifyParameterType.OutputShaftFactor, WPResources.OPerPShaftFactor, setValue.ToString(), metadata);
        }

        /// <summary>
        /// Parses with the current culture, scales by 1000 and rounds before the cast. "8.5"
        /// becomes 8500, and "1.2345" becomes 1234.5, which Math.Round takes to 1234 because it
        /// rounds half to even.
        /// </summary>
        private static ushort ValueToDoubleToUShort(string value)
        {
            var valueConvertToDouble = Convert.ToDouble(value);
            valueConvertToDouble = Math.Round(valueConvertToDouble * 1000);
            return (ushort)valueConvertToDouble;
        }
        #endregion

#pragma warning restore CCN0004 // Unreachable SwitchSection
#pragma warning restore CCN0016 // File has multiple Classes or Interfaces.


    }
}
