namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Enumeration of the possible serial data types
    /// </summary>
    public enum EnumSerialDataType
    {
        /// <summary>
        /// Default Value
        /// </summary>
        Unrecognized = 0x00,

        /// <summary>
        ///     Serial Data Type for Digital (PIA) Format
        /// </summary>
        Digital = 0x01,

        /// <summary>
        ///     Serial Data Type for Analog (DAC) Format
        /// </summary>
        Analog = 0x02,

        /// <summary>
        ///     Serial Data Type for Extended analog and digital format (WP24SP only)
        /// </summary>
        Extended = 0x03,

        /// <summary>
        ///     Serial Data Type for DTCO Data Format 
        /// </summary>
        Serial8300 = 0x04,
        // The serial data test's frames: the provider names them by length (Radio 16 bytes, Gps 12, FMS 25, MsgBoard
        // 45-48), the parser decodes them by layout and the page shows them by row kind; each trio is one kind.
        Calibration = 5,
        ExtAnalog = 6,
        FMS = RslBasic,
        Gmt180DataRateData = ExtAnalog,
        Gmt180TimeDateSpeedOdoData = RslBasic,
        Gps = ExtAnalog,
        Medium = 11,
        MsgBoard = Digital,
        NdsTimeDateSpeedData = RslAnalog,
        Radio = RslAnalog,
        RslAnalog = 15,
        RslBasic = 16,
        Short = 17,
        TachoStatusLegLengthLegacyMode = 18,
        TimeDateSpeedOdoData = Digital,
        Unknown = Unrecognized,
        UnknownData = Unrecognized,
        Unsupported = 22,
    }
}
