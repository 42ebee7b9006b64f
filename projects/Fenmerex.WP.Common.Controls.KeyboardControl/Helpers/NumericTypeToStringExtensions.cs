using System.Globalization;
using System.Threading;

namespace Fenmerex.WP.Common.Helpers.UI_Utils
{
    /// <summary>
    /// ToSignedString, which CorrectionFactorKeyPadViewModel (part 040) takes from the .NET Framework helper
    /// assembly Fenmerex.WP.Common.Helpers.UI_Utils; no part holds that assembly (its Net6 twin is part 190's
    /// NumericTypeToStringExtensions, written the same way). Internal, so it does not clash with that assembly.
    /// </summary>
    internal static class NumericTypeToStringExtensions
    {
        /// <summary>
        /// Formats with the current culture's "N" pattern and a leading "+" for values that are not negative,
        /// e.g. 2.345 with one digit gives "+2.3".
        /// </summary>
        public static string ToSignedString(this double d, int numberDecimalDigits = 1)
        {
            NumberFormatInfo numberInfo = Thread.CurrentThread.CurrentCulture.NumberFormat;
            var res = d.ToString("N" + numberDecimalDigits, numberInfo);
            return d > -double.Epsilon ? "+" + res : res;
        }
    }
}
