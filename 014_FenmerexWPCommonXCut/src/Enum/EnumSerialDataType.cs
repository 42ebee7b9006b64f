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
        Calibration = 5,
        ExtAnalog = 6,
        FMS = 7,
        Gmt180DataRateData = 8,
        Gmt180TimeDateSpeedOdoData = 9,
        Gps = 10,
        Medium = 11,
        MsgBoard = 12,
        NdsTimeDateSpeedData = 13,
        Radio = 14,
        RslAnalog = 15,
        RslBasic = 16,
        Short = 17,
        TachoStatusLegLengthLegacyMode = 18,
        TimeDateSpeedOdoData = 19,
        Unknown = Unrecognized,
        UnknownData = Unrecognized,
        Unsupported = 22,
    }
}
