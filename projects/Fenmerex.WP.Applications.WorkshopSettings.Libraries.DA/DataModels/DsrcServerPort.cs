/*
 * Holds a server port as text, marked as a Dsrc update, and turns it into an Int SQL parameter.
 * The save check requires non-empty text that int.TryParse accepts. ReturnDatabaseParameter
 * depends on that, since int.Parse throws on anything else.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DsrcServerPort : IDsrcServerPort, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public DsrcServerPort()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Dsrc;
        }

        /// <summary>
        /// The length is checked, up to 500 characters, and the text must parse as an Int;
        /// the port range is not checked.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            int port;
            // int.TryParse allows surrounding white space and a leading sign, so " 8080 " passes
            // here and int.Parse later reads it as 8080.
            return FieldValue != null && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0) && int.TryParse(FieldValue, out port);

        }

        /// <summary>
        /// Reads FieldValue.Length without a null check, so an unset value throws. The character
        /// argument is not examined.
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
