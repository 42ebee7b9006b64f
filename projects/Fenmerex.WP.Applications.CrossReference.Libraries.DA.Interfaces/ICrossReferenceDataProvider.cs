namespace Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// The cross-reference data provider (implemented by DataProvider, part 064; used by CrossReferenceModel, part 116).
    /// </summary>
    public interface ICrossReferenceDataProvider
    {
        IEnumerable<ICrossReferencedItem> FindMatching(string searchTerm);
    }
}
