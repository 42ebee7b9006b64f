/*
 * A byte count of time adjustment records, so at most 255, with the record list.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuTimeAdjustmentDataDefinition
    {
        byte NoOfVuTimeAdjRecords { get; set; }
        List<VuTimeAdjustmentRecordDefinition> VuTimeAdjustmentRecords { get; set; }
    }
}
