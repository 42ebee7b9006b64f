/*
 * Holds a date as a byte-array year plus single-byte month and day, each a read-write property. A
 * default instance has a two-byte zero year and a zero month and day.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class DatefDefinition : IDatefDefinition

    {
        private byte[] year;
        public byte[] Year
        {
            get { return year; }
            set { year = value; }
        }
        private byte month;
        public byte Month
        {
            get { return month; }
            set { month = value; }
        }
        private byte day;
        public byte Day
        {
            get { return day; }
            set { day = value; }
        }

        /// <summary>
        /// Stores the values as given; nothing checks that the month or day falls within calendar
        /// ranges.
        /// </summary>
        public DatefDefinition(byte[] yr, byte mth, byte dy) 
        {
            this.year = yr;
            this.month = mth;
            this.day = dy;
        }

        public DatefDefinition() 
        {
            this.year = new byte[2];
            this.month = 0;
            this.day = 0;
        }
    }
}
