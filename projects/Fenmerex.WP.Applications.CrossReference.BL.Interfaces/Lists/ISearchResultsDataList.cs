namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
{
    using System.Collections.Generic;

    /// <summary>
    /// A page model giving the results of the current search (read by PageFoundPartsViewModel, part 129).
    /// </summary>
    public interface ISearchResultsDataList<T>
    {
        IEnumerable<T> GetList();
    }
}
