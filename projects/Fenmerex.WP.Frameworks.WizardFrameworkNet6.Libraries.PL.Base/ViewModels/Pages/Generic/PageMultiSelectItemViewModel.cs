using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    /// <summary>
    /// Page that lets the user tick any number of items, with select all, select none and search.
    /// </summary>
    public sealed class PageMultiSelectItemViewModel<T> : PageViewModel, IHasDataGridPageViewContext where T : class, IIdentifiable
    {
        private readonly ISelectableFilterableDataList<T> model;
        private T selectedItem;
        private SelectableObservableCollection<T> dataCollection;
        // Ids ticked when the list was last rebuilt by a search, so the ticks of items that a
        // search hides come back when they are listed again.
        private IList<int> ticked = new List<int>();

        public PageMultiSelectItemViewModel(
            ISelectableFilterableDataList<T> model, 
            IDataGridPageViewContext pageViewContext)
        {
            CanPrevious = true;
            this.model = model;
            PageViewContext = pageViewContext;

            // The list is filled here, but the initial ticks are only applied in Populate.
            DataCollection = new SelectableObservableCollection<T>(model.GetList());
        }

        public IDataGridPageViewContext PageViewContext { get; private set; }

        public SelectableObservableCollection<T> DataCollection
        {
            get => dataCollection;
            private set
            {
                dataCollection = value;
                NotifyOfPropertyChange(() => DataCollection);
            }
        }

        /// <summary>
        /// All is enabled only while the visible list has items; after a search with no matches it
        /// turns off.
        /// </summary>
        public bool CanAll => DataCollection.Count > 0;
        public bool CanNone => DataCollection.Selected().Count > 0;

        /// <summary>
        /// Next needs at least one ticked item in the visible list, so a ticked item that a
        /// narrowing search hides does not count.
        /// </summary>
        public override bool CanNext => DataCollection.Any(di => di.Selected);

        public override void Populate()
        {
            Description = PageViewContext.Description;
            HasSearchBox = PageViewContext.HasSearchBox;

            // Ticks come from the model's initial selection, not from what the user ticked earlier
            // on this page.
            DataCollection.PreSelected(model.InitialSelection());
        }

        public override void UpdateModel() => model.SelectItems(DataCollection.Selected());

        public override bool Validate() => true;

        public T SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                ParentRefresh();
            }
        }

        public void Checked(Selectable<T> item)
        {
            item.Selected = true;

            // Refreshes this page so All and None re-evaluate, and the parent so Next updates.
            RefreshAll();
        }

        private void RefreshAll()
        {
            Refresh();
            ParentRefresh();
        }

        public void Unchecked(Selectable<T> item)
        {
            item.Selected = false;

            RefreshAll();
        }

        public void All()
        {
            DataCollection.SelectAll();

            RefreshAll();
        }

        public void None()
        {
            DataCollection.DeselectAll();

            RefreshAll();
        }

        /// <summary>
        /// Builds a new collection from the model and ticks it from the user's ticks, those of the
        /// listed items and those kept from items that an earlier search hid.
        /// </summary>
        public void Search(string matching)
        {
            ticked = ticked.Where(id => DataCollection.All(item => item.Id != id)).Union(DataCollection.Selected()).ToList();
            DataCollection = new SelectableObservableCollection<T>(model.Filter(matching));
            DataCollection.PreSelected(ticked.Where(id => DataCollection.Any(item => item.Id == id)));
            RefreshAll();
        }
        public void ResetSearch()
        {
            ticked = ticked.Where(id => DataCollection.All(item => item.Id != id)).Union(DataCollection.Selected()).ToList();
            DataCollection = new SelectableObservableCollection<T>(model.GetList());
            DataCollection.PreSelected(ticked);
            RefreshAll();
        }

    }
}
