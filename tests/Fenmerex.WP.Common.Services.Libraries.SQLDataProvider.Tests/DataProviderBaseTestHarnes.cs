/*
 * A test-only subclass of DataProviderBase that calls the inherited data-access methods on behalf
 * of tests. Each public Base-prefixed method passes its stored procedure name, parameter list and,
 * where given, timeout unchanged to the inherited method and returns that result as is.
 */
using System.Collections.Generic;
using System.Data;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider.Test
{
    internal class DataProviderBaseTestHarnes : DataProviderBase
    {
        /// <summary>
        /// Only forwards the server and database names to the base constructor and adds no checks
        /// of its own.
        /// </summary>
        public DataProviderBaseTestHarnes(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// Gives tests a public way to call the inherited GetData and returns its DataTable
        /// unchanged.
        /// </summary>
        public DataTable BaseGetData(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            return GetData(storedProcedureName, parameterList);
        }

        public int BaseExecute(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            return Execute(storedProcedureName, parameterList);
        }

        public int BaseExecuteWithTimeout(string storedProcedureName, List<SyleliaSqlParameter> parameterList, int timeOutInSeconds)
        {
            return ExecuteWithTimeout(storedProcedureName, parameterList, timeOutInSeconds);
        }

        public int BaseExecuteIntScalar(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            return ExecuteIntScalar(storedProcedureName, parameterList);
        }

        public IDictionary<string, object> BaseExecuteWithResults(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            return ExecuteWithResults(storedProcedureName, parameterList);
        }
    }
}
