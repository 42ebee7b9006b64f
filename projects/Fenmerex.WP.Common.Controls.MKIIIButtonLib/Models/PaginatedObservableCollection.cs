using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#if NET
namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
#else
namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
#endif
{
    /// <summary>
    /// An observable collection that shows one page of its items at a time: the collection's items are those of
    /// CurrentPage; Add adds to the full list (CountOriginal) and refreshes the page.
    /// </summary>
    public class PaginatedObservableCollection<T> : ObservableCollection<T>
    {
        private readonly List<T> originalCollection = new List<T>();
        private int currentPage;
        private int pageSize = 10;

        public PaginatedObservableCollection()
        {
        }

        public PaginatedObservableCollection(IEnumerable<T> items)
        {
            originalCollection.AddRange(items);
            RecalculatePage();
        }

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = Math.Max(1, value); RecalculatePage(); }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = Math.Max(0, value); RecalculatePage(); }
        }

        public int CountOriginal { get { return originalCollection.Count; } }

        public int TotalPages { get { return (originalCollection.Count + pageSize - 1) / pageSize; } }

        protected override void InsertItem(int index, T item)
        {
            // Items added from outside go to the full list at the page's offset; the page is then rebuilt.
            originalCollection.Insert(Math.Min(currentPage * pageSize + index, originalCollection.Count), item);
            RecalculatePage();
        }

        protected override void RemoveItem(int index)
        {
            originalCollection.RemoveAt(currentPage * pageSize + index);
            RecalculatePage();
        }

        protected override void ClearItems()
        {
            originalCollection.Clear();
            RecalculatePage();
        }

        private void RecalculatePage()
        {
            base.ClearItems();
            int i = 0;
            foreach (var item in originalCollection.Skip(currentPage * pageSize).Take(pageSize))
                base.InsertItem(i++, item);
        }
    }
}
