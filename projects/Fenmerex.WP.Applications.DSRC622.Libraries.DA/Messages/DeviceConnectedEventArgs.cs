using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    /// <summary>
    /// Device Status Event Args used to send message from the card driver to the presenter class saying that the RSE622 is connected.
    /// </summary>

    public class DeviceConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// True when the reader is reported as connected.
        /// </summary>
        private bool _deviceConnected;

        public DeviceConnectedEventArgs(bool deviceConnected)
        {
            DeviceConnected = deviceConnected;
        }

        public bool DeviceConnected
        {
            get
            {
                return _deviceConnected;
            }
            set
            {
                _deviceConnected = value;
            }
        }
    }
}
