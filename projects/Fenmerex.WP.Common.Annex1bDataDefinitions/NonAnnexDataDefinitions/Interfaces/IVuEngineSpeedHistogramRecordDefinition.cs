/*
 * One histogram record: card insertion and withdrawal times, the driver card number and a list of
 * TimeEngineRPMRangesDefinition entries whose length the interface leaves open.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuEngineSpeedHistogramRecordDefinition
    {
        TimeRealDefinition CardInsertionTime { get; set; }
        TimeRealDefinition CardWithdrawlTime { get; set; }
        FullCardNumberDefinition DriverCardNumber { get; set; }
        List<TimeEngineRPMRangesDefinition> TimeRPMRanges { get; set; }

    }
}
