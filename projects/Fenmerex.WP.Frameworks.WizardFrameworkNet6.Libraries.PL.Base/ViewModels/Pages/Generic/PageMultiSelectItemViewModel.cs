using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Utils;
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
        /// Next needs at least one ticked item in the visible list, so an item ticked before a
        /// narrowing search does not count.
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
        /// Builds a new collection from the model and ticks it from the initial selection again, so
        /// unsaved ticks are lost when searching or resetting.
        /// </summary>
        public void Search(string matching)
        {
            DataCollection = new SelectableObservableCollection<T>(model.Filter(matching));
            DataCollection.PreSelected(model.InitialSelection().Where(id => DataCollection.Any(item => item.Id == id)));
        }
        public void ResetSearch()
        {
            DataCollection = new SelectableObservableCollection<T>(model.GetList());
            DataCollection.PreSelected(model.InitialSelection());
        }

    }
}
