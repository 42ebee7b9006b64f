/*
 * Keeps a count of one or two digits as text and sends it as an integer parameter named
 * numberLMeasurements, under the RollingRoad update type. Its save check is stricter than
 * int.TryParse: it allows ASCII digits only, so signs, spaces and digits from other scripts are
 * refused.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;
    using System.Linq;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class NumberLMeasurements : INumberLMeasurements
    {
        private string numberLMeasurementsData;

        public NumberLMeasurements()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.RollingRoad;
        }

        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            // Only one or two ASCII digits pass, so int.Parse succeeds; "0" passes and is saved as 0.
            return (FieldValue.Length > 0 && FieldValue.Length <= MaximumLength && FieldValue.All(c => c >= '0' && c <= '9'));
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Only length is checked, so a letter can be typed here and is refused later by the
            // save check; FieldValue must be non-null.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return numberLMeasurementsData;
            }

            set
            {
                numberLMeasurementsData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Two ASCII digits give at most 99, so this parse cannot overflow once the save check
            // has passed.
            return new SyleliaSqlParameter("numberLMeasurements", SqlDbType.Int, int.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "NumOfLMeasurements";
        }

        public int MaximumLength 
         {
             get
             {
                 return 2;
             }
         }
    }
}
