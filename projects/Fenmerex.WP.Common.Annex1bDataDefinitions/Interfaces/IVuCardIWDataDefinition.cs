/*
 * A ushort record count, up to 65,535, paired with the list of card records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCardIWDataDefinition
    {
        ushort NoOfIWRecords { get; set; }
        List<VuCardIWRecordDefinition> VuCardIWRecords { get; set; }
    }
}
