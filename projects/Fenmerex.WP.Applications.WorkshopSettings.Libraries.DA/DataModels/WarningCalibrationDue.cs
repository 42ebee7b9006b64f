/*
 * Models the calibration-due warning setting as text holding a whole number of at most three
 * characters, tagged with the Int update type in the constructor. ValidatePropertyForAdd blocks
 * typing once three characters are present, and ValidatePropertyForSave checks the full value.
 * ReturnDatabaseParameter parses the text into an Int parameter named warningCalibrationDue.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class WarningCalibrationDue : IWarningCalibrationDue
    {
        private string myFieldValue;
        private WorkshopSettingsUpdateTypeEnum myType;

        public WarningCalibrationDue()
           
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Int;
        }
     
        /// <summary>
        /// Allows at most 3 characters and a parsed value of at most 365; nothing here sets a lower
        /// bound, and non-numeric text returns false.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            int value;
            return (!string.IsNullOrEmpty(FieldValue) && FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out value) && value <= 365); 
        }

        public bool ValidatePropertyForAdd(string character)
        {

            // Uses <, so a fourth character is refused whatever character is passed: with '365'
            // present the call returns false, and with '36' it returns true.
            return (FieldValue.Length < MaximumLength);
        }
        public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

        public string RetrieveResourceId()
        {
            return "WarningCalibrationDue";
        }
        public int MaximumLength
        {
            get { return 3; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // int.Parse throws FormatException for empty or non-numeric text, so call this only
            // after ValidatePropertyForSave has returned true.
            return new SyleliaSqlParameter("warningCalibrationDue", SqlDbType.Int, int.Parse(FieldValue), ParameterDirection.Input); 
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
    }
}
