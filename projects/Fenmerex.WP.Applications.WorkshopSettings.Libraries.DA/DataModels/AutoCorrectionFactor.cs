/*
 * Holds a system-set correction factor as text and hands it to the database as a Float parameter.
 * This class declares no save or add check of its own, so ReturnDatabaseParameter parses whatever
 * FieldValue holds.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public partial class AutoCorrectionFactor : IIndividualSetting, ISettingValidated
    {

        private string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public AutoCorrectionFactor()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.System;

        }

        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }

        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // double.Parse reads the text using the current culture's separators. Null or
            // non-numeric text throws before the parameter is built.
            var parameter = new SyleliaSqlParameter("autoCorrFact", System.Data.SqlDbType.Float, double.Parse(FieldValue), System.Data.ParameterDirection.Input);
            return parameter;
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
		{
			return "AutoCorrFact";
		}
        
        public int MaximumLength
        {
            get { return 4; }
        }


    }

    
}
