/*
 * Appends a non-empty item plus a trailing ", " to a string; "a, " with "b" gives "a, b, ".
 */
namespace Fenmerex.WP.Applications.GNSS.BL
{
    internal static class StringExtensions
    {
        internal static string AddCsvItem(this string s, string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                item += ", ";
            }

            return s + item;
        }
    }
}
