/*
 * A byte event count, so at most 255, with its list of overspeeding event records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// It has no access modifier, so as a top-level type it is internal, like the other interfaces.
    /// </summary>
    interface IVuOverSpeedingEventDataDefinition
    {
        byte NoOfVuOverSpeedingEvents { get; set; }
        List<VuOverSpeedingEventRecordDefinition> VuOverSpeedingEventRecords { get; set; }
    }
}
