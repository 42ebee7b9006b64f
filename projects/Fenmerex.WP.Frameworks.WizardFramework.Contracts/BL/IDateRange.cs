/*
 * A page model holding a from date and a to date, both settable.
 */
using System;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
{
    public interface IDateRange : IPageDataModel
    {
        DateTime FromDate { get; set; }
        DateTime ToDate { get; set; }
    }
}
