using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    /// <summary>
    /// This class uses the SQLDataProvider library to implement IDeviceInformationDatabaseDataProvider.
    /// This includes Select DataProvider functions.
    /// </summary>
    public class DeviceInformationDatabaseDataProvider : DataProviderBase, IDeviceInformationDatabaseDataProvider
    {
        #region Constructor

        /// <summary>
        /// DeviceInformationDatabase DataProvider constructor
        /// </summary>
        /// <param name="serverName">The database server name.</param>
        /// <param name="databaseName">The database name.</param>
        public DeviceInformationDatabaseDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        #endregion Constructor

        #region IDeviceInformationDataProvider Implementation

        /// <summary>
        /// This will fetch all of the database device informaition
        /// </summary>
        /// <returns>The object populated with the stored device information.</returns>
        public IDeviceInformationDatabase ReturnDeviceInformation()
        {
            IDeviceInformationDatabase result = new DeviceInformationDatabase();

            DataTable dataTable = GetData("usp_DeviceInformation_Select");

            // Fields are filled only when exactly one row comes back; otherwise the object keeps
            // its construction defaults.
            if (dataTable.Rows.Count == 1)
            {
                // The null check is always true for an existing column, so a DBNull value becomes
                // an empty string through ToString, and a missing column would throw instead.
                result.Language = (dataTable.Rows[0]["SelectedLanguage"] != null) ? dataTable.Rows[0]["SelectedLanguage"].ToString() : string.Empty;
                result.Country = (dataTable.Rows[0]["SelectedCountry"] != null) ? dataTable.Rows[0]["SelectedCountry"].ToString() : string.Empty;
                result.RollingRoadTestSpeed = (dataTable.Rows[0]["RollingRoadSpeed"] != null) ? dataTable.Rows[0]["RollingRoadSpeed"].ToString() : string.Empty;
                result.FixedDistance1 = (dataTable.Rows[0]["FixedDistance1"] != null) ? dataTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;
                result.FixedDistance2 = (dataTable.Rows[0]["FixedDistance2"] != null) ? dataTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
            }
            return result;
        }

        #endregion IDeviceInformationDatabaseDataProvider Implementation
    }
}
