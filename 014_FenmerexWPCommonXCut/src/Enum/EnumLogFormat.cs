namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     SRE Log formats. New log formats can be added
    /// </summary>
    public enum EnumLogFormat
    {
        /// <summary>
        ///     Sre log format 1
        /// </summary>
        SreAppLog1 = 0x01,

        /// <summary>
        ///     Sre App Log 2
        /// </summary>
        SreAppLog2 = 0x02
    }
}
