/*
 * Handler that takes only the event arguments and no sender parameter.
 */
namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models
{
    public delegate void UsbStateChangedEventHandler(UsbStateChangedEventArgs e);
}
