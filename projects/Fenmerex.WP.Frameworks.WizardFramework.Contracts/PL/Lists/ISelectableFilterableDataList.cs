using System.Collections.Generic;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
#endif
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
