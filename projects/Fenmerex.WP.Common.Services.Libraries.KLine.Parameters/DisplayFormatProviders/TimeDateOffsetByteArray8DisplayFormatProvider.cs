/*
 * Decodes an eight-byte time, date and offset record into "HH:MM DD.MM.YYYY" followed by the
 * offset, or into a subset chosen by displayFormat. Byte 1 is minutes, byte 2 hours, byte 3 month,
 * byte 4 the day multiplied by 4, and byte 5 the years since 1985. Bytes 6 and 7 hold the offset
 * minutes and hours, each biased by 125. Byte 0 is divided by 4 but never appears in the output.
 */
using static Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums.FormatConfigEnums;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class TimeDateOffsetByteArray8DisplayFormatProvider
    {
        public TimeDateOffsetByteArray8DisplayFormatProvider()
        {
        }

        public string Format(byte[] readResult, TimeDateFormat displayFormat = TimeDateFormat.Complete)
        {
            string time;
            string date;
            string zone;
            string results;

            // 0xFE in any of the first six bytes marks the record as unavailable. All three parts
            // become null, so Complete yields two spaces and Date yields null.
            if (readResult[0] == 0xfe || readResult[1] == 0xfe || readResult[2] == 0xfe || readResult[3] == 0xfe || readResult[4] == 0xfe || readResult[5] == 0xfe)
            {
                time = null;
                date = null;
                zone = null;
            }
            else
            {
                byte[] copyContainer = new byte[8];
                copyContainer[0] = (byte)(readResult[0] / 4);
                copyContainer[1] = readResult[1];
                copyContainer[2] = readResult[2];

                // The day is rounded up when the byte is not a multiple of 4, so 40 gives 10 and
                // 41 gives 11; byte 0 above is only truncated.
                if ((readResult[4]) % 4 == 0)
                {
                    copyContainer[3] = (byte)(readResult[4] / 4);
                    copyContainer[4] = readResult[3];
                    copyContainer[5] = readResult[5];
                }
                else
                {
                    copyContainer[3] = (byte)(((readResult[4]) / 4) + 1);
                    copyContainer[4] = readResult[3];
                    copyContainer[5] = readResult[5];
                }

                // Removing the bias of 125 wraps in byte arithmetic, so raw values below 125 end
                // up above 127 and are read as negative further down.
                copyContainer[6] = (byte)(readResult[6] - 125);
                copyContainer[7] = (byte)(readResult[7] - 125);

                time = Convert.ToString(copyContainer[2]).PadLeft(2, '0') + ":" +
                       Convert.ToString(copyContainer[1]).PadLeft(2, '0');
                date = Convert.ToString(copyContainer[3]).PadLeft(2, '0') + "." +
                       Convert.ToString(copyContainer[4]).PadLeft(2, '0') + "." + Convert.ToString((copyContainer[5] + 1985));

                Int16 offsetMinutes = 0;
                zone = string.Empty;

                // If either part is negative the whole offset gets a "-" prefix; positive offsets
                // get no "+".
                if (copyContainer[7] > 127 || copyContainer[6] > 127)
                {
                    zone = "-";
                }

                // Two's-complement magnitude: a raw hour byte of 124 becomes 255, which gives 1
                // hour, or 60 minutes.
                if (copyContainer[7] > 127)
                {
                    offsetMinutes = (Int16)(((255 - (copyContainer[7]) + 1) * 60));
                }
                else
                {
                    offsetMinutes = (Int16)(copyContainer[7] * 60);
                }

                if (copyContainer[6] > 127)
                {
                    // A raw minute byte of 95 becomes 226, which gives a magnitude of 30 minutes.
                    offsetMinutes += (Int16)(255 - copyContainer[6] + 1);
                } 
                else
                {
                    offsetMinutes += copyContainer[6];
                }

                // Magnitudes are added before the split: raw hour 127 and raw minute 155 give 150
                // minutes, shown as "02:30", while raw 124 and 125 give "-01:00".
                zone = zone + Convert.ToString(offsetMinutes / 60).PadLeft(2, '0') + ':' + Convert.ToString(offsetMinutes % 60).PadLeft(2, '0');
            }

            results = time + " " + date + " " + zone;

            // Time returns the time and date without the offset, Date returns only the date, and
            // Complete or any other value returns all three.
            switch (displayFormat)
            {
                case TimeDateFormat.Complete:
                    break;

                case TimeDateFormat.Time:
                    return time + " " + date;

                case TimeDateFormat.Date:
                    return date;

                default:
                    break;
            }

            return results;
        }
    }
}
