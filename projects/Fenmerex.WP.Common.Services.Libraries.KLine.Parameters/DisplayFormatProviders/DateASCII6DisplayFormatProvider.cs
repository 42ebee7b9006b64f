/*
 * Renders a six-character ASCII date in year, month, day digit order as DD.MM.YYYY. When no bytes
 * are supplied, the value string is first encoded by DateAscii6WriteFormatProvider, which the
 * constructor configures with only the Size from the caller's config.
 */
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class DateASCII6DisplayFormatProvider
    {
        private DateAscii6WriteFormatProvider dateAscii6WriteFormatProvider;

        public DateASCII6DisplayFormatProvider(IFormatConfig config)
        {
            dateAscii6WriteFormatProvider = new DateAscii6WriteFormatProvider(new FormatConfig
                                                                                  {
                                                                                      Size = config.Size
                                                                                  });
        }

        public string Format(string value, byte[] receivedData = null)
        {
            string convertedDate = string.Empty;

            if (receivedData == null)
            {
                receivedData = dateAscii6WriteFormatProvider.Format(value);
            }

            // Each digit is recovered by subtracting ASCII '0' (0x30): bytes 4 and 5 are the day
            // and bytes 2 and 3 the month, so "210315" gives "15.03.".
            convertedDate = Convert.ToString(receivedData[4] - 0x30) + Convert.ToString(receivedData[5] - 0x30) + ".";
            convertedDate = convertedDate + Convert.ToString(receivedData[2] - 0x30) + Convert.ToString(receivedData[3] - 0x30) + ".";

            int year = ((receivedData[0] - 0x30) * 10) + (receivedData[1] - 0x30);

            // Two-digit year pivot: values above 70 become 19xx and 70 or below become 20xx, so
            // "71" gives 1971 but "70" gives 2070.
            if (year > 70)
            {
                convertedDate += Convert.ToString(year + 1900);
            }
            else
            {
                convertedDate += Convert.ToString(year + 2000);
            }

            return convertedDate;
        }
    }
}
