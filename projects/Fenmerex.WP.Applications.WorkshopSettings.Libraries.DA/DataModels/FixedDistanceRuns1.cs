/*
 * Models a fixed-distance run count of exactly one character, routed to the device and sent as the
 * Int parameter fixedDistanceRuns1. Validation admits only "1" to "9", and the add check stops
 * input once one character is held, so at most one character is entered through it.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class FixedDistanceRuns1 : IFixedDistanceRuns1
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public FixedDistanceRuns1()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Device;
        }
        /// <summary>
        /// Requires exactly 1 character with a value of at least 1, so "0" and a non-digit fail.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            int value;
            return FieldValue != null && (FieldValue.Length == MaximumLength && int.TryParse(FieldValue, out value) && value >= 1);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // With MaximumLength 1, this is true only while FieldValue is empty.
            return FieldValue.Length < MaximumLength;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // After a passing save check, int.Parse turns the digit into a value from 1 to 9; "0"
            // is refused earlier, so zero is never sent from a validated value.
            return new SyleliaSqlParameter("fixedDistanceRuns1", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "FIXEDDIST1";
        }

        public int MaximumLength
        {
            get { return 1; }
        }
    }
}
