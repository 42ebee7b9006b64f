using System.Data;
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    /// <summary>
    /// This class uses the SQLDataProvider library to implement IPinNumberDataProvider.
    /// This includes Update and Select DataProvider functions.
    /// </summary>
    public class PinNumberStorageDataProvider : DataProviderBase, IPinNumberStorageDataProvider
    {
        #region Constructor

        /// <summary>
        /// PinNumber Datastorage constructor
        /// </summary>
        /// <param name="serverName">The database server name.</param>
        /// <param name="databaseName">The database name.</param>
        public PinNumberStorageDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        #endregion Constructor

        #region IPinNumberDataProvider Implementation

        /// <summary>
        /// The select must return exactly three rows, in a fixed order; the workshop PIN is row 0
        /// and the custom bench PIN is row 1.
        /// </summary>
        public string ReturnWorkshopPinNumber()
        {
            string result = string.Empty;
            DataTable dataTable = GetData("usp_PinNumber_Select", null);
            if (dataTable.Rows.Count == 3)
            {
                // The indexer never returns null for an existing column, so this check always
                // passes; a DBNull value comes back as an empty string from ToString.
                if (dataTable.Rows[0]["PinNumber"] != null)
                {
                    result = dataTable.Rows[0]["PinNumber"].ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// count must be 0, 1 or 2 when three rows are returned, or the Rows indexer throws.
        /// </summary>
        public string ReturnWorkshopPinNumber(byte count)
        {
            string result = string.Empty;
            DataTable dataTable = GetData("usp_PinNumber_Select", null);
            if (dataTable.Rows.Count == 3)
            {
                if (dataTable.Rows[count]["PinNumber"] != null)
                {
                    result = dataTable.Rows[count]["PinNumber"].ToString();
                }
            }
            return result;
        }

        public string ReturnCustomBenchPinNumber()
        {
            string result = string.Empty;
            DataTable dataTable = GetData("usp_PinNumber_Select", null);
            if (dataTable.Rows.Count == 3)
            {
                if (dataTable.Rows[1]["PinNumber"] != null)
                {
                    result = dataTable.Rows[1]["PinNumber"].ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// This returns all details held within the CardDetail table.
        /// </summary>
        /// <returns>All the details</returns>
        public DataTable GetAllCardDetails()
        {
            return GetData("usp_AllCardDetails_Select");
        }

        /// <summary>
        /// This returns everything stored for the specific card id.
        /// </summary>
        /// <returns>Complete list of all available info</returns>
        public DataTable GetCardDetails(int id)
        {
            string storedProcedure = "usp_CardDetails_Select";
            var parameters = new List<SyleliaSqlParameter>();
            parameters.Add(new SyleliaSqlParameter("@cardId", SqlDbType.Int, id, ParameterDirection.Input));

            return GetData(storedProcedure, parameters);
        }

        /// <summary>
        /// This changes the details assigned to a specific card Id.
        /// </summary>
        /// <returns>The result of the update.</returns>
        public int SetCardDetails(int id, string cardHolderName, string pinCode)
        {
            string storedProcedure = "usp_CardDetails_Update";

            var parameters = new List<SyleliaSqlParameter>();
            parameters.Add(new SyleliaSqlParameter("@cardId", SqlDbType.Int, id, ParameterDirection.Input));
            parameters.Add(new SyleliaSqlParameter("@cardHolderName", SqlDbType.NVarChar, cardHolderName, ParameterDirection.Input));
            parameters.Add(new SyleliaSqlParameter("@cardPinCode", SqlDbType.NVarChar, pinCode, ParameterDirection.Input));

            return Execute(storedProcedure, parameters);
        }

        #endregion  IPinNumberDataProvider Implementation
    }
}
