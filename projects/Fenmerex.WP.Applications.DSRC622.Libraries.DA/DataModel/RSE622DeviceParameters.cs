/*
 * Holds the device date and time as a raw string, stored exactly as given with no parsing or
 * checks; it is null until set.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel
{
    public class RSE622DeviceParameters
    {
        private string _deviceDateTime;

        public string DeviceDateTime
        {
            get
            {
                return _deviceDateTime;
            }
            set
            {
                _deviceDateTime = value;
            }
        }
    }
}
