namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumerated types of countdown timer count direction
    /// </summary>
    public enum TimerCountDirection
    {
        /// <summary>
        /// The timer counts upwards with positive integers. A Speedo in timer form
        /// </summary>
        Ascending = 0,

        /// <summary>
        /// The timer counts downwards with negative integers. A traditional countdown timer.
        /// </summary>
        Descending = 1
    }
}
