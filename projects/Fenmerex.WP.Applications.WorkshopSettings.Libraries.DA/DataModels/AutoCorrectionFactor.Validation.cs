// The second half of the partial class AutoCorrectionFactor (137_*/src/DataModels/AutoCorrectionFactor.cs), which
// declares ISettingValidated but whose checks exist in no part. Written in the form of the other settings' checks.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public partial class AutoCorrectionFactor
    {
        /// <summary>
        /// ReturnDatabaseParameter parses the text as a double, so only a parsable value of up to MaximumLength passes.
        /// </summary>
        public bool ValidatePropertyForSave()
        {
            double value;
            return !string.IsNullOrEmpty(FieldValue) && FieldValue.Length <= MaximumLength && double.TryParse(FieldValue, out value);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return (FieldValue ?? string.Empty).Length < MaximumLength;
        }
    }
}
