/*
 * Lets the user pick a single item from a filterable model shown in a grid. Populate reads the
 * description and search-box flag from the view context and fills DataCollection from
 * model.GetList(). Search and ResetSearch replace the collection with a filtered or full list.
 * Next is enabled only while an item is selected, and setting SelectedItem asks the parent to
 * refresh so the wizard buttons re-evaluate CanNext. UpdateModel sends the selected item's id as a
 * one-element list.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public class PageSelectItemViewModel<T> : PageViewModel, IHasDataGridPageViewContext where T : class, IIdentifiable
    {
        private readonly ISelectableFilterableDataList<T> model;
        private T selectedItem;
        private ObservableCollection<T> dataCollection;

        public PageSelectItemViewModel(ISelectableFilterableDataList<T> model, IDataGridPageViewContext pageViewContext)
        {
            this.model = model;
            PageViewContext = pageViewContext;
        }

        /// <summary>
        /// Assignments to Description still reach the base setter, which stores and notifies, but
        /// the value read is always the context's.
        /// </summary>
        public override string Description => PageViewContext.Description;

        public IDataGridPageViewContext PageViewContext { get; private set; }

        public ObservableCollection<T> DataCollection
        {
            get => dataCollection;
            private set
            {
                dataCollection = value;
                NotifyOfPropertyChange(() => DataCollection);
            }
        }

        public override bool CanNext => SelectedItem != null;

        public T SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                ParentRefresh();
            }
        }

        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // Previous is enabled once, on first activation, and ParentRefresh lets the wizard's
            // buttons pick it up.
            CanPrevious = true;
            ParentRefresh();

            return base.OnInitializeAsync(cancellationToken);
        }

        public override void Populate()
        {
            Description = PageViewContext.Description;
            HasSearchBox = PageViewContext.HasSearchBox;
            // DataCollection stays null until Populate runs.
            DataCollection = new ObservableCollection<T>(model.GetList());

            NotifyOfPropertyChange(() => DataCollection);
        }

        /// <summary>
        /// Throws a NullReferenceException when SelectedItem is null, so it relies on CanNext
        /// having been true.
        /// </summary>
        public override void UpdateModel() => model.SelectItems(new List<int> { SelectedItem.Id });

        /// <summary>
        /// Nothing here clears SelectedItem, so a previously selected item is kept even when the
        /// filter leaves it out.
        /// </summary>
        public void Search(string filter) => DataCollection = new ObservableCollection<T>(model.Filter(filter));
        public void ResetSearch() => DataCollection = new ObservableCollection<T>(model.GetList());
    }
}
