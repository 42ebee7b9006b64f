namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    /// <summary>
    /// Error code byte of a Nack frame from the interface box (second data byte; InterfaceComms.HandleNack).
    /// Written from its callers: CardCommsTimeout (0x20) and CardNotPresent (0x21) are the values the card and
    /// tacho download code looks for in "Nack Error Code = 0x.." messages (parts 136, 142); the protocol values
    /// of the other members cannot be read from the code and are numbered in the order InterfaceComms lists them.
    /// </summary>
    public enum NackErrorCodes : byte
    {
        InvalidPacketHeader = 0x01,
        InvalidPacketMessageType = 0x02,
        InvalidPacketParameter = 0x03,
        InternalError = 0x04,
        InvalidPacketChecksum = 0x05,
        CommunicationError = 0x06,
        FirmwareInitialisationFault = 0x07,
        FirmwareWrongDeviceID = 0x08,
        FirmwareNotBlank = 0x09,
        FirmwareUpdateFailed = 0x0A,
        CardCommsTimeout = 0x20,
        CardNotPresent = 0x21,
    }
}
