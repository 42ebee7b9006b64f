/*
 * Keeps a station number as text of one to ten characters and sends it unchanged as an NVarChar
 * parameter named stationNumber. Its update type is DefaultScreen, fixed in the constructor. Only
 * length is checked, so letters and punctuation pass.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class StationNumber : IStationNumber
    {
        private string stationData;

        public StationNumber()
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
            // Accepts a new character while the text is under ten characters; FieldValue must
            // already be non-null, as Length is read directly.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return stationData;
            }

            set
            {
                stationData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Sends the text as stored, without trimming, so leading or trailing spaces reach the
            // database.
            return new SyleliaSqlParameter("stationNumber", SqlDbType.NVarChar, FieldValue);
        }

        public string RetrieveResourceId()
        {
            return "StationNumber";
        }

        public int MaximumLength 
        {
            get 
            { 
                return 10;
            } 
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }
    }
}
