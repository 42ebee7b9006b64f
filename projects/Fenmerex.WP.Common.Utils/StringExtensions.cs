/*
 * String helpers for display text: splitting PascalCase names into words, trimming the namespace
 * and a suffix from a type name, and turning hex code strings into text.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenmerex.WP.Common.Utils
{
    public static class StringExtensions
    {
        public static string SeparateWords(this string s, bool quote = false) 
        {
            // Each capital A to Z gets a leading space, and Trim then drops the space before the
            // first one, so "ConfigStation" becomes "Config Station".
            string formattedString = Regex.Replace(s, "[A-Z]", " $0").Trim();
            return quote ? "\'"+formattedString+"\'" : formattedString;
        }

        public static string TrimTypeName(this string s, string suffixToTrim) 
        {
            var sb = new StringBuilder(s);
            // Both removals use indexes from the original s, so the suffix must come after the
            // last dot; "My.Ns.FooViewModel" with "ViewModel" gives "Foo". A missing suffix makes
            // IndexOf return -1, and Remove then throws.
            sb.Remove(s.IndexOf(suffixToTrim), suffixToTrim.Length);
            // Remove the namespace part.
            sb.Remove(0, s.LastIndexOf(".") + 1);
            return sb.ToString();
        }

        public static string ConvertHexAsciiArrayToString(this string[] hexAsciiArray)
        {
            string retVal = string.Empty;
            foreach (string hex in hexAsciiArray)
            {
                // Each entry is a hex code point, so {"48", "69"} yields "Hi".
                int value = Convert.ToInt32(hex, 16);
                retVal += char.ConvertFromUtf32(value);
            }
            return retVal;
        }

    }
}
