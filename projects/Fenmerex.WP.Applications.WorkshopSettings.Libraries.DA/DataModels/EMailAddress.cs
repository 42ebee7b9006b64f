/*
 * Models the e-mail setting as text edited one character at a time, validated for save, and sent
 * to the database as the NVarChar parameter eMailAddress. The constructor fixes its update route
 * to Database, and the private setter keeps it there.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class EMailAddress : IEMailAddress
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public EMailAddress()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Database;
        }

        public bool ValidatePropertyForSave()
        {
            var emailFieldIsValid = false;

            // Accepts a value of 1 to 50 characters that contains "@", or a null or empty value.
            // For example, "a@b" passes and "abc" fails. A 51-character address falls to the else
            // branch, where IsNullOrEmpty is false, so it fails.
            if (FieldValue != null && FieldValue.Length > 0 && FieldValue.Length <= MaximumLength)
            {
                if (FieldValue.Contains("@"))
                    emailFieldIsValid = true;
            }
            else
            {
                if (string.IsNullOrEmpty(FieldValue))
                    emailFieldIsValid = true;
            }

            return emailFieldIsValid;
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Ignores the character itself and only checks that the current text has room for one
            // more, so at 49 characters an add is allowed and at 50 it is refused.
            return FieldValue.Length < MaximumLength;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }


        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("eMailAddress", System.Data.SqlDbType.NVarChar, FieldValue, System.Data.ParameterDirection.Input);
        }


        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "Email";
        }


        public int MaximumLength
        {
            get { return 50; }
        }
    }
}
