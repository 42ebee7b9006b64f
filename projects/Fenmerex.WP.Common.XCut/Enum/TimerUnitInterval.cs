namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumerated types of countdown timer interval
    /// </summary>
    public enum TimerUnitInterval
    {
        /// <summary>
        /// The timer counts in seconds
        /// </summary>
        Second = 0,

        /// <summary>
        /// The timer counts in steps of five seconds
        /// </summary>
        FiveSeconds = 1,

        /// <summary>
        /// The timer counts in minutes
        /// </summary>
        Minute = 2,
        Seconds = 3,
    }
}
