using System.Data;

namespace Fenmerex.WP.Common.Services.Libraries.SQLDataProvider
{
    /// <summary>
    /// This is a do-nothing class – its sole purpose in life is to host the extension methods defined below.
    /// </summary>
    public static class DataProviderBaseExtensions
    {
        /// <summary>
        /// A ridiculously simple extension method on IDataReader that saves us from the Safe Type Check(tm) BS that every provider would otherwise have to contend with.
        /// </summary>
        /// <param name="dr">The datareader (just this will always be supplied by the compiler...)</param>
        /// <param name="columnName">The column name to be queried</param>
        /// <param name="valueIfNull">The value that should be returned if the database value is NULL.  If not specified, String.Empty is returned.</param>
        /// <returns>The desired value or its default value if NULL.</returns>
        public static string GetStringValue(this IDataReader dr, string columnName, string valueIfNull = "")
        {
            // GetOrdinal throws IndexOutOfRangeException if the column name is not in the result
            // set, so a missing column is an error, not a null.
            var ordinal = dr.GetOrdinal(columnName);
            // GetString does no conversion: a non-string column type will throw rather than be
            // formatted.
            return dr.IsDBNull(ordinal) ? valueIfNull : dr.GetString(ordinal);
        }

        /// <summary>
        /// A ridiculously simple extension method on IDataReader that saves us from the Safe Type Check(tm) BS that every provider would otherwise have to contend with.
        /// </summary>
        /// <param name="dr">The datareader (just this will always be supplied by the compiler...)</param>
        /// <param name="columnName">The column name to be queried</param>
        /// <param name="valueIfNull">The value that should be returned if the database value is NULL.  If not specified, Int(0) is returned.</param>
        /// <returns>The desired value or its default value if NULL.</returns>
        public static int GetIntValue(this IDataReader dr, string columnName, int valueIfNull = 0)
        {
            var ordinal = dr.GetOrdinal(columnName);
            // GetInt32 requires an Int32 column; a bigint or decimal column throws instead of
            // being narrowed.
            return dr.IsDBNull(ordinal) ? valueIfNull : dr.GetInt32(dr.GetOrdinal(columnName));
        }

        /// <summary>
        /// A ridiculously simple extension method on IDataReader that saves us from the Safe Type Check(tm) BS that every provider would otherwise have to contend with.
        /// </summary>
        /// <param name="dr">The datareader (just this will always be supplied by the compiler...)</param>
        /// <param name="columnName">The column name to be queried</param>
        /// <param name="valueIfNull">The value that should be returned if the database value is NULL.  If not specified, False is returned.</param>
        /// <returns>The desired value or its default value if NULL.</returns>
        public static bool GetBoolValue(this IDataReader dr, string columnName, bool valueIfNull = false)
        {
            var ordinal = dr.GetOrdinal(columnName);
            // GetBoolean expects a bit column; an integer 0/1 column will not be converted.
            return dr.IsDBNull(ordinal) ? valueIfNull : dr.GetBoolean(dr.GetOrdinal(columnName));
        }
    }
}
