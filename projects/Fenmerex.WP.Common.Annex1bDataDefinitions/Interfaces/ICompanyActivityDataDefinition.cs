/*
 * Declares company activity data: a record list and a pointer to the newest entry, typed as a
 * record count.
 */
using System.Collections.Generic;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface ICompanyActivityDataDefinition
    {
        List<CompanyActivityRecordDefinition> CompanyActivityRecords { get; set; }
        NoOfCompanyActivityRecordsDefinition CompanyPointerNewestRecord { get; set; }
    }
}
