/*
 * Carries no data; the raising of the event is the whole message.
 */
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class BluetoothConnectionEventArgs : EventArgs 
    {
        public BluetoothConnectionEventArgs()
        {
        }
    }
}
