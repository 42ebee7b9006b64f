namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Bench Test Driver Duty
    /// </summary>
    public enum EnumBenchTestDriverDuty
    {
        /// <summary>
        /// Drive state
        /// </summary>
        Drive = 0,
        /// <summary>
        /// Rest state
        /// </summary>
        Rest = 1,
        /// <summary>
        /// Other work state
        /// </summary>
        Work = 2,
        /// <summary>
        /// Available state
        /// </summary>
        Available = 3
    }
}
