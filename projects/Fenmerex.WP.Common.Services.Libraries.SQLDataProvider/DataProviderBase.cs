using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider
{
    /// <summary>
    /// Abstract base class responsible for providing core SQL functionality used by SYLELIA data provider classes.  Handlies acquiring a connection object, processing it and then disposing of it in all cases – exception or no.
    /// </summary>
    public abstract class DataProviderBase
    {
        /// <summary>
        /// The template used to compose the connection string to the SQL server and database – its values are supplied via the Unity inversion of control container.
        /// </summary>
        private const string ConnectionStringTemplate = "Server={0};Integrated Security=true;Initial Catalog={1}";

        /// <summary>
        /// The exception message template used to produce an exception message in the event of a SQL related exception when attempting to process a SQL request.
        /// </summary>
        private const string ExceptionMessageTemplate = "Error connecting to, or retrieving data from, database. ConnectionString = 'Server={0};Integrated Security=true;Database={1}'";

        /// <summary>
        /// A value in seconds of the time that should be allowed to elapse before a SQL execution times out.
        /// </summary>
        private const int TimeOutInSeconds = 30;

        /// <summary>
        /// The actual connection string that is composed with the ConnectionStringTemplate and the instance connection string values supplied by the Unity container at runtime.
        /// </summary>
        private readonly string myConnectionString;

        /// <summary>
        /// The actual exception message that is composed with the ExceptionMessageTemplate and the instance connection string values supplied by the Unity container at runtime.
        /// </summary>
        private readonly string myExceptionMessage;

        /// <summary>
        /// Data provider base requires that the instance connectionstring values be supplied via the IoC container when this this constructor is called.
        /// </summary>
        /// <param name="serverName">The name of the server containing the database to conntect to.</param>
        /// <param name="databaseName">The name of the database to connect to.</param>
        public DataProviderBase(string serverName, string databaseName)
        {
            // Both names are checked before any connection string is built, so a misconfigured
            // instance fails at construction rather than on its first query.
            if (string.IsNullOrWhiteSpace(serverName))
            {
                throw new ArgumentOutOfRangeException("serverName", "The serverName param is empty! Please allow Unity to provide you with a properly configured instance of this class.");
            }

            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentOutOfRangeException("databaseName", "The databaseName param is empty! Please allow Unity to provide you with a properly configured instance of this class.");
            }

            // Integrated Security means the process identity, not a SQL login, is what the server
            // authenticates; no password ever appears in this string.
            myConnectionString = string.Format(ConnectionStringTemplate, serverName, databaseName);
            // The message is composed once here so every catch block can reuse it; it names server
            // and database but carries no credentials.
            myExceptionMessage = string.Format(ExceptionMessageTemplate, serverName, databaseName);
        }

        /// <summary>
        /// Get the (SQL) data as specified by the given stored procedure name (constructed by the caller) and the specified params (if required)
        /// </summary>
        /// <param name="storedProcedureName">The name of the stored procedure – must have already been constructed by the caller.</param>
        /// <param name="parameterList">The parameters to pass – If the caller does not need any parameters, a null reference is acceptable.</param>
        /// <returns>A DataTable value containing the results of executing the specified stored procedure</returns>
        // GetData and Execute are virtual so that a test can stand in for SQL Server under a data provider.
        protected virtual DataTable GetData(string storedProcedureName, List<SyleliaSqlParameter> parameterList = null)
        {
            // The table is created outside the try so an empty result set still returns an empty
            // DataTable rather than null.
            var results = new DataTable();
            try
            {
                // No explicit Open here: Fill opens a closed connection itself and closes it again
                // afterwards.
                using (var conn = new SqlConnection(myConnectionString))
                using (var cmd = new SqlCommand(storedProcedureName, conn))
                using (var da = new SqlDataAdapter())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    AddSqlParameters(cmd.Parameters, parameterList);
                    da.SelectCommand = cmd;
                    // Unlike the other methods, this path sets no CommandTimeout, so the
                    // SqlCommand default applies rather than TimeOutInSeconds.
                    da.Fill(results);
                }
            }
            catch (Exception soure)
            {
                // Every failure, including argument and connection errors, is wrapped as
                // SqlExecutionError with the procedure name attached; the original exception is
                // kept as the inner exception.
                throw new SyleliaException(myExceptionMessage, soure, EnumErrorCode.SqlExecutionError, new SyleliaAppExtendedExceptionInfo() { SupportingData = "storedProcedureName = " + storedProcedureName });
            }

            return results;
        }

        /// <summary>
        /// Execute the specified stored procedure using the specified params (if required), but don't return a result-set.  If you need to do that use one of the other SQL providers.
        /// </summary>
        /// <param name="storedProcedureName">The stored procedure name</param>
        /// <param name="parameterList">The parameters to use (if needed).  If not needed, a null reference is acceptable.</param>
        /// <returns>The number of rows affected by executing the command.  Most callers can safely ignore this value.</returns>
        protected virtual int Execute(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            // Execute is simply ExecuteWithTimeout at the fixed 30-second default.
            return this.ExecuteWithTimeout(storedProcedureName, parameterList, TimeOutInSeconds);
        }

        /// <summary>
        /// Execute the specified stored procedure using the specified params (if required), but don't return a result-set.  If you need to do that use one of the other SQL providers.  The callers SQl session will time out according to the rules specified in the given timeOutInSeconds paramater.
        /// </summary>
        /// <param name="storedProcedureName">The stored procedure name</param>
        /// <param name="parameterList">The parameters to use (if needed).  If not needed, a null reference is acceptable.</param>
        /// <param name="timeOutInSeconds">The number of seconds that must transpire before the SQL connection times out.  Values less than 1 second will cause an ArgumentOutOfRangeException to be thrown.</param>
        /// <returns>The number of rows affected by executing the command.  Most callers can safely ignore this value.</returns>
        protected int ExecuteWithTimeout(string storedProcedureName, List<SyleliaSqlParameter> parameterList, int timeOutInSeconds)
        {
            // A CommandTimeout of 0 means wait indefinitely in ADO.NET, so zero and negative
            // values are rejected before any connection is opened.
            if (timeOutInSeconds < 1)
            {
                throw new ArgumentOutOfRangeException("timeOutInSeconds", string.Format("The given timeoutInSeconds of {0} seconds is not valid and will cause the connection to not timeout on error. TimeoutInSeconds should be greater than zero.", timeOutInSeconds));
            }

            // The ArgumentOutOfRangeException above is thrown outside this try, so it reaches the
            // caller unwrapped.
            try
            {
                using (var conn = new SqlConnection(myConnectionString))
                using (var cmd = new SqlCommand(storedProcedureName, conn))
                {
                    conn.Open();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = timeOutInSeconds;
                    AddSqlParameters(cmd.Parameters, parameterList);
                    // ExecuteNonQuery returns -1 when the procedure runs SET NOCOUNT ON, so the
                    // count is not a reliable row total.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception soure)
            {
                throw new SyleliaException(myExceptionMessage, soure, EnumErrorCode.SqlExecutionError, new SyleliaAppExtendedExceptionInfo() { SupportingData = "storedProcedureName = " + storedProcedureName });
            }
        }

        /// <summary>
        /// Use this command when you expect to receive back exactly one value (an integer) only.
        /// </summary>
        /// <param name="storedProcedureName">The name of the stored procedure to execute</param>
        /// <param name="parameterList">Any params it needs (if any).  If not required, a null reference is accepable.</param>
        /// <returns>The first integer value in the first column of the first data row returned in the resultset. If there is no result or no (or something other than an integer) value to return, -1 is returned.</returns>
        protected int ExecuteIntScalar(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            // -1 is the sentinel returned for no rows, a NULL first cell, or a value that is not a
            // boxed Int32.
            int rowCount = -1;

            try
            {
                using (var conn = new SqlConnection(myConnectionString))
                using (var cmd = new SqlCommand(storedProcedureName, conn))
                {
                    conn.Open();
                    cmd.CommandType = CommandType.StoredProcedure;
                    AddSqlParameters(cmd.Parameters, parameterList);
                    var scalar = cmd.ExecuteScalar();
                    // The type test is exact: a bigint, smallint or decimal result is not an int
                    // here and falls through to -1 instead of throwing.
                    if (scalar is int)
                    {
                        rowCount = (int)scalar;
                    }
                }
            }
            catch (Exception soure)
            {
                throw new SyleliaException(myExceptionMessage, soure, EnumErrorCode.SqlExecutionError, new SyleliaAppExtendedExceptionInfo() { SupportingData = "storedProcedureName = " + storedProcedureName });
            }

            return rowCount;
        }

        /// <summary>
        /// Execute the specified stored procedure and return the values of its output and input/output parameters.
        /// </summary>
        /// <param name="storedProcedureName">The name of the stored procedure to execute</param>
        /// <param name="parameterList">The parameters to use (if needed).  If not needed, a null reference is acceptable.</param>
        /// <returns>The output and input/output parameter values keyed by parameter name.</returns>
        protected IDictionary<string, object> ExecuteWithResults(string storedProcedureName, List<SyleliaSqlParameter> parameterList)
        {
            var outputParamValues = new Dictionary<string, object>();

            try
            {
                using (var conn = new SqlConnection(myConnectionString))
                using (var cmd = new SqlCommand(storedProcedureName, conn))
                {
                    // Connections here are opened explicitly because ExecuteNonQuery,
                    // ExecuteScalar and ExecuteReader require an open connection, unlike Fill.
                    conn.Open();
                    cmd.CommandType = CommandType.StoredProcedure;
                    AddSqlParameters(cmd.Parameters, parameterList);

                    // Due to reasons beyond any mortal's capacity for comprehension, the output parameters will not get populated until this reader is closed.
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read; any rows or further result sets returned by
                        // the procedure are discarded.
                        reader.Read();
                        // SqlClient assigns output parameter values only after the reader is
                        // closed, so the close must come before the loop below.
                        reader.Close();

                        // The loop runs over the command's SqlParameters, which are the same
                        // objects the caller's SyleliaSqlParameter instances wrap, so the caller
                        // sees the values too.
                        foreach (SqlParameter parameter in cmd.Parameters)
                        {
                            // Input and ReturnValue parameters are skipped; a return value
                            // therefore never appears in the dictionary.
                            if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                            {
                                // By now our parameter value will exist.  Maybe.  Not that it matters much.  If it doesn't its going to be a null value 
                                // or 
                                // there's just not anything that will happen with it.
                                outputParamValues.Add(parameter.ParameterName, parameter.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception soure)
            {
                throw new SyleliaException(myExceptionMessage, soure, EnumErrorCode.SqlExecutionError, new SyleliaAppExtendedExceptionInfo() { SupportingData = "storedProcedureName = " + storedProcedureName });
            }

            return outputParamValues;
        }

        /// <summary>
        /// If any params were passed in by the caller, add them to the given param collection.
        /// </summary>
        /// <param name="sqlParameterCollection">The SqlParameterCollection to be added to.</param>
        /// <param name="parameterList">The parameters to add.  If none, a null reference is acceptable.</param>
        private void AddSqlParameters(SqlParameterCollection sqlParameterCollection, List<SyleliaSqlParameter> parameterList)
        {
            // A null list means the procedure takes no parameters; an empty list has the same
            // effect.
            if (null == parameterList)
            {
                // No params to add for this query.
                return;
            }

            foreach (var param in parameterList)
            {
                // A SqlParameter can belong to only one collection, so the same
                // SyleliaSqlParameter cannot be reused on a second command while still attached
                // to the first.
                sqlParameterCollection.Add(param.SqlParameter);
            }
        }
    }
}
