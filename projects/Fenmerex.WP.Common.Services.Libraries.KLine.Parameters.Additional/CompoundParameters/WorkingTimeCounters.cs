/*
 * Holds four unsigned 16-bit working-time counters as plain settable values; the class neither
 * converts nor checks them.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    public class WorkingTimeCounters
    {
        public UInt16 DailyWorkingTime { get; set; }
        public UInt16 WeeklyWorkingTime { get; set; }
        public UInt16 ContinousWorkingTime { get; set; }
        public UInt16 MinimumWorkInterruption { get; set; }
    }
}
