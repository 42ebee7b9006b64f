/*
 * Lists Bluetooth devices known to Windows Management Instrumentation as name and numeric address
 * pairs. It scans every Plug and Play entity, keeps those whose PNPClass is "Bluetooth" and whose
 * first hardware ID starts with the BTHENUM device prefix, and parses the address from the end of
 * that ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.DA.DataProviders
{
    public class BluetoothClassicDeviceDataProvider : IBluetoothClassicDeviceDataProvider
    {
        public List<(string Name, long Address)> GetBluetoothDevices()
        {
            var result = new List<(string, long)>();

            var btDevices = new ManagementObjectSearcher("root\\CIMV2",
                "SELECT * FROM Win32_PnPEntity").Get();
            foreach (var device in btDevices)
            {
                var pnpClass = device.Properties["PNPClass"].Value?.ToString();
                if (pnpClass != null && pnpClass == "Bluetooth")
                {
                    // Only the first hardware ID in the array is examined.
                    var hardwareId = (device.Properties["HardwareID"].Value as string[])
                        .First();
                    var name = device.Properties["Caption"].Value?.ToString();

                    if (hardwareId != null && hardwareId.StartsWith(@"BTHENUM\Dev_"))
                    {
                        // The last 12 characters are read as hexadecimal, so an ID ending in
                        // "0000000000FF" gives 255; 12 hex digits are 48 bits and fit in a long.
                        var addressHexString = LastSubstring(hardwareId, 12);
                        var addressLong = Convert.ToInt64(addressHexString, 16);
                        result.Add((name, addressLong));
                    }
                }
            }

            return result;
        }

        private static string LastSubstring(string text, int cnt) => text.Substring(text.Length - cnt);
    }
}
