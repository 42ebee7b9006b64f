/*
 * Holds the company name as text, marked as a company-details update, and hands it to the database
 * as an NVarChar parameter. Saving accepts 1 to 40 characters, and adding a character is allowed
 * while the text is shorter than 40.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class CompanyName : ICompanyName, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public CompanyName()
        {
			SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.CompanyDetails;
		}

		public bool ValidatePropertyForSave()
		{

			bool setting = false;

			if(FieldValue != null)
			{
				if (FieldValue.Length <= MaximumLength)
				{
					if(FieldValue.Length > 0)
					{
						setting = true;
					}
				}
			}

			return setting;

		}

		/// <summary>
		/// FieldValue is read without a null check, so this throws if the value was never set. At
		/// 39 characters it returns true and at 40 it returns false; the character argument is
		/// ignored.
		/// </summary>
		public bool ValidatePropertyForAdd(string character)
		{
			bool setting = false;

			if (FieldValue.Length < MaximumLength)
			{
				setting = true;
			}

			return setting;
		}

		public string FieldValue
		{
			get { return _fieldValue; }
			set { _fieldValue = value; }
		}

		public SyleliaSqlParameter ReturnDatabaseParameter()
		{
			var parameter = new SyleliaSqlParameter("companyName", System.Data.SqlDbType.NVarChar, FieldValue, System.Data.ParameterDirection.Input);
			return parameter;
		}

		public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
		{
			get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
		}

		public string RetrieveResourceId()
		{
			return "CompanyName";
		}

        public int MaximumLength
        {
            get { return 40; }
        }
    }
}
