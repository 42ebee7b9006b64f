/*
 * Models a single-digit multiplication factor routed as Ixladex and sent as the Int parameter
 * multiFactor, with WPMultiFactor as its resource id. ValidatePropertyForSave is what makes the
 * later int.Parse safe, since it needs exactly one character that int.TryParse accepts.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class MultiplicationFactor : IMultiplicationFactor
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public MultiplicationFactor()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Ixladex;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }


        /// <summary>
        /// A valid single digit gives 0 to 9; validation refuses a non-digit, on which int.Parse
        /// would throw.
        /// </summary>
        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("multiFactor", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "WPMultiFactor";
        }
        public int MaximumLength
        {
            get { return 1; }
        }


        public bool ValidatePropertyForSave()
        {
            int value;
            // With MaximumLength 1, only "0" through "9" pass: a lone sign or space does not
            // parse, and "12" fails on length.
            return FieldValue != null && (FieldValue.Length > 0 && FieldValue.Length <= MaximumLength) && int.TryParse(FieldValue, out value);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Uses <=, so with one character already held 1 <= 1 gives true and a second character
            // may be added; the save check then rejects the two-character value.
            return FieldValue.Length <= MaximumLength;
        }

        
    }
}
