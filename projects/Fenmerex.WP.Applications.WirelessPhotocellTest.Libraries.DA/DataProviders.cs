// No part holds the WirelessPhotocellTest DA: the host (141) registers these two with the workshop database, in the
// namespaces it imports; the model (114) takes both and calls nothing on them.
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA
{
    /// <summary>Data access for the wireless photocell test.</summary>
    public class DatabaseProvider : DataProviderBase, IWirelessPhotocellTestDatabaseProvider
    {
        public DatabaseProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }
    }
}

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.DataProviders
{
    /// <summary>Data access for the workshop settings.</summary>
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        public SettingsDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }
    }
}
