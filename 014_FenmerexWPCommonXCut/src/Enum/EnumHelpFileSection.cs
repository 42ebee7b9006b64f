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
        CustomBenchTest = 22
    }
}
