namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Additional Definition for EnumSupportedSensorPulsesPerRevType.
    /// </summary>
    public enum EnumSupportedSensorPulsesPerRevType
    {
        /// <summary>
        /// The two pulses per rev
        /// </summary>
        TwoPulsesPerRev = 2,

        /// <summary>
        /// The eight pulses per rev
        /// </summary>
        EightPulsesPerRev = 8
    }
}
