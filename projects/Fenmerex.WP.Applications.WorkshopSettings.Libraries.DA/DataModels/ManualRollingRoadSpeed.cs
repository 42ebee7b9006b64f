/*
 * Keeps a test speed as text of at most two characters and sends it as an NVarChar parameter named
 * testSpeed, under the DefaultScreen update type. ValidatePropertyForSave also rewrites
 * FieldValue, so it has to run before ReturnDatabaseParameter for the stored text to lack the
 * unit.
 */
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class ManualRollingRoadSpeed : IManualRollingRoadSpeed
    {
        private string manualSpeed;

        public ManualRollingRoadSpeed()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.DefaultScreen;
        }

        public bool ValidatePropertyForSave()
        {
            if (FieldValue == null)
            {
                return false;
            }
            // Strips the unit in place. "50km/h" becomes "50" and passes, "120km/h" becomes "120"
            // and fails on length, and "50 km/h" keeps its space and fails too. No digit check
            // follows, so any one or two characters pass.
            FieldValue = FieldValue.Replace("km/h", "");
            return (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            return FieldValue.Length < MaximumLength;
        }

        public string FieldValue
        {
            get
            {
                return manualSpeed;
            }

            set
            {
                manualSpeed = value;
            }
        }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("testSpeed", SqlDbType.NVarChar, FieldValue);
        }

        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        public string RetrieveResourceId()
        {
            return "ManualRollingRoadTestSpeed";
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
