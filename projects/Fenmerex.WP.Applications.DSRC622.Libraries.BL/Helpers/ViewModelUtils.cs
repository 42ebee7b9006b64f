/*
 * Two view-model helpers: one turns a fixed-width yyyyMMddHHmmss string into text in the current
 * thread's culture, and one moves a gauge reading toward a new value in limited steps.
 */
using System;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using System.Globalization;
using System.Threading;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Helpers
{
    public class ViewModelUtils : IViewModelUtils
    {

        /// <summary>
        /// Expects at least 14 digits laid out as yyyyMMddHHmmss, and any characters after them are
        /// ignored. Short input makes Substring throw, non-digits make int.Parse throw, and an
        /// impossible month, day or time makes the DateTime constructor throw.
        /// </summary>
        public string ConvertRSE622Date(string rse622Date)
        {
            string dateText = string.Empty;
            int year = int.Parse(rse622Date.Substring(0, 4));
            int month = int.Parse(rse622Date.Substring(4, 2));
            int day = int.Parse(rse622Date.Substring(6, 2));
            int hour = int.Parse(rse622Date.Substring(8, 2));
            int minute = int.Parse(rse622Date.Substring(10, 2));
            int second = int.Parse(rse622Date.Substring(12, 2));
            DateTime newDt = new DateTime(year, month, day, hour, minute, second);
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            dateText = newDt.ToString(ci);

            return dateText;
        }

        /// <summary>
        /// Moves from currentValue toward newValue by at most 2 per call going up and at most 3
        /// going down. For example, with current 10, a new value of 20 gives 12, a new value of 8
        /// gives 8, and a new value of 0 gives 7.
        /// </summary>
        public int CalculateGaugeReading(int newValue, int currentValue)
        {
            int finalValue = newValue;

            if (newValue > currentValue)
            {
                if ((currentValue + 2) <= newValue)
                {
                    finalValue = currentValue + 2;
                }
                else
                {
                    finalValue = newValue;
                }
            }
            else if (newValue < currentValue)
            {
                if ((currentValue - 3) >= newValue)
                {
                    finalValue = currentValue - 3;
                }
                else
                {
                    finalValue = newValue;
                }
            }

            // A negative result is raised to zero, even when newValue equals currentValue and the
            // steps above were skipped.
            if(finalValue < 0)
            {
                finalValue = 0;
            }

            return finalValue;
        }
    }
}
