using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
{
    /// <summary>
    /// Model of a select-item page: the list, a text filter over it, the ids selected at the
    /// start and the ids the user selected.
    /// </summary>
    public interface ISelectableFilterableDataList<T> where T : IIdentifiable
    {
        IEnumerable<T> GetList();

        IEnumerable<T> Filter(string filter);

        IEnumerable<int> InitialSelection();

        void SelectItems(IEnumerable<int> ids);
    }
}
