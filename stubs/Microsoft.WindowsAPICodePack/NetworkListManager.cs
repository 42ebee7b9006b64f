// Stand-in for Microsoft.WindowsAPICodePack.Net (Windows API Code Pack network list manager, a COM wrapper over
// INetworkListManager). Only the members WorkshopSettings calls. Networks are taken from the .NET network interfaces
// that are up; "connected to the internet" means the interface has an IPv4/IPv6 gateway.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Microsoft.WindowsAPICodePack.Net
{
    [Flags]
    public enum NetworkConnectivityLevels
    {
        Connected = 1,
        Disconnected = 2,
        All = 3
    }

    public class Network
    {
        public string Description { get; internal set; }
        public bool IsConnectedToInternet { get; internal set; }
    }

    public static class NetworkListManager
    {
        public static IEnumerable<Network> GetNetworks(NetworkConnectivityLevels level)
        {
            var networks = new List<Network>();
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                var connected = nic.OperationalStatus == OperationalStatus.Up;
                if (connected ? (level & NetworkConnectivityLevels.Connected) == 0 : (level & NetworkConnectivityLevels.Disconnected) == 0)
                    continue;
                networks.Add(new Network
                {
                    Description = nic.Description,
                    IsConnectedToInternet = connected && nic.GetIPProperties().GatewayAddresses.Any()
                });
            }
            return networks;
        }
    }
}
