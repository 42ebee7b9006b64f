/*
 * Holds two static RDI-to-description lookup tables and chooses which table, or which one-entry
 * table, applies to a given parameter number. The static constructor fills the default table and a
 * small table of alternative descriptions once, before the type is first used. The read-only
 * properties then hand out those same instances. GetRdiDescriptionMap checks the parameter number
 * against four fixed groups. One group gets the alternative table, three groups get a freshly
 * built dictionary with a single RDI key, and every other number falls back to the default table.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers
{
    /// <summary>
    /// Contains a library of extended rdi descriptions,
    /// see <see cref="ParameterInfo"/> which can be used to override the original t2mi.dbc file
    /// </summary>
    public class ResourceMaps
    {
        #region data members

        /// <summary>
        /// Default RDI-to-description table, built once by InitRdiDescriptionMap and returned for
        /// any parameter number outside the special groups in GetRdiDescriptionMap. Callers receive
        /// this same instance, so a change made through the returned IDictionary is seen by every
        /// later caller.
        /// </summary>
        private static IDictionary<ushort, string> rdiDescriptionMap;

        /// <summary>
        /// Alternative descriptions for six RDIs that also appear in the default table with other
        /// text. It is not merged with the default table: a parameter in the first group of
        /// GetRdiDescriptionMap gets only these six keys, so a lookup of any other RDI through it
        /// finds nothing.
        /// </summary>
        private static IDictionary<ushort, string> rdiDescriptionMapExt1;

        #endregion

        #region construction

        /// <summary>
        /// Runs once, before the first access to any static member, so both properties are non-null
        /// by the time a caller reads them. If either initializer throws, for example on a
        /// duplicate key, the type fails to initialize and every later use of ResourceMaps throws
        /// TypeInitializationException.
        /// </summary>
        static ResourceMaps()
        {
            // The two initializers fill separate fields and do not read each other, so their order
            // does not matter.
            InitRdiDescriptionMap();
            InitRdiDescriptionMapExt1();
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the shared default table itself, not a copy.
        /// </summary>
        public static IDictionary<ushort, string> RdiDescriptionMap
        {
            get { return rdiDescriptionMap; }
        }

        /// <summary>
        /// Returns the shared alternative table itself, not a copy; GetRdiDescriptionMap hands out
        /// this same instance for the first parameter group.
        /// </summary>
        public static IDictionary<ushort, string> RdiDescriptionMapExt1
        {
            get { return rdiDescriptionMapExt1; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the mapping dictionary for the requested RDI.
        /// </summary>
        /// <param name="paramId">The parameter number.</param>
        public static IDictionary<ushort, string> GetRdiDescriptionMap(ushort paramId)
        {
            // The four group arrays are rebuilt on each call. No number appears in more than one
            // group, so the order of the checks that follow does not change which table is
            // returned.
            ushort[] genParameters = new ushort[] { 230, 59, 60, 51, 98 };
            // Parameters 105 to 109 all read RDI 64817 but each needs its own expiry-warning text,
            // while the default table holds only the calibration text for that key.
            ushort[] wspeedParameters = { 105, 106, 107, 108, 109 };
            // Driver and codriver parameters whose description depends on which band they
            // configure; each is paired with RDI 165 or 229.
            ushort[] revBandParameter = { 204, 205, 206, 207, 208, 209, 287, 288, 289, 298, 299, 300 };
            // Parameters 112 and 113 both read RDI 64826 but need different descriptions.
            ushort[] dataOutputParameter = { 112, 113 };

            // Array.IndexOf returns -1 when the value is absent, so a non-negative index means
            // membership. Example: paramId 59 is at index 1 of genParameters, so the call returns
            // the alternative table.
            if (Array.IndexOf(genParameters, paramId) > -1)
            {
                return RdiDescriptionMapExt1;
            }

            if (Array.IndexOf(dataOutputParameter, paramId) > -1)
            {
                // Every member of dataOutputParameter has a case here, so this switch always
                // returns and control never reaches the later checks for these numbers; the same
                // holds for the two switches below.
                switch (paramId)
                {
                    case 112: // TCO1 Messages Sent Over CAN Port 2 (1388/X):
                        // A new one-entry dictionary is built on each call, so a caller may change
                        // it without affecting other callers, and only key 64826 is present. For
                        // 112 the text equals the default table's entry for 64826, whereas 113
                        // replaces it.
                        return new Dictionary<ushort, string> { { 64826, WPResources.CAN2TCO1 } };
                    case 113: // CAN Wakeup On D3 Over CAN Port 2 (1389/X):
                        return new Dictionary<ushort, string> { { 64826, WPResources.CAN2WakeUpOnD3 } };
                }
            }

            if (Array.IndexOf(wspeedParameters, paramId) > -1)
            {
                switch (paramId)
                {
                    case 105: // Calibration Card Expiry Date =Warning in days (1349/6D):
                        // For 105 the single entry carries the same calibration text as the
                        // default table's 64817; the cases for 106 to 109 replace it with the
                        // driver, workshop, company and control card texts.
                        return new Dictionary<ushort, string> { { 64817, WPResources.WarningExpiryDateCalibration } };
                    case 106: // Driver Card Expiry Date =Warning in days (1350/6E):
                        return new Dictionary<ushort, string> { { 64817, WPResources.WarningExpiryDateDriverCard } };
                    case 107: // Workshop Card Expiry Date =Warning in days (1351/6F):
                        return new Dictionary<ushort, string> { { 64817, WPResources.WarningExpiryDateWorkshopCard } };
                    case 108: // Company Card Expiry Date =Warning in days (1352/70):
                        return new Dictionary<ushort, string> { { 64817, WPResources.WarningExpiryDateCompanyCard } };
                    case 109: // Control Card Expiry Date =Warning in days (1353/71):
                        return new Dictionary<ushort, string> { { 64817, WPResources.WarningExpiryDateControlCard } };
                }
            }

            // The twelve parameters form four trios: 204-206, 207-209, 287-289 and 298-300. The
            // first and third trios use key 165, the second and fourth use key 229. Within each
            // trio the description runs low-power band, economy band, poor economy.
            if (Array.IndexOf(revBandParameter, paramId) > -1)
            {
                switch (paramId)
                {
                    case 204: // Maximum Driver Revolution Per Minute Value (1540/204):
                        // Example: paramId 205 misses the first three groups, matches here, and
                        // returns a dictionary holding only {165: RevBandLimitsEconomyBand}. The
                        // default table gives the low-power text for key 165, so only the first
                        // member of each trio agrees with it.
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsLowPowerBand } };
                    case 205: // Maximum Driver Revolution Per Minute Value (1541/205):
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsEconomyBand } };
                    case 206: // Maximum Driver Revolution Per Minute Value (1542/206):
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsPoorEconomy } };
                    case 207: // Maximum Driver Revolution Per Minute Value (495/1EF):
                        // Key 229 follows the same pattern as 165; the default table also maps 229
                        // to the low-power text.
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsLowPowerBand } };
                    case 208: // Maximum Driver Revolution Per Minute Value (496/1F0):
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsEconomyBand } };
                    case 209: // Maximum Driver Revolution Per Minute Value (497/1F1):
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsPoorEconomy } };
                    // The codriver cases reuse the same keys and texts as the driver cases; only
                    // the parameter number differs.
                    case 287: // Maximum Codriver Revolution Per Minute Value (791/317):
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsLowPowerBand } };
                    case 288: // Maximum Codriver Revolution Per Minute Value (792/318)
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsEconomyBand } };
                    case 289: // Maximum Codriver Revolution Per Minute Value (793/319):
                        return new Dictionary<ushort, string> { { 165, WPResources.RevBandLimitsPoorEconomy } };
                    case 298: // Maximum Codriver Revolution Per Minute Value (1012/3F4)
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsLowPowerBand } };
                    case 299: // Maximum Codriver Revolution Per Minute Value (1013/3F5)
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsEconomyBand } };
                    case 300: // Maximum Codriver Revolution Per Minute Value (1014/3F6)
                        return new Dictionary<ushort, string> { { 229, WPResources.RevBandLimitsPoorEconomy } };
                }
            }

            // Fallback for every number outside the four groups, for example paramId 1 or 231. It
            // returns the shared default instance, not a copy.
            return RdiDescriptionMap;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Fills the default table through a collection initializer, which calls Add for each pair.
        /// A repeated key would make Add throw ArgumentException during type initialization, so
        /// each RDI may appear only once. Keys are not in numeric order, and lookups do not depend
        /// on that order.
        /// </summary>
        private static void InitRdiDescriptionMap()
        {
            // Values given as WPResources properties are read here, once per type initialization.
            // Values given as string literals ending in (NO RES) are stored exactly as written.
            // Several descriptions sit under two keys, such as SystemSupplier under 138 and 61834,
            // or the low-power band text under both 165 and 229.
            rdiDescriptionMap = new Dictionary<ushort, string>
                {
                    { 138
                        , WPResources.SystemSupplier },
                    { 139
                        , WPResources.ManufacturingDate },
                    { 140
                        , WPResources.WPSerialNum },
                    { 144
                        , WPResources.WPVINFullStr },
                            { 154
                        , WPResources.CalibIdent },
                            { 155
                        , WPResources.WPCalibDateTime },
                            { 156
                        , "CalibrationEquipmentSWNumber(NO RES)" },
                            { 157
                        , WPResources.InstallDate },
                            { 11
                        , WPResources.TACHOLOCALTIMEAndDATE },
                            { 12
                        , "ResetHeartbeatMessage(NO RES)" },
                            { 272
                        , "MilitaryBlackoutLightningMode(NO RES)"},
                            { 18
                        , WPResources.HighResolutionTotalVehicleDistance },
                            { 21
                        , WPResources.ServiceDelay },
                            { 24
                        , WPResources.WPKFactor },
                            { 28
                        , WPResources.WPLFactor },
                            { 29
                        , WPResources.WPWFactor },
                            { 30
                        , WPResources.PulsesPerRevolutionOfOutputShaft },
                    { 32
                        , WPResources.TCO1rate }, // TCO1 rate
    
                            { 146
                        , WPResources.HardwareNumber },
                            { 147
                        , WPResources.HardwareVersion },
                            { 148
                        , WPResources.SoftwareNumber },
                            { 149
                        , WPResources.SoftwareVersion },  
                            { 151
                        , WPResources.SystemName },
                            { 152
                        , WPResources.StationSealNumber },
                            { 153
                        , "ProgrammingDate(NO RES)" },

                            { 161
                        , WPResources.Str7DayEjectPIN },
                            { 165
                        , WPResources.RevBandLimitsLowPowerBand },
                            { 166
                        , WPResources.SpeedAuthorisation },
                            { 167
                        , WPResources.RpmFactorC3Factor },
                            { 170
                        , WPResources.D6factorSpeedometerOPFactor },
                            { 171
                        , WPResources.OverspeedFlash },
                            { 173
                        , WPResources.OdometerLeading0S },
                            { 174
                        , WPResources.CANEnableOnACAN },
                            { 187
                        , WPResources.AnalogueRevs },
                            { 217
                        , WPResources.KlineSpeedo },
                            { 218
                        , WPResources.LowSpeedLimit },
                            { 219
                        , WPResources.D4pinfunctionsGeneralWarningOutput },
                            { 220
                        , WPResources.CrewAutoDuty },
                            { 221
                        , WPResources.RPMDisplay },
                            { 222
                        , WPResources.DualAxleRatio },
                            { 223
                        , WPResources.DtcsEnabled },

                            { 225
                        , WPResources.Str7DayEjectPIN },
                            { 229
                        , WPResources.RevBandLimitsLowPowerBand },
                            { 230
                        , WPResources.SpeedAuthorisation },
                            { 231
                        , WPResources.RpmFactorC3Factor },
                            { 232
                        , WPResources.D6pinfunctionsSpeedPulseOutput },
                            { 234
                        , WPResources.CustomerType },
                            { 235
                        , WPResources.DualAxle },
                            { 236
                        , WPResources.RevsInputC3PerCAN },
                            { 237
                        , WPResources.IgnitionOnRecording },
                            { 238
                        , WPResources.Str4ThChartTrace },
                            { 239
                        , WPResources.SerialDataOut }, 
                    
                            { 256
                        , WPResources.WPChassisIdentification },
                            { 61825
                        , WPResources.WPApplicationSwIdentification },
                            { 61831
                        , "VehicleManufacturerSparePartNumber(NO RES)" },
                            { 61832
                        , "VehicleManufacturerECUSoftwareNumber(NO RES)" },
                            { 61833
                        , "VehicleManufacturerECUSoftwareVersion(NO RES)" },
                            { 61834
                        , WPResources.SystemSupplier },
                            { 61835
                        , WPResources.ManufacturingDate },
                            { 61836
                        , WPResources.WPSerialNum },
                            { 61840
                        , WPResources.WPVINFullStr },
                            { 61841
                        , WPResources.WPVehicleManufacturerHardwareNumber },
                            { 61842
                        , WPResources.HardwareNumber },
                            { 61843
                        , WPResources.HardwareVersion },
                            { 61844
                        , WPResources.SoftwareNumber },
                            { 61845
                        , WPResources.SoftwareVersion },
                            { 61847
                        , WPResources.SystemName },
                            { 61848
                        , WPResources.StationSealNumber },
                            { 61849
                        , "ProgrammingDate(NO RES)" },
                            { 61850
                        , WPResources.CalibIdent },
                            { 61851
                        , WPResources.WPCalibDateTime },
                            { 61852
                        , "CalibrationEquipmentSWNumber(NO RES)" },
                            { 61853
                        , WPResources.InstallDate },
    
                            { 63755
                        , WPResources.TACHOLOCALTIMEAndDATE },
                            { 63756
                        , "ResetHeartbeatMessage(NO RES)" },
                            { 63757
                        , "AdjustLocalMinuteOffset(NO RES)" },
                            { 63758
                        , "AdjustLocalHourOffset(NO RES)" },
                            { 63759
                        , "PriorityLevelOfTC01Message(NO RES)" },
                            { 63762
                        , WPResources.HighResolutionTotalVehicleDistance },
                            { 63765
                        , WPResources.ServiceDelay },
                            { 63768
                        , WPResources.WPKFactor },
                            { 63770
                        , "NumberOfTeethOnPhonicWheel(NO RES)" },
                            { 63772
                        , WPResources.WPLFactor },
                            { 63773
                        , WPResources.WPWFactor },
                            { 63774
                        , WPResources.PulsesPerRevolutionOfOutputShaft },
                            { 63776
                        , WPResources.TCO1rate },
                            { 63777
                        , WPResources.WPTyreSize },
                            { 63778
                        , WPResources.NextCalibrationDate },
                            { 63788
                        , WPResources.SpeedAuthorisation },
                            { 63869
                        , WPResources.RegisteringMemberState },
                            { 63870
                        , WPResources.WPVRN },
                            { 63871
                        , "VehicleRegistrationDate(NO RES)" },
    
                            { 252
                        , WPResources.TimeOffset },
                            { 64773
                        , WPResources.D6factorSpeedometerOPFactor },
                            { 64774
                        , WPResources.D6pinfunctionsSpeedPulseOutput },
                            { 64775
                        , WPResources.LowSpeedLimit },
                            { 64776
                        , WPResources.D4pinfunctionsGeneralWarningOutput },
                            { 64781
                        , WPResources.RpmFactorC3Factor },
                            { 64782
                        , WPResources.DimParameters },
                            { 64784
                        , WPResources.RevsInputC3PerCAN },
                            { 64785
                        , WPResources.D7pinenabledKLineRear },
                            { 64786
                        , "SerialDataOutput , (D8 Functions)(NO RES)" },
                            { 64788
                        , "SRE_VU_Activated(NO RES)" },
                            { 64789
                        , WPResources.IllumInput },
                            { 64790
                        , "MinimumButtonIllumination(NO RES)" },
                            { 64791
                        , "MaximumButtonIllumination(NO RES)" },
                            { 64792
                        , "MinimumDisplayIllumination(NO RES)" },
                            { 64793
                        , WPResources.OutOfScopeWarning },
                            { 64794
                        , "DisplayBacklightSelection(NO RES)" },
                            { 64797
                        , WPResources.RpmFactorC3Factor },
                            { 64798
                        , WPResources.CANEnableOnACAN },
                            { 64809
                        , "A2MaxPWM(NO RES)" },
                            { 64810
                        , "A2MinPWM(NO RES)" },
                            { 64811
                        , "A2ReostatVoltageDrop(NO RES)" },
                            { 64812
                        , "PriorityLevelOfTxUsdtFrames(NO RES)" },
                            { 64816
                        , "UseOfD1D2Registration(NO RES)" },
                            { 64817
                        , WPResources.WarningExpiryDateCalibration },
                            { 64818
                        , WPResources.CAN2 },
                            { 64820
                        , "UseOfVehicleSpeedRegistration(NO RES)" },
                            { 64822
                        , WPResources.VuRangesVehicleSpeedData },
                            { 64823
                        , "D5PinEnabled, (Over Speed Output)(NO RES)" },
                            { 64824
                        , "OPT_CAN_MSG1(NO RES)" },
                            { 64825
                        , "OPT_CAN_MSG2(NO RES)" },
                            { 64826
                        , WPResources.CAN2TCO1 },
                            { 64832
                        , "OPT_CAN_MSG3(NO RES)" },
                            { 64833
                        , "OPT_CAN_MSG4(NO RES)" },
                            { 64834
                        , "OPT_CAN_MSG5(NO RES)" },
                            { 64835
                        , "CANTripResetServiceComponentId(NO RES)" },
                            { 64836
                        , WPResources.DefaultLanguage },
                            { 64837
                        , "DiagnosticVariantOn_A-CAN(NO RES)" },
                            { 64838
                        , WPResources.IlluminationOffset },
                            { 64839
                        , "QuitRemoteCommand(NO RES)" },
                            { 64841
                        , WPResources.PreOverspeed },
                            { 64842
                        , WPResources.DaysLeftUntilNextCalibration },
                            { 64843
                        , "HardwareType(NO RES)" },
                            { 64847
                        , WPResources.ACANType },
                            { 64848
                        , "ROE_Light(NO RES)" },
                            { 64849
                        , "IdentifierVersion(NO RES)" },
                            { 64850
                        , "EEC1_SourceAddress(NO RES)" },
                            { 64851
                        , WPResources.IlluminationLevel },
                            { 64852
                        , "MaxDisplayIlluminationDutyCycleLevel(NO RES)" },
                            { 64853
                        , "MaxButtonIlluminationDutyCycleLevel(NO RES)" },
                            { 64854
                        , WPResources.MaxWarrantyTime },
                            { 64855
                        , WPResources.WarrantyValidityTime },
                            { 64856
                        , WPResources.WarrantyTime },
                            { 64857
                        , WPResources.NumberOfWritingsToWarrantyTime },
                            { 64858
                        , WPResources.TimeOfActivation },
                            { 64859
                        , "CAN Termination on A-CAN(NO RES)" },
                            { 64861
                        , "NonValidCardHandling(NO RES)" },
                            { 64863
                        , "CAN_TypeOn_C-CAN(NO RES)" },
                            { 64864
                        , "DiagnosticVariantOn_C-CAN(NO RES)" },
                            { 64865
                        , "RemoteDownloadActivationCode(NO RES)" },
                            { 64866
                        , "Remote download activation status(NO RES)" },
                            { 64867
                        , "Remote download card writing(NO RES)" },
                            { 64869
                        , "Show remote download(NO RES)" },
                            { 64870
                        , "WakeUpOnCAN(NO RES)" },
                            { 64871
                        , WPResources.ActivityChangeAtKeyOnPerOff },
                            { 64874
                        , "Filter on speed sensor signal (pin B3)(NO RES)" },
                            { 64876
                        , WPResources.PinD6 },
                            { 64879
                        , "AutomaticDaylightSaving(NO RES)" },
                            { 64887
                        , "Settings off C1 output(NO RES)" },
                            { 64888
                        , "VariantOfRestTimeCalculation(NO RES)" },
                            { 64897
                        , "CAN2 Remote Download (NO RES)" },
                            { 64902
                        , "DM1Enable(NO RES)" },
                            { 64903
                        , "PowerSupplyLevel(NO RES)" },
                            { 64904
                        , "PriorityLevelOfTxUsdtFramesCCAN(NO RES)" },
                            { 64905
                        , "SleepActivation(NO RES)" },
                            { 64906
                        , WPResources.GeolocationCANType },
                            { 64907
                        , WPResources.GeolocationCANMode },
                            { 64911
                        , "SpeedMeanFilterEnable(NO RES)" },
                            { 64912
                        , WPResources.SpeedMeanFilterParameters },
                            { 64928
                        , WPResources.Str2NdSourceOfMotion },
                            { 64929
                        , WPResources.Str2NdSourceOfMotionAllowedOffset },
                            { 64930
                        , WPResources.Str2NdSourceOfMotionSpeedDiff },
                            { 64931
                        , WPResources.Str2NdSourceOfMotionCANMsg },
                            { 64932
                        , WPResources.C3SpeedFactor },
    
                            { 65027
                        , WPResources.SpeedWarning },

                            { 65033
                        , "Can Dimm mode(NO RES)" },
                            { 65045
                        , WPResources.DimMode },
                            { 65047
                        , WPResources.ActivityAtIgnitionONPerOFF },
                            { 65059
                        , WPResources.CCAN },
                            { 65054
                        , WPResources.CAN1BaudRate },
                            { 65055
                        , WPResources.CAN2BaudRate },
                            { 65076
                        , WPResources.DDSFormat }
                };
        }

        /// <summary>
        /// Fills the alternative table with six keys, each of which is also present in the default
        /// table: 146, 64793, 64817, 64818, 64897 and 65045. The same rule on unique keys applies.
        /// </summary>
        private static void InitRdiDescriptionMapExt1()
        {
            // Here 146 gives the CAN bus type text. AsciiReadFormatProvider formats RDI 146
            // specially when the parameter is 230, and 230 is one of the parameters that
            // GetRdiDescriptionMap sends to this table.
            rdiDescriptionMapExt1 = new Dictionary<ushort, string>
                {
                    { 146, WPResources.CanbusType },

                    { 64793, "MaximumDisplayIllumination(NO RES)" },
                    { 64817, "UseOfEngineSpeedRegistration(NO RES)" },
                    { 64818, WPResources.VuRangesEngineSpeedData },
                    { 64897, "Remote download C-CAN Config(NO RES)" },
                    { 65045, WPResources.DimModePreset }
                };
        }

        #endregion
    }
}
