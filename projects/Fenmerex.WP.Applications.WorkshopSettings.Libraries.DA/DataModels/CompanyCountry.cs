/*
 * Holds the company's country as text, marked as a company-details update, and hands it to the
 * database as an NVarChar parameter. Saving accepts 1 to 100 characters. Adding a character is
 * allowed only while the text is under 100.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class CompanyCountry : ICompanyCountry, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public CompanyCountry()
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
                    if (FieldValue.Length > 0)
                    {
						setting = true;
					}


				}
			}

			return setting;

        }

        /// <summary>
        /// Unlike the save check, this one has no null test, so calling it before FieldValue is set
        /// throws NullReferenceException. The character argument plays no part.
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

            // The value is passed as it stands, with no trimming or length check, so
            // ValidatePropertyForSave is what keeps it within 100 characters.
            var parameter = new SyleliaSqlParameter("country", System.Data.SqlDbType.NVarChar, FieldValue, System.Data.ParameterDirection.Input);
            return parameter;
        }

		public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
		{
			get { return _settingsUpdateType; }
			private set { _settingsUpdateType = value; }
		}

        public string RetrieveResourceId()
        {
            return "Country";
        }

       
        public int MaximumLength
        {
            get { return 100; }
        }

    }

    
}
