namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (VehicleDataProvider) and its callers.
    /// </summary>
    public interface IVehicleDataProvider
    {
        List<IVehicle> GetVehiclesByManufacturer(short manufacturerId, EnumApplicationSheetType applicationSheetType);
        IVehicle GetVehicle(int vehicleId);
    }
}
