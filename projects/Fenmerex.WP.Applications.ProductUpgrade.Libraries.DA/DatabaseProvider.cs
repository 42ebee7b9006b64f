// Declared in no part: written from its caller (DetectUsbViewModel, part 100) and the host's registration
// (server, database, ISerialNumberDecryption; part 011). The serial number is read as OptimoDatabaseMigrationTool
// reads it (usp_Device_Select, part 019) and decrypted through the ProductValidationLibrary (164).
using System.Data;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA
{
    public class DatabaseProvider : DataProviderBase, IProductUpgradeDatabaseProvider
    {
        private readonly ISerialNumberDecryption serialNumberDecryption;

        public DatabaseProvider(string serverName, string databaseName, ISerialNumberDecryption serialNumberDecryption)
            : base(serverName, databaseName)
        {
            this.serialNumberDecryption = serialNumberDecryption;
        }

        /// <summary>
        /// The decrypted serial number of the device; empty when none is stored.
        /// </summary>
        public string DecryptedSerialNumber()
        {
            DataTable dt = GetData("usp_Device_Select");
            return dt.Rows.Count > 0 ? serialNumberDecryption.SerialDecrypt(dt.Rows[0]["DeviceSerialNumber"].ToString()) : string.Empty;
        }
    }
}
