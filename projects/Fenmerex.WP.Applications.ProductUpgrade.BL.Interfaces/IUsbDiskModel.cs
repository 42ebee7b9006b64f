/*
 * Describes one removable disk through settable properties: its name, id and drive letter, total
 * and free size as longs, drive format, readiness, and whether an upgrade file is present.
 */
namespace Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models
{
    /// <summary>
    /// One disk (UsbDiskModel); also the wizard's model (ProductUpgradeWizardDefinition).
    /// </summary>
    public interface IUsbDiskModel
    {
        bool HasUpgradeFile { get; set; }
        string DeviceName { get; set; }
        long TotalSize { get; set; }
        long AvailableFreeSpace { get; set; }
        string DriveFormat { get; set; }
        bool IsReady { get; set; }
        string DriveLetter { get; set; }
        string DeviceId { get; set; }
    }
}
