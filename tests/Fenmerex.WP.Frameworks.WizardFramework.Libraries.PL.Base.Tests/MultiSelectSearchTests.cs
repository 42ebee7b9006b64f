using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
#endif
{
    // Compiled into the test projects of both lines (linked into the Net6 one).

    public class Part : IIdentifiable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Updated { get { return false; } }
    }

    /// <summary>A list for the multi-select page (no program model implements the interface): parts filtered by name, 1 and 2 ticked at the start.</summary>
    public class PartList : ISelectableFilterableDataList<Part>
    {
        private readonly List<Part> parts = new List<Part>
        {
            new Part { Id = 1, Name = "alpha" }, new Part { Id = 2, Name = "beta" }, new Part { Id = 3, Name = "alpine" }
        };

        public IEnumerable<Part> GetList() { return parts; }
        public IEnumerable<Part> Filter(string filter) { return parts.Where(p => p.Name.Contains(filter)); }
        public IEnumerable<int> InitialSelection() { return new[] { 1, 2 }; }
        public void SelectItems(IEnumerable<int> ids) { }
    }

    /// <summary>The grid context the multi-select page reads its description from.</summary>
    public class PartGridContext : IDataGridPageViewContext
    {
        public string Description { get { return "Parts"; } }
        public bool HasSearchBox { get { return true; } }
        public IEnumerable<IDataGridColumnSchema> ColumnSchema { get { return null; } }
        public IDataGridPageViewContext PageViewContext { get { return this; } }
    }

#if NET
    public partial class WizardWalkTests
#else
    public partial class WizardDefinitionTests
#endif
    {
        /// <summary>A search that hides an initially ticked item: the items it keeps show with the user's ticks, the page
        /// is refreshed for Next/None/All, and resetting the search brings the hidden tick back.</summary>
        [Test]
        public void SearchHidingAnInitiallyTickedItemKeepsTheOthersTicked()
        {
            var page = new PageMultiSelectItemViewModel<Part>(new PartList(), new PartGridContext());
            page.Populate();
            page.Checked(page.DataCollection[2]);
            var raised = new List<string>();
            page.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            page.Search("alp");

            CollectionAssert.AreEqual(new[] { 1, 3 }, page.DataCollection.Select(item => item.Id));
            CollectionAssert.AreEqual(new[] { 1, 3 }, page.DataCollection.Selected());
            CollectionAssert.Contains(raised, string.Empty);
            page.ResetSearch();
            CollectionAssert.AreEqual(new[] { 1, 2, 3 }, page.DataCollection.Selected());
        }
    }
}
