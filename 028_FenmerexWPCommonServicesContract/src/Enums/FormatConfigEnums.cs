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
            Complete = 4,
            Date = 5,
            LocalDateTime = 6,
            Time = 7,
            UTCDateTime = 8,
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
