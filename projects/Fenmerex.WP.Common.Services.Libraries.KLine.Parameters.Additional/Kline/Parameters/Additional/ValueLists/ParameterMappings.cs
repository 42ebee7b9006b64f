/*
 * Builds, for one tachograph model, the list of parameter entries that tie a numeric RDI to a
 * description text and a list of allowed values. The constructor stores the model and then runs a
 * fixed sequence of private mapping methods. Each of these calls Mapping with the models an entry
 * applies to, and Mapping keeps only the entries whose model list contains the current model. Some
 * methods also pick a value list from the version string and the software build number, and they
 * can throw while the object is being built. Callers then read the finished list or look up one
 * entry by RDI, and the entry added first wins.
 */
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Linq;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Globalization;

namespace Kline.Parameters.Additional.ValueLists
{
    /// <summary>
    /// Holds the parameter map for the one model given to the constructor. The map is built once
    /// and is not rebuilt later; a different model needs a new instance.
    /// </summary>
    public class ParameterMappings
    {
        /// <summary>
        /// These constants alias enum members so that the model arrays passed to Mapping stay
        /// short. They also let switch cases name models directly.
        /// </summary>
        private const EnumSupportedTachographModel SE5000 = EnumSupportedTachographModel.SE5000;
        private const EnumSupportedTachographModel QUARIREX1381 = EnumSupportedTachographModel.QUARIREX1381;
        private const EnumSupportedTachographModel QUARIREX1381_1C = EnumSupportedTachographModel.QUARIREX1381_1C;
        private const EnumSupportedTachographModel ACTIA = EnumSupportedTachographModel.ACTIA;
        private const EnumSupportedTachographModel EFKON = EnumSupportedTachographModel.EFKON;
        private const EnumSupportedTachographModel SRE2400 = EnumSupportedTachographModel.SRE2400;
        private const EnumSupportedTachographModel QUARIREX1324 = EnumSupportedTachographModel.QUARIREX1324;
        private const EnumSupportedTachographModel SRE2200 = EnumSupportedTachographModel.SRE2200;
        private const EnumSupportedTachographModel SE5000_Connekt = EnumSupportedTachographModel.SE5000_Connekt;
        private const EnumSupportedTachographModel INTELLIC_1C = EnumSupportedTachographModel.INTELLIC_1C;
        /// <summary>
        /// Set once in the constructor before any mapping runs. Mapping reads it through
        /// TachographModel to filter entries.
        /// </summary>
        private EnumSupportedTachographModel tachographModel;
        /// <summary>
        /// Field initializers run before the constructor body, so the value lists exist by the time
        /// InitTachoParamSetValueListMaps reads them. Every entry refers to a list held by this
        /// instance.
        /// </summary>
        private ParameterValues values = new ParameterValues();

		/// <summary>
		/// The defaults "0" and 0 parse as byte 0 and double 0, so a caller that gives no version
		/// gets the oldest value-list choices. A version string that cannot be parsed makes the
		/// constructor throw for SRE2400 and SRE2200. A null version string makes it throw for
		/// every model.
		/// </summary>
		public ParameterMappings(EnumSupportedTachographModel tachoId, string optionalTachographVersion ="0" , byte optionalsoftwareBuildVersion = 0)
        {
            tachographModel = tachoId;
            // Runs only after tachographModel is set, because every Mapping call compares against
            // it.
            InitTachoParamSetValueListMaps(optionalTachographVersion, optionalsoftwareBuildVersion);
        }

        /// <summary>
        /// The call order fixes the order of the entries in the list. Because GetParamValueListMap
        /// returns the first match, an RDI that is mapped twice resolves to whichever method runs
        /// earlier. Seals come first and additional records come last.
        /// </summary>
        private void InitTachoParamSetValueListMaps(string tachographVersion, byte softwareBuildVersion)
        {
            // Each build starts from a new empty list, so the list holds only entries for this
            // model.
            TachoParameterSetValueListMaps = new List<ParameterValueListMap>();

            // Add seals mappings
            TachoSealMappings();

            // Add information mappings
            TachoInformationMappings();

            // Add CAN Mappings
            CANMappings(softwareBuildVersion, tachographVersion);

            // Add Illumination Mappings
            IlluminationMappings(tachographVersion);

            // Add Loose Output Mappings
            OutputMappings();

            // Add Settings and Service Mapping
            SettingsAndServiceMappings(tachographVersion);

            // Add GNSS Mappings
            GNSSMappings();

            // Add Remote Download Mappings
            RemoteDownloadMappings();

            // Add Second Source Of Motion
            SecondSourceOfMotionMappings();

            // Add  Additional Record mappings
            AdditionalRecordMappings();
        }

        /// <summary>
        /// Filled only during construction and kept in insertion order. An RDI can appear more than
        /// once, for example 65047 four times for SE5000, so walk this list to see every entry.
        /// </summary>
        public IList<ParameterValueListMap> TachoParameterSetValueListMaps { get; private set; }

        public EnumSupportedTachographModel TachographModel
        {
            get
            {
                return this.tachographModel;
            }
        }

        /// <summary>
        /// This is a linear search that returns the first entry with the given RDI, or null if
        /// there is none. For example, 64794 on an SRE2400 returns null because only SE5000 models
        /// map it.
        /// </summary>
        public ParameterValueListMap GetParamValueListMap(ushort rdi)
        {
            return TachoParameterSetValueListMaps.FirstOrDefault(pm => pm.Rdi == rdi);
        }

        /// <summary>
        /// Adds one entry for each element of tachoType that equals the current model. A call whose
        /// array does not name the current model therefore adds nothing. This is how a single list
        /// of calls serves all models.
        /// </summary>
        private void Mapping(EnumSupportedTachographModel[] tachoType, ushort RDI, string Description, ParameterValues.Values[] Values)
        {
            //Iterate and map only corresponded Rdis.
            foreach (var tacho in tachoType)
            {
                if (tacho == this.TachographModel)
                {
                    TachoParameterSetValueListMaps.Add(new ParameterValueListMap(RDI, Description, Values));
                }
            }
        }

        #region Applicative Mappings

        /// <summary>
        /// Maps CAN-related parameters. For SRE2400 the version string is parsed as a byte first,
        /// because the ACAN value list depends on it together with the software build number.
        /// </summary>
        private void CANMappings(byte softwareBuildVersion, string tachographVersion)
        {
            byte sreVersion = 0;
            if (this.tachographModel == EnumSupportedTachographModel.SRE2400)
            {
                // The version string must parse as a byte (0-255) for SRE2400, otherwise
                // construction fails with an SyleliaException. Text such as "7.6" or "300", or the
                // default "0" when it is not a number, decides whether the constructor throws
                // here.
                if (!byte.TryParse(tachographVersion, out sreVersion))
                {
                    // The constructor is left without a usable object when this exception is
                    // thrown, since the error escapes construction.
                    var message = string.Format("Failure trying to parse an 2400's version number of: {0}.", tachographVersion);
                    throw new SyleliaException(message, EnumErrorCode.ERROR_SRE2_TACHO_FAILURE, new SyleliaAppExtendedExceptionInfo());
                }
            }

            // RDI 64835 is for SE5000 models, while the SRE models reuse the same description
            // under the small RDI 12. RDI numbers therefore differ between model families even
            // when the text is the same.
            Mapping(new [] { SE5000, SE5000_Connekt }, 64835, WPResources.CANTripReset, values.canTripReset);
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C, EFKON, INTELLIC_1C }, 63756, WPResources.ResetHeartbeat, values.enableDisable);
            Mapping(new [] { SRE2400, SRE2200 }, 12, WPResources.ResetHeartbeat, values.enableDisable);

            // The build check does not test the model; Mapping does the filtering. With build
            // 0x43, SRE2400 gets the fast CAN enable list and SRE2200 gets the digital ACAN type
            // list for RDI 174.
            if (softwareBuildVersion == 0x43)
            {
                Mapping(new [] { SRE2400}, 174, WPResources.ACAN, values.canEnable2400Fast);
                Mapping(new [] { SRE2200 }, 174, WPResources.ACAN, values.aCanTypeDigital);
            }
            else
            {
                // Only the exact combination of SRE2400, build 0x4B and parsed version 41 switches
                // RDI 174 to the digital ACAN type list. For example, version "40" with build 0x4B
                // falls through to canEnable2400.
                if (this.tachographModel == EnumSupportedTachographModel.SRE2400 && softwareBuildVersion == 0x4B && sreVersion == 41)
                {
                    Mapping(new[] { SRE2400 }, 174, WPResources.ACAN, values.aCanTypeDigital);
                }
                else
                {
                    Mapping(new [] { SRE2400 }, 174, WPResources.ACAN, values.canEnable2400);
                }

                // SRE2200 gets the same list in both build branches; only SRE2400 varies with the
                // build number.
                Mapping(new [] { SRE2200 }, 174, WPResources.ACAN, values.aCanTypeDigital);
            }

            // On SRE models, RDI 32 uses the same TCO1 rate description that other families map to
            // 63776 and 146.
            Mapping(new [] { SRE2400, SRE2200 }, 32, WPResources.TCO1rate, values.canType2400);
            Mapping(new [] { SRE2400, SRE2200 }, 191, WPResources.ACANDiagnostics, values.canDiagnostic2400);

            Mapping(new [] { SE5000, SE5000_Connekt }, 64859, WPResources.ACANTermination, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C, ACTIA, EFKON, INTELLIC_1C }, 63776, WPResources.TCO1rate, values.canTypeDigital);
            Mapping(new [] { QUARIREX1324 }, 146, WPResources.TCO1rate, values.canType1324);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64798, WPResources.ACAN, values.enableDisable);

            // ACAN Proprietary Messages
            if (tachographModel == SE5000_Connekt)
            {
                // SE5000_Connekt always gets the VW digital ACAN type list for 64847, whatever its
                // version.
                Mapping(new[] { SE5000, SE5000_Connekt }, 64847, WPResources.ACANType, values.aCanTypeVWDigital);
            }
            else if (tachographModel == SE5000 && tachographVersion == "7.6" && softwareBuildVersion > 5)
            {
                // The version test is an exact string comparison. "7.6" with build 6 selects the
                // VW list, while "7.60" or build 5 falls through to the plain digital list.
                Mapping(new[] { SE5000, SE5000_Connekt }, 64847, WPResources.ACANType, values.aCanTypeVWDigital);
            }
            else
            {
                Mapping(new[] { SE5000, SE5000_Connekt }, 64847, WPResources.ACANType, values.aCanTypeDigital);
            }

            Mapping(new [] { SE5000, SE5000_Connekt }, 64837, WPResources.ACANDiagnostics, values.aCanDiagnostics);

            // The C-CAN parameters 65059, 64863 and 64864 exist only for the two SE5000 models.
            Mapping(new [] { SE5000, SE5000_Connekt }, 65059, WPResources.CCAN, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64863, WPResources.CCANType, values.aCanTypeDigital);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64864, WPResources.CCANDiagnostics, values.cCanDiagnostics);

            // RDI 64793 is also mapped in SettingsAndServiceMappings, so QUARIREX1381 models get two
            // entries for it, and this CAN one is found first.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64793, WPResources.OutOfScopeWarning, values.onOff);
            // Both CAN baud-rate RDIs share the same value list.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 65054, WPResources.CAN1BaudRate, values.canBaudRate);
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 65055, WPResources.CAN2BaudRate, values.canBaudRate);
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64907, WPResources.GeolocationCANMode, values.GeolocationCanMode);
            // On QUARIREX models, RDI 64826 is mapped again in RemoteDownloadMappings. The
            // CAN2TCO1 entry here runs earlier, so lookup by RDI returns it.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64818, WPResources.CAN2, values.onOff);
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64826, WPResources.CAN2TCO1, values.onOff);

            // Only SE5000_Connekt has these entries. RDIs 65120 and 65121 each get an A-CAN and a
            // C-CAN entry, so a lookup finds only the A-CAN ones.
            Mapping(new [] { SE5000_Connekt }, 64862, WPResources.C2CANType, values.aCanTypeDigital);
            Mapping(new [] { SE5000_Connekt }, 65120, WPResources.ACANTCOStates, values.CANTCOStatesEvents);
            Mapping(new [] { SE5000_Connekt }, 65120, WPResources.CCANTCOStates, values.CANTCOStatesEvents);
            Mapping(new [] { SE5000_Connekt }, 65121, WPResources.ACANTCOEvents, values.CANTCOStatesEvents);
            Mapping(new [] { SE5000_Connekt }, 65121, WPResources.CCANTCOEvents, values.CANTCOStatesEvents);
            Mapping(new[] { SE5000_Connekt }, 65094, WPResources.WPDSRCCANSelection, values.DsrcCanSelect);
            // INTELLIC_1C uses its own RDI and value list for the same DSRC CAN description as the
            // SE5000_Connekt entry above.
            Mapping(new[] { INTELLIC_1C }, 64966, WPResources.WPDSRCCANSelection, values.intellicDsrcSource);
        }

        /// <summary>
        /// The backlight value list depends on a version number that is read only for SE5000
        /// models. Other models keep 1, but no SE5000 entry is added for them anyway.
        /// </summary>
        private void IlluminationMappings(string tachographVersion)
        {
            double sreVersion = 1;

            if (this.tachographModel == SE5000 || this.tachographModel == SE5000_Connekt)
            {
                // Only digits and a decimal point are accepted, and the point is read with the
                // invariant culture. A failed parse sets sreVersion to 0, so text such as " 7.6"
                // or "7,6" selects the old backlight list.
                if (!double.TryParse(tachographVersion, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sreVersion))
                {
                }
            }

            // Display Backlight According with the software Version
            if (sreVersion >= 7)
            {
                // For example, "7.6" parses to 7.6, which is at least 7, so the current list is
                // used. "6.9" selects displayBacklightOld.
                Mapping(new [] { SE5000, SE5000_Connekt }, 64794, WPResources.DisplayBacklightSelection, values.displayBacklight);   
            }
            else
            {
                Mapping(new [] { SE5000, SE5000_Connekt }, 64794, WPResources.DisplayBacklightSelection, values.displayBacklightOld);   
            }

            // The illumination input entry does not depend on the version.
            Mapping(new [] { SE5000, SE5000_Connekt }, 64789, WPResources.IllumInput, values.illuminationInput);

            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 65045, WPResources.DimMode, values.quarirexDimMode);
            // Any QUARIREX version string starting with "2", such as "2.1" or "20", picks the V2 preset
            // list. A null version string would throw here for every model, since StartsWith runs
            // before Mapping checks the model.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 65046, WPResources.DimModePreset, tachographVersion.StartsWith("2") ? values.quarirexDimModePresetV2 : values.quarirexDimModePreset);
            // The CAN dim mode has a fixed list for both QUARIREX models.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 65033, WPResources.CANDIMMMODE, values.quarirexCanDimMode);
        }

        /// <summary>
        /// Maps output pin, filter and serial-out settings. The same description is often used with
        /// different RDIs for SE5000 and SRE models, such as 64774 and 232 for the D6 pin.
        /// </summary>
        private void OutputMappings()
        {
            // Personal Computer: Output Configuration.
            // D6 Pin function
            Mapping(new [] { SE5000, SE5000_Connekt }, 64774, WPResources.D6pinfunctionsSpeedPulseOutput, values.d6FunctionsSE5000);

            // D6 Pin function
            Mapping(new[] { SRE2400, SRE2200 }, 232, WPResources.D6pinfunctionsSpeedPulseOutput, values.d6Functions2400);

            // Personal Computer: Output Configuration.
            // D6 Pin function disabled/(Enabled internal load/Enabled with internal Load)
            Mapping(new [] { SE5000, SE5000_Connekt }, 64876, WPResources.PinD6, values.isoOpen);

            // Personal Computer: Filter Configuration.
            // Filter on Speed Sensor Signal on pin B3
            Mapping(new [] { SE5000, SE5000_Connekt }, 64874, WPResources.FilterOnSpeedSensorSignalPinB3, values.enableDisable);

            // Personal Computer: Output Configuration.
            // D5 pin disabled/Enabled over speed output
            Mapping(new [] { SE5000, SE5000_Connekt }, 64823, WPResources.D5pinenabledOverSpeedOutput, values.enableDisable);

            // Personal Computer: Output Configuration.
            // D4 Pin Functions
            Mapping(new [] { SE5000, SE5000_Connekt}, 64776, WPResources.D4pinfunctionsGeneralWarningOutput, values.pinD4FunctionsSE5000);

            // D4 Pin Functions
            Mapping(new [] { SRE2400, SRE2200 }, 219, WPResources.D4pinfunctionsGeneralWarningOutput, values.pinD4Funtions2400);

            // Personal Computer: Output Configuration.
            // D7 pin function
            Mapping(new [] { SE5000, SE5000_Connekt }, 64785, WPResources.D7pinenabledKLineRear, values.pinD7Function);

            // Personal Computer: Settings Configuration.
            // C1 Loose Output: This parameters permits to enable/disable the C1 Loose Output.
            Mapping(new [] { SE5000, SE5000_Connekt }, 64887, WPResources.SettingsOffC1Output, values.onOff);

            // Personal Computer: Settings Configuration
            // C3: Revs...Input as Revs/CAN
            Mapping(new [] { SE5000, SE5000_Connekt }, 64784, WPResources.RevsInputC3PerCAN, values.c3Can);

            // C3: Revs...Input as Revs/CAN
            Mapping(new[] { SRE2400, SRE2200 }, 236, WPResources.RevsInputC3PerCAN, values.onOff);

            // Personal Computer: Settings Configuration.
            // This parameter enables the output of SE5000 data in Serial data out connector.
            Mapping(new [] { SE5000, SE5000_Connekt }, 64786, WPResources.SerialDataOut, values.serialDataOutSE5000);

            // This parameter enables the output of SE5000 data in Serial data out connector.
            Mapping(new[] { SRE2400, SRE2200 }, 239, WPResources.SerialDataOut, values.serialDataOut2400);

            // K-Line input for Speedo
            Mapping(new[] { SRE2400, SRE2200 }, 217, WPResources.KlineSpeedo, values.onOff);

            // This is a QUARIREX-only on/off switch that is not tied to any version.
            Mapping(new[] { QUARIREX1381, QUARIREX1381_1C }, 64791, WPResources.VImpulse, values.onOff);

            // Card slots support
            Mapping(new [] { SE5000_Connekt }, 64946, WPResources.WPCardSupport, values.CardSupport);

            // DSRC Source
            Mapping(new[] { QUARIREX1381_1C }, 64956, WPResources.WPDSRCSource, values.quarirexDsrcSource);
        }

        /// <summary>
        /// Maps settings and service parameters. For SRE2400 and SRE2200 the version string must
        /// parse as a byte, because the customer-type list for RDI 234 is chosen from it.
        /// </summary>
        private void SettingsAndServiceMappings(string tachographVersion)
        {
            byte sreVersion2400 = 0;
            byte sreVersion2200 = 0;

            if (this.tachographModel == SRE2400)
            {
                // For SRE2400 this repeats the parse done in CANMappings, which runs earlier and
                // already throws on bad input. This check therefore matters mainly for its parsed
                // value.
                if (!byte.TryParse(tachographVersion, out sreVersion2400))
                {
                    var message = string.Format("Failure trying to parse an 2400's version number of: {0}.", tachographVersion);
                    throw new SyleliaException(message, EnumErrorCode.ERROR_SRE2_TACHO_FAILURE, new SyleliaAppExtendedExceptionInfo());
                }
            }
            else
            {
                if (this.tachographModel == SRE2200)
                {
                    // SRE2200 is not parsed in CANMappings, so a bad SRE2200 version string first
                    // fails here. Seals, information, CAN, illumination and outputs have already
                    // been added by then.
                    if (!byte.TryParse(tachographVersion, out sreVersion2200))
                    {
                        var message = string.Format("Failure trying to parse a 2200's version number of: {0}.", tachographVersion);
                        throw new SyleliaException(message, EnumErrorCode.ERROR_SRE2_TACHO_FAILURE, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }

            // Personal computer:Settings: Use Change Activity Button to Set Per off.
            Mapping(new [] { SE5000, SE5000_Connekt }, 64871, WPResources.ActivityChangeAtKeyOnPerOff, values.onOff);
            // Four entries share RDI 65047 with different descriptions. A lookup by RDI returns
            // only the S1On entry; the S2On, S1Off and S2Off entries are reachable only through
            // the list.
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C }, 65047, WPResources.S1On, values.activities);
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C }, 65047, WPResources.S2On, values.activities);
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C }, 65047, WPResources.S1Off, values.activities);
            Mapping(new [] { SE5000, SE5000_Connekt, QUARIREX1381, QUARIREX1381_1C }, 65047, WPResources.S2Off, values.activities);

            // EFKON and INTELLIC_1C map daylight saving to 64803, and SE5000 models map it to
            // 64879. Any other model matches neither call and gets no entry.
            if (tachographModel == EFKON || tachographModel == INTELLIC_1C)
            {
                Mapping(new [] { EFKON, INTELLIC_1C }, 64803, WPResources.AutoDaylightSaving, values.enableDisable);
            }
            else
            {
                Mapping(new[] { SE5000, SE5000_Connekt }, 64879, WPResources.AutoDaylightSaving, values.enableDisable);
            }

            Mapping(new [] { SE5000, SE5000_Connekt }, 65136, WPResources.AutoTimeZoneAdjustment, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 65137, WPResources.AutoCountrySelection, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 65138, WPResources.BorderCrossingDriverAssistance, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 65139, WPResources.StartEndShiftSuggest, values.StartEndShiftSuggest);
            // Both QUARIREX1381 models also receive this entry, which is added after the CAN one
            // for the same RDI.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64793, WPResources.OutOfScopeWarning, values.onOff);
            Mapping(new [] { SRE2400, SRE2200 }, 221, WPResources.RPMDisplay, values.enableDisable);
            Mapping(new [] { SRE2400, SRE2200 }, 173, WPResources.OdometerLeading0S, values.enableDisable);
            Mapping(new [] { SRE2400, SRE2200 }, 171, WPResources.OverspeedFlash, values.enableDisable);

            // Customer Type
            switch (tachographModel)
            {
                // The thresholds are the same for both SRE models. A version below 26 selects the
                // old list, 26 to 28 selects the V30 list, and 29 or above selects the new list.
                // For example, "27" selects customerTypeOldV30, and the default "0" selects
                // customerTypeOld.
                case SRE2400:
                    if (sreVersion2400 < 26)
                    {
                        Mapping(new[] { SRE2400 }, 234, WPResources.CustomerType, values.customerTypeOld);
                    }
                    else if (sreVersion2400 >= 26 && sreVersion2400 <= 28)
                    {
                        Mapping(new[] { SRE2400 }, 234, WPResources.CustomerType, values.customerTypeOldV30);
                    }
                    else
                    {
                        Mapping(new[] { SRE2400 }, 234, WPResources.CustomerType, values.customerTypeNew);
                    }

                    // Models other than SRE2400 and SRE2200 skip the switch and get no RDI 234
                    // entry.
                    break;
                case SRE2200:
                    if (sreVersion2200 < 26)
                    {
                        Mapping(new[] { SRE2200 }, 234, WPResources.CustomerType, values.customerTypeOld);
                    }
                    else if (sreVersion2200 >= 26 && sreVersion2200 <= 28)
                    {
                        Mapping(new[] { SRE2200 }, 234, WPResources.CustomerType, values.customerTypeOldV30);
                    }
                    else
                    {
                        Mapping(new[] { SRE2200 }, 234, WPResources.CustomerType, values.customerTypeNew);
                    }

                    break;
            }

            Mapping(new [] { SRE2400, SRE2200 }, 235, WPResources.DualAxle, values.enableDisable);
            Mapping(new [] { SRE2400, SRE2200 }, 220, WPResources.CrewAutoDuty, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 65076, WPResources.DDSFormat, values.ddsFormat);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64912, WPResources.SpeedMeanFilterParameters, values.smfParameters);
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64828, WPResources.DCDLReminder, values.dcdlReminder);
            // The description here comes from a lookup by key instead of a WPResources property.
            Mapping(new [] { SE5000_Connekt }, 65127, Utils.Translate("WPCentralizedLanguage", null), values.enableDisable);

            // Sleep mode is added last among the settings, after all the version-dependent
            // choices.
            Mapping(new[] { SE5000, SE5000_Connekt }, 64905, WPResources.SleepMode, values.enableDisable);
        }

        /// <summary>
        /// Three GNSS entries, each for a single model. SE5000_Connekt gets two of them, and
        /// QUARIREX1381_1C gets one under its own RDI.
        /// </summary>
        private void GNSSMappings()
        {
            Mapping(new [] { SE5000_Connekt }, 64944, WPResources.GNSSAntennaChoice, values.GnssAntenna);
            Mapping(new [] { QUARIREX1381_1C }, 65062, WPResources.GNSSAntennaChoice, values.DsrcSource);
            Mapping(new [] { SE5000_Connekt }, 64950, Utils.Translate("WPGNSSFixType", null), values.GnssFixType);
        }

        /// <summary>
        /// Maps remote and driver-card download parameters. RDI 64897 appears for both SE5000 and
        /// QUARIREX model sets with different descriptions, but each model receives only one of
        /// them.
        /// </summary>
        private void RemoteDownloadMappings()
        {
            Mapping(new [] { SE5000, SE5000_Connekt }, 64866, WPResources.RemoteDownloadActivationStatus, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64867, WPResources.RemoteDownloadCardWriting, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64896, WPResources.RemoteDownloadACANConfig, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64897, WPResources.RemoteDownloadCCANConfig, values.enableDisable);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64869, WPResources.ShowRemoteDownload, values.yesNo);
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64897, WPResources.CAN2RemoteDownload, values.onOff);
            // For QUARIREX models this second 64826 entry follows the CAN2TCO1 entry from
            // CANMappings, so it is never the one GetParamValueListMap returns.
            Mapping(new [] { QUARIREX1381, QUARIREX1381_1C }, 64826, WPResources.CAN2WakeUpOnD3, values.onOff);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64870, WPResources.CANWakeUp, values.canWakeUp);
            Mapping(new [] { SE5000_Connekt }, 65126, WPResources.ShowDriverCardDownload, values.enableDisable);
            // The last three entries are SE5000_Connekt only and take their descriptions from
            // lookups by key.
            Mapping(new [] { SE5000_Connekt }, 65122, Utils.Translate("WPConfirmedDriverActivity", null), values.ConfirmedDriverActivity);
            Mapping(new [] { SE5000_Connekt }, 65124, Utils.Translate("WPEnableDriverCardDlQuestion", null), values.enableDisable);
            Mapping(new [] { SE5000_Connekt }, 65125, Utils.Translate("WPEnableDriverCardDlMenu", null), values.enableDisable);
        }

        /// <summary>
        /// Only the two SE5000 models have second-source-of-motion entries.
        /// </summary>
        private void SecondSourceOfMotionMappings()
        {
            Mapping(new [] { SE5000, SE5000_Connekt }, 64928, WPResources.Str2NdSourceOfMotion, values.secondSourceOfMotion);
            Mapping(new [] { SE5000, SE5000_Connekt }, 64931, WPResources.Str2NdSourceOfMotionCANMsg, values.secondSourceCanMessage);
        }

        /// <summary>
        /// Maps recording options. SE5000 and SRE models use separate RDI ranges here, and each
        /// gets its own calls.
        /// </summary>
        private void AdditionalRecordMappings()
        {
            // Add Event Recording
            Mapping(new [] { SE5000, SE5000_Connekt }, 64816, WPResources.AddEventRec, values.enableDisable);

            // Engine Speed Recording
            Mapping(new [] { SE5000, SE5000_Connekt }, 64817, WPResources.EngSpeedRec, values.enableDisable);

            // Vehicle Speed Recording
            Mapping(new [] { SE5000, SE5000_Connekt }, 64820, WPResources.VehSpeedRec, values.enableDisable);

            // Ignition On Recording
            Mapping(new [] { SRE2400, SRE2200 }, 237, WPResources.IgnitionOnRecording, values.enableDisable);

            // DTCs Enabled
            Mapping(new [] { SRE2400, SRE2200 }, 223, WPResources.DtcsEnabled, values.enableDisable);

            // 4th Chart Trace
            Mapping(new [] { SRE2400, SRE2200 }, 238, WPResources.Str4ThChartTrace, values.trace4);

            // Analogue Revs
            Mapping(new [] { SRE2400, SRE2200 }, 187, WPResources.AnalogueRevs, values.onOff);

            // Driver 1 Consent Status
            Mapping(new [] { SE5000_Connekt }, 64954, WPResources.Driver1ConsentStatus, values.DriverConsentStates);

            // Driver 2 Consent Status
            Mapping(new [] { SE5000_Connekt }, 64954, WPResources.Driver2ConsentStatus, values.DriverConsentStates);
        }
        #endregion

        #region Seal Mappings

        /// <summary>
        /// Runs first in the build, so for these three models the seal entry is the first item in
        /// the list. Each model uses its own RDI.
        /// </summary>
        private void TachoSealMappings()
        {
            Mapping(new [] { SE5000_Connekt }, 65183, Utils.Translate("TachoSealEditOptions", null), values.TachoSeals);
            Mapping(new [] { QUARIREX1381_1C }, 64948, Utils.Translate("TachoSealEditOptions", null), values.TachoSeals);
            Mapping(new [] { INTELLIC_1C }, 64780, Utils.Translate("TachoSealEditOptions", null), values.TachoSeals);
        }

        #endregion

        #region Information Mappings

        private void TachoInformationMappings()
        {
            // This is the only information entry, and only SE5000 models receive it.
            Mapping(new [] { SE5000, SE5000_Connekt }, 61830, Utils.Translate("WPActiveDiagSession", null), values.ActiveDiagnosticSession);
        }

        #endregion
    }
}
