/*
 * Loads the workshop settings from the data provider, appends unit suffixes to the speed and
 * distance strings, and keeps the result as the cached settings that every validate method and the
 * maintenance update read. Until ReturnWorkshopSettings runs, that cache is the instance passed to
 * the constructor. Each validate method wraps one cached field in its data-model field type and
 * asks it whether the value can be saved. UpdateMaintenanceSettings sends the two maintenance
 * counters back through the provider as two separate writes.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Model containing WorkshopSettings details.
    /// </summary>
    public class SettingsModel : ISettingsModel
    {
        #region member variables

        private readonly ISettingsDataProvider settingsDataProvider;
        /// <summary>
        /// Replaced on each ReturnWorkshopSettings call; the validate methods and
        /// UpdateMaintenanceSettings read whichever instance is held here at the time they run.
        /// </summary>
        private IWorkshopSettings workshopSettings;
        /// <summary>
        /// Created once and reused by every UpdateMaintenanceSettings call, which only overwrites
        /// FieldValue before each write.
        /// </summary>
        private ICurrentMaintenance currentValue = new CurrentMaintenance();
        private ITotalMaintenance totalValue = new TotalMaintenance();

        #endregion

        #region constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsModel"/> class. This constructor is made public so the SettingsModel 
        /// can be unit tested. This constructor is public in order for the plugin to compile. 
        /// </summary>
        /// <param name="settingsDataProvider">The settings data provider - passed from the (Unity) IoC in order to use MEF exports.</param>
        /// <param name="workshopSettings"> The settings passed from (unity) io</param>
        public SettingsModel(ISettingsDataProvider settingsDataProvider, IWorkshopSettings workshopSettings)
        {
            this.settingsDataProvider = settingsDataProvider;
            this.workshopSettings = workshopSettings;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Returns the provider's object with units already appended, so after this call the cached
        /// fields checked by the validate methods carry the suffixes too.
        /// </summary>
        public IWorkshopSettings ReturnWorkshopSettings()
        {
            workshopSettings = settingsDataProvider.ReturnWorkshopSettings();
            workshopSettings = TranslateFieldValues(workshopSettings);

            return workshopSettings;
        }

        public bool UpdateMaintenanceSettings()
        {
            var update = false;

            totalValue.FieldValue = workshopSettings.TotalMaintenance;
            update = settingsDataProvider.UpdateWorkshopSettings(totalValue);

            // The current value is written even when the total write failed, because the provider
            // call sits to the left of the && below and is never short-circuited.
            currentValue.FieldValue = workshopSettings.CurrentMaintenance;
            // The result of the first write is combined here, so the returned flag is true
            // only when both writes succeed.
            update = settingsDataProvider.UpdateWorkshopSettings(currentValue) && update;

            return update;
        }

        /// <summary>
        /// Changes the passed object in place and returns the same reference; for example a speed
        /// of "40" becomes "40km/h" and a length of "100" becomes "100m", while a null field
        /// becomes just the suffix.
        /// </summary>
        private static IWorkshopSettings TranslateFieldValues(IWorkshopSettings workshopSettings)
        {
            workshopSettings.RollingRoadTestSpeed += "km/h";
            workshopSettings.FixedDistanceLength += "m";

            return workshopSettings;
        }
        #endregion


        #region validate methods
        /// <summary>
        /// Each validator builds a throwaway field object from the cached settings and returns its
        /// verdict; nothing is written back to the settings.
        /// </summary>
        public bool ValidateStationNumber()
        {
            var stationNumber = new StationNumber {FieldValue = workshopSettings.StationNumber};
            return stationNumber.ValidatePropertyForSave();
        }

        public bool ValidateCalibrationDue()
        {
            var fieldToValidate = new WarningCalibrationDue { FieldValue = workshopSettings.WarningCalibrationDue };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateRollingRoadSpeed()
        {
            var fieldToValidate = new ManualRollingRoadSpeed { FieldValue = workshopSettings.RollingRoadTestSpeed };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateFixedDistanceLength()
        {
            var fieldToValidate = new FixedDistanceLength { FieldValue = workshopSettings.FixedDistanceLength };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateFixedDistanceRunTolerance()
        {
            var fieldToValidate = new FixedDistanceRunTolerance { FieldValue = workshopSettings.FixedDistanceRunTolerance };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateFixedDistance1()
        {
            var fieldToValidate = new FixedDistanceRuns1 { FieldValue = workshopSettings.FixedDistance1NumberOfRuns };
            return fieldToValidate.ValidatePropertyForSave();
        }


        /// <summary>
        /// Reads FixedDistance2NumberOfRuns but checks it with the FixedDistanceRuns1 field type,
        /// the same rule ValidateFixedDistance1 applies.
        /// </summary>
        public bool ValidateFixedDistance2()
        {
            var fieldToValidate = new FixedDistanceRuns1 { FieldValue = workshopSettings.FixedDistance2NumberOfRuns };
            return fieldToValidate.ValidatePropertyForSave();
        }

        /// <summary>
        /// Uses a fresh CurrentMaintenance rather than the currentValue field, so validating never
        /// changes the object UpdateMaintenanceSettings writes.
        /// </summary>
        public bool ValidateCurrentMaintenance()
        {
            var fieldToValidate = new CurrentMaintenance { FieldValue = workshopSettings.CurrentMaintenance };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateTotalMaintenance()
        {
            var fieldToValidate = new TotalMaintenance { FieldValue = workshopSettings.TotalMaintenance };
            return fieldToValidate.ValidatePropertyForSave();
        }
        #endregion
    }
}
