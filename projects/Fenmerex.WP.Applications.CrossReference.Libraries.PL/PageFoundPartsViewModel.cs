/*
 * Splits the model's search results into pages of 17 rows and uses the wizard's Previous and Next
 * buttons to page through them without leaving the page. Populate must run before Items is read,
 * because it builds the page list and resets pageNo. The two CanWizardMove overrides then step
 * pageNo and raise a change on Items. Moving back leaves this wizard page only from the first
 * page, and moving forward never leaves it.
 */
namespace Fenmerex.WP.Applications.CrossReference.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DA.Interfaces;

    using Frameworks.WizardFramework.Contracts.PL.Lists;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    using Resources.Properties;

    public sealed class PageFoundPartsViewModel : PageViewModel
    {
        private const int VisibleRowsLanscape = 17;

        private readonly ISearchResultsDataList<ICrossReferencedItem> model;
        private IList<IEnumerable<ICrossReferencedItem>> pages;
        private int numPages;
        private int pageNo;

        public PageFoundPartsViewModel(ISearchResultsDataList<ICrossReferencedItem> model)
        {
            this.model = model;

            Description = WPResources.CRSearchResults;
            CanPrevious = true;
            CanNext = true;
            CanFinish = true;
        }

        public IEnumerable<ICrossReferencedItem> Items
        {
            get { return this.pages[this.pageNo]; }
        }

        public override void Populate()
        {
            this.pages = SplitDataIntoPages(this.model.GetList(), VisibleRowsLanscape);
            this.numPages = this.pages.Count();
            this.pageNo = 0;
            // Next is offered only when a second page exists.
            CanNext = this.numPages > 1;

            ParentRefresh();
        }

        private static IList<IEnumerable<ICrossReferencedItem>> SplitDataIntoPages(IEnumerable<ICrossReferencedItem> data, int pageSize)
        {
            var numRows = (double)data.Count();
            // Rounds up so a partial last page is kept, e.g. 35 rows at 17 per page gives 3 pages
            // of 17, 17 and 1. No rows gives one empty page, which Items shows.
            var numPages = Math.Max(1, Convert.ToInt32(Math.Ceiling(numRows / pageSize)));
            var pages = new List<IEnumerable<ICrossReferencedItem>>(numPages);
            for (int page0 = 0, skip = 0; page0 < numPages; page0++, skip += pageSize)
            {
                // Each page is a deferred Skip/Take query over data, evaluated when the page is
                // enumerated; page index 2 skips 34 rows.
                pages.Add(data.Skip(skip).Take(pageSize));
            }

            return pages;
        }

        public override bool CanWizardMoveBackwards()
        {
            // Next is re-enabled first, since stepping back always leaves a later page to return
            // to.
            CanNext = true;
            ParentRefresh();

            if (this.pageNo - 1 >= 0)
            {
                this.pageNo--;
                NotifyOfPropertyChange(() => Items);
                // False keeps the wizard here; only at page 0 does true let it go to the previous
                // wizard page.
                return false;
            }

            return true;
        }

        public override bool CanWizardMoveForward()
        {
            if (this.pageNo + 1 < this.numPages)
            {
                this.pageNo++;
                NotifyOfPropertyChange(() => Items);
            }

            // With 3 pages, reaching index 2 gives 2 < 2, which is false, so Next is disabled on
            // the last page.
            CanNext = this.pageNo < this.numPages - 1;
            ParentRefresh();

            // Always false, so paging forward never advances the wizard; leaving goes through
            // Finish or Previous.
            return false;
        }
    }
}
