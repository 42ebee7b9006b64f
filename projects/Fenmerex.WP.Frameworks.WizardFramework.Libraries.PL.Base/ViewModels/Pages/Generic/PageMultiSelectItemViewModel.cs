using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Utils;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
{
    /// <summary>
    /// Page showing multiple selectable items
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic" />
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.IHasDataGridPageViewContext" />
    public sealed class PageMultiSelectItemViewModel<T> : PageViewModel, IHasDataGridPageViewContext where T : class, IIdentifiable
    {
        /// <summary>
        /// the data service model
        /// </summary>
        private readonly ISelectableFilterableDataList<T> model;

        /// <summary>
        /// The data grid context
        /// </summary>
        private IDataGridPageViewContext pageViewContext;

        /// <summary>
        /// the data collection
        /// </summary>
        private SelectableObservableCollection<T> dataCollection;

        /// <summary>
        /// selected item in the list
        /// </summary>
        private T selectedItem;

        /// <summary>
        /// ids ticked when the list was last rebuilt by a search, so the ticks of items that a
        /// search hides come back when they are listed again
        /// </summary>
        private IList<int> ticked = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PageMultiSelectItemViewModel{T}"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="pageViewContext">The page view context.</param>
        public PageMultiSelectItemViewModel(ISelectableFilterableDataList<T> model, IDataGridPageViewContext pageViewContext)
        {
            // The list is loaded once here; Populate then applies the initial selection to it.
            CanPrevious = true;
            this.model = model;
            PageViewContext = pageViewContext;

            DataCollection = new SelectableObservableCollection<T>(model.GetList());
        }

        /// <summary>
        /// Gets the page view context.
        /// </summary>
        /// <value>
        /// The page view context.
        /// </value>
        public IDataGridPageViewContext PageViewContext
        {
            get { return pageViewContext; }
            private set { pageViewContext = value; }
        }

        /// <summary>
        /// Gets or sets the data collection.
        /// </summary>
        /// <value>
        /// The data collection.
        /// </value>
        public SelectableObservableCollection<T> DataCollection
        {
            get { return dataCollection; }
            private set
            {
                dataCollection = value;
                NotifyOfPropertyChange(() => DataCollection);
            }
        }

        /// <summary>
        /// a value determining if 'Select all' is available to the user
        /// </summary>
        public bool CanAll { get { return DataCollection.Count > 0; } }

        /// <summary>
        /// a value determining if 'Select none' is available to the user
        /// </summary>
        public bool CanNone { get { return DataCollection.Selected().Count > 0; } }

        /// <summary>
        /// a value determining if the 'Next' is available to the user
        /// </summary>
        public override bool CanNext
        {
            // Enabled if at least one selected
            get
            {
                // Computed from the current items, so it changes only when the page or its parent
                // is refreshed, as RefreshAll does.
                return DataCollection.Any(di => di.Selected);
            }
        }

        /// <summary>
        /// Populates this instance.
        /// </summary>
        public override void Populate()
        {
            // Set the page description which indicates what should be done on this page
            Description = PageViewContext.Description;
            HasSearchBox = PageViewContext.HasSearchBox;

            // Every id from InitialSelection must be in the list, or PreSelected throws.
            DataCollection.PreSelected(model.InitialSelection());
        }

        /// <summary>
        /// Updates the model.
        /// </summary>
        public override void UpdateModel()
        {
            model.SelectItems(DataCollection.Selected());
        }

        /// <summary>
        /// validates the selection
        /// </summary>
        /// <returns>always true</returns>
        public override bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                ParentRefresh();
            }
        }

        /// <summary>
        /// Ticks the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Checked(Selectable<T> item)
        {
            item.Selected = true;
            RefreshAll();
        }

        /// <summary>
        /// Refresh Internal and contained controls.
        /// </summary>
        private void RefreshAll()
        {
            // Refreshes this page's bindings, including CanNext and CanNone, and then the parent's
            // navigation buttons.
            Refresh();
            ParentRefresh();
        }

        /// <summary>
        /// Unticks the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Unchecked(Selectable<T> item)
        {
            item.Selected = false;
            RefreshAll();
        }

        /// <summary>
        /// Alls this instance.
        /// </summary>
        public void All()
        {
            DataCollection.SelectAll();
            RefreshAll();
        }

        /// <summary>
        /// Nones this instance.
        /// </summary>
        public void None()
        {
            DataCollection.DeselectAll();
            RefreshAll();
        }

        /// <summary>
        /// Searches the specified matching.
        /// </summary>
        /// <param name="matching">The matching.</param>
        public void Search(string matching)
        {
            // A new collection keeps the user's ticks: those of the listed items, and those kept
            // from items that an earlier search hid.
            ticked = ticked.Where(id => DataCollection.All(item => item.Id != id)).Union(DataCollection.Selected()).ToList();
            DataCollection = new SelectableObservableCollection<T>(model.Filter(matching));
            // Only the ticked ids that the filter kept are ticked again.
            DataCollection.PreSelected(ticked.Where(id => DataCollection.Any(item => item.Id == id)));
            RefreshAll();
        }

        /// <summary>
        /// Resets the search.
        /// </summary>
        public void ResetSearch()
        {
            ticked = ticked.Where(id => DataCollection.All(item => item.Id != id)).Union(DataCollection.Selected()).ToList();
            DataCollection = new SelectableObservableCollection<T>(model.GetList());
            DataCollection.PreSelected(ticked);
            RefreshAll();
        }
    }
}
