/*
 * Models the linear factor as decimal text of up to 4 characters, routed as Ixladex and sent as
 * the Decimal parameter linearFactor. Both validation methods throw NotSupportedException, so
 * callers cannot run either check on this model before building its parameter.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class IxladexLinearFactor : IIxladexLinearFactor
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public IxladexLinearFactor()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Ixladex;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // decimal.Parse reads the text with the current culture. Where a period is the decimal
            // separator, "1.25" gives 1.25. Text that is not a number throws FormatException.
            return new SyleliaSqlParameter("linearFactor", System.Data.SqlDbType.Decimal, decimal.Parse(FieldValue), System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        public string RetrieveResourceId()
        {
            return "NoResource";
        }

        public int MaximumLength
        {
            get { return 4; }
        }


        public bool ValidatePropertyForSave()
        {
            throw new System.NotSupportedException();
        }


        public bool ValidatePropertyForAdd(string character)
        {
            throw new System.NotSupportedException();
        }
    }
}
