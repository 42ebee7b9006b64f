using System;
using System.Text;
using System.Threading;
using System.Resources;
using System.Globalization;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.DateTimeConversion
{
    /// <summary>
    /// Allows conversion of date and time to numerical time and back, also returns string dates and
    /// allows uers to convert them back
    /// </summary>
    public class DateTimeConversion
    {
        //statics
        private const UInt64 ONELEAPYEAR = 31622400;
        private const UInt64 ONEYEAR = 31536000;
        private const UInt64 THIRTYONEDAYS = 2678400;
        private const UInt64 THIRTYDAYS = 2592000;
        private const UInt64 TWENTYNINEDAYS = 2505600;
        private const UInt64 TWENTYEIGHTDAYS = 2419200;
        private const UInt64 SEVENDAYS = 604800;
        private const UInt64 SIXDAYS = 518400;
        private const UInt64 THREEDAYS = 259200;
        private const UInt64 NINETYHOURS = 324000;
        private const UInt64 FIFTYSIXHOURS = 201600;
        private const UInt64 TWENTYFOURHOURS = 86400;
        private const UInt64 FIFTEENHOURS = 54000;
        private const UInt64 THIRTEENHOURS = 46800;
        private const UInt64 ELEVENHOURS = 39600;
        private const UInt64 TENHOURS = 36000;
        private const UInt64 NINEHOURS = 32400;
        private const UInt64 FOURHOURSTHIRTY = 16200;
        private const UInt64 ONEHOUR = 3600;
        private const UInt64 FORTYFIVEMINUTES = 2700;
        private const UInt64 FIFTEENMINUTES = 900;
        private const UInt64 ONEMINUTE = 60;

        /// <summary>
        /// Format string replacing the date separators ('/' and '-') with '.'
        /// </summary>
        /// <param name="value">date, or time followed by date and a further part</param>
        public string RemoveLocalisationSeparator(string value)
        {
            // Defensive programming
            string result = String.Empty;

            // Universal separator
            if (value.Contains(" "))
            {
                // Dataset richiede l'ora
                string[] dateTimeArray = (value).Split(' ');
                // Formatto la mia ora

                string di_systime = ConvertTimeToOutput(dateTimeArray[0]);
                // Formatto la data
                string dima_date = ConvertDateToOutput(dateTimeArray[1]);
                // The input must have at least three space-separated parts. The third part is
                // copied through as it is, with no reformatting.
                string dimu_iada = dateTimeArray[2];

                string temp_date = ReplaceSeparator(dima_date);
                result = di_systime + " " + temp_date + " " + dimu_iada;
            }
            else
            {
                // Returns a date which is ready to save to database
                // It must only accept a culture invariant text
                result = ReplaceSeparator(ConvertDateToOutput(value));
            }
            // Output here
            return result;
        }

        /// <summary>
        /// Replaces culture variant date separator with invariant one.
        /// </summary>
        private static string ReplaceSeparator(string date)
        {
            // The input is the invariant "dd?MM?yyyy" from ConvertDateToOutput. Both '/' and '-'
            // become '.', so "05/03/2024" and "05-03-2024" both store as "05.03.2024".
            string result = date.Replace('/', '.');
            result = result.Replace('-', '.');
            return result;
        }

        private string ConvertTimeToOutput(string oldTime)
        {
            string[] FormattedTime = oldTime.Split(':');
            // Only "h:m" input is padded, so "9:5" becomes "09:05". Any other shape, such as
            // "09:05:30", is returned unchanged.
            if (FormattedTime.Length == 2)
            {
                if (FormattedTime[0].Length == 1)
                    FormattedTime[0] = "0" + FormattedTime[0];

                if (FormattedTime[1].Length == 1)
                    FormattedTime[1] = "0" + FormattedTime[1];

                return FormattedTime[0] + ":" + FormattedTime[1];
            }
            else
            {
                // Return original if anything not sorted
                return oldTime;
            }
        }

        private string ConvertDateToOutput(string oldDate)
        {
            char dateSep;
            if ((oldDate).Contains(@"/"))
            {
                dateSep = '/';
            }
            else if (oldDate.Contains(@"."))
            {
                dateSep = '.';
            }
            else
            {
                dateSep = '-';
            }
            // The mask reuses the input's own separator. In a custom format string, '/' is
            // replaced by the invariant culture's date separator, so the caller still runs
            // ReplaceSeparator afterwards.
            string dateMask = "dd" + dateSep + "MM" + dateSep + "yyyy";

            // Splitting the date
            string[] dateSplit = oldDate.Split(dateSep);

            string day = String.Empty;
            string month = String.Empty;
            string year = String.Empty;
            // A first part longer than two characters means year-first input. "2024-3-5" is read
            // as year 2024, month 03, day 05, and comes out as "05-03-2024".
            if (dateSplit[0].Length > 2)
            {
                year = dateSplit[0];
                month = dateSplit[1].PadLeft(2, '0');
                day = dateSplit[2].PadLeft(2, '0');
            }
            else
            {
                day = dateSplit[0].PadLeft(2, '0');
                month = dateSplit[1].PadLeft(2, '0');
                year = dateSplit[2];
            }

            int d, m, y;
            if (int.TryParse(day, out d) &&
                int.TryParse(month, out m) &&
                int.TryParse(year, out y))
            {
                // If a part is not a number, the result is an empty string. Numbers out of range,
                // such as month 13, make the DateTime constructor throw.
                DateTime newTime = new DateTime(y, m, d);
                return newTime.Date.ToString(dateMask, CultureInfo.InvariantCulture);
            }
            else
                return String.Empty;
        }

        public enum MonthTypes : byte
        {
            january = 1,
            february = 2,
            march = 3,
            april = 4,
            may = 5,
            june = 6,
            july = 7,
            august = 8,
            september = 9,
            october = 10,
            november = 11,
            december = 12
        }

        /// <summary>
        /// Returns the current culture's date mask part for the given key:
        /// D (day), M (month), Y (year) or S (separator)
        /// </summary>
        public string GetValueForCulture(string value)
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;

            // Recover the correct Resource Manager
            ResourceManager dateMaskRM = new ResourceManager("Fenmerex.WP.Resources.Properties.DateMask", typeof(DateMask).Assembly);
            string result = "";

            switch (value)
            {
                // Day
                case "D":
                    // The resource key is the culture tag plus a suffix, for example
                    // "en-GB_DateMaskDay". Any key other than D, M, Y or S returns "".
                    result = dateMaskRM.GetString(cultureInfo.IetfLanguageTag + "_DateMaskDay");
                    break;
                // Month
                case "M":
                    result = dateMaskRM.GetString(cultureInfo.IetfLanguageTag + "_DateMaskMonth");
                    break;
                // Year
                case "Y":
                    result = dateMaskRM.GetString(cultureInfo.IetfLanguageTag + "_DateMaskYear");
                    break;
                // Separator
                case "S":
                    result = dateMaskRM.GetString(cultureInfo.IetfLanguageTag + "_DateMaskSeparator");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Structure storing time in all discreete formats we are likely to need
        /// </summary>
        public struct TimeStruct
        {
            public byte seconds;
            public byte minutes;
            public byte hours;
            public byte days;
            public byte months;
            public ushort years;
        }

        /// <summary>
        /// Takes a timeDate struct and converts it to a number of seconds from midnight 1st Jan 1970
        /// </summary>
        /// <param name="time"></param>
        /// <returns>number of seconds from midnight Jan 1st 1970</returns>
        public UInt64 SecondsFromDate(TimeStruct time)
        {
            UInt64 total = time.seconds;
            total += ((UInt64)time.minutes * ONEMINUTE);
            total += ((UInt64)time.hours * ONEHOUR);

            //calculate days
            UInt64 daysinseconds = 0;
            ushort tempyear = time.years;
            byte tempmonth = time.months;

            // The year must be 1970 or later. Each whole year before it adds 365 or 366 days,
            // using the Gregorian rule (divisible by 4, except centuries not divisible by 400).
            for (ushort yearcount = 1970; yearcount != tempyear; yearcount++)
            {
                if (yearcount % 4 == 0)
                {
                    if (yearcount % 100 == 0)
                    {
                        if (yearcount % 400 == 0)
                            daysinseconds += 366;
                        else
                            daysinseconds += 365;
                    }
                    else
                        daysinseconds += 366;

                }
                else
                    daysinseconds += 365;
            }

            //count months
            for (byte monthcount = 1; monthcount < tempmonth; monthcount++)
            {
                switch (monthcount)
                {
                    //february
                    case (byte)MonthTypes.february:
                        // February's length follows the target year, because only months before
                        // the target month are added.
                        if (tempyear % 4 == 0)
                        {
                            if (tempyear % 100 == 0)
                            {
                                if (tempyear % 400 == 0)
                                    daysinseconds += 29;
                                else
                                    daysinseconds += 28;
                            }
                            else
                                daysinseconds += 29;
                        }
                        else
                            daysinseconds += 28;
                        break;
                    case (byte)MonthTypes.april:
                    case (byte)MonthTypes.june:
                    case (byte)MonthTypes.september:
                    case (byte)MonthTypes.november:
                        daysinseconds += 30;
                        break;
                    //thirty one day months
                    default:
                        daysinseconds += 31;
                        break;
                }
            }

            // The day is 1-based. Example: 1972-03-01 00:00:00 gives 730 days for 1970 and 1971,
            // plus 31 + 29 for January and February. That is 790 days, or 68256000 seconds.
            daysinseconds += (UInt64)(time.days - 1);

            return (total + (daysinseconds * TWENTYFOURHOURS));
        }

        /// <summary>
        /// Takes a number of seconds from Midnight Jan 1st 1970 and returns a time struct
        /// </summary>
        /// <param name="secs1970">number of seconds from midnight Jan 1st 1970</param>
        public TimeStruct DateFromSeconds(UInt64 secs1970)
        {
            TimeStruct resultStruct = new TimeStruct();
            UInt64 tempSecs;
            byte seconds;
            byte minutes;
            byte hours;
            byte days = 0;
            byte months = 0;
            // The year starts at 1969 because the loop increments before testing, so the first
            // year checked is 1970.
            ushort years = 1969;
            bool searchingdone = false;

            //calculate Years
            while (!searchingdone)
            {
                years += 1;

                if (years % 4 == 0)
                {
                    if (years % 100 == 0)
                    {
                        if (years % 400 == 0)
                            tempSecs = ONELEAPYEAR;
                        else
                            tempSecs = ONEYEAR;
                    }
                    else
                        tempSecs = ONELEAPYEAR;
                }
                else
                    tempSecs = ONEYEAR;

                // A whole year is taken away only while the remaining seconds cover it. The year
                // where it stops is the result year.
                if (secs1970 >= tempSecs)
                    secs1970 -= tempSecs;
                else
                    searchingdone = true;
            }
            searchingdone = false;

            //calculate Months
            while (!searchingdone)
            {
                months += 1;
                switch (months)
                {
                    case (byte)MonthTypes.april:
                    case (byte)MonthTypes.june:
                    case (byte)MonthTypes.september:
                    case (byte)MonthTypes.november:
                        tempSecs = THIRTYDAYS;
                        break;
                    case (byte)MonthTypes.february:
                        //check if a leap year
                        if (years % 4 == 0)
                        {
                            if (years % 100 == 0)
                            {
                                if (years % 400 == 0)
                                    tempSecs = TWENTYNINEDAYS;
                                else
                                    tempSecs = TWENTYEIGHTDAYS;
                            }
                            else
                                tempSecs = TWENTYNINEDAYS;
                        }
                        else
                            tempSecs = TWENTYEIGHTDAYS;

                        break;
                    default:
                        tempSecs = THIRTYONEDAYS;
                        break;
                }
                if (secs1970 >= tempSecs)
                    secs1970 -= tempSecs;
                else
                    searchingdone = true;
            }
            searchingdone = false;

            //calculate Days
            while (!searchingdone)
            {
                // The day starts at 0 and is incremented before the test, so the result is
                // 1-based. Feeding back 68256000 gives 1972-03-01 00:00:00.
                days += 1;
                if (secs1970 >= TWENTYFOURHOURS)
                    secs1970 -= TWENTYFOURHOURS;
                else
                    searchingdone = true;
            }

            // After the day loop fewer than 86400 seconds remain, so the hours are 0 to 23 and fit
            // in a byte.
            hours = (byte)(secs1970 / ONEHOUR);
            secs1970 -= (hours * ONEHOUR);

            minutes = (byte)(secs1970 / ONEMINUTE);
            secs1970 -= (minutes * ONEMINUTE);

            //store values
            resultStruct.years = years;
            resultStruct.months = months;
            resultStruct.days = days;
            resultStruct.hours = hours;
            resultStruct.minutes = minutes;
            resultStruct.seconds = (byte)secs1970;


            return resultStruct;
        }

        /// <summary>
        /// Takes an ASCII raw date and converts to string
        /// </summary>
        /// <param name="date"></param>
        public string getDateStringFromASCII(byte[] date)
        {
            string output = string.Empty;
            ushort year = 0;

            ASCIIEncoding encoder = new ASCIIEncoding();
            //and make sure none of the bytes is 0
            bool isValue = true;

            // If any byte is zero, the fixed "00.00.0000" is returned instead of parsing.
            foreach (byte value in date)
            {
                if (value == '\0')
                {
                    isValue = false;
                }
            }
            if (isValue)
            {
                // The ASCII layout is bytes 0-1 for a two-digit year, 2-3 for the month and 4-5
                // for the day. Years 00 to 69 map to 2000 to 2069, and 70 to 99 to 1970 to 1999.
                // The bytes "240315" give "15.03.2024".
                year = ushort.Parse(encoder.GetString(date).Substring(0, 2).PadLeft(2, '0'));
                if (year < 70)
                {
                    year += 2000;
                }
                else
                {
                    year += 1900;
                }

                //zero pad numbers
                output = encoder.GetString(date).Substring(4, 2).PadLeft(2, '0') + '.';
                output += encoder.GetString(date).Substring(2, 2).PadLeft(2, '0') + '.';
                output += year.ToString();
            }
            else
            {
                output = "00.00.0000";
            }

            return output;
        }

        /// <summary>
        /// Takes a date string and converts it to an ASCII array
        /// </summary>
        /// <param name="date"></param>
        public byte[] getASCIIFromDateString(string date)
        {
            byte[] output = new byte[6];
            byte[] temp = new byte[2];
            string[] dateArray;
            ushort year = 0;

            ASCIIEncoding encoder = new ASCIIEncoding();

            // The input is read as dd.mm.yyyy. Day and month must each be two characters so that
            // two bytes can be copied.
            dateArray = date.Split('.');

            temp = encoder.GetBytes(dateArray[0]);
            // The day goes to offset 4 and the month to offset 2, which mirrors the layout read by
            // getDateStringFromASCII.
            Array.Copy(temp, 0, output, 4, 2);

            temp = encoder.GetBytes(dateArray[1]);
            Array.Copy(temp, 0, output, 2, 2);

            year = ushort.Parse(dateArray[2]);
            // Only the last two year digits are kept, so 2024 is stored as "24" and 1999 as "99".
            if (year >= 2000)
            {
                year -= 2000;
            }
            else
            {
                year -= 1900;
            }
            temp = encoder.GetBytes(year.ToString().PadLeft(2, '0'));
            Array.Copy(temp, output, 2);

            return output;
        }

        /// <summary>
        /// Provides a dd.mm.yyyy format date string from a BCD array
        /// </summary>
        /// <param name="date"></param>
        public string getDateStringFromBCD(byte[] date)
        {
            string stringDate = string.Empty;
            ushort day = 0;
            ushort month = 0;
            ushort year = 0;

            // Each BCD byte holds the tens in the high nibble and the units in the low nibble.
            // Byte 0 is the year, byte 1 the month and byte 2 the day. 0x24 0x03 0x15 gives
            // "15.03.2024".
            year = (ushort)(date[0] & 0xF);
            year += (ushort)((date[0] >> 4) * 10);
            // The century split is 70, the same as in the ASCII format.
            if (year >= 70)
            {
                year += 1900;
            }
            else
            {
                year += 2000;
            }

            month = (ushort)(date[1] & 0xF);
            month += (ushort)((date[1] >> 4) * 10);

            day = (ushort)(date[2] & 0xF);
            day += (ushort)((date[2] >> 4) * 10);

            //zero pad numbers
            stringDate = day.ToString().PadLeft(2, '0') + '.';
            stringDate += month.ToString().PadLeft(2, '0') + '.';
            stringDate += year.ToString();

            return stringDate;
        }

        /// <summary>
        /// Converts a string date (must be in dd.mm.yyyy) format to a hex BDC array
        /// </summary>
        /// <param name="date"></param>
        public byte[] getBCDFromDateString(string date)
        {
            byte[] output = new byte[3];
            string[] dateArray;
            ushort year = 0;
            dateArray = date.Split('.');

            // Parsing decimal digits as hexadecimal produces BCD directly: "15" becomes 0x15.
            output[2] = Convert.ToByte(dateArray[0], 16);
            output[1] = Convert.ToByte(dateArray[1], 16);

            year = ushort.Parse(dateArray[2]);
            if (year >= 2000)
            {
                year -= 2000;
            }
            else
            {
                year -= 1900;
            }
            // The year is reduced to two digits before the BCD step, so 2024 becomes "24" and then
            // 0x24.
            output[0] = Convert.ToByte(year.ToString(), 16);

            return output;
        }

        /// <summary>
        /// Converts a date array stored in the EVO's time and date format to a string with format dd.mm.yyyy
        /// </summary>
        /// <param name="date"></param>
        public string getDateStringFromTimeDate(byte[] date)
        {
            string stringDate = string.Empty;

            // Byte 4 holds the day times 4. A value that is not a multiple of 4 rounds up, so 60
            // gives day 15 and 61 gives day 16.
            if (date[4] % 4 == 0)
            {
                // This writes back into the caller's array, so the array no longer holds the raw
                // device value after the call.
                date[4] = (byte)(date[4] / 4);
            }
            else
            {
                date[4] = (byte)((date[4] / 4) + 1);
            }
            //zero pad numbers
            stringDate = date[4].ToString().PadLeft(2, '0') + '.';
            // Byte 3 is the month. Byte 5 counts years from 1985, so 39 gives 2024.
            stringDate += date[3].ToString().PadLeft(2, '0') + '.';
            stringDate += (date[5] + 1985).ToString();

            return stringDate;
        }

        /// <summary>
        /// Converts a date array from dd.mm.yyyy order into the EVO's time and date format
        /// </summary>
        /// <param name="date"></param>
        public byte[] getTimeDateFromDateString(string date)
        {
            // The output is 8 bytes long, but only bytes 3, 4 and 5 are set here. The other bytes
            // stay zero.
            byte[] output = new byte[8];
            string[] dateArray;
            ushort year = 0;

            dateArray = date.Split('.');
            output[3] = Convert.ToByte(dateArray[1]);
            output[4] = Convert.ToByte(dateArray[0]);
            // Multiplying the day by 4 stays within a byte for days up to 31 (31 × 4 = 124).
            output[4] *= 4; //timedate stores * 4
            year = ushort.Parse(dateArray[2]);
            // For 2024 the stored byte is 39. The year must be 1985 or later so that the stored
            // value fits in a byte.
            year -= 1985;  //timedate stores years from 1985 for some reaosn
            output[5] = (byte)year;

            return output;
        }
    }
}
