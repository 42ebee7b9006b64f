/*
 * Adds a read-only entity id and a list of target dates to the date range page model.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IDateRangeSelect : IDateRange, IPageDataModel
    {
        int EntityId { get; }
        IList<DateTime> TargetDates { get; }
    }
}
