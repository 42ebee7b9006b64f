using System;
using System.Data;
using System.Data.SqlClient;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider
{
    /// <summary>
    /// A simple wrapper around the System.Data.SqlClient.SqlParamater class that can be easily instantiated in a single line of code.  Instances of this class can then be added to a List parameter list or directly to the SqlParameters collection.
    /// </summary>
    public class SyleliaSqlParameter
    {
        /// <summary>
        /// The actual SQLParameter field.
        /// </summary>
        private SqlParameter mySqlParameter;

        /// <summary>
        /// Instantiate a new SqlParameter object, add it to parameter collections, and get on with life – all with literally a single line of code!
        /// </summary>
        /// <param name="parameterName">The name of the parameter.  Cannot be null or empty/Whitespace</param>
        /// <param name="dbType">The database type.  See: System.Data.SqlDbType for available options</param>
        /// <param name="parameterValue">The actual value to provide in the SQL execution.  Cannot be null</param>
        /// <param name="direction">Whether the parameter is Input, Output or InputOutput.  Defaults to Input if not explictly set.</param>
        public SyleliaSqlParameter(string parameterName, SqlDbType dbType, object parameterValue, ParameterDirection direction = ParameterDirection.Input)
        {
            // Whitespace-only names are rejected as well as null or empty ones.
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                throw new ArgumentOutOfRangeException("parameterName");
            }

            // One might think that this should be an ArgumentOutOfRangeException.  We could have set this up so that this was an error condition only if our DBtype was NOT IsNullable (which we do not want to do).
            if (null == parameterValue)
            {
                // Output parameters still need a non-null value, so callers pass DBNull.Value as
                // the placeholder.
                throw new ArgumentNullException("parameterValue");
            }

            // No Size is set, so for variable-length types SqlClient infers it from the value,
            // which can truncate an output parameter's returned value.
            mySqlParameter = new SqlParameter(parameterName, dbType);
            mySqlParameter.Value = parameterValue;
            mySqlParameter.Direction = direction;
        }

        /// <summary>
        /// Get the actual SqlParameter object.
        /// </summary>
        public SqlParameter SqlParameter
        {
            get
            {

                return mySqlParameter;

            }
        }

        /// <summary>
        /// A nice little convenience method that wraps the ! = NULL || !=DBNull checks into a single call and at the same time gives us a String result type rather than an object result.
        /// </summary>
        /// <param name="param">The parameter that might be NULL or DBNull</param>
        /// <param name="defaultValue">What the caller want sto us if the value is NULLp.  Defaults to Empty if not specified.</param>
        /// <returns>The string value of ToSting() or the defaultvalue if NULL or DBNull.</returns>
        public static string GetAsString(object param, string defaultValue = "")
        {
            string retVal = string.Empty;

            // DBNull.Value is a singleton, so reference comparison is enough to detect it.
            if (param != null && param != DBNull.Value)
                retVal = param.ToString();

            // An empty string result is also replaced by the default, so "" in the database cannot
            // be told apart from NULL.
            if (string.IsNullOrEmpty(retVal))
                retVal = defaultValue;

            return retVal;
        }

        /// <summary>
        /// Attempts to cast the value to the parameter type, or to its default if it's null.
        /// </summary>
        /// <typeparam name="T">T is the parameter type.</typeparam>
        /// <param name="param">The object to be cast.</param>
        /// <returns>T or null.</returns>
        public static T Get<T>(object param)
        {
            // For a value type T, NULL comes back as its default, e.g. Get<int>(DBNull.Value)
            // gives 0; use int? to keep nulls distinct.
            var val = default(T);
            if (param != null && param != DBNull.Value)
                val = (T)param;

            return val;
        }

    }
}
