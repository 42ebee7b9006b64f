/*
 * Observable collection of Selectable wrappers built from IIdentifiable items, with helpers that
 * read and set the Selected flags by item id. Each change goes through the Selectable setter, so
 * bound views hear about it per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Utils
{
    public class SelectableObservableCollection<T> : ObservableCollection<Selectable<T>> where T : IIdentifiable
    {
        public SelectableObservableCollection()
        {
        }

        public SelectableObservableCollection(IEnumerable<T> collection)
            : base(collection.ToSelectable())
        {
        }
        public SelectableObservableCollection(List<T> list)
            : base(list.ToSelectable().ToList())
        {
        }

        /// <summary>
        /// selected ids
        /// </summary>
        /// <returns>list containing ids</returns>
        public IList<int> Selected()
        {
            // Ids come back in collection order; an empty collection gives an empty list.
            return (from item in this
                    where item.Selected == true
                    select item.Id).ToList();
        }

        /// <summary>
        /// Select all
        /// </summary>
        public void SelectAll()
        {
            foreach (var item in this)
            {
                item.Selected = true;
            }
        }

        /// <summary>
        /// De-select all
        /// </summary>
        public void DeselectAll()
        {
            foreach (var item in this)
            {
                item.Selected = false;
            }
        }

        public void PreSelected(IEnumerable<int> preSelected)
        {
            foreach (var i in preSelected)
            {
                // Each id must match an item, or First throws; ids are only ticked here, never
                // unticked, so earlier selections stay.
                this.First(item => item.Id == i).Selected = true;
            }
        }
    }
}
