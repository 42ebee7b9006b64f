/*
 * Event arguments with no data, which only signal that something changed.
 */
using System;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models
{
    public class UsbStateChangedEventArgs : EventArgs
    {
    }
}
