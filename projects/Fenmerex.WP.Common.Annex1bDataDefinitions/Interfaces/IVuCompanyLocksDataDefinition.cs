/*
 * A byte lock count, so at most 255, alongside the list of company lock records.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCompanyLocksDataDefinition
    {
        byte NoOfLocks { get; set; }
        List<VuCompanyLocksRecordDefinition> VuCompanyLocksRecords { get;  set; }
    }
}
