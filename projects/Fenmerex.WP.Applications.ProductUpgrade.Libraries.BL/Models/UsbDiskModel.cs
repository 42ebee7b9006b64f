/*
 * Holds one disk's details as plain settable properties with no logic, so nothing here keeps
 * related values, such as TotalSize and AvailableFreeSpace, consistent with each other.
 */
using Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models
{
    public class UsbDiskModel : IUsbDiskModel
    {
        #region Implementation of IUsbDiskModel

        public bool HasUpgradeFile { get; set; }
        public string DeviceName { get; set; }
        public long TotalSize { get; set; }
        public long AvailableFreeSpace { get; set; }
        public string DriveFormat { get; set; }
        public bool IsReady { get; set; }
        public string DriveLetter { get; set; }
        public string DeviceId { get; set; }

        #endregion
    }
}
