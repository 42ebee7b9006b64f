/*
 * Keeps a full item list and shows only one window of it as the observable contents, so a bound
 * view sees one page at a time. Inserts, removals and sorts go to a static backing list, and then
 * the visible items are cleared and refilled from that list at the current position. The backing
 * list, the position and the page length are static, so all instances with the same T share them,
 * while TotalMaxItems is set per instance. A second group of members pages over SourceData and
 * returns each page as a new collection, but it moves the same static position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomPaginObservableCollection<T> : ObservableCollection<T>
    {
        // Static
        private static List<T> backup = new List<T>();

        static int maxItemsToDisplay = 7;
        static int currentItem = 0;
        private int totalMaxItems = 0;

        // Custom array information
        private int pageSize = 0;
        private List<T> sourceData = null;

        //---------------------
        // Collection
        //---------------------

        public CustomPaginObservableCollection(ObservableCollection<T> list) : base(list) { }

        public CustomPaginObservableCollection(IEnumerable<T> collection) : base(collection) { }

        public CustomPaginObservableCollection() : base() { }

        //-------------------
        // Custom Support
        //-------------------

        public int TotalMaxItems
        {
            get { return totalMaxItems; }
            set { totalMaxItems = value; }
        }

        //-------------------
        // Custom Paginator
        //-------------------

        public static int MaxItemsToDisplay
        {
            get
            {
                return maxItemsToDisplay;
            }

            set
            {
                maxItemsToDisplay = value;
            }
        }

        public static int CurrentItem
        {
            get
            {
                return currentItem;
            }

            set
            {
                currentItem = value;
            }
        }

        public int FirstItemIndex()
        {
            return CurrentItem;
        }

        public void NextPage()
        {
            // No upper bound is applied here; CanNext is the check for whether a further page
            // exists. At position 0 with 7 per page, this moves to 7.
            CurrentItem = CurrentItem + MaxItemsToDisplay;
            UpdateBase(backup);
        }

        public void NextPage(int itemsToDisplay)
        {
            MaxItemsToDisplay = itemsToDisplay;
            NextPage();
        }

        public void PrevoiusPage()
        {
            // Stops at the start: at position 5 with 7 per page, 5 - 7 is negative, so the
            // position becomes 0 rather than -2.
            if (CurrentItem - MaxItemsToDisplay < 0)
                CurrentItem = 0;
            else
                CurrentItem = CurrentItem - MaxItemsToDisplay;
            UpdateBase(backup);
        }

        /// <summary>
        /// Collection&lt;T&gt;.Add calls this with index equal to Count, the number of visible
        /// items, and that index becomes an append at the end of the backing list. Any other index
        /// is taken as a position in the backing list, not in the page.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            // An item over the cap is dropped with no exception and no change notification; with
            // TotalMaxItems left at 0, only the first insert gets in.
            if (backup.Count <= TotalMaxItems)
            {
                backup.Insert(index == Count ? backup.Count : index, item);
                UpdateBase(backup);
            }
            
        }

        private void UpdateBase(List<T> list)
        {
            // Uses the base clear and insert members, not this class's InsertItem override, so
            // refilling the page does not copy the same items back into the backing list.
            base.ClearItems();
            List<T> pageItems = list.Select(x => x).Skip(CurrentItem - 1).Take(MaxItemsToDisplay).ToList();
            for (int i = 0; i < pageItems.Count(); i++)
            {
                base.InsertItem(i, pageItems.ElementAt(i));
            }
        }

        /// <summary>
        /// Hides Collection&lt;T&gt;.Remove(T) for calls made through this type. It removes the
        /// first equal item from the backing list and then redraws the page, even when no item
        /// matched.
        /// </summary>
        public void Remove(T index)
        {
            backup.Remove(index);
            UpdateBase(backup);
        }

        public CustomPaginObservableCollection<T> CurrentPage()
        {
            // This instance holds only the visible page, so its items are the current page.
            return new CustomPaginObservableCollection<T>(this.Select(x => x).Take(MaxItemsToDisplay).ToList());
           
        }

        public void PrevoiusPage(int itemsToDisplay)
        {
            MaxItemsToDisplay = itemsToDisplay;
            PrevoiusPage();
        }

        public void First(int itemsToDisplay)
        {
            CurrentItem = 0;
            MaxItemsToDisplay = itemsToDisplay;
            CurrentPage();
            UpdateBase(backup);
        }

        public void Last(int itemsToDisplay)
        {
            CurrentItem = TotalItemsCount() - itemsToDisplay;
            MaxItemsToDisplay = itemsToDisplay;
            CurrentPage();
            UpdateBase(backup);
        }

        public CustomPaginObservableCollection<T> AllItems()
        {
            return new CustomPaginObservableCollection<T>(backup);
        }

        public CustomPaginObservableCollection<T> MovePrevious()
        {
            // Builds the page before the current position without moving to it; at position 14
            // with 7 per page it holds backing items 7 to 13.
            return new CustomPaginObservableCollection<T>(backup.Skip(CurrentItem - MaxItemsToDisplay).Take(MaxItemsToDisplay));
        }

        public int TotalItemsCount()
        {
           return backup.Count;
        }

        public bool CanPrevoius => CurrentItem - MaxItemsToDisplay >= 0;

        /// <summary>
        /// With 20 items and 7 per page, position 13 gives 20 &lt;= 20, so this is true.
        /// </summary>
        public bool CanNext => CurrentItem + MaxItemsToDisplay <= backup.Count;

        /// <summary>
        /// The sorted result is a new list that replaces the shared backing list for all instances.
        /// The position is kept, so the view shows the same offset in the new order.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    backup = backup.OrderBy(keySelector).ToList();
                    break;
                case ListSortDirection.Descending:
                    backup = backup.OrderByDescending(keySelector).ToList();
                    break;
            }
            UpdateBase(backup);
        }

        void MoveNextWithLastItem()
        {
            if (CurrentItem + MaxItemsToDisplay < backup.Count)
                CurrentItem = CurrentItem + MaxItemsToDisplay - 1;
            else
                CurrentItem = backup.Count - MaxItemsToDisplay - 1;
            UpdateBase(backup);
        }

        public void RemoveAllItems()
        {
            backup.Clear();
            base.ClearItems();
        }



        // New Implementation
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public int CurrentIndex
        {
            // Reads and writes the same static field as CurrentItem, so both paginators move one
            // shared position.
            get { return currentItem; }
            set { currentItem = value; }
        }

        public List<T> SourceData
        {
            get { return sourceData; }
            set { sourceData = value; }
        }

        public CustomPaginObservableCollection<T> First()
        {
            CurrentItem = 0;
            return GetPage();
        }

        public CustomPaginObservableCollection<T> PageForwards()
        {
            CurrentItem += PageSize;
            return GetPage();
        }

        public CustomPaginObservableCollection<T> PageBackwards()
        {
            CurrentItem -= PageSize;
            return GetPage();
        }

        public bool CanPageForwards()
        {
            // With 20 items and page size 7: true at position 7 (14 < 20), false at position 14
            // (21 is not below 20).
            if (CurrentItem + PageSize < SourceData.Count)
            {
                return true;
            }
            return false;
        }

        public bool CanPageBackwards()
        {
            if (CurrentItem >= PageSize)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new collection of up to PageSize items from SourceData, starting at the
        /// current position; at position 14 of 20 items, the page holds 6.
        /// </summary>
        public CustomPaginObservableCollection<T> GetPage()
        {
            return new CustomPaginObservableCollection<T>(SourceData.Select(x => x).Skip(CurrentItem).Take(PageSize).ToList());
        }
    }
}
