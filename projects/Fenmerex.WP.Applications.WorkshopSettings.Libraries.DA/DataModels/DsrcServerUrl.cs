/*
 * Holds a server URL as text, marked as a Dsrc update, and passes it unchanged to the database as
 * an NVarChar parameter. Saving requires 1 to 500 characters. No URL format is checked, so any
 * non-empty text within the limit is accepted.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DsrcServerUrl : IDsrcServerUrl, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public DsrcServerUrl()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Dsrc;
		}

        public bool ValidatePropertyForSave()
        {

            return FieldValue != null && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);

        }

        /// <summary>
        /// At 499 characters one more is allowed and at 500 it is refused. FieldValue must be
        /// non-null here, or reading Length throws.
        /// </summary>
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
            // The parameter is built from whatever FieldValue holds, null included, because
            // ValidatePropertyForSave is not called here.
            var parameter = new SyleliaSqlParameter("dsrcServerUrl", System.Data.SqlDbType.NVarChar, FieldValue, System.Data.ParameterDirection.Input);
            return parameter;
        }

		public string RetrieveResourceId()
		{
			return "DsrcServerUrl";
		}

        
        public int MaximumLength
        {
            get { return 500; }
        }



        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }
    }
}
