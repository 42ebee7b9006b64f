namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumerator to indicate which section of the help to be used
    /// </summary>
    public enum EnumHelpFileSection
    {
        /// <summary>
        ///  Section has not been defined in this enumeration.
        /// </summary>
        NotDefined = 0,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PReadModify = 1,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PTachoInformation = 2,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PBenchTest = 3,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PFixedDist1 = 4,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PFixedDist2 = 5,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PSpeedSimulator = 6,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PC3RpmTest = 7,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3PDtcs = 8,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pRollingRoad = 9,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pClockTest = 10,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pPin = 11,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pDataTestSerial = 12,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pDataTestCANbus = 13,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3p1000mTestTrack = 14,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3p1000mTestRR = 15,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pSensorTest = 16,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pKFactorTest = 17,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pDILCalculate = 18,

        /// <summary>
        /// MK3P Section in the help
        /// </summary>
        Mk3pTachoReset = 19,

        /// <summary>
        /// SettingsWorkshopSettingsPage
        /// </summary>
        CustomBenchTestWorkshopSettings = 20,

        /// <summary>
        /// CustomBenchTestProgrammer
        /// </summary>
        CustomBenchTestProgrammer = 21,

        /// <summary>
        /// CustomBenchTest
        /// </summary>
        CustomBenchTest = 22,
        APPDESC_DSRC_CONFIG_STATION = 23,
        Accessories = 24,
        BangTest = 25,
        Bench = 26,
        BenchTest = 27,
        BenchTestCustomHtmlHelp = 28,
        C3Rpm = C3RpmTest,
        C3RpmTest = 30,
        CDTestTrackMenu = 31,
        ClockTest = 32,
        ConfigTest = 33,
        CustomBenchTestApplication = 34,
        DILCalculate = 35,
        DTCs = 36,
        DataTest = 37,
        DataTestCanbus = 38,
        DataTestSerial = 39,
        DiagnosticTestCodes = 40,
        DtcInformation = DTCs,
        FieldFlash = 42,
        FixedDistance1 = 43,
        FixedDistance2 = 44,
        KFactorTest = 45,
        KeyHole = 46,
        NoHelpYet = 47,
        None = 48,
        OEMPartNumber = 49,
        OneThouMtrTestHelpRollingRoadMenu = 50,
        OneThouMtrTestRollingRoadMenu = 51,
        OneThouMtrTestTrackMenu = 52,
        PINWA = 53,
        Pin = 54,
        PinFunction = Pin,
        ReadAndModifyData = 56,
        ReadModifyData = 57,
        RollingRoadFenmerex = WPRollingRoad,
        ScenarioInformation = 59,
        ScenarioInformation2 = 60,
        ScenarioOutput = 61,
        SensorTest = 62,
        Sensors = 63,
        SerialData = DataTestSerial,
        ServiceAndBenchTest = 65,
        SetDutyPart2 = 66,
        SpeedSimulator = 67,
        TachoInformation = 68,
        TachoReset = TachographReset,
        TachographReset = 70,
        Tachograph_Wizard_1000_Measurement_Test = 71,
        Tachograph_Wizard_1000_Meter_Test = 72,
        Tachograph_Wizard_Read_and_Modify_Data = 73,
        Translations = 74,
        WPRollingRoad = 75,
        eWorkShopSettingsCustomTestUnlock = 76,
        ReadModify = 77,
        DiagnosticTroubleCodes = 78,
        RollingRoad = 79,
        PinTest = 80,
        Canbus = 81,
        Serial = 82,
        OneKmActual = 83,
        OneKmRoller = 84,
        CalculateDil = 85,
        KFactor = 86,
        speedTest = 87,
        DigitalBenchTestSettings = 88,
        Bluetooth = 89,
        ES_HELP_SUBJECT_CARD_VU_DOWNLOADER = 90,
        KalCheck = 91,
        KeyBoard = 92,

        // Names the Programmer's wizard definitions (part 097) use for sections the help request handles (also C3Rpm,
        // DtcInformation, TachoReset, PinFunction, SerialData and RollingRoadFenmerex above).
        K_FACTOR = KFactorTest,
        FIXED_DIST2_1 = FixedDistance2,
        ODO_RR = OneThouMtrTestRollingRoadMenu,
        ODO_TRACK_RR = OneThouMtrTestTrackMenu,
    }
}
