/*
 * Keeps a setting of at most three characters whose value may not exceed 100, validates it, and
 * builds an integer SQL parameter named maximumDiscard. ReturnDatabaseParameter relies on
 * ValidatePropertyForSave having passed, since int.Parse throws on empty or non-numeric text. The
 * update type is RollingRoad, set in the constructor.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class MaximumDiscard : IMaximumDiscard
    {
        private string maximumDiscardData;

        public MaximumDiscard()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.RollingRoad;
        }
        
        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            // The && stops int.TryParse from running on text over three characters; "100" passes and
            // "101" fails, and empty or non-digit text fails.
            int discard;
            return (FieldValue.Length <= MaximumLength && int.TryParse(FieldValue, out discard) && discard <= 100);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // Length alone decides here: "10" takes another character, so typing "101" is allowed
            // and only refused at save.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return maximumDiscardData;
            }

            set
            {
                maximumDiscardData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // Parses the same text the save check accepted, so the value sent is at most 100.
            return new SyleliaSqlParameter("maximumDiscard", SqlDbType.Int, int.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "MaxDiscardPerc";
        }

        public int MaximumLength 
        {
            get 
            { 
                return 3;
            }
        }
    }
}
