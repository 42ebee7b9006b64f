/*
 * Has the same shape as the engine speed histogram record, with insertion and withdrawal times and
 * a driver card number, but its list holds TimeVehicleSpeedRangeDefinition entries.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuVehicleSpeedHistogramRecordDefinition
    {
        TimeRealDefinition CardInsertionTime { get; set; }
        TimeRealDefinition CardWithdrawlTime { get; set; }
        FullCardNumberDefinition DriverCardNumber { get; set; }
        List<TimeVehicleSpeedRangeDefinition> TimeSpeedRanges { get; set; }
    }
}
