namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The vehicle choice, paged, and the sheet file path (implemented by VehicleSelectionModel, part 081).
    /// </summary>
    public interface IVehicleSelectionModel : IModelPaging
    {
        IVehicle CurrentVehicle { get; set; }

        List<IVehicle> GetAllVehicles(short manufacturer, EnumApplicationSheetType applicationSheetType);

        string GetSheetFilePath(IVehicle vehicle, string languageTag, bool includeDirectoryPath, EnumApplicationSheetType applicationSheetType);

        IVehicle GetCurrentLanguageModelYear(IVehicle vehicle);
    }
}
