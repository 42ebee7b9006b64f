/*
 * Pairs a ushort change count with a list of change records; nothing here ties the count to the
 * list's Count.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuActivityDailyDataDefinition
    {
        List<ActivityChangeInfoDefinition> ActivityChangeInfos { get; set; }
        ushort NoOfActivityChanges { get; set; }
    }
}
