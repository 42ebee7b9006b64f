/*
 * Formats a seconds count as "HH:MM DD.MM.YYYY" through DateTimeConversion, with a sentinel value
 * shown as blank.
 */
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class TimeDateIntDisplayFormatProvider
    {
        public TimeDateIntDisplayFormatProvider()
        {
        }

        public string Format(uint readResult)
        {
            DateTimeConversion.DateTimeConversion dtc = new DateTimeConversion.DateTimeConversion();
            DateTimeConversion.DateTimeConversion.TimeStruct dt = new DateTimeConversion.DateTimeConversion.TimeStruct();
            string time;
            string date;

            // This value means no data: both parts stay null, so the result is a single space.
            if (readResult == 0xFEFFFFFF)
            {
                time = null;
                date = null;
            }
            else
            {
                dt = dtc.DateFromSeconds(readResult);

                time = Convert.ToString(dt.hours).PadLeft(2, '0') + ':' + Convert.ToString(dt.minutes).PadLeft(2, '0');
                // Day and month are zero-padded; the year is written as DateTimeConversion returns
                // it.
                date = Convert.ToString(dt.days).PadLeft(2, '0') + '.' + Convert.ToString(dt.months).PadLeft(2, '0') +
                                      '.' + Convert.ToString(dt.years);
            }

            return time + " " + date;
        }
    }
}
