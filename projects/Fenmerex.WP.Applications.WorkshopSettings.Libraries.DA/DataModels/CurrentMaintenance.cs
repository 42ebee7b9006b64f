using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// A single-digit maintenance counter; ResetValue is carried alongside it and is not used in
    /// validation or in the saved parameter.
    /// </summary>
    public class CurrentMaintenance : ICurrentMaintenance, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private bool _resetValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public CurrentMaintenance()
        {
			SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.KeyedIn;
		}

        /// <summary>
        /// The order of checks matters: the null and length tests run first, so the parse only sees
        /// text of at most one character; an empty string or a non-digit returns false, and only
        /// "0" passes the check that the value is below 1.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
			int value;
			return FieldValue != null && FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out value) && value < 1;
        }

        /// <summary>
        /// Uses less-than-or-equal, unlike the other settings, so a second character may be added
        /// to a value that is already one character long.
        /// </summary>
        public bool ValidatePropertyForAdd(string character)
        {
			return FieldValue.Length <= MaximumLength;
        }

        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public bool ResetValue
        {
            get { return _resetValue; }
            set { _resetValue = value; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {

            var parameter = new SyleliaSqlParameter("currentMaintenance", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
            return parameter;

        }

		public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
		{
			get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
		}

        public string RetrieveResourceId()
        {
            return "CURRENTMAINTENANCE"; 
        }

        
        public int MaximumLength
        {
            get { return 1; }
        }
	}
}
