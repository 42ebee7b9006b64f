/*
 * Formats a double with the current thread's culture and a chosen count of decimals, adding a plus
 * sign when the value is not negative.
 */
using System.Threading;
using System.Globalization;

namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils
{
    public static class NumericTypeToStringExtensions
    {
        public static string ToSignedString(this double d, int numberDecimalDigits = 1)
        {
            var decFormat = "N" + numberDecimalDigits;

            NumberFormatInfo numberFormat = Thread.CurrentThread.CurrentCulture.NumberFormat;

            var res = d.ToString(decFormat, numberFormat);

            // Zero counts as not negative, so 0 with one decimal gives "+0.0", while -2.5 keeps
            // its own minus sign.
            res = d > -double.Epsilon ? "+" + res : res;
            return res;
        }
    }
}
