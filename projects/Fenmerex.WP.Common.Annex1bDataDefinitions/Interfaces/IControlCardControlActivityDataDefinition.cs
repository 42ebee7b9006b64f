/*
 * Declares control activity data: a record list and a pointer to the newest record, typed as a
 * record count.
 */
using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface IControlCardControlActivityDataDefinition
    {
        List<ControlActivityRecordDefinition> ControlActivityRecords { get; set; }
        NoOfControlActivityRecordsDefinition ControlPointerNewsetRecord { get; set; }
    }
}
