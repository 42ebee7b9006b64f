/*
 * A byte fault count (0 to 255) with the list of fault records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuFaultDataDefinition
    {
        byte NoOfVuFaults { get; set; }
        List<VuFaultRecordDefinition> VuFaultRecords { get; set; }
    }
}
