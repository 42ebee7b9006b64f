/*
 * Holds a keyed-in approval date as text and turns it into a Date SQL parameter. The two checks
 * only measure length: saving needs 1 to 10 characters, and adding is allowed while the text is
 * under 10. ReturnDatabaseParameter calls ExtractDate, which reads the text as colon-separated
 * parts, so the text must already be in that form.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class ApprovalDate : IApprovalDate, IIndividualSetting, ISettingValidated
    {

        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public ApprovalDate()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.KeyedIn;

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
        /// The character argument is not inspected. At 9 characters another is allowed and at 10 it
        /// is refused, and null counts as empty, so it returns true.
        /// </summary>
        public bool ValidatePropertyForAdd(string character)
        {
            bool setting = false;

            if (FieldValue == null || FieldValue.Length < MaximumLength)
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
            var parameter = new SyleliaSqlParameter("approvalDate", System.Data.SqlDbType.Date, ExtractDate(), System.Data.ParameterDirection.Input);
            return parameter;
        }

		public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
		{
			get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
		}

        
		public string RetrieveResourceId()
		{
			return "DateOfApproval";
		}

        private DateTime ExtractDate()
        {
            // The parts are read as year, month and day, in that order. A null value, fewer than
            // three parts, a non-digit part, or an impossible month or day each throws from Split,
            // the indexer, int.Parse or the DateTime constructor instead of returning.
            string[] dates = FieldValue.Split(Convert.ToChar(":"));

            DateTime newDate = new DateTime(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]));

            return newDate;
        }

        public int MaximumLength
        {
            get { return 10; }
        }

    }
}
