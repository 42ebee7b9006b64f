using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;
using System;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    /// <summary>
    /// Data Model for the Distributor Name setting.  This setting is used to populate the distributor context for subsequent system installations
    /// and verify that the expected distributor is accurate.
    /// </summary>
    public class DistributorName : IDistributorName, ISettingValidated
    {
        /// <summary>
        /// Constructor to set the settings Update Type for the Distributor Name
        /// </summary>
        public DistributorName()
        {
            // Saving this setting overwrites any earlier stored value rather than adding another
            // one.
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Replace;
        }

        /// <summary>
        /// Method to validate the Distributor Name for save to the database.
        /// </summary>
        /// <returns>True if the Distributor Name is valid, else False</returns>
        public bool ValidatePropertyForSave()
        {
            // The null test must come first so Length is never read on a null value. Accepted
            // lengths are 1 to 100, so an empty name fails.
            return ((FieldValue != null)
                && (FieldValue.Length <= MaximumLength)
                && (FieldValue.Length > 0));
        }

        /// <summary>
        /// Method to validate the Distributor Name for add based on the number of characters inputted
        /// </summary>
        /// <param name="character">The character to be added to the Distributor Name</param>
        /// <returns>True if the length of the Distributor Name is less than the Maximum Length, else False</returns>
        public bool ValidatePropertyForAdd(string character)
        {
            // Adding is allowed only while the name is shorter than the maximum, so at 99
            // characters one more is accepted (reaching 100) and at 100 it is refused. Only the
            // current length is checked.
            return ((FieldValue.Length < MaximumLength) ? true : false);
        }

        /// <summary>
        /// Property for the value for the Distributor Name
        /// </summary>
        public String FieldValue { get; set; }

        /// <summary>
        /// Function to return the Stored Proc parameter for the Distributor Name
        /// </summary>
        /// <returns>The Stored Proc parameter for the Distributor Name</returns>
        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            // NVarChar keeps non-ASCII characters in the name when it is sent to the stored
            // procedure.
            return new SyleliaSqlParameter("distributorName", SqlDbType.NVarChar, FieldValue, ParameterDirection.Input);
        }

        /// <summary>
        /// Property for the Settings Update Type for the Distributor Name
        /// </summary>
        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; private set; }

        /// <summary>
        /// Property for the Maximum length for the Distributor Name
        /// </summary>
        public int MaximumLength
        {
            get
            {
                // Both ValidatePropertyForSave and ValidatePropertyForAdd use this limit, so
                // changing it moves both bounds together.
                return 100;
            }
        }

        /// <summary>
        /// Function to return the resource ID for the Distributor Name
        /// </summary>
        /// <returns>The resource ID for the Distributor Name</returns>
        public string RetrieveResourceId()
        {
            // This key is used to look up the setting's display resource.
            return "DistributorName";
        }
    }
}
