namespace Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders
{
    using System.Collections.Generic;

    /// <summary>
    /// The paired Bluetooth classic devices (implemented by BluetoothClassicDeviceDataProvider, part 131).
    /// </summary>
    public interface IBluetoothClassicDeviceDataProvider
    {
        List<(string Name, long Address)> GetBluetoothDevices();
    }
}
