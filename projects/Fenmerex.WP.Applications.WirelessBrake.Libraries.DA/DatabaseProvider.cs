using System;
using System.Data;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA
{
    /// <summary>
    /// Provides Data Access methods for the Wireless Brake I Application
    /// </summary>
    public class DatabaseProvider : DataProviderBase, IWirelessBrakeDatabaseProvider
    {
        /// <summary>
        /// Constructor for the Wireless Brake I DataProvider
        /// </summary>
        /// <param name="serverName">The server name</param>
        /// <param name="databaseName">The database name</param>
        public DatabaseProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// Retrieves the RbtType selected by Calibration set
        /// </summary>
        /// <returns>(String) variable with the RbtType selected</returns>
        public string GetRbtType()
        {
            // The procedure takes no parameters; a null parameter list is passed as is to the base
            // GetData.
            DataTable dt = base.GetData("usp_RollingRoadSelected_Select", null);

            // Exactly one row is required; zero rows or several rows both fall through to the
            // empty string.
            if (dt.Rows.Count == 1)
            {
                // A database NULL in the column is treated the same as no row and yields the empty
                // string.
                if (dt.Rows[0]["RollingRoadType"] != DBNull.Value)
                {
                    return dt.Rows[0]["RollingRoadType"].ToString();
                }
            }
            // Callers get an empty string rather than null when no single selected type is found.
            return string.Empty;
        }
    }
}
