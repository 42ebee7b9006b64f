/*
 * Acts as the root business model for application sheets. It takes four data providers, rejects
 * any null one with ArgumentNullException, and passes three of them to selection models for
 * manufacturers, vehicles and sheet types. Each selection model is built the first time its
 * property is read, and that same instance is returned afterwards. State set on one, such as a
 * current vehicle or page, is therefore seen by every caller of this model. The language code is
 * not stored but read from the settings provider on every access.
 */
using System;
using Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    public class ApplicationSheetModel : IApplicationSheetModel
    {
        #region Fields

        /// <summary>
        /// These stay null until the matching property is first read; the providers below are kept
        /// so that creation can happen then.
        /// </summary>
        private IManufacturerSelectionModel _manufacturers;
        private IVehicleSelectionModel _vehicles;
        private IApplicationSheetTypeSelectionModel _applicationSheetTypes;

        private readonly IManufacturerDataProvider _manufacturerDataProvider;
        private readonly IVehicleDataProvider _vehicleDataProvider;
        private readonly IApplicationSheetTypeDataProvider _sheetTypeDataProvider;
        private readonly ISettingsDataProvider _settingsDataProvider;

        #endregion Fields

        #region Constructors

        public ApplicationSheetModel(IManufacturerDataProvider manufacturerDataProvider, IVehicleDataProvider vehicleDataProvider, IApplicationSheetTypeDataProvider sheetTypeDataProvider, ISettingsDataProvider settingsDataProvider)
        {
            if (manufacturerDataProvider == null) throw new ArgumentNullException("manufacturerDataProvider");
            if (vehicleDataProvider == null) throw new ArgumentNullException("vehicleDataProvider");
            if (sheetTypeDataProvider == null) throw new ArgumentNullException("sheetTypeDataProvider");
            if (settingsDataProvider == null) throw new ArgumentNullException("settingsDataProvider");

            _manufacturerDataProvider = manufacturerDataProvider;
            _vehicleDataProvider = vehicleDataProvider;
            _sheetTypeDataProvider = sheetTypeDataProvider;
            _settingsDataProvider = settingsDataProvider;
        }

        #endregion Constructors

        #region Apis

        public IManufacturerSelectionModel Manufacturers
        {
            get { return _manufacturers ?? (_manufacturers = new ManufacturerSelectionModel(_manufacturerDataProvider)); }
        }

        public IVehicleSelectionModel Vehicles
        {
            get { return _vehicles ?? (_vehicles = new VehicleSelectionModel(_vehicleDataProvider)); }
        }

        public IApplicationSheetTypeSelectionModel SheetTypes
        {
            get { return _applicationSheetTypes ?? (_applicationSheetTypes = new ApplicationSheetTypeSelectionModel(_sheetTypeDataProvider)); }
        }

        public string CurrentLanguageCultureCode
        {
            // Read through on each call, so a language change in settings shows up here at once.
            get { return _settingsDataProvider.CurrentLanguageCultureCode; }
        }

        #endregion Apis
    }
}
