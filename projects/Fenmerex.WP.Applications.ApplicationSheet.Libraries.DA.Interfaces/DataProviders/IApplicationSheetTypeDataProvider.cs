namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;

    /// <summary>
    /// Written from its implementer in part 110 (ApplicationSheetTypeDataProvider) and its callers.
    /// </summary>
    public interface IApplicationSheetTypeDataProvider
    {
        List<IApplicationSheetType> GetAllApplicationSheetTypes();
    }
}
