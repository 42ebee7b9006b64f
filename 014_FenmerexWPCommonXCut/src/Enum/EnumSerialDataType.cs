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
    }
}
