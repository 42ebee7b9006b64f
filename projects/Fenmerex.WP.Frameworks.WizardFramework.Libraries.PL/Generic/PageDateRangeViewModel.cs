using System;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that captures a from and to date range
  /// </summary>
  public sealed class PageDateRangeViewModel 
    : PageViewModel, 
      IPageDateRangeViewModel
  {
    // BL
    readonly IDateRange model;

    // IoC
    public PageDateRangeViewModel(IDateRange model)
    {
      this.CanPrevious = true;

      this.model = model;
    }

    private DateTime? fromDate;
    public DateTime? FromDate
    {
      get
      {
        return this.fromDate;
      }
      set
      {
        this.fromDate = value;
        
        // Each date change makes the parent wizard re-read CanNext.
        ParentRefresh();
      }
    }

    private DateTime? toDate;
    public DateTime? ToDate
    {
      get
      {
        return this.toDate;
      }
      set
      {
        this.toDate = value;

        ParentRefresh();
      }
    }

    public override bool CanNext
    {
      get
      {
        // Next is allowed only when both dates are set; their order is not checked.
        return this.FromDate.HasValue && this.ToDate.HasValue;
      }
    }

    protected override Task OnInitializeAsync(CancellationToken cancellationToken)
    {
        // The default range is the last seven days, for example a week before today up to today.
        this.FromDate = DateTime.Today.AddDays(-7);
        this.ToDate = DateTime.Today;
        return Task.CompletedTask;
    }

    public override void Populate()
    {
        Description = WPResources.NoResource;
    }

    public override void UpdateModel()
    {
        // A cleared date falls back to today, though CanNext blocks moving on while either is
        // null.
        model.FromDate = FromDate ?? DateTime.Today;
        model.ToDate = ToDate ?? DateTime.Today;
    }
  }
}
