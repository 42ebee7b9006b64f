namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (ManufacturerDataProvider) and its callers.
    /// </summary>
    public interface IManufacturerDataProvider
    {
        List<IManufacturer> GetAllManufacturers(EnumApplicationSheetType applicationSheetType);
        IManufacturer GetManufacturer(short id);
    }
}
