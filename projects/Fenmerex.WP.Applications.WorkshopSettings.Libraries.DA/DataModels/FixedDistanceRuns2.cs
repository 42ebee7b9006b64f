/*
 * Keeps a one-character setting as text, checks it before editing and saving, and turns it into an
 * integer SQL parameter named fixedDistanceRuns2, under the DefaultScreen update type set in the
 * constructor. ValidatePropertyForSave should run before ReturnDatabaseParameter, since only text
 * that passed it is sure to get through int.Parse.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using System.Data;

    using Interfaces.DataModels;
    using Interfaces.Enums;


    using Common.Services.Libraries.SQLDataProvider;

    public class FixedDistanceRuns2 : IFixedDistanceRuns2
    {
        private string fixedDistData;

        public FixedDistanceRuns2()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.DefaultScreen;
        }

        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }

            // A non-digit character of length 1 returns false.
            int value;
            // Length must equal MaximumLength (1) exactly, so empty text fails, and the value >= 1
            // test lets "1" to "9" through while "0" fails.
            return FieldValue.Length == MaximumLength && int.TryParse(FieldValue, out value) && value >= 1;
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // FieldValue must be set first, as Length is read with no null check; with
            // MaximumLength 1 an empty field takes one more character and a full one takes none.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return fixedDistData;
            }

            set
            {
                fixedDistData = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("fixedDistanceRuns2", SqlDbType.Int, int.Parse(FieldValue));
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        private static bool IsEven(int selectedNumber)
        {
            return selectedNumber % 2 == 0;
        }

        public string RetrieveResourceId()
        {
            return "FIXEDDIST2";
        }

        public int MaximumLength
        {
            get
            {
                return 1;
            }
        }
    }
}
