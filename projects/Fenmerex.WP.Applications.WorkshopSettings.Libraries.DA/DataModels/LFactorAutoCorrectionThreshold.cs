/*
 * Keeps a threshold setting as text and passes it to the database as a Float parameter named
 * lFactAutoCorrThresh. Its update type is RollingRoad, fixed in the constructor.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class LFactorAutoCorrectionThreshold : IIndividualSetting
    {
        private string stringValue;

        public LFactorAutoCorrectionThreshold()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.RollingRoad;
        }

        public string FieldValue
        {
            get
            {
                return stringValue;
            }

            set
            {
                stringValue = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // double.Parse reads the text under the same current-culture rules as the TryParse in
            // ValidatePropertyForSave, so a value that passed that check parses here to the same
            // number.
            return new SyleliaSqlParameter("lFactAutoCorrThresh", SqlDbType.Float, double.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "LFactCorrThreshold";
        }

        public int MaximumLength 
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Save accepts any text double.Parse takes and add always returns true, so MaximumLength
        /// (4) is never enforced by this class.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            double value;
            // A null FieldValue makes TryParse return false rather than throw.
            return double.TryParse(FieldValue, out value);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return true;
        }
    }
}
