/*
 * Keeps an error limit as text of up to seven characters and turns it into an integer SQL
 * parameter named maxLFactorError, under the RollingRoad update type. As in KFactor, null, empty,
 * non-numeric or overlong text is refused before ReturnDatabaseParameter parses it.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class MaxLFactorError : IMaxLFactorError
    {
        private string lFactor;

        public MaxLFactorError()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.RollingRoad;
        }

        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            // Empty or non-digit text is rejected here because int.Parse would throw when the
            // parameter is built.
            int value;
            // Seven characters cannot exceed the int range, so TryParse fails only on format. A
            // sign counts toward the length, giving -999999 as the lowest value and 9999999 as the
            // highest.
            return (FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out value));
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Requires a non-null FieldValue; the seventh character is the last one allowed.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return lFactor;
            }

            set
            {
                lFactor = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("maxLFactorError", SqlDbType.Int, int.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "MaxLError";
        }

        public int MaximumLength 
        {
            get
            {
                return 7;
            }
        }
    }
}
