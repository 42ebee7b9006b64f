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
        EightPulsesPerRev = 8,
        E_double_Pulses_Per_Revolution = 9,
        E_eight_Pulses_Per_Revolution = 10,
        PULSE1_2 = 11,
        PULSE1_8 = 12,
        Pulse2PerRev = 13,
        Pulse8PerRev = 14,
        PULSES_PER_REV_2000 = 15,
    }
}
