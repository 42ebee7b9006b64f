/*
 * Formats a signed 32-bit count of seconds as an offset of the form "+HH:MM" or "-HH:MM", dropping
 * any leftover seconds.
 */
using System;
using System.Text;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class TimeOffsetIntDisplayFormatProvider
    {
        public string Format(uint readResult)
        {
            var result = new StringBuilder();
            var isNegative = false;

            // Values above 0x7FFFFFFF are two's-complement negatives, and negating them gives the
            // magnitude. For example, 0xFFFFF1F0 becomes 3600, which is shown as "-01:00".
            if (readResult > 0x7FFFFFFF)
            {
                isNegative = true;
                readResult = 0xFFFFFFFF - readResult + 1;
            }
            result.Append(isNegative ? "-" : "+");

            // Hours are not capped at 24, so large offsets produce more than two digits here.
            result.Append(Convert.ToString(readResult / 3600).PadLeft(2, '0')); // hours
            result.Append(':');
            result.Append(Convert.ToString(readResult % 3600 / 60).PadLeft(2, '0')); // minutes

            return result.ToString();
        }
    }
}
