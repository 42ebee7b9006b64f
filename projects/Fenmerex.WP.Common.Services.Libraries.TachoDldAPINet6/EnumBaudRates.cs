namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6
{
    /// <summary>
    /// Baud rate identifiers of the download protocol's Verify Baud Rate request (the byte sent
    /// after 0x87 0x01 0x01). Download offers them in ascending order.
    /// </summary>
    public enum EnumBaudRates : byte
    {
        Bd9600 = 0x01,
        Bd19200 = 0x02,
        Bd38400 = 0x03,
        Bd57600 = 0x04,
        Bd115200 = 0x05,
    }
}
