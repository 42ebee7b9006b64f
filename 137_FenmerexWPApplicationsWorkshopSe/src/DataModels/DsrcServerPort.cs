using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// The DSRC server port, held as text and saved as an Int under the Dsrc update group.
    /// </summary>
    public class DsrcServerPort : IDsrcServerPort, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public DsrcServerPort()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Dsrc;
        }

        /// <summary>
        /// Only the length is checked, up to 500 characters; digits and port range are not, so text
        /// that passes can still fail int.Parse on save.
        /// </summary>
        public bool ValidatePropertyForSave()
        {

            return FieldValue != null && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);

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
            var parameter = new SyleliaSqlParameter("dsrcServerPort", System.Data.SqlDbType.Int, int.Parse(FieldValue), System.Data.ParameterDirection.Input);
            return parameter;
        }

        public string RetrieveResourceId()
        {
            return "DsrcServerPort";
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
