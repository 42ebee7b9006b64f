using System.ComponentModel.Composition;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Passes rolling-road calibration requests straight through to the data provider and holds no
    /// state of its own.
    /// </summary>
    public class CalibrationSettingsModel : ICalibrationSettingsModel
    {
        /// <summary>
        /// member variable for the <see cref="ICalibrationSettingsDataProvider"/> 
        /// </summary>
        private readonly ICalibrationSettingsDataProvider _calibrationSettingsDataProvider;

        /// <summary>
        /// Initializes a new instance of the class <see cref="CalibrationSettingsModel"/> class. This constructor is made public so the <see cref="CalibrationSettingsModel"/> 
        /// can be unit tested. This constructor is public in order for the plugin to compile. 
        /// </summary>
        /// <param name="calibrationSettingsDataProvider">The <see cref="ICalibrationSettingsDataProvider"/> .</param>
        public CalibrationSettingsModel(
            ICalibrationSettingsDataProvider calibrationSettingsDataProvider)
        {
            this._calibrationSettingsDataProvider = calibrationSettingsDataProvider;
        }


        /// <summary>
        /// Returns whatever the provider returns, with no translation of units or values.
        /// </summary>
        public ICalibrationSetting RetrieveRollingRoadCalibrationSettings()
        {
            return this._calibrationSettingsDataProvider.RetrieveRollingRoadCalibrationSettings();
        }
    }
}
