/*
 * A byte event count, capped at 255, paired with the list of event records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuEventDataDefinition
    {
        byte NoOfVuEvents { get; set; }
        List<VuEventRecordDefinition> VuEventRecords { get; set; }
    }
}
