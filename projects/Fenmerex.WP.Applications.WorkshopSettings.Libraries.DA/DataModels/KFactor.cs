/*
 * Keeps a numeric setting of up to seven characters as text, validates it, and builds an integer
 * SQL parameter named kFactor from it. Its SettingsUpdateType is RollingRoad, set once in the
 * constructor. ValidatePropertyForSave is the guard that lets the later int.Parse in
 * ReturnDatabaseParameter succeed.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class KFactor : IKFactor
    {
        private string kFactorData;

        public KFactor()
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
            // int.TryParse also takes a leading sign or surrounding white space, so "-5" passes
            // here and is saved as -5.
            return (FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out value));
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Allows one more keystroke while the text is shorter than seven characters;
            // FieldValue must not be null here.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return kFactorData;
            }

            set
            {
                kFactorData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Seven digits, at most 9999999, always fit in an int, and ValidatePropertyForSave
            // has refused non-digit text.
            return new SyleliaSqlParameter("kFactor", SqlDbType.Int, int.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "WPKFactor";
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
