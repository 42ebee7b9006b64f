using System;
using System.Linq;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Comparison helpers for the correction-factor range check.
    /// </summary>
    public static class ComparableExtension
    {

        /// <summary>
        /// Indicates whether this instance falls exclusively between the specified min and max values.
        /// </summary>
        /// <typeparam name="T">The type of the objects to compare.</typeparam>
        /// <param name="value">The this instance.</param>
        /// <param name="from">The lower bound.</param>
        /// <param name="to">The upper bound.</param>
        /// <returns>
        ///   <c>true</c> if [is in range] [the specified from]; otherwise, <c>false</c>.
        /// </returns>
        public static bool InRange<T>(this T value, T from, T to) where T : IComparable<T>
        {
            // Both bounds are excluded, so a value equal to from or to returns false.
            return value.CompareTo(from) >= 1 && value.CompareTo(to) <= -1;
        }
    }
}
