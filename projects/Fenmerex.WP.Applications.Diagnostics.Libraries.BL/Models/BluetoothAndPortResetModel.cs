// Declared in no part: unpairs the Bluetooth devices that BluetoothClassicDeviceDataProvider (part 131) finds, through
// the Windows Bluetooth API.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class BluetoothAndPortResetModel : IBluetoothAndPortResetModel
    {
        private readonly IBluetoothClassicDeviceDataProvider dataProvider;

        public BluetoothAndPortResetModel(IBluetoothClassicDeviceDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }

        public List<(string, bool)> UnpairBluetoothDevices()
        {
            return dataProvider.GetBluetoothDevices().Select(device =>
            {
                ulong address = (ulong)device.Address;
                return (device.Name, BluetoothRemoveDevice(ref address) == 0);
            }).ToList();
        }

        /// <summary>BLUETOOTH_ADDRESS is a 64-bit union; 0 (ERROR_SUCCESS) means the device was removed.</summary>
        [DllImport("BluetoothAPIs.dll", SetLastError = true)]
        private static extern uint BluetoothRemoveDevice(ref ulong address);
    }
}
