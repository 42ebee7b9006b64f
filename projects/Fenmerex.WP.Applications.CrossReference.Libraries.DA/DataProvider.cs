/*
 * Runs a stored procedure with the caller's search term and turns each row of the returned table
 * into a CrossReferencedItem. The server and database names given to the constructor are handed to
 * the base class, whose GetData runs the command.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.DA
{
    /// <summary>
    /// Provides data access for looking up cross referenced parts.
    /// </summary>
    public sealed class DataProvider
        : DataProviderBase, ICrossReferenceDataProvider
    {
        #region Constructors

        /// <summary>
        /// Constructor - allows for the connection string to be set to something other then the default.
        /// </summary>
        public DataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Reads every row before returning, so the caller gets a finished list, which is empty
        /// when nothing matches. Each item takes the next number from the shared static Id counter,
        /// so the same part found twice gets two different Ids.
        /// </summary>
        public IEnumerable<ICrossReferencedItem> FindMatching(string searchTerm)
        {
            List<CrossReferencedItem> items = new List<CrossReferencedItem>();

            string commandToExecute = "dbo.usp_CrossReferenced_Items_Select";

            List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter>();
            parameters.Add(new SyleliaSqlParameter("@searchTerm", SqlDbType.NVarChar, searchTerm, ParameterDirection.Input));

            using (var dataTable = this.GetData(commandToExecute, parameters))
            {
                using (var dataReader = dataTable.CreateDataReader())
                {
                    while (dataReader.Read())
                    {
                        // Columns are looked up by name, so their order in the result set does not
                        // matter.
                        string fenmerexPartNo = dataReader.GetString(dataReader.GetOrdinal("FenmerexPartNo"));
                        string competitorPartNo = dataReader.GetString(dataReader.GetOrdinal("CompetitorPartNo"));
                        string vehicleManufacturer = dataReader.GetString(dataReader.GetOrdinal("VehicleManufacturer"));

                        items.Add(new CrossReferencedItem(fenmerexPartNo, competitorPartNo, vehicleManufacturer));
                    }
                }
            }

            // A List of the concrete type can be returned as IEnumerable of the interface because
            // IEnumerable is covariant.
            return items;
        }

        #endregion
    }
}
