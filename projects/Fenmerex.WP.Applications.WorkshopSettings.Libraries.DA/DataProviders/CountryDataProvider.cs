/*
 * Reads and writes country settings through stored procedures on the database given to the
 * DataProviderBase constructor. UpdateCountry stores one country reference, ReturnSelectedCountry
 * reads the current one and ReturnSupportedCountries lists all choices. Both read paths map the
 * CountryDesc and CountryId columns onto Country objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class CountryDataProvider : DataProviderBase, ICountryDataProvider
    {
        public CountryDataProvider(String serverName, String databaseName) : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// Only CountryRef is sent, typed as SmallInt, and the description is not stored.
        /// </summary>
        public bool UpdateCountry(ICountry country)
        {
            var parameters = new List<SyleliaSqlParameter>
                             {
                                 new SyleliaSqlParameter("countryRef", SqlDbType.SmallInt, country.CountryRef, ParameterDirection.Input),
                             };

            var retVal = Execute("usp_CurrentCountry_Update", parameters);
            // Success means Execute returned exactly 1, and any other value, including 0, gives
            // false.
            return retVal == 1;
        }

        public IList<ICountry> ReturnSupportedCountries()
        {
            // The procedure takes no parameters, so null is passed in place of a list.
            var dataTable = GetData("usp_SupportedCountryAll_Select", null);
            return BuildCountryList(dataTable);
        }

        public ICountry ReturnSelectedCountry()
        {
            var country = new Country();
            var dataTable = GetData("usp_CurrentCountry_Select", null);

            // With no current-country row the result is still a Country, never null: it has an
            // empty description and reference 0, which callers can test for.
            if (dataTable.Rows.Count < 1)
            {
                country.CountryDescription = String.Empty;
                country.CountryRef = 0;
            }
            else
            {
                // Only the first row is read when the procedure returns several.
                country.CountryDescription = dataTable.Rows[0]["CountryDesc"].ToString();
                country.CountryRef = Convert.ToInt32(dataTable.Rows[0]["CountryId"]);
            }
            
            return country;
        }

        private static IList<ICountry> BuildCountryList(DataTable dataTable)
        {
            var retVal = new List<ICountry>();

            foreach (DataRow row in dataTable.Rows)
            {
                var country = new Country();
                // A row that fails this check is still added as a Country with default values, so
                // the list keeps one entry per row.
                if (row["CountryDesc"] != null && row["CountryId"] != null)
                {
                    country.CountryDescription = row["CountryDesc"].ToString();
                    country.CountryRef = Convert.ToInt32(row["CountryId"]);
                }
                retVal.Add(country);
            }

            return retVal;
        }
    }
}
