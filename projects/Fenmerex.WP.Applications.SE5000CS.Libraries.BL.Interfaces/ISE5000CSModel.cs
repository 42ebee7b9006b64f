/*
 * Top-level model that groups the manufacturer and vehicle selection models with the current tacho
 * and CAN filter. ProcessConfigs takes an optional callback that receives string progress
 * messages, and it can be called without one.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using System;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000CSModel
    {
        IManufacturerSelectionModel Manufacturers { get; }
        IVehicleSelectionModel Vehicles { get; }
        /// <summary>
        /// Tacho selected object.
        /// </summary>
        ITachographInformation CurrentTacho { get; set; }

        CANFilterValue CANFilter { get; set; }
        List<IManufacturer> GetManufacturers();
        List<IVehicle> GetVehicles();
        void ProcessConfigs(Action<string> reportProgress = null);
    }
}
