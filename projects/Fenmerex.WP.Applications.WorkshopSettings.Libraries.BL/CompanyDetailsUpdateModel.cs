/*
 * Edits the value of a single setting keystroke by keystroke, then saves it through the data
 * provider that matches its update type. The caller must set WorkshopSettingsProperty before
 * calling anything else, because every method reads it. The keystroke methods change its
 * FieldValue, and validation is delegated to the setting object itself. UpdateCompanyDetails
 * routes the save by SettingsUpdateType to the company-details, workshop, DSRC or rolling-road
 * calibration provider.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CompanyDetailsUpdateModel : ICompanyDetailsUpdateModel
    {
        private readonly ICompanyDetailsDataProvider _companyDetailsDataProvider;
        private readonly ISettingsDataProvider _settingsDataProvider;
        private readonly ICalibrationSettingsDataProvider _calibrationSettingsDataProvider;
        private readonly IDsrcSettingsDataProvider _dsrcSettingsDataProvider;


        public CompanyDetailsUpdateModel(ICompanyDetailsDataProvider companyDetailsDataProvider, ISettingsDataProvider settingsDataProvider,
            ICalibrationSettingsDataProvider calibrationSettingsDataProvider, IDsrcSettingsDataProvider dsrcSettingsDataProvider)
        {
            _companyDetailsDataProvider = companyDetailsDataProvider;
            _settingsDataProvider = settingsDataProvider;
            _calibrationSettingsDataProvider = calibrationSettingsDataProvider;
            _dsrcSettingsDataProvider = dsrcSettingsDataProvider;
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // The setting must also implement ISettingValidated; otherwise the cast throws
            // InvalidCastException.
            return ((ISettingValidated)WorkshopSettingsProperty).ValidatePropertyForAdd(character);
        }

        public bool ValidatePropertyForSave()
        {
            return ((ISettingValidated)WorkshopSettingsProperty).ValidatePropertyForSave();
        }

        public bool UpdateCompanyDetails()
        {
            // Picks the provider from the setting's own update type, so a single model can save
            // settings of several kinds.
            switch (WorkshopSettingsProperty.SettingsUpdateType)
            {
                case WorkshopSettingsUpdateTypeEnum.CompanyDetailsUpdate:
                {
                    return _companyDetailsDataProvider.UpdateCompanyDetails(WorkshopSettingsProperty);
                }
                case WorkshopSettingsUpdateTypeEnum.WorkshopSettings:
                {
                    return _settingsDataProvider.UpdateWorkshopSettings(WorkshopSettingsProperty);
                }
                case WorkshopSettingsUpdateTypeEnum.DSRCSettings:
                {
                    return _dsrcSettingsDataProvider.UpdateDsrcSetting(WorkshopSettingsProperty);
                }
                // Every other update type, including any added later, is sent to the rolling-road
                // calibration provider.
                default:
                {
                    return _calibrationSettingsDataProvider.UpateRollingRoadCalibrationSettings(WorkshopSettingsProperty);
                }
            }
        }

        public IIndividualSetting WorkshopSettingsProperty { get; set; }

        public void ProcessNewCharacter(string character)
        {
            // Appends without any check; length and content rules live in ValidatePropertyForAdd,
            // which this method does not call.
            WorkshopSettingsProperty.FieldValue += character;
        }

        public void ProcessBackspace()
        {
            // A null or empty value is left alone; otherwise the last character is dropped.
            if (!string.IsNullOrEmpty(WorkshopSettingsProperty.FieldValue))
            {
                WorkshopSettingsProperty.FieldValue = WorkshopSettingsProperty.FieldValue.Substring(0, WorkshopSettingsProperty.FieldValue.Length - 1);
            }
        }
    }
}
