/*
 * Declares paged vehicle selection: vehicles are listed for a manufacturer code and the current
 * tacho, optionally filtered by CAN type, or fetched one at a time by id, and the chosen vehicle
 * is kept in CurrentVehicleObject.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface IVehicleSelectionModel : IModelPaging
    {
        List<IVehicle> GetVehicles(short manufacturer, ITachographInformation currentTacho
            ,ushort? canType = null);
        IVehicle GetVehicleFromVehicleId(int vehicleId, ITachographInformation currentTacho);
        IVehicle CurrentVehicleObject { get; set; }
    }
}
