/*
 * Empty implementation of the items model interface; it holds no state and does no work.
 */
namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.BL.Models
{
    using Fenmerex.WP.Applications.WirelessBrake.BL.Interfaces.Models;

    public class WirelessBrakeItemsModel: IWirelessBrakeItemsModel
    {
        public WirelessBrakeItemsModel()
        {
        }
    }
}
