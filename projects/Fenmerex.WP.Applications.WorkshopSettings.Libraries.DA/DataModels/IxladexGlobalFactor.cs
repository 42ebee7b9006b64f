using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// Global factor of up to 7 characters, sent as an int and routed as Ixladex.
    /// </summary>
    public class IxladexGlobalFactor : IIxladexGlobalFactor
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public IxladexGlobalFactor()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Ixladex;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }


        /// <summary>
        /// int.Parse throws on empty, non-numeric or out-of-range text; 7 digits (at most 9999999)
        /// always fit in an int.
        /// </summary>
        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("globalFactor", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "WPIxladexGlobalFactor";
        }

        public int MaximumLength
        {
            get { return 7; }
        }


        /// <summary>
        /// Checks the length and that the text parses as an int, so "abc" is rejected here
        /// rather than failing in int.Parse.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            int value;
            return FieldValue != null && (FieldValue.Length > 0 && FieldValue.Length <= MaximumLength) && int.TryParse(FieldValue, out value);
        }

        /// <summary>
        /// Uses &lt;= where the other models use &lt;, so a field already at 7 characters still
        /// accepts an eighth.
        /// </summary>
        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length <= MaximumLength;
        }
    }
}
