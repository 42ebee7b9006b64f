/*
 * Ties a chosen tachograph and an optional CAN filter to lazily built manufacturer and vehicle
 * selection models. List queries go to those models, and config processing goes to the vehicle
 * provider. Callers set CurrentTacho first, then choose a manufacturer through
 * Manufacturers.CurrentManufacturerObject before calling GetVehicles.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000CSModel : ISE5000CSModel
    {
        private IManufacturerSelectionModel manufacturers;
        private IVehicleSelectionModel vehicles;

        private readonly IManufacturerDataProvider manufacturerDataProvider;
        private readonly IVehicleDataProvider vehicleDataProvider;

        public ITachographInformation CurrentTacho { get; set; }

        /// <summary>
        /// Built on first read and reused afterwards, so the chosen manufacturer stays set between
        /// calls.
        /// </summary>
        public IManufacturerSelectionModel Manufacturers => manufacturers ?? (manufacturers = new ManufacturerSelectionModel(manufacturerDataProvider));

        public IVehicleSelectionModel Vehicles => vehicles ?? (vehicles = new VehicleSelectionModel(vehicleDataProvider));

        public CANFilterValue CANFilter { get; set; }

        public SE5000CSModel(IManufacturerDataProvider manufacturerDataProvider, IVehicleDataProvider vehicleDataProvider)
        {
            this.vehicleDataProvider = vehicleDataProvider ?? throw new ArgumentNullException(nameof(vehicleDataProvider));
            this.manufacturerDataProvider = manufacturerDataProvider ?? throw new ArgumentNullException(nameof(manufacturerDataProvider));
        }

        /// <summary>
        /// A null CANFilter passes null as canType.
        /// </summary>
        public List<IManufacturer> GetManufacturers() => Manufacturers.GetAllManufacturers(CurrentTacho, CANFilter?.Value);

        /// <summary>
        /// CurrentManufacturerObject must be set; when it is null, reading ManufacturerID throws
        /// NullReferenceException.
        /// </summary>
        public List<IVehicle> GetVehicles() => Vehicles.GetVehicles(Manufacturers.CurrentManufacturerObject.ManufacturerID, CurrentTacho, CANFilter?.Value);

        public void ProcessConfigs(Action<string> reportProgress = null)
        {
            // Only SE5000Connekt and SE5000Smart2 have config processing; any other model returns
            // without doing anything. reportProgress may be null and is passed on as given.
            if (CurrentTacho.TachoId == EnumSupportedTachographModel.SE5000Connekt)
            {
                vehicleDataProvider.ProcessSE5000ConnektConfigs(reportProgress);
            }
            else if (CurrentTacho.TachoId == EnumSupportedTachographModel.SE5000Smart2)
            {
                vehicleDataProvider.ProcessSmart2Configs(reportProgress);
            }


        }


    }
}
