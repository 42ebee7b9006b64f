/*
 * Single-choice wizard page that lists items from an ISelectableFilterableDataList and passes the
 * chosen item's id back to it. Populate loads the full list, Search and ResetSearch swap in a
 * filtered or full list, and the bound SelectedItem decides whether Next is enabled. UpdateModel
 * then reports that one id. DataCollection stays null until Populate runs.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public class PageSelectItemViewModel<T> : PageViewModel, IHasDataGridPageViewContext where T : class, IIdentifiable
    {
        /// <summary>
        /// the data service model
        /// </summary>
        private readonly ISelectableFilterableDataList<T> model;

        /// <summary>
        ///     The data grid context
        /// </summary>
        private IDataGridPageViewContext pageViewContext;

        /// <summary>
        /// The observable data collection
        /// </summary>
        private ObservableCollection<T> dataCollection;

        /// <summary>
        /// Initial selected item
        /// </summary>
        private T selectedItem;

        public PageSelectItemViewModel(ISelectableFilterableDataList<T> model, IDataGridPageViewContext pageViewContext)
        {
            this.model = model;
            PageViewContext = pageViewContext;
        }

        /// <summary>
        /// Overrides only the getter, so the value comes from the view context even after Populate
        /// assigns through the base setter.
        /// </summary>
        public override string Description
        {
            get { return PageViewContext.Description; }
        }

        public IDataGridPageViewContext PageViewContext
        {
            get { return pageViewContext; }
            private set { pageViewContext = value; }
        }

        public ObservableCollection<T> DataCollection
        {
            get { return dataCollection; }
            private set
            {
                dataCollection = value;
                NotifyOfPropertyChange(() => DataCollection);
            }
        }

        /// <summary>
        /// Computed rather than stored, so the SelectedItem setter calls ParentRefresh to make the
        /// wizard read it again.
        /// </summary>
        public override bool CanNext
        {
            get { return SelectedItem != null; }
        }

        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                ParentRefresh();
            }
        }

        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // Previous is enabled here rather than in the constructor, and the parent is refreshed
            // so its buttons pick the change up.
            CanPrevious = true;
            ParentRefresh();
            return Task.CompletedTask;
        }

        public override void Populate()
        {
            // Set the page description which indicates what should be done on this page
            Description = PageViewContext.Description;
            HasSearchBox = PageViewContext.HasSearchBox;

            DataCollection = new ObservableCollection<T>(model.GetList());
            NotifyOfPropertyChange(() => DataCollection);
        }

        /// <summary>
        /// Relies on CanNext having gated Next: with no selected item, SelectedItem.Id throws.
        /// </summary>
        public override void UpdateModel()
        {
            // Only one item can be selected
            model.SelectItems(new[] { SelectedItem.Id });
        }

        public void Search(string filter)
        {
            // Replacing the collection leaves SelectedItem untouched, so an item hidden by the
            // filter can still count as chosen and keep Next enabled.
            DataCollection = new ObservableCollection<T>(model.Filter(filter));
        }

        public void ResetSearch()
        {
            DataCollection = new ObservableCollection<T>(model.GetList());
        }
    }
}
