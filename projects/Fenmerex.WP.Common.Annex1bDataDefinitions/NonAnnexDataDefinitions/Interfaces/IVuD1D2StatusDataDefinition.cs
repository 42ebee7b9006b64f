/*
 * A ushort count of D1D2 status records beside the record list; the two are set on their own.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface IVuD1D2StatusDataDefinition
    {
        ushort NoOfVuD1D2StatusRecords { get; set; }
        List<VuD1D2StatusRecordDefinition> VuD1D2StatusRecords { get; set; }
    }
}
