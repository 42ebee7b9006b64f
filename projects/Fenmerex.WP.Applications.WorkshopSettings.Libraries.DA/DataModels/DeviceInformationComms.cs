/*
 * Carries just a product revision and a software checksum as strings, the same two names
 * DeviceInformation also exposes; both read null until assigned, and nothing validates them.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DeviceInformationComms : IDeviceInformationComms
    {
        private string _productRevision;
        private string _swChecksum;

        public string ProductRevision
        {
            get { return _productRevision; }
            set { _productRevision = value; }
        }

        public string SwChecksum
        {
            get { return _swChecksum; }
            set { _swChecksum = value; }
        }
    }
}
