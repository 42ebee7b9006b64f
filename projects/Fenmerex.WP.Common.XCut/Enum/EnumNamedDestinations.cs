namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Named Destinations within the help displayed within the Explorer (these will be replaced with actual NDs in the final doc)
    /// </summary>
    public enum EnumNamedDestinations
    {
        /// <summary>
        /// CustomBenchTestSetup
        /// </summary>
        CustomBenchTestSetup = 0,

        /// <summary>
        /// SetupLanguageScreen
        /// </summary>
        SetupLanguageScreen = 1,

        /// <summary>
        /// SetupWorkshopSettings
        /// </summary>
        SetupWorkshopSettingsScreen = 2,

        /// <summary>
        /// SetupEnterPin
        /// </summary>
        SetupEnterPin = 3,

        /// <summary>
        /// SetupSelectCustom
        /// </summary>
        SetupSelectCustom = 4,

        /// <summary>
        /// SetupEnterSteps
        /// </summary>
        SetupEnterSteps = 5,

        /// <summary>
        /// SetupDeletingSteps
        /// </summary>
        SetupDeletingSteps = 6,

        /// <summary>
        /// SetupDutyTimeSettings
        /// </summary>
        SetupDutyTimeSettings = 7,

        /// <summary>
        /// SetupEnterDuties
        /// </summary>
        SetupEnterDuties = 8,

        /// <summary>
        /// SetupComplete
        /// </summary>
        SetupComplete = 9,

        /// <summary>
        /// BenchTestRoundFacedTachographs
        /// </summary>
        BenchTestRoundFacedTachographs = 10,

        /// <summary>
        /// BenchTestTachometerProgramming
        /// </summary>
        BenchTestTachographProgrammingScreen = 11,

        /// <summary>
        /// Bench Test - Page 1
        /// </summary>
        BenchTestScreen1 = 12,

        /// <summary>
        /// Bench Test - Page 2
        /// </summary>
        BenchTestScreen2 = 13,

        /// <summary>
        /// Bench Test - Page 3
        /// </summary>
        BenchTestScreen3 = 14,

        /// <summary>
        /// Bench Test - Page 4
        /// </summary>
        BenchTestScreen4 = 15,

        /// <summary>
        /// Bench Test - Page 5
        /// </summary>
        BenchTestScreen5 = 16,

        /// <summary>
        /// Bench Test - Page 6
        /// </summary>
        BenchTestScreen6 = 17,

        /// <summary>
        /// To be used in radio testers with Square screens (potentially Dutch or Swedish), where the 2nd half of the 
        /// test had another page
        /// </summary>
        BenchTestRadioSized1 = 18,

        /// <summary>
        /// To be used in radio testers with Square screens (potentially Dutch or Swedish), where the 2nd half of the 
        /// test had another page
        /// </summary>
        BenchTestRadioSized2 = 19,
        CBTRun_en = 20,
        Key_en = 21,
        M1N1_ProgNTest = 22,
        MKIII_ProgNTest = 23,
    }
}
