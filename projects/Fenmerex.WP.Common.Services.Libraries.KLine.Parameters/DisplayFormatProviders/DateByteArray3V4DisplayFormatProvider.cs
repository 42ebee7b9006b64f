/*
 * Converts a three-byte date to DD.MM.YYYY, or passes BCD-encoded data to DateTimeConversion. The
 * BCD choice comes from FormatVariation, and the Size from the config decides whether the binary
 * layout is decoded at all.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class DateByteArray3V4DisplayFormatProvider
    {
        public DateByteArray3V4DisplayFormatProvider()
        {
        }

        public string Format(byte[] readResult, IFormatConfig config)
        {
            String value = string.Empty;
            DateTimeConversion.DateTimeConversion df = new DateTimeConversion.DateTimeConversion();

            if (config.FormatVariation == Contracts.KLine.Parameters.Enums.LookUpTachoParameterDataTypeFormatVariationId.BCD)
            {
                value = df.getDateStringFromBCD(readResult);
            }
            else
            {
                // Non-BCD data whose configured Size is not 3 returns an empty string.
                if (config.Size == 3)
                {
                    byte[] copyContainer = new byte[3]; 
                    // Byte 1 holds the day multiplied by 4, and integer division drops any
                    // remainder. Byte 0 is the month and byte 2 the years since 1985, so {3, 40,
                    // 38} gives "10.03.2023".
                    copyContainer[0] = (byte)(readResult[1] / 4);
                    copyContainer[1] = readResult[0];
                    copyContainer[2] = readResult[2];

                    value = Convert.ToString(copyContainer[0]).PadLeft(2, '0') + "." + Convert.ToString(copyContainer[1]).PadLeft(2, '0') + "." + Convert.ToString((copyContainer[2] + 1985)); 
                }
            }

            return value;
        }
    }
}
