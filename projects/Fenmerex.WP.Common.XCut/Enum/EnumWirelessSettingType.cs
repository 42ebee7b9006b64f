namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Additional Definition for EnumWirelessSettingType.
    /// </summary>
    public enum EnumWirelessSettingType
    {
        /// <summary>
        /// The pan identifier
        /// </summary>
        PanId,

        /// <summary>
        /// The channel
        /// </summary>
        Channel,

        /// <summary>
        /// The revision
        /// </summary>
        Revision,
        ChanId = Channel,
        WirelessChanID = Channel,
        WirelessPanID = PanId,
    }
}
