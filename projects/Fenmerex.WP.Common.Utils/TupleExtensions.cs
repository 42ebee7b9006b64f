/*
 * Lets tuples work with lambdas that take their items as separate parameters. Do unpacks a tuple
 * into an action, and the Where and Select overloads adapt two-parameter predicates and selectors
 * to sequences of pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;	

namespace Fenmerex.WP.Common.Utils
{
    public static class TupleExtensions 
    {
        public static void Do<T1, T2>(this Tuple<T1, T2> tuple, Action<T1, T2> action)
        {
            action(tuple.Item1, tuple.Item2);
        }

        public static void Do<T1, T2, T3>(this Tuple<T1, T2, T3> tuple, Action<T1, T2, T3> action)
        {
            action(tuple.Item1, tuple.Item2, tuple.Item3);
        }

        public static void Do<T1, T2, T3, T4>(this Tuple<T1, T2, T3, T4> tuple, Action<T1, T2, T3, T4> action)
        {
            action(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);
        }

        public static IEnumerable<Tuple<T1, T2>> Where<T1, T2>(this IEnumerable<Tuple<T1, T2>> source, Func<T1, T2, bool> predicate)
        {
            // The inner lambda takes one parameter, so this binds to Enumerable.Where instead of
            // calling itself, and filtering is deferred until the result is enumerated.
            return source.Where(tuple => predicate(tuple.Item1, tuple.Item2));
        }

        public static IEnumerable<TResult> Select<T1, T2, TResult>(this IEnumerable<Tuple<T1, T2>> source, Func<T1, T2, TResult> selector)
        {
            // As with Where, the one-parameter lambda selects the LINQ overload, and mapping is
            // deferred.
            return source.Select(tuple => selector(tuple.Item1, tuple.Item2));
        }
    }
}
