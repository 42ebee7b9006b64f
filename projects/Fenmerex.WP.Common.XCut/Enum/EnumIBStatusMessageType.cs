namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Status types that can be received by the interface board
    /// </summary>
    public enum EnumIBStatusMessageType : byte
    {
        /// <summary>
        ///     Software version sent back
        /// </summary>
        SoftwareVersion = 0x01,

        /// <summary>
        ///     Checksum returned
        /// </summary>
        Checksum = 0x02,

        /// <summary>
        ///     Temperature of C8051
        /// </summary>
        Temperature = 0x03,
        IBStatusBatVoltageType = Temperature,
        IBStatusHexMessageType = Checksum,
        IBStatusTextMessageType = SoftwareVersion,
    }
}
