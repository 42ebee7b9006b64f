/*
 * Exposes the correction value table as a raw DataTable and updates one cell of it at a time
 * through stored procedures. The update names the cell by column name and row index. Unlike most
 * providers here, it returns the affected-row count itself rather than a bool, leaving the success
 * test to the caller.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class IxladexCorrectionTableDataProvider : DataProviderBase, IIxladexCorrectionTableDataProvider
    {
        public IxladexCorrectionTableDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        public DataTable GetIxladexCorrectionTable()
        {
            return GetData("usp_IxladexCorrectionValues_Select", null);
        }

        public int UpdateIxladexCorrectionTable(string columnName, byte rowIndex, ushort correctionValue)
        {
            const string sql = "usp_IxladexCorrectionValues_Update";

            var parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@columnName", SqlDbType.NVarChar, columnName, ParameterDirection.Input),
                new SyleliaSqlParameter("@tyreSize", SqlDbType.TinyInt, rowIndex, ParameterDirection.Input),
                new SyleliaSqlParameter("@correctionValue", SqlDbType.SmallInt, correctionValue, ParameterDirection.Input)
            };

            var result = Execute(sql, parameterList);

            return result;
        }
    }
}
