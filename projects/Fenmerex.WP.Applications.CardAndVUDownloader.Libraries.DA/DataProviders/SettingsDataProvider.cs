using System;
using System.Collections.Generic;
using System.Data;

using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders
{
    /// <summary>
    /// Caches the current country and the supported list after their first database read, so
    /// database changes made later are not seen by this instance.
    /// </summary>
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        #region Private Variables
        // The current country.
        private CountryType currentCountry = null;

        // The list of supported country.
        private List<CountryType> allSupportedCountry = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Parameterized constructor for the settings data provider.
        /// </summary>
        /// <param name="serverName">Server name to connect to</param>
        /// <param name="databaseName">Database name to connect to</param>
        public SettingsDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// This function gets the CurrentCountry from the data base.
        /// </summary>
        /// <returns>The current country.</returns>
        public CountryType CurrentCountry
        {
            get
            {
                if (currentCountry == null)
                {
                    // Get the data from the database.
                    // This is a singleton record.
                    DataTable dataTable;
                    dataTable = base.GetData("usp_CurrentCountry_Select", null);

                    // An empty result throws instead of caching null. The next access queries the
                    // database again.
                    if(dataTable.Rows.Count < 1)
                    {
                        throw new System.InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }

                    // Create and build the control element.
                    currentCountry = new CountryType(dataTable.Rows[0]);
                }
                return currentCountry;
            }
        }

        /// <summary>
        /// This function gets the CurrentCountry ID from the database
        /// </summary>
        public EnumSupportedCountry CurrentCountryId
        {
            get { return CurrentCountry.CountryId; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This function returns the countryType data for a given country id
        /// </summary>
        /// <param name="countryId">Country Id to retrieve</param>
        /// <returns>CountryType object</returns>
        public CountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId)
        {
            // Declare and build the parameters.
            List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@CountryId", SqlDbType.NVarChar, ((int)countryId), ParameterDirection.Input)
            };

            // Call for the data.
            DataTable dataTable = base.GetData("usp_CountryByCountryId_Select", parameters);
            // The first row is used when more than one comes back. Null means the id was not
            // found.
            if (dataTable.Rows.Count > 0)
            {
                return new CountryType(dataTable.Rows[0]);
            }

            return null;
        }

        /// <summary>
        /// This function gets all supported countries from the data base.
        /// </summary>
        /// <returns>A list of supported county.</returns>
        public List<CountryType> GetAllSupportedCountry()
        {
            // The list is created before the query. If the query throws, the empty list stays
            // cached and is returned by every later call.
            if (allSupportedCountry == null)
            {
                // Make sure the collection is empty.
                allSupportedCountry = new List<CountryType>();

                // Declare the return object.
                DataTable resultTable;

                resultTable = base.GetData("usp_SupportedCountryAll_Select", null);

                foreach (DataRow row in resultTable.Rows)
                {
                    allSupportedCountry.Add(new CountryType(row));
                }
            }
            return allSupportedCountry;
        }
        #endregion
    }
}
