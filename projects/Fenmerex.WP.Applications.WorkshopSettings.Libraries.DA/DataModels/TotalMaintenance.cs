/*
 * Models the total-maintenance setting as text that must hold a whole number.
 * ValidatePropertyForSave checks the complete value, ValidatePropertyForAdd checks only the
 * current length, and ReturnDatabaseParameter parses the text into an Int parameter named
 * totalMaintenance. The update type is set to Int once in the constructor and cannot be changed
 * from outside.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class TotalMaintenance : ITotalMaintenance
    {
        private string myFieldValue;
        private WorkshopSettingsUpdateTypeEnum myType;

        public TotalMaintenance()
           
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Int;
        }

        #region ITotalMaintenance Members

        /// <summary>
        /// Accepts 0 up to 99999998; the length is checked first so the parse only sees at most 8
        /// characters, and empty or non-digit text returns false.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            int value;
            // int.TryParse also accepts a leading sign and surrounding whitespace. So '-1234567'
            // passes the length and parse checks and is then refused by value >= 0, while ' 42' is
            // accepted.
            return (FieldValue != null && FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out value) && value >= 0 && value < 99999999); 
        }
        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length <= MaximumLength;
        }
        public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // int.Parse throws FormatException on text that is empty or not a number, so this
            // expects a value that has already passed ValidatePropertyForSave.
            return new SyleliaSqlParameter("totalMaintenance", SqlDbType.Int, int.Parse(FieldValue), ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get
            {
                return myType;
            }
            private set
            {
                myType = value;
            }
        }
        public string RetrieveResourceId()
        {
            return "TOTALMAINTENANCE";
        }
        public int MaximumLength
        {
            get { return 8; }
        }
        #endregion
    }
}
