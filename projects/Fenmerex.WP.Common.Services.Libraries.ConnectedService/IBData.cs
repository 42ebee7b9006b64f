/*
 * Carries one reading from the board: two firmware strings plus the wireless PAN and channel
 * numbers.
 */
namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    internal class IBData
    {
        public string IBFirmware { get; set; }
        public string WirelessFirmware { get; set; }
        public int PanId { get; set; }
        public int ChannelId { get; set; }
    }
}
