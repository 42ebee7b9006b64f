/*
 * Reads and writes the DSRC connection settings, which are two URLs and two ports, through stored
 * procedures on the DataProviderBase connection. GetDsrcSettings fetches the table and hands it to
 * ReturnDsrcSettings. That method maps only the first row and uses fixed defaults for null columns
 * or an empty result. UpdateDsrcSettings sends all four values in one call, while
 * UpdateDsrcSetting sends the single parameter built by the setting object. Both use the same
 * update procedure but judge success differently.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    /// <summary>
    /// This class uses the SQLDataProvider library to implement IDsrcSettingsDataProvider.
    /// This includes Update and Select DataProvider functions.
    /// </summary>
    public class DsrcSettingsDataProvider : DataProviderBase, IDsrcSettingsDataProvider
    {
        #region Constructor

        /// <summary>
        /// DsrcSettingsDataProvider constructor
        /// </summary>
        /// <param name="serverName">The database server name.</param>
        /// <param name="databaseName">The database name.</param>
        public DsrcSettingsDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #endregion Constructor

        #region DsrcSettingsDataProvider Implementation

        /// <summary>
        /// Return an object populated with the DSRC Settings Table.
        /// </summary>
        /// <returns>The object populated with the DSRC Settings.</returns>
        public IDsrcSettings GetDsrcSettings()
        {
            IDsrcSettings dsrcSettings = new DsrcSettings();

            DataTable dataTable = this.GetData("usp_DsrcSettings_Select", null);

            // ReturnDsrcSettings never returns null, so an empty result table still gives a
            // populated settings object holding the built-in defaults.
            dsrcSettings = ReturnDsrcSettings(dataTable);

            return dsrcSettings;
        }

        /// <summary>
        /// This will update the DsrcSettings with device.
        /// </summary>
        /// <param name="dsrcSettings">The object containing the dsrc settings information.</param>
        /// <returns>True if exactly one row was updated.</returns>
        public bool UpdateDsrcSettings(IDsrcSettings dsrcSettings)
        {
            // Each setting becomes an input parameter: the ports are sent as SqlDbType.Int and the
            // URLs as NVarChar, matching how ReturnDsrcSettings converts them back when reading.
            var dsrcServerUrl = new SyleliaSqlParameter("dsrcServerUrl", SqlDbType.NVarChar, dsrcSettings.DsrcServerUrl, ParameterDirection.Input);
            var dsrcServerPort = new SyleliaSqlParameter("dsrcServerPort", SqlDbType.Int, dsrcSettings.DsrcServerPort, ParameterDirection.Input);
            var webServiceUrl = new SyleliaSqlParameter("webServiceUrl", SqlDbType.NVarChar, dsrcSettings.WebServiceUrl, ParameterDirection.Input);
            var webServicePort = new SyleliaSqlParameter("webServicePort", SqlDbType.Int, dsrcSettings.WebServicePort, ParameterDirection.Input);

            var returnResult = new List<SyleliaSqlParameter>();
            returnResult.Add(dsrcServerUrl);
            returnResult.Add(dsrcServerPort);
            returnResult.Add(webServiceUrl);
            returnResult.Add(webServicePort);

            // Success means the update procedure reported exactly one affected row; zero rows and
            // several rows both give false.
            return this.Execute("usp_DsrcSettings_Update", returnResult) == 1;
        }

        /// <summary>
        /// Builds the settings object from the first row of the select result; any further rows are
        /// ignored.
        /// </summary>
        private static IDsrcSettings ReturnDsrcSettings(DataTable dataTable)
        {
            IDsrcSettings dsrcSettings = new DsrcSettings();

            if (dataTable.Rows.Count > 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                // A DBNull column is overwritten in the DataRow itself with a default, so the
                // conversions below never see DBNull; the caller's DataTable is changed as a side
                // effect.
                if (dataRow["DsrcServerUrl"] is DBNull)
                {
                    dataRow["DsrcServerUrl"] = "http://00.00.00.00";
                }

                if (dataRow["DsrcServerPort"] is DBNull)
                {
                    dataRow["DsrcServerPort"] = 0;
                }

                if (dataRow["WebServiceUrl"] is DBNull)
                {
                    dataRow["WebServiceUrl"] = "http://00.00.00.00";
                }

                if (dataRow["WebServicePort"] is DBNull)
                {
                    dataRow["WebServicePort"] = 0;
                }

                dsrcSettings.DsrcServerUrl = dataRow["DsrcServerUrl"].ToString();
                // Convert.ToInt32 reads either the stored value or the 0 written above; for
                // example a null DsrcServerPort ends up as 0.
                dsrcSettings.DsrcServerPort = Convert.ToInt32(dataRow["DsrcServerPort"]);
                dsrcSettings.WebServiceUrl = dataRow["WebServiceUrl"].ToString();
                dsrcSettings.WebServicePort = Convert.ToInt32(dataRow["WebServicePort"]);
            }
            else
            {
                // With no rows the defaults differ from the null-column case in one place:
                // WebServicePort is 8131 here, but 0 when a row exists with a null port.
                dsrcSettings.DsrcServerUrl = "http://00.00.00.00";
                dsrcSettings.DsrcServerPort = 0;
                dsrcSettings.WebServiceUrl = "http://00.00.00.00";
                dsrcSettings.WebServicePort = 8131;
            }

            return dsrcSettings;
        }

        #endregion DsrcSettingsDataProvider Implementation

        /// <summary>
        /// Updates one setting by passing only the parameter that the setting object builds; unlike
        /// UpdateDsrcSettings, any positive row count counts as success.
        /// </summary>
        public bool UpdateDsrcSetting(IIndividualSetting individualSetting)
        {
            var parameter = individualSetting.ReturnDatabaseParameter();

            var returnResult = new List<SyleliaSqlParameter> { parameter };
            return this.Execute("usp_DsrcSettings_Update", returnResult) > 0;
        }
    }
}
