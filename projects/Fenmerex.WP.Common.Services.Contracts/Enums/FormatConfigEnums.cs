using System.ComponentModel;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{
    public static class FormatConfigEnums
    {
        /// <summary>
        /// Members without a Description, such as NotSpecified, carry no label to match against.
        /// </summary>
        public enum TimeDateFormat
        {
            NotSpecified,

            [Description("TIME_DATE_OFFSET")]
            TimeDateOffset,

            [Description("TIME_DATE")]
            TimeDateOnly,

            [Description("DATE_ONLY")]
            DateOnly,
            // The names the display provider tests (Complete: time, date and offset; Time: time and date; Date) and the
            // read provider asks for (UTCDateTime for the UTC offset time, LocalDateTime for the others).
            Complete = TimeDateOffset,
            Date = DateOnly,
            LocalDateTime = TimeDateOnly,
            Time = TimeDateOnly,
            UTCDateTime = TimeDateOffset,
        }

        /// <summary>
        /// NotSpecified is the default (0), so an unset field of this type reads as NotSpecified.
        /// </summary>
        public enum BcdFormat
        {
            NotSpecified,

            [Description("UNCOMPRESSED")]
            Uncompressed,

            [Description("PACKED")]
            Packed
        }
    }
}
