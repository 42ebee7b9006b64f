/*
 * Holds a keyed-in tolerance as text and checks that it is a number from 0.1 to 2.0. It then turns
 * the value into a Decimal SQL parameter. ReturnDatabaseParameter does not run the save check
 * itself, so it throws on text that float.Parse rejects.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class FixedDistanceRunTolerance : IFixedDistanceRunTolerance, IIndividualSetting, ISettingValidated
    {
        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public FixedDistanceRunTolerance()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.KeyedIn;
        }


        public string FieldValue
        {
            set { _fieldValue = value; }
            get { return _fieldValue; }

        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // A float value is supplied for a parameter declared as Decimal. float.Parse uses the
            // current culture, so the decimal separator must match that culture.
            var parameter = new SyleliaSqlParameter("fixedDistanceRunTolerance", System.Data.SqlDbType.Decimal, float.Parse(FieldValue), System.Data.ParameterDirection.Input);
            return parameter;
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType;}
            private set { _settingsUpdateType = value; }
        }

        /// <summary>
        /// Length must be 3 exactly, being above 2 and below 4, so "1.5" passes but "0.25" and "2"
        /// are rejected; the length checks run before the parse, and non-numeric text is rejected.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
			float value;
			// Once the text parses, "0.0" fails the lower bound, "2.5" fails the upper bound and
			// "2.0" passes. The float is widened to double before it is compared with the
			// literals.
			return (FieldValue != null) && (FieldValue.Length < MaximumLength) && (FieldValue.Length > 2) && float.TryParse(FieldValue, out value) && (value >= 0.1) && (value <= 2.0);
 
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // From 3 characters this still returns true and lets a fourth be added, but the save
            // check rejects text of 4 characters.
            return FieldValue.Length < MaximumLength;        
        }

		public string RetrieveResourceId()
		{
            return "FixedDistanceRunTolerance"; 
		}

        
        public int MaximumLength
        {
            get { return 4; }
        }

  

    }
}
