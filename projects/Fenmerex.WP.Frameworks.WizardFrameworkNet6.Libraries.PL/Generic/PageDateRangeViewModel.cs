/*
 * Holds a nullable from/to date pair that starts as the last seven days and copies it into the
 * IDateRange model. Each date setter calls ParentRefresh so the wizard reads CanNext again. Next
 * is enabled only while both dates have a value.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageDateRangeViewModel : PageViewModel, IPageDateRangeViewModel, INotifyPropertyChanged, IDeactivate
    {
        private readonly IDateRange model;

        /// <summary>
        /// Null means no date is chosen, which keeps CanNext false.
        /// </summary>
        private DateTime? fromDate;
        private DateTime? toDate;

        public PageDateRangeViewModel(IDateRange model)
        {
            CanPrevious = true;
            
            this.model = model;
        }

        public DateTime? FromDate
        {
            get => fromDate;
            set
            {
                fromDate = value;
                ParentRefresh();
            }
        }

        public DateTime? ToDate
        {
            get => toDate;
            set
            {
                toDate = value;
                ParentRefresh();
            }
        }

        /// <summary>
        /// Clearing either date, for example setting ToDate to null, makes this false until that
        /// date is set again.
        /// </summary>
        public override bool CanNext => FromDate.HasValue && ToDate.HasValue;

        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // Start with past 7 days a good default range
            FromDate = DateTime.Today.AddDays(-7);
            // Both values are midnight dates; FromDate is today minus 7 days and ToDate is today.
            ToDate = DateTime.Today;

            return Task.CompletedTask;
        }

        public override void Populate()
        {
            // The description comes from a fixed resource, not from a view context.
            Description = WPResources.NoResource;
        }

        public override void UpdateModel()
        {
            // A null date falls back to today, so the model never receives null even if this runs
            // while a date is empty.
            model.FromDate = FromDate ?? DateTime.Today;
            model.ToDate = ToDate ?? DateTime.Today;
        }
    }
}
