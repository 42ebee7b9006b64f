/*
 * Extends the SE5000 Connekt parameter provider for the Smart2 tacho by adding, replacing or
 * suppressing entries in the parameter lists that the base class builds. Each public
 * Get…Parameters override first fills the shared list r through the base call (or through the Gen2
 * smart provider) and then calls private Add… helpers. Each helper reads one value over
 * InterfaceComms, formats it, and inserts it at a fixed index or appends it, so the order of the
 * helper calls decides the final positions. Raw implausible speed, RPM and MS ground values are
 * kept in public properties exactly as read. A read the device reports as unsupported either calls
 * RaiseParameterReadException or is skipped silently, depending on the helper.
 */
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.ControlsXCut;
using CheckboxListControl = Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Tacho = Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Smart2 implementation of various RDI stuff
    /// </summary>
    public sealed class Smart2ParametersDataProvider : SE5000ConnektParametersDataProvider
    {
        /// <summary>
        /// Original Implausible Speed value read from the Device during Load
        /// used for 
        /// calibration
        /// </summary>
        public ushort ImpSpeedOriginalValue { get; private set; }

        /// <summary>
        /// Original Implausible RPM value read from the Device during Load
        /// Used for Calibration
        /// </summary>
        public ushort ImpRPMOriginalValue { get; private set; }

        /// <summary>
        /// Original MS GROUND current values used to update to the tacho
        /// </summary>
        public MSPowerParameter MSGroundOriginalValue { get; private set; } = new MSPowerParameter();
        /// <summary>
        /// Always a Gen2SmartTachoParametersProvider, created in the constructor.
        /// GetTachoSealsParameters relies on that when it casts back to the concrete type.
        /// </summary>
        private readonly ITachoParametersProvider gen2SmartTachoParametersProvider;

        
        /// <summary>
        /// Instantiates <see cref="Smart2ParametersDataProvider"/>
        /// </summary>
        /// <param name="interfaceComms"></param>
        public Smart2ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) :
            base(interfaceComms, tachoType)
        {
            // Shares this provider's comms link and tacho type, so its reads go to the same
            // device.
            gen2SmartTachoParametersProvider = new Gen2SmartTachoParametersProvider(interfaceComms, tachoType);
            tacho1BVersion = 8.1;
            // The cast keeps the underlying number of CardSupportedRDIs.vuArchiveDownload and
            // reinterprets it as a KlineDigitalRDITypes value.
            cardSupportRDI = (KlineDigitalRDITypes)CardSupportedRDIs.vuArchiveDownload;
        }
        
        /// <summary>
        /// The base list must hold at least 14 entries, or InsertRange throws
        /// ArgumentOutOfRangeException. The later indices count the Gen2 entries inserted at 14.
        /// AddTimeAccuracy runs last at index 1, so it shifts every earlier entry down by one: the
        /// map identifier inserted at 16 ends at 17, and the type approval revision ends at 18.
        /// </summary>
        public override List<ReadModify> GetCalibrationParameters()
        {
            r = base.GetCalibrationParameters();
            r.InsertRange(
                14,
                gen2SmartTachoParametersProvider.GetCalibrationParameters());
            AddDigitalMapIdentifier();
            AddTypeApprovalRevision();
            AddTimeAccuracy();
            return r;
        }

        /// <summary>
        /// Does not call the base method; the whole seal list comes from the Gen2 smart provider.
        /// TachoSealsOriginalValue is copied only after that call, so it holds what the provider
        /// stored during this read.
        /// </summary>
        public override List<ReadModify> GetTachoSealsParameters()
        {
            r = gen2SmartTachoParametersProvider.GetTachoSealsParameters();
            TachoSealsOriginalValue = ((Gen2SmartTachoParametersProvider)gen2SmartTachoParametersProvider).TachoSealsOriginalValue;
            return r;
        }

        /// <summary>
        /// The helpers insert at 12–16, 26 and 27, and each index assumes the inserts before it
        /// have happened. If a read is unsupported and RaiseParameterReadException returns instead
        /// of throwing, the later entries land one or more places earlier.
        /// </summary>
        public override List<ReadModify> GetDriverPrefParameters()
        {
            r = base.GetDriverPrefParameters();
            AddDriverTimeLastLoadUnloadOperation();
            AddLatestLoadUnloadPosition();
            AddDDS12Days();
            AddBTEnable();
            return r;
        }

        /// <summary>
        /// The card protocol entry is inserted at index 12 of the base remote download list.
        /// </summary>
        public override List<ReadModify> GetRemoteDownloadParameters()
        {
            r = base.GetRemoteDownloadParameters();
            AddCardProtocol();
            return r;
        }

        /// <summary>
        /// Both helpers append, so the border crossing entries follow the base GNSS entries, and
        /// the distance check entries come after them.
        /// </summary>
        public override List<ReadModify> GetGNSSParameters()
        {
            r = base.GetGNSSParameters();
            AddLatestBorderCrossingPosition();
            AddDistanceCheck();
            return r;
        }

        /// <summary>
        /// MS ground adds two entries at 12 and 13 before mission mode is inserted at 17, so index
        /// 17 counts those two entries whenever they are present.
        /// </summary>
        public override List<ReadModify> GetAdditionalTachoParameters()
        {
            r = base.GetAdditionalTachoParameters();
            AddMSGround();
            AddMissionModeBehavior();
            return r;
        }

        /// <summary>
        /// AddImpRPM also inserts at 12 and 13 after AddImpSpeed has run, which pushes the speed
        /// entries to 14 and 15. The final order is RPM, keep RPM, speed, keep speed.
        /// </summary>
        public override List<ReadModify> GetMainTachoParameters()
        {
            r = base.GetMainTachoParameters();
            AddImpSpeed();
            AddImpRPM();
            return r;
        }

        /// <summary>
        /// Because the body is empty, whatever the base implementation would add for this parameter
        /// is skipped for this tacho.
        /// </summary>
        protected override void AddDsrcSerialNumber()
        {
            // gen2smart doesn't support this parameter though generation2 supports
        }

        /// <summary>
        /// Only the display string (Item1) of the formatted response is used. The second tuple
        /// element is not checked here.
        /// </summary>
        private void AddDigitalMapIdentifier() =>
            r.Insert(16, new ReadModify(
                ReadModifyParameterType.digitalMapIdentifier,
                WPResources.DigitalMapIdentifier,
                calibrationDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.digitalMapIdentifier).Item1));
        private void AddTypeApprovalRevision() =>
            r.Insert(17, new ReadModify(
                ReadModifyParameterType.typeApprovalRevision,
                WPResources.TypeApprovalRevision,
                calibrationDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms, KlineDigitalRDITypes.typeApprovalRevision).Item1));
        /// <summary>
        /// timeAccuracy comes from the base class. Its magnitude is shown with one decimal under
        /// the current culture, for example -12.34 s gives "12.3", followed by the seconds label.
        /// From exactly 300 s upward the text is "&gt;300" instead. Index 1 puts this entry
        /// directly after the first calibration entry.
        /// </summary>
        private void AddTimeAccuracy() =>
            r.Insert(1, new ReadModify(
                ReadModifyParameterType.r_Time_Accuracy,
                WPResources.TimeAccuracy,
                (Math.Abs(timeAccuracy.TotalSeconds) < 300 ? Math.Abs(timeAccuracy.TotalSeconds).ToString("N1") : ">300")
                    + " " + WPResources.WPSeconds)); 

        /// <summary>
        /// Replaces the base CAN option byte 1 with a two-option checkbox list. Each option carries
        /// its own single-bit value.
        /// </summary>
        protected override ReadModify GetOptionCanMessages1(byte value)
        {
            List<CheckboxListControl.CheckboxData> listitems =
                                new List<CheckboxListControl.CheckboxData>
                                {
                                    new CheckboxListControl.CheckboxData { OptionText = WPResources.MNTransferCaseMsg, NumericValue = 0x0001 },
                                    new CheckboxListControl.CheckboxData {OptionText = WPResources.MissionMode,NumericValue = 0x0002 }
                    
                                };
            // The metadata gets the option list, the current byte and the count 2. The displayed
            // value is the byte as two uppercase hex digits, so 0x03 shows "03".
            ReadModifyParameterMetadata canlist = new ReadModifyParameterMetadata(listitems, value, 2);

            return GetParamWithMetaData(
                value.ToString("X2"),
                ReadModifyParameterType.symbol_canbyte1,
                WPResources.WPOptionalCANMessage1,
                canlist);
        }
        /// <summary>
        /// Reads the last load/unload operation time for driver index 0 and then index 1, and
        /// inserts them at 12 and 13. Each read is checked on its own, so driver 1 can be added
        /// even if driver 2 fails.
        /// </summary>
        private void AddDriverTimeLastLoadUnloadOperation()
        {
            var timeDriver1 = driverPrefDataFormat.FormatDriverTimeLastLoadUnloadOperation(InterfaceComms, 0);
            string driver1OpTime = timeDriver1.timeString;
            EnumErrorCode driverError = timeDriver1.errorCode;
            if (KLineMessageRoutines.CheckForParameterSupported(driverError))
            {
                r.Insert(
                    12,
                    new ReadModify(
                        ReadModifyParameterType.driver1OpTime,
                        WPResources.Driver1LastOperationTime,
                        driver1OpTime));
            }
            else
            {
                RaiseParameterReadException();
            }
            var timeDriver2 = driverPrefDataFormat.FormatDriverTimeLastLoadUnloadOperation(InterfaceComms, 1);
            // The driver1OpTime variable is reused to hold driver 2's time string.
            driver1OpTime = timeDriver2.timeString;
            driverError = timeDriver2.errorCode;
            if (KLineMessageRoutines.CheckForParameterSupported(driverError))
            {
                r.Insert(
                    13,
                    new ReadModify(
                        ReadModifyParameterType.driver2OpTime,
                        WPResources.Driver2LastOperationTime,
                        driver1OpTime));
            }
            else
            {
                RaiseParameterReadException();
            }
        }
        /// <summary>
        /// Adds three entries at 14–16 from a single read: the operation type, mapped to its text
        /// through the latestOperation value list, then the latitude and longitude, formatted as
        /// degrees and minutes. All three share the r_StrLatestOpertion parameter type.
        /// </summary>
        private void AddLatestLoadUnloadPosition()
        {
            var loadUnloadPosition = driverPrefDataFormat.FormatLastLoadUnloadPosition(InterfaceComms);
            LoadUnloadPosition lastLoadUnloadPos = loadUnloadPosition.latLoadUnloadPos;
            var error = loadUnloadPosition.errorCode;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                var latestOperation = KlineDigitalRDITypes.latestOperation;
                r.Insert(
                    14,
                    new ReadModify(
                        ReadModifyParameterType.r_StrLatestOpertion,
                        WPResources.LastOperation,
                        ValueListHelper.GetCurrentOption(
                            (ushort)latestOperation,
                            lastLoadUnloadPos.OperationType.ToString(CultureInfo.InvariantCulture))));
                r.Insert(
                    15,
                    new ReadModify(
                        ReadModifyParameterType.r_StrLatestOpertion,
                        WPResources.LastOperationLatitude,
                        FormatCoordinate(lastLoadUnloadPos.Latitude.ToString(CultureInfo.InvariantCulture))));
                r.Insert(
                    16,
                    new ReadModify(
                        ReadModifyParameterType.r_StrLatestOpertion,
                        WPResources.LastOperationLongitude,
                        FormatCoordinate(lastLoadUnloadPos.Longitude.ToString(CultureInfo.InvariantCulture))));
            }
            else
            {
                RaiseParameterReadException();
            }
        }
        /// <summary>
        /// Treats the digit string as degrees followed by three digits of minutes times ten.
        /// Padding to four characters guarantees those three digits plus at least one degree digit.
        /// For example, "12345" becomes "12deg 345", then "12deg 34.5" (with the current UI
        /// culture's decimal separator), then "12deg 34.5min".
        /// </summary>
        private string FormatCoordinate(string coordinate)
        {
            coordinate = coordinate.PadLeft(4, '0');
            coordinate = coordinate.Insert(coordinate.Length - 3, "deg ");
            coordinate = coordinate.Insert(coordinate.Length - 1, CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);
            coordinate = coordinate.Insert(coordinate.Length, "min");
            // Strips leading zeros unless they are directly followed by "deg". For example, "5"
            // padded to "0005" ends as "0deg 00.5min", because its single leading zero is followed
            // by "deg".
            coordinate = Regex.Replace(coordinate, @"^0+(?!deg)", "");
            return coordinate;
        }
        /// <summary>
        /// Maps the single status byte through the DDS12Days value list and inserts the result at
        /// index 26. Index 26 assumes the earlier driver-preference inserts have already happened.
        /// </summary>
        private void AddDDS12Days()
        {
            var dds12Days = canDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                               KlineDigitalRDITypes.DDS12Days);
            byte status = dds12Days.Item1;
            var error = dds12Days.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                ReadModify temp = GetParamFromValueList(status.ToString(CultureInfo.InvariantCulture),
                    (ushort)KlineDigitalRDITypes.DDS12Days, ReadModifyParameterType.r_dds12days,
                    WPResources.DDS12Days);
                r.Insert(26, temp);
            }
            else
            {
                RaiseParameterReadException();
            }
        }
        /// <summary>
        /// Follows the same pattern as AddDDS12Days, but inserts at 27 so that the entry sits
        /// directly after the DDS entry.
        /// </summary>
        private void AddBTEnable()
        {
            var btEnable = canDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                               KlineDigitalRDITypes.btEnable);
            byte status = btEnable.Item1;
            var error = btEnable.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                ReadModify temp = GetParamFromValueList(status.ToString(CultureInfo.InvariantCulture),
                   (ushort)KlineDigitalRDITypes.btEnable, ReadModifyParameterType.r_btenable,
                   WPResources.BTEnable);
                r.Insert(27, temp);
            }
            else
            {
                RaiseParameterReadException();
            }
        }
        /// <summary>
        /// The current option comes from the status byte, and the full option list is passed as
        /// well so the value can be chosen from it. Unlike the driver-preference reads, an
        /// unsupported result adds nothing and raises no read exception.
        /// </summary>
        private void AddCardProtocol()
        {
           var cardProtocol = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                                    KlineDigitalRDITypes.ddd5000cardprotocol);
           byte status = cardProtocol.Item1;
           var error = cardProtocol.Item2;
           if (KLineMessageRoutines.CheckForParameterSupported(error))
           {
               var ddd5000cardPro = KlineDigitalRDITypes.ddd5000cardprotocol;
               r.Insert(
                        12,
                        new ReadModify(
                            ReadModifyParameterType.cardProtocol,
                            WPResources.CardProtocol,
                            ValueListHelper.GetCurrentOption(
                                (ushort)ddd5000cardPro, status.ToString(CultureInfo.InvariantCulture)),
                                      ValueListHelper.GetValueList((ushort)ddd5000cardPro),
                                      true));
           }
        }
        /// <summary>
        /// Appends five entries that all share the r_BCrossTime type: time, latitude, longitude,
        /// country left and country entered.
        /// </summary>
        private void AddLatestBorderCrossingPosition()
        {
            var borderCrossingPosition = gnssDataFormat.FormatBorderCrossingPosition(InterfaceComms);
            BorderCrossingPosition latestBorderCrossingPosition = borderCrossingPosition.latBCPos;
            EnumErrorCode gnssError = borderCrossingPosition.errorCode;
            if (KLineMessageRoutines.CheckForParameterSupported(gnssError))
            {
                var dateTimeFormatter = new DateTimeConversion();
                r.Add(
                    new ReadModify(
                        ReadModifyParameterType.r_BCrossTime,
                        WPResources.BorderCrossingTime, 
                        dateTimeFormatter.GetTimeDateASCIIStringFromSeconds(
                            BitConverter.ToInt32(latestBorderCrossingPosition.TimeStamp, 0))));
                r.Add(
                    new ReadModify(
                        ReadModifyParameterType.r_BCrossTime,
                        WPResources.BorderCrossingLatitude,
                        FormatCoordinate(latestBorderCrossingPosition.Latitude.ToString(CultureInfo.InvariantCulture))));
                r.Add(
                    new ReadModify(
                        ReadModifyParameterType.r_BCrossTime,
                        WPResources.BorderCrossingLongitude,
                        FormatCoordinate(latestBorderCrossingPosition.Longitude.ToString(CultureInfo.InvariantCulture))));
                // The raw country byte is cast to EnumSupportedCountry, and settingsDataProvider
                // turns that into the country's AlphaRefTag for display.
                EnumSupportedCountry countryLeft = (EnumSupportedCountry)latestBorderCrossingPosition.CountryLeft;
                r.Add(
                    new ReadModify(
                        ReadModifyParameterType.r_BCrossTime,
                        WPResources.CountryLeft,
                        settingsDataProvider.GetSupportedCountryByCountryId(countryLeft).AlphaRefTag));
                EnumSupportedCountry countryEntered = (EnumSupportedCountry)latestBorderCrossingPosition.CountryEntered;
                r.Add(
                    new ReadModify(
                        ReadModifyParameterType.r_BCrossTime,
                        WPResources.CountryEntered,
                        settingsDataProvider.GetSupportedCountryByCountryId(countryEntered).AlphaRefTag));
            }
            else
            {
                RaiseParameterReadException();
            }
            
        }
        /// <summary>
        /// Only byte 11 of the returned array is shown, so the array needs at least 12 bytes or an
        /// IndexOutOfRangeException follows. An unsupported result adds nothing and raises no
        /// exception.
        /// </summary>
        protected override void AddGNSSAuthenticationStatus()
        {
            var authStatus = gnssDataFormat.FormatDisplayDigitalByteArrayResponse(InterfaceComms,
                                          KlineDigitalRDITypes.gnssauthDataFrameStatus);
            byte[] status = authStatus.Item1;
            EnumErrorCode statusError = authStatus.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(statusError))
            {
                r.Add(
                   new ReadModify(
                       ReadModifyParameterType.r_Auth_Status,
                       WPResources.AuthStatus,
                       status[11].ToString(CultureInfo.InvariantCulture)));

            }
        }
        /// <summary>
        /// Splits FixType into two nibbles and looks both up in the same gnssFixType value list.
        /// For example, 0x23 gives a standard fix of 3 (the low nibble) and an OSNMA fix of 32
        /// (0x20, the high nibble left in place, not shifted). The satellite count comes third.
        /// gnssData is only scratch storage, and the array always has exactly three entries.
        /// </summary>
        protected override ReadModify[] GetGnssFixData(GNSSFixTypeParameter value)
        {
            GNSSFixTypeParameter gnssData = new GNSSFixTypeParameter(){FixType =0x00,NoOfSatellites =0x00};
            KlineDigitalRDITypes gnssType = KlineDigitalRDITypes.gnssFixType;
            ReadModify[] readModifies = new ReadModify[3];
            byte readModifyIndex = 0;
            gnssData.FixType = (byte)(value.FixType & 0x0F);
            readModifies[readModifyIndex++] = new ReadModify(
                ReadModifyParameterType.GNSSStandardAlgo,
                WPResources.StandardGNSSFix,
                ValueListHelper.GetCurrentOption(
                        (ushort)gnssType, gnssData.FixType.ToString(CultureInfo.InvariantCulture)));
            gnssData.FixType = (byte)(value.FixType & 0xF0);
            readModifies[readModifyIndex++] = new ReadModify(
                ReadModifyParameterType.GNSSStandardAlgo,
                WPResources.OSNMAGNSSFix,
                ValueListHelper.GetCurrentOption(
                    (ushort)gnssType, gnssData.FixType.ToString(CultureInfo.InvariantCulture)));
            gnssData.NoOfSatellites = value.NoOfSatellites;
            readModifies[readModifyIndex++] = new ReadModify(
                ReadModifyParameterType.r_NoOfStlttes,
                WPResources.WPNoOfSatellites,
                gnssData.NoOfSatellites.ToString());
            return readModifies;
        }
        /// <summary>
        /// Appends four values from a single read, each shown as an invariant-culture number: GNSS
        /// distance, odometer difference, time on ferry/train, and adjusted odometer distance.
        /// </summary>
        private void AddDistanceCheck()
        {
            var distanceIn432 = gnssDataFormat.FormatDistanceCheck(InterfaceComms);
            GNSSDistanceCheck distanceCheckData = distanceIn432.distCheck;
            EnumErrorCode distanceCheckError = distanceIn432.errorCode;
            if (KLineMessageRoutines.CheckForParameterSupported(distanceCheckError))
            {

                r.Add(new ReadModify(ReadModifyParameterType.r_BCrossTime, WPResources.GNSSDistance, 
                            distanceCheckData.GNSSDistance.ToString(CultureInfo.InvariantCulture)));
                r.Add(new ReadModify(ReadModifyParameterType.r_BCrossTime, WPResources.OdometerDifference, 
                            distanceCheckData.OdometerDifference.ToString(CultureInfo.InvariantCulture)));
                r.Add(new ReadModify(ReadModifyParameterType.r_BCrossTime, WPResources.TimeOnFerryTrain, 
                            distanceCheckData.TFerryTrain.ToString(CultureInfo.InvariantCulture)));
                r.Add(new ReadModify(ReadModifyParameterType.r_BCrossTime, WPResources.AdjustedOdometerDistance, 
                            distanceCheckData.AdjustedOdometerDistance.ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
                RaiseParameterReadException();
            }
        }
        /// <summary>
        /// MSGroundOriginalValue is set before the support check, so it holds whatever was read
        /// even when no entries are added. The under-current and over-current limits are shown with
        /// one decimal, for example "2.5", and inserted at 12 and 13. An unsupported result raises
        /// no exception.
        /// </summary>
        private void AddMSGround()
        {
            var msGroundData = AdditionalParamsDataFormat.FormatMSGround(InterfaceComms);
            MSPowerParameter msGroundValue = msGroundData.valueRead;
            EnumErrorCode msGroundError = msGroundData.errorCode;
            MSGroundOriginalValue = msGroundValue;
            if (KLineMessageRoutines.CheckForParameterSupported(msGroundError))
            {
                r.Insert(12, new ReadModify(ReadModifyParameterType.MSUnderCurrentLimit, WPResources.MSGroundUnderCurrentLimit,
                    msGroundValue.MSUnderCurrentLimit.ToString("F1", CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(Tacho.FloatValue, 1, 10, 0, 51, KeyboardInputType.HEX)));
                r.Insert(13, new ReadModify(ReadModifyParameterType.MSOverCurrentLimit, WPResources.MSGroundOverCurrentLimit, 
                    msGroundValue.MSOverCurrentLimit.ToString("F1", CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(Tacho.FloatValue, 1, 10, 0, 51, KeyboardInputType.HEX)));
            }
        }
        /// <summary>
        /// Inserted at 17 together with its full value list. An unsupported result adds nothing and
        /// raises no exception.
        /// </summary>
        private void AddMissionModeBehavior()
        {
            KlineDigitalRDITypes missionBehavior = KlineDigitalRDITypes.missionModeBehaviour;
            var missionMode = AdditionalParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                                    missionBehavior);
            byte status = missionMode.Item1;
            var error = missionMode.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                r.Insert(
                    17,
                    new ReadModify(
                        ReadModifyParameterType.r_MissionModeBehavior,
                        WPResources.MissionModeBehavior,
                        ValueListHelper.GetCurrentOption(
                            (ushort)missionBehavior, status.ToString(CultureInfo.InvariantCulture)),
                                  ValueListHelper.GetValueList((ushort)missionBehavior),
                                  true));
            }
        }
        /// <summary>
        /// The ushort packs two values: the high byte is the implausible speed and the low byte is
        /// the keep value. For example, 0x5A0A gives 90 and 10. ImpSpeedOriginalValue is stored
        /// before the support check, so it is set even when nothing is added.
        /// </summary>
        private void AddImpSpeed()
        {
            var impSpeedInfo = MainParamsDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms, KlineDigitalRDITypes.implausibleSpeed);
            ushort impSpeed = impSpeedInfo.Item1;
            var error = impSpeedInfo.Item2;
            ImpSpeedOriginalValue = impSpeed;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                r.Insert(
                    12,
                    new ReadModify(
                        ReadModifyParameterType.calibImpSpeed,
                        WPResources.ImplausibleSpeed,
                        ((ImpSpeedOriginalValue & 0xFF00) >> 8).ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(Tacho.NumericRangeLimited, 1, 3, 0, 250, KeyboardInputType.HEX)));
                r.Insert(
                    13,
                    new ReadModify(
                        ReadModifyParameterType.calibImpSpeedKeep,
                        WPResources.KeepImplausibleSpeed,
                        (ImpSpeedOriginalValue & 0xFF).ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(Tacho.NumericRangeLimited, 1, 3, 0, 250, KeyboardInputType.HEX)));
            }            
        }
        /// <summary>
        /// Uses the same byte split as AddImpSpeed on the implausible engine speed reading. Because
        /// it runs after AddImpSpeed, its inserts at 12 and 13 push the speed entries down by two.
        /// </summary>
        private void AddImpRPM()
        {
            var impRPMInfo = MainParamsDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms,
                               KlineDigitalRDITypes.implausibleEngineSpeed);
            ushort impRPM = impRPMInfo.Item1;
            var error = impRPMInfo.Item2;
            ImpRPMOriginalValue = impRPM;
            if (KLineMessageRoutines.CheckForParameterSupported(error))
            {
                r.Insert(
                    12,
                    new ReadModify(
                        ReadModifyParameterType.calibImpRPM,
                        WPResources.ImplausibleRPM,
                        ((ImpRPMOriginalValue & 0xFF00) >> 8).ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(Tacho.NumericRangeLimited, 1, 3, 0, 250, KeyboardInputType.HEX)));
                r.Insert(
                    13,
                    new ReadModify(
                        ReadModifyParameterType.calibImpRPMKeep,
                        WPResources.KeepImplausibleRPM,
                        (ImpRPMOriginalValue & 0xFF).ToString(CultureInfo.InvariantCulture),
                        new ReadModifyParameterMetadata(Tacho.NumericRangeLimited, 1, 3, 0, 250, KeyboardInputType.HEX)));                               
            }
        }
    }
}
