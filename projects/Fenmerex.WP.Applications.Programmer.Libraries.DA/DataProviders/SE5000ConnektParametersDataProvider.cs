/*
 * Builds the lists of ReadModify entries that show SE5000 Connekt tachograph parameters, grouped
 * as calibration, seals, CAN, driver preference, remote download, GNSS, additional and main
 * settings. Each public Get method takes the list produced by the base class, stores it in the
 * shared field r, runs a fixed sequence of Add methods and returns r. Each Add method reads one
 * value through a format object over InterfaceComms. When
 * KLineMessageRoutines.CheckForParameterSupported rejects the error code it returns without
 * adding; otherwise it inserts entries at fixed indexes or appends them. The indexes count the
 * entries added earlier in the same sequence, so the call order inside each Get method must be
 * kept. Raw values needed to build write commands later are kept in the OriginalValue properties
 * and in Kl15Levels.
 */
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders {

    /// <summary>
    /// Each Get override starts from the base method's list, so an entry inserted at an index below
    /// the base count lands between base entries rather than after them.
    /// </summary>
    public class SE5000ConnektParametersDataProvider : CommonSE5000ParametersDataProvider {
        
        #region Properties

        /// <summary>
        /// As the user does not enter values for these parameters directly and the finalised value may
        /// depend on more than one field we need to save these values so that they can be used when
        /// generating the command to write the new values
        /// </summary>
        public byte[] CanTCOStatesOriginalValue { get; protected set; }
        /// <summary>
        /// Set by AddCanTcoEvents only when the read is supported and the code is not NotAvailable;
        /// otherwise it keeps whatever an earlier read left, or null.
        /// </summary>
        public byte[] CanTCOEventsOriginalValue { get; protected set; }
        /// <summary>
        /// Set by AddDsrcCanSelection before its length check, so a response shorter than six bytes
        /// is stored even though that method then throws.
        /// </summary>
        public byte[] DsrcCanSelectOriginalValue { get; protected set; }
        /// <summary>
        /// Set by AddTachoSeals before the support check, so it holds whatever FormatSealsNumbers
        /// returned even when the parameter is reported unsupported; GetSealsNumbers then clamps
        /// equipment-type bytes inside this same array.
        /// </summary>
        public byte[] TachoSealsOriginalValue { get; protected set; }
        /// <summary>
        /// Written only inside GetGnssSetUpData because of the private setter; it holds the whole
        /// setup response, of which bytes 0 and 1 are shown.
        /// </summary>
        public byte[] GNSSSetUpDataOriginalValue { get; private set; }

        /// <summary>
        /// Protected so a derived provider can point seal reading at a different identifier;
        /// GetSealsNumbers uses it to fetch the value list for every seal entry.
        /// </summary>
        protected KlineDigitalRDITypes sealsRDI = KlineDigitalRDITypes.TachoSealsNumbersSE5000;
        /// <summary>
        /// AddCardSupport uses this one identifier both for the read request and for the value list
        /// of the card-support entry.
        /// </summary>
        protected KlineDigitalRDITypes cardSupportRDI = KlineDigitalRDITypes.NoOfCardCasettesSupportedSE5000;
        /// <summary>
        /// Created empty here and filled field by field by GetUnderVoltage and GetOverVoltage; the
        /// same instance is reused on every read, so values from an earlier read remain until
        /// overwritten.
        /// </summary>
        public SecondaryDTCSupplyThresholdParameter SecondaryDTCSupplyThresholdParameterOriginalValue { get; protected set; } = new SecondaryDTCSupplyThresholdParameter();
        #endregion Properties

        /// <summary>
        /// Replaced by AddIgnitionVoltageLevel with the object read from the tachograph, whose
        /// UpperLimit and LowerLimit it then sets; until that read it is an empty instance.
        /// </summary>
        public IgnitionVoltageParameters Kl15Levels { get; protected set; } = new IgnitionVoltageParameters();
        /// <summary>
        /// Passes the comms and tacho type to the base, then sets the base field tacho1BVersion to
        /// 8.0 for this provider.
        /// </summary>
        public SE5000ConnektParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) : base(interfaceComms, tachoType) {
            tacho1BVersion = 8.0;

        }

        /// <summary>
        /// The calls must stay in this order: each uses a fixed index that counts the entries
        /// already in r, and List.Insert throws ArgumentOutOfRangeException when the index is past
        /// the end.
        /// </summary>
        public override List<ReadModify> GetCalibrationParameters() {
            r = base.GetCalibrationParameters();
            AddDSRCCertID(); // Pos 12
            AddDsrcSerialNumber(); // Pos 13
            // Runs after the two DSRC inserts, so an entry placed at 12 here moves the certificate
            // ID from 12 to 13 and the DSRC serial from 13 to 14; card support then goes in at 15
            // in both cases.
            AddMotionSensorSerialNumber(); // Pos 12/13 
            AddCardSupport(); // Pos 16
            return r;
        }
        /// <summary>
        /// Starts from an empty list rather than the base list, so only the seal entries appear.
        /// </summary>
        public override List<ReadModify> GetTachoSealsParameters() {
            r = new List<ReadModify>();
            AddTachoSeals();
            return r;
        }
        /// <summary>
        /// Inserts run at 10, 11-13, 14-15, 16-17 and 18 in this sequence; skipping one read, such
        /// as an unsupported DSRC selection, shifts which entries the later indexes land next to
        /// and can put a later index past the end of r.
        /// </summary>
        public override List<ReadModify> GetCanParameters() {
            r = base.GetCanParameters();
            AddC2CanType(); // Pos 11
            AddDsrcCanSelection(); // Pos 12
            AddCanTcoStates();// Pos 15 16
            AddCanTcoEvents(); // Pos 17 18
            AddConfirmedDriverActivity(); // Pos 19
            return r;
        }

        /// <summary>
        /// Driver consent goes in at 10 and 11 and centralized language at 15; the rest are
        /// appended, with the eight company lock entries placed between the start/end shift
        /// suggestion and the prewarning time.
        /// </summary>
        public override List<ReadModify> GetDriverPrefParameters() {
            r = base.GetDriverPrefParameters();
            AddDriverConsent();
            AddCentralizedLanguage();
            AddBorderCrossingDriverAssistance();
            AddStartEndShiftSuggest();
            AddCompanyLock();
            AddPrewarningTime();
            return r;
        }
        /// <summary>
        /// Four inserts at 12, 13, 14 and 15 in call order, so the question entry at 14 must be
        /// added before the menu entry at 15.
        /// </summary>
        public override List<ReadModify> GetRemoteDownloadParameters() {
            r = base.GetRemoteDownloadParameters();
            AddShowDriverCardDownload();
            AddRequestCardDownload();
            AddEnableDriverCardDlQuestion();
            AddEnableDriverCardDlMenu();
            return r;
        }

        /// <summary>
        /// Every GNSS entry is appended in call order: three position and speed entries, two setup
        /// entries, three to five DOP values, the two entries from GetGnssFixData, clock drift,
        /// then receiver speed.
        /// </summary>
        public override List<ReadModify> GetGNSSParameters() {
            r = base.GetGNSSParameters();
            AddGNSSInfo();
            AddGNSSSetup(); // Pos 10/11
            AddGNSSDOPData();
            AddGNSSFixData();
            AddGNSSClockDrift(); 
            AddGNSSReceiverSpeed();
            return r;
        }

        /// <summary>
        /// Adds the secondary supply thresholds at 12 and 13, but only for the SE5000 and
        /// SE5000Type2 models.
        /// </summary>
        public override List<ReadModify> GetAdditionalTachoParameters() {
            r = base.GetAdditionalTachoParameters();
            AddSecondaryDTCSupplyThreshold();
            return r;
        }

        /// <summary>
        /// The no-ignition delay goes in at 13 and the ignition off and on levels at 14 and 15, so
        /// the delay is read first to keep those indexes in step.
        /// </summary>
        public override List<ReadModify> GetMainTachoParameters() {
            r = base.GetMainTachoParameters();
            AddNoIgnitionWarning();
            AddIgnitionVoltageLevel();
            return r;
        }

        private void AddCardSupport()
        {
            var (response, ec) = calibrationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, cardSupportRDI);
            // An unsupported read here calls RaiseParameterReadException instead of skipping
            // silently, unlike most add methods in this class.
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                RaiseParameterReadException();
                return;                
            }
            // The same ushort RDI is passed to GetCurrentOption with the response text and to
            // GetValueList, so the current option and the choices come from one list.
            var rdi = (ushort)cardSupportRDI;
            r.Insert(15, new ReadModify(ReadModifyParameterType.Char98, 
                                   WPResources.WPCardSupport, 
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        /// <summary>
        /// Virtual so a derived provider can replace how the DSRC serial is read; the later inserts
        /// in GetCalibrationParameters assume an override adds at most one entry, at 13.
        /// </summary>
        protected virtual void AddDsrcSerialNumber()
        {
                        // The keyboard metadata sets both minimum and maximum length to 18
                        // alphanumeric characters.
                        ReadModify dsrcSerialNumber = new ReadModify(ReadModifyParameterType.DSRCSerialNumber,
                                WPResources.WPDsrcSerialNumber, calibrationDataFormat.FormatDsrcSerialNumber(InterfaceComms, TachoType.TachoNameId),
                                new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 18, 18, keyboardKeyboardInputType: KeyboardInputType.AlphanumericInput));

            // A null value from FormatDsrcSerialNumber raises a parameter-read exception, and
            // nothing is inserted.
            if (dsrcSerialNumber.Value == null)
            {
                RaiseParameterReadException();
                return;
            }
            r.Insert(13, dsrcSerialNumber);
        }

        private void AddMotionSensorSerialNumber()
        {
            // NumberStyles.AllowDecimalPoint alone rejects signs, whitespace and thousands
            // separators, so "2.1" parses but " 2.1" does not.
            if (!double.TryParse(TachoType.Version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double versionNumber))
            {
                Trace.WriteLine($"Failure trying to parse an SE5000's version number of: {TachoType.Version}.");
            }
            // When parsing fails versionNumber is 0, so this check skips the serial number and the
            // failure is only traced; for "2.1" the value 2.1 passes and the entry is read.
            if (versionNumber > 1)
            {
                ReadModify motionSensorSerialNumber = new ReadModify(ReadModifyParameterType.MotionSensorSerialNumber,
                  Utils.Translate("WPMotionSensorSerialNumber"), calibrationDataFormat.FormatMotionSensorSerialNumber(InterfaceComms, TachoType.TachoNameId));
                // A null value raises a parameter-read exception before anything is inserted.
                if (motionSensorSerialNumber.Value == null)
                {
                    RaiseParameterReadException();
                    return;
                }
                r.Insert(12, motionSensorSerialNumber);
            }

        }

        private void AddDSRCCertID() {
            // Unlike its neighbours this read has no error-code check; the returned text is
            // inserted at 12 as it is.
            String dsrccertID = calibrationDataFormat.FormatDSRCCertID(InterfaceComms);
            r.Insert(12, new ReadModify(ReadModifyParameterType.DSRCCertID,
                                  WPResources.DSRCCertID, dsrccertID.ToString(CultureInfo.InvariantCulture)));
            
        }

        private void AddTachoSeals() {
            // FormatSealsNumbers returns the raw seal records together with an error code.
            var (sealsNumbers, ec) = sealsDataFormat.FormatSealsNumbers(InterfaceComms, TachoType.TachoId);
            TachoSealsOriginalValue = sealsNumbers;
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) {
                return;
            }
            // GetSealsNumbers leaves null slots when fewer than five records arrive; they are
            // skipped.
            var sealsList = GetSealsNumbers(TachoSealsOriginalValue, TachoType.TachoId);
            foreach (var seal in sealsList) 
            {
                if (seal != null)
                {
                    r.Add(seal);
                }
            }
        }

        /// <summary>
        /// Decodes consecutive 11-byte seal records into at most five ReadModify entries named
        /// Seal1 to Seal5, leaving unused slots null. Each byte is written as two hex characters
        /// with hyphens between the bytes of a record. At the end of a record its first byte
        /// selects the equipment name used as the label, and the remaining text gives country and
        /// seal number. Bytes after the last full record are encoded but never emitted, and a sixth
        /// record would index past the five-slot array.
        /// </summary>
        private ReadModify[] GetSealsNumbers(byte[] value, EnumSupportedTachographModel tachoId)
        {
            string eqptType = string.Empty;
            ReadModify[] seals = new ReadModify[5];
            byte numOfSeals = 0;
            ushort rdi;
            string sealstring = string.Empty;
            for (int i = 0; i < value.Length; i++)
            {
                // No hyphen goes before the first byte of a record (i = 0, 11, 22 ...), so each
                // record's text is eleven hex pairs joined by ten hyphens.
                if (i > 0 && i % 11 != 0)
                {
                    sealstring += "-";
                }
                // convert the nibbles to characters
                int v = ((value[i] & 0xF0) >> 4) + 48;  // high nibble
                // Adding 48 maps 0-9 to '0'-'9'; values past '9' get 7 more to reach 'A'-'F', so
                // nibble 0xA becomes 48 + 10 + 7 = 65, 'A', and byte 0x3C becomes "3C".
                if (v > 0x39) v = v + 7;
                sealstring += Convert.ToChar(v).ToString();
                v = (value[i] & 0x0F) + 48;             // low nibble
                if (v > 0x39) v = v + 7;
                sealstring += Convert.ToChar(v).ToString();
                // True on the last byte of a record (i = 10, 21, ...), where value[i - 10] is the
                // record's first byte.
                if ((i + 1) % 11 == 0)
                {
                    rdi = (ushort)sealsRDI;
                    // Equipment types above 0x10 are clamped to 0x10 before the enum cast; the
                    // write goes into the caller's array, so TachoSealsOriginalValue also holds
                    // the clamped byte.
                    if (value[i - 10] > 0x10) value[i - 10] = 0x10;
                    string equipmentName = ((EnumEquipmentType)value[i - 10]).ToString();
                    // The enum member name is used as the resource key for the label;
                    // ResourceManager.GetString returns null when no resource has that name.
                    eqptType = WPResources.ResourceManager.GetString(equipmentName);
                    string[] sealcodes = sealstring.Split('-').ToArray();
                    // Splitting on hyphens gives the eleven hex pairs of the record, which
                    // ConvertHexAsciiArrayToString turns back into text.
                    string seal = StringExtensions.ConvertHexAsciiArrayToString(sealcodes);
                    // Skips the first character, takes characters 1-2 as the country and 3-10 as
                    // the seal number, joined without a separator; this lines up with the 1 + 2 +
                    // 8 = 11 bytes of a record when each hex pair yields one character.
                    string sealCountry = new string(seal.Skip(1).Take(2).ToArray());
                    string sealNumber = new string(seal.Skip(3).Take(8).ToArray());
                    // Enum.Parse throws ArgumentException if ReadModifyParameterType has no member
                    // named Seal followed by the current count plus one.
                    ReadModifyParameterType type = (ReadModifyParameterType)Enum.Parse(typeof(ReadModifyParameterType), ($"Seal{numOfSeals + 1}"));
                    seals[numOfSeals++] = new ReadModify(type, eqptType, (sealCountry + sealNumber), ValueListHelper.GetValueList(rdi), true);
                    // Reset so the next record starts with empty text.
                    sealstring = string.Empty;
                }
            }
            // For a 22-byte input two entries are filled and slots 2 to 4 stay null; an empty
            // input returns five nulls.
            return seals;
        }

        private void AddConfirmedDriverActivity()
        {
            var (response, ec) = canDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.ConfirmedDriverActivitySE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            { 
                return;
            }

            // The response text is looked up in the ConfirmedDriverActivitySE5000 value list
            // through the base GetParamFromValueList.
            ReadModify confirmedDriverActivity = GetParamFromValueList(response.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.ConfirmedDriverActivitySE5000,
                ReadModifyParameterType.WPConfirmedDriverActivity,
                WPResources.WPConfirmedDriverActivity);
            // Index 18 follows the CAN TCO events inserted at 16 and 17.
            r.Insert(18, confirmedDriverActivity);
        }

        private void AddCanTcoEvents()
        {
            var (response, ec) = canDataFormat.FormatCANTCOEvents(InterfaceComms, TachoType.TachoNameId);
            // NotAvailable is tested before the general support check so that this code also skips
            // both entries.
            if (ec == EnumErrorCode.NotAvailable || !KLineMessageRoutines.CheckForParameterSupported(ec)) {
                return;
            }
            CanTCOEventsOriginalValue = response;
            // Byte 0 feeds the ACANTCOEvents entry and byte 1 the CCANTCOEvents entry, so the
            // response needs at least two bytes.
            byte acteve = response[0];
            byte ccteve = response[1];
            ReadModify criticalCANTCOEvents = GetParamFromValueList(acteve.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.CriticalCANTCOEventsSE5000,
                ReadModifyParameterType.ACANTCOEvents,
                WPResources.ACANTCOEvents);
            r.Insert(16, criticalCANTCOEvents);
            // Both event entries take their options from the CriticalCANTCOEventsSE5000 value
            // list.
            ReadModify coreCANTCOEvents = GetParamFromValueList(ccteve.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.CriticalCANTCOEventsSE5000,
                ReadModifyParameterType.CCANTCOEvents,
                WPResources.CCANTCOEvents);
            r.Insert(17, coreCANTCOEvents);
        }

        private void AddCanTcoStates()
        {
            var (response, ec) = canDataFormat.FormatCANTCOStates(InterfaceComms, TachoType.TachoNameId);
            {
                // Same pattern as AddCanTcoEvents: NotAvailable or an unsupported code skips both
                // entries and leaves CanTCOStatesOriginalValue unchanged.
                if (ec == EnumErrorCode.NotAvailable || !KLineMessageRoutines.CheckForParameterSupported(ec))
                {
                    return;
                }
                CanTCOStatesOriginalValue = response;
                // Byte 0 feeds ACANTCOStates at 14 and byte 1 CCANTCOStates at 15, and both use
                // the CriticalCANTCOStatesSE5000 value list.
                byte actca = response[0];
                byte ccps = response[1];
                ReadModify criticalCANTCOStates = GetParamFromValueList(actca.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.CriticalCANTCOStatesSE5000,
                    ReadModifyParameterType.ACANTCOStates,
                    WPResources.ACANTCOStates);
                r.Insert(14, criticalCANTCOStates);
                ReadModify coreCANTCOStates = GetParamFromValueList(ccps.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.CriticalCANTCOStatesSE5000,
                    ReadModifyParameterType.CCANTCOStates,
                    WPResources.CCANTCOStates);
                r.Insert(15, coreCANTCOStates);
            }
        }

        private void AddDsrcCanSelection()
        {
            var (response, ec) = canDataFormat.FormatDsrcCanSelection(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }

            DsrcCanSelectOriginalValue = response;
            byte selection;
            byte address;
            uint pgn;
            //----------  Build Value list for Priority Selection ------------------
            if (response.Length >= 6)
            {
                // Byte 0 is the selection, byte 1 the address and bytes 2-5 the PGN, most
                // significant first. Each byte is promoted to int before shifting; a top byte of
                // 0x80 or more gives a negative int whose bit pattern the uint cast keeps. Bytes
                // 01 02 03 04 give pgn 0x01020304.
                selection = response[0];
                address = response[1];
                pgn = (uint)(response[2] << 24);
                pgn += (uint)(response[3] << 16);
                pgn += (uint)(response[4] << 8);
                pgn += (uint)(response[5]);
            }
            else
            {
                // A shorter response throws SyleliaException with InvalidLength after
                // DsrcCanSelectOriginalValue has been set and before anything is inserted.
                throw new SyleliaException("Incorrect message length for DSRC CAN Selection", 
                    EnumErrorCode.InvalidLength, 
                    new SyleliaAppExtendedExceptionInfo { TachoType = TachoType.TachoId, SupportingData = "Byte array must be at least 6 bytes long" });
            }
            // The selection entry's value list is keyed by the literal 0xFE46 rather than by an
            // enum member.
            ReadModify dsrcCanSelection = GetParamFromValueList(selection.ToString(CultureInfo.InvariantCulture), 0xFE46,
                            ReadModifyParameterType.DSRCCANSelection,
                            WPResources.WPDSRCCANSelection);
            r.Insert(11, dsrcCanSelection);

            // The address is shown as two uppercase hex digits, for example 10 becomes "0A", and
            // is edited with hex input of 1 to 2 digits in the range 0-255.
            ReadModifyParameterMetadata metaData = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 2, minValue: 0, maxValue: 255, keyboardKeyboardInputType: KeyboardInputType.HexInput);
            ReadModify dsrcCanAddress = GetParamWithMetaData(address.ToString("X2"),
                            ReadModifyParameterType.DSRCCANAddress,
                            WPResources.WPDSRCCANAddress, metaData);
            r.Insert(12, dsrcCanAddress);

            // The PGN is shown as eight hex digits, for example 0x1F4 becomes "000001F4"; the
            // keyboard allows 1 to 8 hex digits with a range of 0-65535.
            metaData = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 8, minValue: 0, maxValue: 65535, keyboardKeyboardInputType: KeyboardInputType.HexInput);
            ReadModify dsrcCanGroupNumber = GetParamWithMetaData(pgn.ToString("X8"),
                            ReadModifyParameterType.DSRCCANPGN,
                            WPResources.WPDSRCParameterGroupNumber, metaData);
            r.Insert(13, dsrcCanGroupNumber);
        }
        
        private void AddC2CanType()
        {
            var (response, ec) = canDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.C2CANTypeSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                return;
            }
            ReadModify c2CanType = GetParamFromValueList(response.ToString(CultureInfo.InvariantCulture), (ushort)KlineDigitalRDITypes.C2CANTypeSE5000,
                            ReadModifyParameterType.C2lCANType,
                            WPResources.C2CANType);
            // Index 10 is the first CAN insert; the DSRC selection entries follow at 11-13.
            r.Insert(10, c2CanType);
        }

        private void AddDriverConsent()
        {
            // Only the SE5000 and SE5000Type2 models read driver consent; for other models nothing
            // is inserted, and the centralized language index of 15 then applies to a list two
            // entries shorter.
            if(TachoType.TachoId == EnumSupportedTachographModel.SE5000 || TachoType.TachoId == EnumSupportedTachographModel.SE5000Type2)
            {
                var (response, ec) = driverPrefDataFormat.FormatDriverConsent(InterfaceComms, TachoType.TachoNameId);
                if (!KLineMessageRoutines.CheckForParameterSupported(ec))
                {
                    return;
                }
                // GetDriverConsent is called twice and builds both entries each time; entry 0 of
                // the first call goes in at 10 and entry 1 of the second call at 11.
                r.Insert(10, GetDriverConsent(response)[0]);
                r.Insert(11, GetDriverConsent(response)[1]);
            }
        }

        /// <summary>
        /// Builds the two driver consent entries from bytes 0 and 1, so value must hold at least
        /// two bytes. Both are mapped through the 0xFDBA list to their current option and are
        /// created without a value list or metadata.
        /// </summary>
        private ReadModify[] GetDriverConsent(byte[] value)
        {
            int rdi = 0xFDBA;
            ReadModify[] driverConsent = new ReadModify[2];
            byte numOfConsent = 0;
            byte driver1Consent = value[0];
            byte driver2Consent = value[1];
            driverConsent[numOfConsent++] = new ReadModify(ReadModifyParameterType.Driver1Consent,
                                   WPResources.Driver1ConsentStatus,
                                   ValueListHelper.GetCurrentOption((ushort)rdi, driver1Consent.ToString(CultureInfo.InvariantCulture)));
            driverConsent[numOfConsent] = new ReadModify(ReadModifyParameterType.Driver2Consent,
                                    WPResources.Driver2ConsentStatus,
                                    ValueListHelper.GetCurrentOption((ushort)rdi, driver2Consent.ToString(CultureInfo.InvariantCulture)));
            return driverConsent;
        }

        private void AddCentralizedLanguage()
        {
            var (response, ec) = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.CentralizedLanguageEnableSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.CentralizedLanguageEnableSE5000;
            // Inserted at 15, after the consent entries at 10 and 11 when those were read.
            r.Insert(15, new ReadModify(ReadModifyParameterType.CentralizedLanguageEnable,
                                   WPResources.WPCentralizedLanguage,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddCompanyLock()
        {
            var(companyLock, ec) = driverPrefDataFormat.FormatCompanyLock(InterfaceComms);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // Appends all eight company lock entries in the order set by GetCompanyLock.
            r.AddRange(GetCompanyLock(companyLock));
        }

        private ReadModify[] GetCompanyLock(CompanyLockParameter value)
        {
            // Each field of the CompanyLockParameter becomes one entry with invariant-culture
            // text, in the order lock-in time, card type, nation, owner ID, consecutive,
            // replacement and renewal index, then generation.
            ReadModify[] companyLockParameters = new ReadModify[8];
            companyLockParameters[0] = new ReadModify(ReadModifyParameterType.LockInTime,
                                                      WPResources.LockInTime,
                                                      value.LockInTime.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[1] = new ReadModify(ReadModifyParameterType.CompLockCardType,
                                                      WPResources.CardType,
                                                      value.CardType.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[2] = new ReadModify(ReadModifyParameterType.CompLockNation,
                                                      WPResources.NationNumeric,
                                                      value.NationNumeric.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[3] = new ReadModify(ReadModifyParameterType.CompLockOwnerId,
                                                      WPResources.OwnerId,
                                                      value.OwnerIdentification.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[4] = new ReadModify(ReadModifyParameterType.CompLockConsecIndex,
                                                      WPResources.CardConsecutiveIndex,
                                                      value.CardConsecutiveIndex.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[5] = new ReadModify(ReadModifyParameterType.CompLockReplaceIndex,
                                                      WPResources.CardReplacementIndex,
                                                      value.CardReplacementIndex.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[6] = new ReadModify(ReadModifyParameterType.CompLockRenewalIndex,
                                                      WPResources.CardRenewalIndex,
                                                      value.CardRenewalIndex.ToString(CultureInfo.InvariantCulture));
            companyLockParameters[7] = new ReadModify(ReadModifyParameterType.CompLockGeneration,
                                                      WPResources.WPGeneration,
                                                      value.Generation.ToString(CultureInfo.InvariantCulture));
            return companyLockParameters;
        }

        private void AddBorderCrossingDriverAssistance()
        {
            var (response, ec) = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.BorderEntryOrExitDriverAssistanceSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.BorderEntryOrExitDriverAssistanceSE5000;
            // Appended rather than inserted, so it lands after every base entry and after the
            // centralized language entry.
            r.Add(new ReadModify(ReadModifyParameterType.BorderCrossingDriverAssistance,
                                   WPResources.BorderCrossingDriverAssistance,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddStartEndShiftSuggest()
        {
            var (response, ec) = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.SuggestDailyDrivingStartEndAccurateSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.SuggestDailyDrivingStartEndAccurateSE5000;
            r.Add(new ReadModify(ReadModifyParameterType.StartEndShiftSuggest,
                                   WPResources.StartEndShiftSuggest,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddPrewarningTime() 
        {
            var (response, ec) = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.TimePreWarningSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // Stored as the raw number, edited with a numeric keyboard of up to two digits and
            // limited to 0-60.
            r.Add(new ReadModify(ReadModifyParameterType.PrewarningTime,
                                    WPResources.PrewarningTime,
                                    response.ToString(CultureInfo.InvariantCulture),
                                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 0, 2, minValue:0, maxValue:60, keyboardKeyboardInputType: KeyboardInputType.Numeric)));
        }

        private void AddShowDriverCardDownload()
        {
            var (response, ec) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.EnablingDriverCardDownloadSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.EnablingDriverCardDownloadSE5000;
            // Inserted at 12; the next three remote-download inserts at 13, 14 and 15 assume this
            // one happened.
            r.Insert(12,new ReadModify(ReadModifyParameterType.ShowDriverCardDownload,
                                   WPResources.ShowDriverCardDownload,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddRequestCardDownload()
        {
            var (response, ec) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.InitiateCardDownloadSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // Edited as a 1-3 digit number from 0 to 255 rather than chosen from a value list.
            r.Insert(13, new ReadModify(ReadModifyParameterType.RequestCardDownload,
                                    WPResources.RequestCardDownload,
                                    response.ToString(CultureInfo.InvariantCulture),
                                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, minValue: 0, maxValue: 255, keyboardKeyboardInputType:KeyboardInputType.Numeric)));
        }

        private void AddEnableDriverCardDlMenu()
        {
            var (response, ec) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.MenuEnablingDriverCardDownloadSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.MenuEnablingDriverCardDownloadSE5000;
            // Called last, so index 15 lands after the question entry at 14.
            r.Insert(15, new ReadModify(ReadModifyParameterType.WPEnableDriverCardDlMenu,
                                   WPResources.WPEnableDriverCardDlMenu,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddEnableDriverCardDlQuestion() 
        {
            var (response, ec) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.QuestionEnablingDriverCardDownloadSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                return;
            }
            var rdi = (ushort)KlineDigitalRDITypes.QuestionEnablingDriverCardDownloadSE5000;
            // Inserted at 14, before the menu entry, which is added at 15 afterwards.
            r.Insert(14, new ReadModify(ReadModifyParameterType.WPEnableDriverCardDlQuestion,
                                   WPResources.WPEnableDriverCardDlQuestion,
                                   ValueListHelper.GetCurrentOption(rdi, response.ToString(CultureInfo.InvariantCulture)),
                                   ValueListHelper.GetValueList(rdi), true));
        }

        private void AddGNSSSetup()
        {
            var (response, ec) = gnssDataFormat.FormatGNSSSetup(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                return;
            }
            // Appends the antenna choice and speed quality limit entries.
            r.AddRange(GetGnssSetUpData(response));
        }

        /// <summary>
        /// Bytes 0 and 1 of the setup response become the antenna choice, picked from the 0xFDB0
        /// value list, and the speed quality limit, a 1-2 digit number from 0 to 99; the whole
        /// array is also kept in GNSSSetUpDataOriginalValue.
        /// </summary>
        private ReadModify[] GetGnssSetUpData(byte[] value)
        {
            int rdi = 0xFDB0;
            GNSSSetUpDataOriginalValue = value;
            ReadModify[] gnssSetUp = new ReadModify[2];
            byte numOfSetup = 0;
            byte antennaChoice = value[0];
            byte speedLimit = value[1];
            ReadModifyParameterMetadata metaData = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 2, minValue: 0, maxValue: 99, keyboardKeyboardInputType: KeyboardInputType.Numeric);
            gnssSetUp[numOfSetup++] = new ReadModify(ReadModifyParameterType.GNSSAntennaChoice,
                                                     WPResources.GNSSAntennaChoice,
                                                     ValueListHelper.GetCurrentOption((ushort)rdi, antennaChoice.ToString(CultureInfo.InvariantCulture)),
                                                     ValueListHelper.GetValueList((ushort)rdi), true);
            gnssSetUp[numOfSetup] = new ReadModify(ReadModifyParameterType.GNSSSpeedQualityLimit,
                                                   WPResources.GNSSSpeedQualityLimit,
                                                   speedLimit.ToString(CultureInfo.CurrentUICulture),
                                                   metaData);
            
            return gnssSetUp;
        }

        private void AddGNSSInfo()
        {
            var (response, ec) = gnssDataFormat.FormatGNSSInfo(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                return;
            }
            var gnssInfo = response;
            r.Add(new ReadModify(ReadModifyParameterType.Latitude,
                                    WPResources.WPLatitude,
                                    gnssInfo.Latitude.ToString(CultureInfo.InvariantCulture)));
            r.Add(new ReadModify(ReadModifyParameterType.Latitude,
                                    WPResources.WPLongitude,
                                    gnssInfo.Longitude.ToString(CultureInfo.InvariantCulture)));
            // The GNSS-based speed is divided by 256 before display, so a raw 12800 shows as 50.
            r.Add(new ReadModify(ReadModifyParameterType.Latitude,
                                    WPResources.WPVehicleGNSSBasedSpeed,
                                 Convert.ToString(gnssInfo.VehicleGNSSBasedSpeed / 256, CultureInfo.InvariantCulture)));
        }

        private void AddGNSSDOPData()
        {
            var (response, ec) = gnssDataFormat.FormatGNSSDop(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // All five DOP values come from one FormatGNSSDop read.
            decimal gdopValue = response.GDOP;
            decimal pdopValue = response.PDOP;
            decimal tdopValue = response.TDOP;
            decimal vdopValue = response.VDOP;
            decimal hdopValue = response.HDOP;

            // A negative GDOP or TDOP leaves that entry out, while PDOP, VDOP and HDOP are added
            // whatever their value, so the list gains three to five DOP entries.
            if (gdopValue >= 0) 
            {
                // decimal.ToString() without a provider uses the current culture, so the decimal
                // separator can differ from the invariant text used by most other entries.
                r.Add(new ReadModify(ReadModifyParameterType.WPGDOP,
                                    WPResources.WPGDOP,
                                    gdopValue.ToString()));
            }

            r.Add(new ReadModify(ReadModifyParameterType.PDOP,
                                    WPResources.WPPDOP,
                                    pdopValue.ToString()));
            if (tdopValue >= 0) 
            {
                r.Add(new ReadModify(ReadModifyParameterType.TDOP,
                                    WPResources.WPTDOP,
                                    tdopValue.ToString()));
            }
            r.Add(new ReadModify(ReadModifyParameterType.VDOP,
                                    WPResources.WPVDOP,
                                    vdopValue.ToString()));
            r.Add(new ReadModify(ReadModifyParameterType.HDOP,
                                    WPResources.WPHdop,
                                    hdopValue.ToString()));
        }

        private void AddGNSSFixData()
        {
            var (response, ec) = gnssDataFormat.FormatGnssFixType(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // Appends the two entries built by GetGnssFixData.
            r.AddRange(GetGnssFixData(response));
        }
        /// <summary>
        /// Virtual so a derived provider can change these entries, and AddGNSSFixData appends
        /// whatever array it returns. Here value.FixType is mapped through the 0xFDB6 list to its
        /// current option and the satellite count is shown as plain text.
        /// </summary>
        protected virtual ReadModify[] GetGnssFixData(GNSSFixTypeParameter value)
        {
            int rdi = 0xFDB6;
            ReadModify[] gnssFixData = new ReadModify[2];
            byte numOfFixData = 0;
            gnssFixData[numOfFixData++] = new ReadModify(ReadModifyParameterType.GNSSFixType,
                                                         WPResources.WPGNSSFixType,
                                                         ValueListHelper.GetCurrentOption((ushort)rdi, value.FixType.ToString(CultureInfo.InvariantCulture)));
            gnssFixData[numOfFixData] = new ReadModify(ReadModifyParameterType.WPNoOfSatellites,
                                                       WPResources.WPNoOfSatellites,
                                                       value.NoOfSatellites.ToString());
            return gnssFixData;
        }

        private void AddGNSSClockDrift()
        {
            var (clockDrift, ec) = gnssDataFormat.FormatGnssClockDrift(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // For SE5000Type2 the value is taken as seconds after 1970-01-01, so 86400 shows as
            // 02/01/1970 00:00; other models show the raw number.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000Type2) // Show GNSS Clock Drift as date string to users
            {
                r.Add(new ReadModify(ReadModifyParameterType.WPGNSSClockDrift,
                        WPResources.WPGNSSClock,
                        new DateTime(1970, 1, 1).AddSeconds(clockDrift).ToString("dd/MM/yyyy HH:mm")));
            }
            else 
            {
                r.Add(new ReadModify(ReadModifyParameterType.WPGNSSClockDrift,
                        WPResources.WPGNSSClockDrift,
                        clockDrift.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Virtual; appends the authentication status as the raw invariant-culture number with no
        /// value list.
        /// </summary>
        protected virtual void AddGNSSAuthenticationStatus()
        {
            var (response, ec) = gnssDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.AuthenticationStatusSE5000);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            r.Add(new ReadModify(ReadModifyParameterType.AuthStatus,
                                    WPResources.AuthStatus,
                                    response.ToString(CultureInfo.InvariantCulture)));
        }

        private void AddGNSSReceiverSpeed()
        {
            var (response, ec) = gnssDataFormat.FormatGNSSControl(InterfaceComms);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            {
                return;
            }
            // The response from FormatGNSSControl is passed straight in as the value, under the
            // Char321 type.
            r.Add(new ReadModify(ReadModifyParameterType.Char321,
                                    WPResources.WPSpeed,
                                    response));
        }

        private void AddSecondaryDTCSupplyThreshold()
        {
            // Only SE5000 and SE5000Type2 read these thresholds; for other models r keeps the base
            // list unchanged.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000 || TachoType.TachoId == EnumSupportedTachographModel.SE5000Type2)
            {
                var (secondaryDTCSupplyThreshold, ec) = AdditionalParamsDataFormat.FormatSecondaryDTCSupplyThreshold(InterfaceComms, TachoType.TachoNameId);
                if (!KLineMessageRoutines.CheckForParameterSupported(ec))
                {
                    return;
                }
                // Under-voltage goes in at 12 and over-voltage at 13; each helper also records its
                // byte in SecondaryDTCSupplyThresholdParameterOriginalValue.
                r.Insert(12, GetUnderVoltage(secondaryDTCSupplyThreshold.UnderVoltage.ToString(CultureInfo.InvariantCulture)));
                r.Insert(13, GetOverVoltage(secondaryDTCSupplyThreshold.OverVoltage.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Converts the text back to a byte with ValueToByte for the stored original value, then
        /// returns an entry edited as a 1-3 digit number from 0 to 255.
        /// </summary>
        private ReadModify GetUnderVoltage(string value)
        {
            SecondaryDTCSupplyThresholdParameterOriginalValue.UnderVoltage = CommonDigitalParametersDataProvider.ValueToByte(value);
            return new ReadModify(ReadModifyParameterType.SecondaryDTCSupplyUnderVoltage,
                                   WPResources.SecondaryDTCSupplyUnderVoltage,
                                   value,
                                   new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, minValue: 0, maxValue: 255, keyboardKeyboardInputType: KeyboardInputType.Numeric));
        }

        /// <summary>
        /// Mirrors GetUnderVoltage for the over-voltage field of the stored original value.
        /// </summary>
        private ReadModify GetOverVoltage(string value)
        {
            SecondaryDTCSupplyThresholdParameterOriginalValue.OverVoltage = CommonDigitalParametersDataProvider.ValueToByte(value);
            return new ReadModify(ReadModifyParameterType.SecondaryDTCSupplyOverVoltage,
                                   WPResources.SecondaryDTCSupplyOverVoltage,
                                   value,
                                   new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, minValue: 0, maxValue: 255, keyboardKeyboardInputType: KeyboardInputType.Numeric));
        }

        /// <summary>
        /// Reads the SE5000 Connekt application data ID format instead of the base one and appends
        /// the resulting entry.
        /// </summary>
        protected override void AddAppDataIdent()
        {
            var (appId, ec) = MainParamsDataFormat.FormatApplicationDataIdSE5000Connekt(InterfaceComms, TachoType.TachoNameId);
            if(!KLineMessageRoutines.CheckForParameterSupported(ec)) 
            {
                return;
            }
            r.Add(GetAppDataIdentSE5000Connekt(appId));
        }

        /// <summary>
        /// Joins the seven AsciiString fields, each converted to one character, into a
        /// seven-character string; fields holding 65 and 66, for example, start it with "AB", and
        /// the metadata fixes its length at 7.
        /// </summary>
        private ReadModify GetAppDataIdentSE5000Connekt(ApplicationDataIdentificationParameters value)
        {
            string appDataIdent = string.Empty;
            appDataIdent += Convert.ToChar(value.AsciiString0).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString1).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString2).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString3).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString4).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString5).ToString();
            appDataIdent += Convert.ToChar(value.AsciiString6).ToString();
            return new ReadModify(ReadModifyParameterType.CharString42,
                                   Utils.Translate("WPAppDataIdent"),
                                   appDataIdent,
                                   new ReadModifyParameterMetadata(KeyboardDataType.Alphanumeric, 7, 7, keyboardKeyboardInputType: KeyboardInputType.Numeric));

        }

        private void AddNoIgnitionWarning() 
        {
            var (response, ec) = MainParamsDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.NoIgnitionWarning);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            { 
                return;
            }
            // Inserted at 13, ahead of the ignition levels that AddIgnitionVoltageLevel inserts at
            // 14 and 15.
            r.Insert(13, GetNoIgnitionWarning(response.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Edited as a 1-3 digit number from 0 to 255.
        /// </summary>
        private ReadModify GetNoIgnitionWarning(string value) 
        {
            return new ReadModify(ReadModifyParameterType.NoIgnitionDelay,
                                    WPResources.NoIgnitionDelay,
                                    value,
                                    new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3,minValue: 0, maxValue: 255, keyboardKeyboardInputType: KeyboardInputType.Numeric));
        }

        private void AddIgnitionVoltageLevel()
        {
            var ( ignitionVoltageLevel, ec) = MainParamsDataFormat.FormatKL15levels(InterfaceComms, TachoType.TachoNameId);
            if (!KLineMessageRoutines.CheckForParameterSupported(ec))
            { 
                return;
            }
            // Keeps the object read from the tachograph so its levels and the limits set below
            // stay available after the read.
            Kl15Levels = ignitionVoltageLevel;
            // UpperLimit caps the off level: an on level above 80 gives a fixed cap of 0x46 (70),
            // otherwise the cap is 11 below the on level, so 60 gives 49. The byte cast wraps in
            // an unchecked context, so an on level of 5 gives 250.
            if (Kl15Levels.IgnitionOnVoltage > 80)
            {
                Kl15Levels.UpperLimit = 0x46;
            }
            else
            {
                Kl15Levels.UpperLimit = (byte)(Kl15Levels.IgnitionOnVoltage - 0x0B);
            }
            // LowerLimit is the floor for the on level: an off level below 45 gives a fixed floor
            // of 0x37 (55), otherwise 11 above the off level, so 50 gives 61; an off level above
            // 244 wraps past 255.
            if (Kl15Levels.IgnitionOffVoltage < 45)
            {
                Kl15Levels.LowerLimit = 0x37;
            }
            else
            {
                Kl15Levels.LowerLimit = (byte)(Kl15Levels.IgnitionOffVoltage + 0x0B);
            }
            // The off level may be edited from 10 up to UpperLimit and the on level from
            // LowerLimit up to 255, so each bound comes from the other level as read, not from the
            // value being edited.
            r.Insert(14, new ReadModify(ReadModifyParameterType.IgnitionOffLevel,
                                        WPResources.IgnitionOffLevel,
                                        Kl15Levels.IgnitionOffVoltage.ToString(CultureInfo.InvariantCulture),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3,minValue: 10, maxValue: Kl15Levels.UpperLimit, keyboardKeyboardInputType: KeyboardInputType.Numeric)));
            r.Insert(15, new ReadModify(ReadModifyParameterType.IgnitionOnLevel,
                                        WPResources.IgnitionOnLevel,
                                        Kl15Levels.IgnitionOnVoltage.ToString(CultureInfo.InvariantCulture),
                                        new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 1, 3, minValue: Kl15Levels.LowerLimit, maxValue: 255,keyboardKeyboardInputType: KeyboardInputType.Numeric)));
        }

        protected override bool Se5000NewRdiFormat() => true;

        /// <summary>
        /// 13 for the ISO diagnostic variant, 11 for BRADETO or MELLETOR, and 0 for any other
        /// variant.
        /// </summary>
        protected override byte VMECUHNLength => diagnosticVariant == ISO ? (byte)13 : (byte)(diagnosticVariant == BRADETO || diagnosticVariant == MELLETOR ? 11 : 0);
    }
}
