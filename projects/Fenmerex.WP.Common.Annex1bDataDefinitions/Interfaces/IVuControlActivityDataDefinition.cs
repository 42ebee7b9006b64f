/*
 * A byte control count (0 to 255) beside the list of control activity records; each is set on its
 * own.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuControlActivityDataDefinition
    {
        byte NoOfControls { get; set; }
        List<VuControlActivityRecordDefinition> VuControlActivityRecords { get;  set; }
    }
}
