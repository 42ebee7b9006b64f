/*
 * Models the tyre-correction-factor setting as text that must hold a byte-sized number, with the
 * update type fixed to Int at construction. ValidatePropertyForAdd stops input once 40 characters
 * are reached, and ValidatePropertyForSave checks the complete value. ReturnDatabaseParameter then
 * parses the text and sends it as a TinyInt parameter named tyreCorrectionFactor.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public partial class TyreCorrectionFactor : ITyreCorrectionFactor
    {
        private string myFieldValue;
        private WorkshopSettingsUpdateTypeEnum myType;

        public TyreCorrectionFactor()
            
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Int;
        }

        /// <summary>
        /// Checks that the value is present, at most 40 characters, and a number that fits a byte
        /// (0 to 255).
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            // byte.TryParse accepts leading zeros, so a value such as '0000255' passes even though
            // three digits would do, while '256' fails because it overflows a byte.
            return (!string.IsNullOrEmpty(FieldValue) && FieldValue.Length <= MaximumLength && FieldValue.Length > 0 && byte.TryParse(FieldValue, out byte parsedValue)); 
        }
        public bool ValidatePropertyForAdd(string character)
        {
            return (FieldValue.Length < MaximumLength);
        }
        public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // int.Parse throws on non-numeric text; after save validation the result lies in 0 to
            // 255, which is the range of TinyInt.
            int numVal = int.Parse(FieldValue);
            return new SyleliaSqlParameter("tyreCorrectionFactor", SqlDbType.TinyInt, numVal, ParameterDirection.Input);

        }
        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get
            {
                return myType;
            }
            private set
            {
                myType = value;
            }
        }
        public int MaximumLength
        {
            get { return 40; }
        }
    }
}
