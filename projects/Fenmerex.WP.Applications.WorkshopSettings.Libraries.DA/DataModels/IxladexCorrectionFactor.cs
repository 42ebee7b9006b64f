/*
 * Holds the correction-factor switch as text and turns it into a bit only when the parameter is
 * built. ValidatePropertyForSave checks only length, from 1 to 40 characters, while
 * ReturnDatabaseParameter needs text that bool.Parse accepts. RetrieveResourceId throws
 * NotSupportedException, so this model has no resource id to look up.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// Correction-factor setting, routed as Ixladex, sent to the stored procedure as a bit.
    /// </summary>
    public class IxladexCorrectionFactor : IIxladexCorrectionFactor
    {
        string _fieldValue;

        public IxladexCorrectionFactor()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Ixladex;
        }


        public bool ValidatePropertyForSave()
        {
            return !String.IsNullOrEmpty(FieldValue) && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding whitespace
            // allowed, so "True" gives a set bit; any other text, even "1", throws
            // FormatException.
            var fieldValue = bool.Parse(FieldValue);
            return new SyleliaSqlParameter("enableCorrectionFactor", System.Data.SqlDbType.Bit, fieldValue, System.Data.ParameterDirection.Input);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }

        /// <summary>
        /// Backing field for SettingsUpdateType, written once by the constructor through the
        /// private setter.
        /// </summary>
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;


        public string RetrieveResourceId()
        {
            throw new NotSupportedException();
        }

        public int MaximumLength
        {
            get { return 40; }
        }
    }
}
