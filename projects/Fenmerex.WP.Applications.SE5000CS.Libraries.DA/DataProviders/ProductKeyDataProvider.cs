using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    /// <summary>
    /// Product-key storage registered by the SE5000CS host (138) for ProductKeyModel (002); no part holds it.
    /// The device serial number is read with usp_Device_Select (as part 019 does) and returned as stored (encrypted):
    /// ProductKeyModel decrypts it. The keys are read and written per product id through stored procedures.
    /// </summary>
    public class ProductKeyDataProvider : DataProviderBase, IProductKeyDataProvider
    {
        public ProductKeyDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        public string GetSerialNumber()
        {
            DataTable dt = GetData("usp_Device_Select", null);
            return dt.Rows.Count == 0 ? null : dt.Rows[0]["DeviceSerialNumber"].ToString();
        }

        public string GetProductKey(byte productId)
        {
            DataTable dt = GetData("usp_ProductKey_Select", new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@productId", SqlDbType.TinyInt, productId)
            });
            return dt.Rows.Count == 0 ? null : dt.Rows[0]["ProductKey"].ToString();
        }

        public bool StoreProductKey(byte productId, string productKey)
        {
            return Execute("usp_ProductKey_Update", new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@productId", SqlDbType.TinyInt, productId),
                new SyleliaSqlParameter("@productKey", SqlDbType.NVarChar, productKey)
            }) > 0;
        }
    }
}
