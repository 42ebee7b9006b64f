using System.Collections.Generic;

namespace Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models
{
    /// <summary>
    /// Finds the installers on the connected drives (UsbManagerModel).
    /// </summary>
    public interface IUsbManagerModel
    {
        int ValidInstallersFound { get; set; }

        List<string> GetDeviceConnectedWithValidInstallers();
    }
}
