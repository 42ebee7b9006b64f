namespace Fenmerex.WP.Applications.CrossReference.BL.Interfaces.Models
{
    using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;

    /// <summary>
    /// The cross-reference wizard's model (implemented by CrossReferenceModel, part 116): the search page sets the term,
    /// the results page lists the matches.
    /// </summary>
    public interface ICrossReferenceModel : ISearchTerm, ISearchResultsDataList<ICrossReferencedItem>
    {
    }
}
