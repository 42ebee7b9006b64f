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
        // The names the CAN providers set (Base, Normal: 11-bit identifiers; Extended) and the parsers test (None: an
        // 11-bit identifier, read from the top two identifier bytes).
        Base = StandardMessageType,
        Extended = ExtendedMessageType,
        None = StandardMessageType,
        Normal = StandardMessageType,
    }
}
