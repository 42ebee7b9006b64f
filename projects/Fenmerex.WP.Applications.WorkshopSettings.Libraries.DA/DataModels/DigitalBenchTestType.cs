/*
 * Holds a keyed-in digital bench test type as text and hands it to the database as a TinyInt
 * parameter. Saving needs 1 to 40 characters that byte.TryParse accepts, so only values from 0 to
 * 255 pass. Adding a character is allowed while the text is under 40.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public partial class DigitalBenchTestType : IDigitalBenchTestType, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public DigitalBenchTestType()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.KeyedIn;
        }

        public bool ValidatePropertyForSave()
        {

            byte parsedValue;
            // string.IsNullOrEmpty rules out null and empty first, so the length test then only
            // enforces the upper limit. For example, "300" fits the length but fails
            // byte.TryParse, and the method returns false.
            return !string.IsNullOrEmpty(FieldValue) && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0) && byte.TryParse(FieldValue, out parsedValue);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length < MaximumLength;
   
        }

        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // The text is parsed as an int and passed for a TinyInt value. Text that passed
            // ValidatePropertyForSave lies between 0 and 255.
            var newValue = int.Parse(FieldValue);
            var parameter = new SyleliaSqlParameter("digitalBenchTestType", System.Data.SqlDbType.TinyInt, newValue, System.Data.ParameterDirection.Input);
            return parameter;

        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public int MaximumLength
        {
            get { return 40; }
        }

    }
}
