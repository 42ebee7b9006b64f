/*
 * Maps between database values, where DBNull.Value marks a missing value, and .NET values, where
 * null or an empty Nullable marks it.
 */
using System;

namespace Fenmerex.WP.Common.Utils
{
    public class DBNullConverter
    {
        public Nullable<T> DBToNullable<T>(object dbValue) where T : struct
        {
            // The cast unboxes, so dbValue must be a boxed T of exactly that type; any other type
            // throws InvalidCastException.
            return dbValue == DBNull.Value ? new Nullable<T>() : new Nullable<T>((T)dbValue);
        }

        public T DBToType<T>(object dbValue)
        {
            return dbValue == DBNull.Value ? default(T) : (T)dbValue;
        }

        public object NullableToDB<T>(Nullable<T> value) where T : struct
        {
            // Boxing a Nullable that has a value stores the plain T.
            return !value.HasValue ? DBNull.Value : (object)value;
        }

        public object TypeToDB<T>(object value)
        {
            return value == null ? DBNull.Value : (object)value;
        }
    }
}
