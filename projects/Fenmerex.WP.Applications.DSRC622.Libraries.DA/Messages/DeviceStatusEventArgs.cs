using System;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    /// <summary>
    /// Card status event args used to send messages from the card driver to the presenter class containing the card status information.
    /// </summary>

    public class DeviceStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Can be null if the sender passes null; no check is made.
        /// </summary>
        private RSE622DeviceStatus _deviceStatus;

        public DeviceStatusEventArgs(RSE622DeviceStatus deviceStatus)
        {
            DeviceStatus = deviceStatus;
        }

        public RSE622DeviceStatus DeviceStatus
        {
            get
            {
                return _deviceStatus;
            }
            set
            {
                _deviceStatus = value;
            }
        }
    }
}
