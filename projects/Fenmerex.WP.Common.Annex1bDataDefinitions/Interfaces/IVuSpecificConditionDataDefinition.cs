/*
 * A ushort count (up to 65,535), wider than the byte counts of most record lists here, beside the
 * specific condition record list.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuSpecificConditionDataDefinition
    {
        ushort NoOfSpecificCondtionRecords { get; set; }
        List<SpecificConditionRecordDefinition> SpecificConditionRecords { get; set; }
    }
}
