/*
 * Keeps a seal number as text of one to fifteen characters and sends it unchanged as an NVarChar
 * parameter named stationSealNumber, under the DefaultScreen update type. Only length is checked:
 * null or empty text fails at save, sixteen characters fail, and any characters are allowed.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class StationSealNumber : IStationSealNumber
    {
        private string stationSealData;

         public StationSealNumber()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.DefaultScreen;
        }
     
        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            return (FieldValue.Length <= MaximumLength) && (FieldValue.Length > 0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // FieldValue must be non-null; the fifteenth character is the last one accepted.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return stationSealData;
            }

            set
            {
                stationSealData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Text goes out untrimmed, so spaces within the fifteen characters are stored.
            return new SyleliaSqlParameter("stationSealNumber", SqlDbType.NVarChar, FieldValue);
        }

        public string RetrieveResourceId()
        {
            return "StationSealNumber";
        }

        public int MaximumLength 
        {
            get 
            { 
                return 15;
            } 
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }
    }
}
