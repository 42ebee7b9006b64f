/*
 * A byte count of place records, up to 255, beside the list of place daily work period records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuPlaceDailyWorkPeriodDataDefinition
    {
        byte NoOfPlaceRecords { get; set; }
        List<VuPlaceDailyWorkPeriodRecordDefinition> VuPlaceDailyWorkPeriodRecords { get; set; }
    }
}
