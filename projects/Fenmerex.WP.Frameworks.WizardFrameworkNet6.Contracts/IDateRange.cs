/*
 * Declares a page data model holding a settable from date and to date.
 */
using System;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IDateRange : IPageDataModel
    {
        DateTime FromDate { get; set; }
        DateTime ToDate { get; set; }
    }
}
