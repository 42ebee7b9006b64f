/*
 * Groups one device's status and parameters so both travel together. Either reference stays null
 * until assigned, so readers should check it before dereferencing.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel
{
    public class RSE622DeviceProperties
    {
        private RSE622DeviceStatus _deviceStatus;
        private RSE622DeviceParameters _deviceParameters;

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

        public RSE622DeviceParameters DeviceParameters
        {
            get
            {
                return _deviceParameters;
            }
            set
            {
                _deviceParameters = value;
            }
        }
    }
}
