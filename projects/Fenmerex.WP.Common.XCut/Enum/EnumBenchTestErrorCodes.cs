namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Error codes for bench test
    /// </summary>
    public enum EnumBenchTestErrorCodes : byte
    {
        /// <summary>
        /// There are no reference time left in the odometer
        /// </summary>
        ReferenceTimeHasPassed = 0x01,
        /// <summary>
        /// Can't get the odometer time
        /// </summary>
        NoTimeRead = 0x02
    }

}
