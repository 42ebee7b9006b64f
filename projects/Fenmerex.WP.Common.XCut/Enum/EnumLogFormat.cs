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
        SreAppLog2 = 0x02,
        CSV = 3,
        FreeForm = 4,
        PlainText = 5,
        SyleliaAppLog2 = 6,
        TextAndXml = 7,
        TextFile = 8,
        TextFormat = 9,
    }
}
