/*
 * Models the fixed-distance length as text that may carry an "m", validated as a whole number and
 * sent on the Device route as the Int parameter fixedDistanceLength. ValidatePropertyForSave
 * rewrites FieldValue by stripping every "m", so it has to run before ReturnDatabaseParameter,
 * whose int.Parse would throw on "250m".
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class FixedDistanceLength : IFixedDistanceLength
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public FixedDistanceLength()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Device;
        }

        public bool ValidatePropertyForSave()
        {
            // Removes every "m", not only a suffix, and the change stays in FieldValue: "250m"
            // becomes "250", which then passes as 3 characters in the 20 to 1000 range.
            if (FieldValue != null)
                FieldValue = FieldValue.Replace("m", string.Empty);

            // Needs 2 to 4 characters and a value from 20 to 1000. Short-circuiting keeps
            // int.TryParse from running on null, and non-numeric text such as "1a" returns false.
            int parsedValue;
            return FieldValue != null && (FieldValue.Length <= MaximumLength && FieldValue.Length > 1 && int.TryParse(FieldValue, out parsedValue) && parsedValue <= 1000 && parsedValue >= 20);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length < MaximumLength;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set {_fieldValue = value;}
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Parses the already-stripped text, so "1000" gives the Int value 1000.
            return new SyleliaSqlParameter("fixedDistanceLength", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "FixedDistanceLength";
        }

        public int MaximumLength
        {
            // Four characters is enough to hold the upper bound of 1000.
            get { return 4; }
        }
    }
}
