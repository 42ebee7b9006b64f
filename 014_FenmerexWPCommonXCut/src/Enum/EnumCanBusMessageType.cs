namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// What CAN Bus message type is being passed in
    /// </summary>
    public enum EnumCanBusMessageType : byte
    {
        /// <summary>
        /// Standard CAN message type
        /// </summary>
        StandardMessageType = 0x00,
        /// <summary>
        /// Extended message with bout standard message details
        /// </summary>
        ExtendedMessageType = 0x01,
        Base = 2,
        Extended = 3,
        None = 4,
        Normal = 5,
    }
}
