/*
 * Holds the speed-recording switch as text, set in the constructor to the Ixladex route.
 * ValidatePropertyForSave and ValidatePropertyForAdd only count characters: 1 to 40 on save, and
 * fewer than 40 before an add. RetrieveResourceId throws NotSupportedException, so the setting has
 * no resource id.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// Speed-recording switch, built like IxladexCorrectionFactor and sent as the bit parameter
    /// registerSpeed.
    /// </summary>
    public class IxladexSpeedRecording : IIxladexSpeedRecording
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public IxladexSpeedRecording()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Ixladex;
        }

        public bool ValidatePropertyForSave()
        {
            return !string.IsNullOrEmpty(FieldValue) && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            // At 39 characters one more is allowed; at 40 the add is refused.
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }


        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // bool.Parse turns "true" or "false", in any letter case and with surrounding
            // whitespace, into the bit value; for example, " FALSE " clears the bit, and "yes"
            // throws FormatException.
            var fieldValue = bool.Parse(FieldValue);
            return new SyleliaSqlParameter("registerSpeed", System.Data.SqlDbType.Bit, fieldValue, System.Data.ParameterDirection.Input);
        }


        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }


        public string RetrieveResourceId()
        {
            throw new System.NotSupportedException();
        }

        public int MaximumLength
        {
            get { return 40; }
        }
    }
}
