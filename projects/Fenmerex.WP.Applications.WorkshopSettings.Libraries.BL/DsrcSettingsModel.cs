/*
 * Hands DSRC settings reads and updates straight to the injected data provider without validation
 * or caching, and separately reports this machine's first IPv4 address as resolved through DNS.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class DsrcSettingsModel : IDsrcSettingsModel
    {
        private IDsrcSettingsDataProvider dsrcSettingsDataProvider;

        public DsrcSettingsModel(IDsrcSettingsDataProvider dsrcSettingsDataProvider)
        {
            this.dsrcSettingsDataProvider = dsrcSettingsDataProvider;
        }

        public IDsrcSettings GetDsrcSettings()
        {
            return dsrcSettingsDataProvider.GetDsrcSettings();
        }

        public void UpdateDsrcSettings(IDsrcSettings dsrcSettings)
        {
            dsrcSettingsDataProvider.UpdateDsrcSettings(dsrcSettings);
        }

        public string GetMyIpAddress()
        {
            IPAddress ip;

            var host = Dns.GetHostName();
            var address = Dns.GetHostAddresses(host);
            // Keeps only InterNetwork (IPv4) addresses and drops any IPv6 entries the host
            // resolves to.
            var ips = address.Where(addr => addr.AddressFamily == AddressFamily.InterNetwork);
            ip = ips.First();
            
            return ip.ToString();
        }
    }
}
