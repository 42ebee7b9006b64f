/*
 * Keeps a postcode as free text of one to ten characters and passes it unchanged as an NVarChar
 * parameter named postcode. Its update type is StationSettings, set in the constructor. No format
 * or character check is made, so length is the only rule.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class Postcode : IPostcode
    {
        private string postcodeData;

        public Postcode()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.StationSettings;
        }

        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            // Empty text fails the Length > 0 test, and an eleven-character value fails on length;
            // spaces count toward the ten.
            return (FieldValue.Length <= MaximumLength) && (FieldValue.Length > 0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return postcodeData;
            }

            set
            {
                postcodeData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("postcode", SqlDbType.NVarChar, FieldValue);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "Postcode";
        }

        public int MaximumLength 
        {
            get 
            {
                return 10;
            }
        }
    }
}
