namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA
{
    using System.Data;

    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

    /// <summary>
    /// Implementation for the Taximeter data provider.
    /// </summary>
    public sealed class TaximeterDataProvider : DataProviderBase, ITaximeterDataProvider
    {
        #region Fields
        private IRollingRoadDetails currentRollingRoadDetails;
        private IWorkshopSettings currentWorkshopSettings;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TaximeterDataProvider" /> class.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="databaseName">The database name.</param>
        public TaximeterDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
            // Both settings are read from the database once, during construction, so a missing
            // rolling road row makes the constructor throw InvalidOperationException.
            this.currentRollingRoadDetails = this.GetCurrentRollingRoadDetails();
            this.currentWorkshopSettings = this.GetCurrentWorkshopSettings();
        }
        #endregion
         
		#region Properties
		/// <summary>
        /// Gets or sets the rolling road details.
        /// </summary>
        public IRollingRoadDetails CurrentRollingRoadDetails
        {
            get { return this.currentRollingRoadDetails; }
            set {this.currentRollingRoadDetails = value; }
        }

	    /// <summary>
        /// Gets or sets the current workshop settings.
        /// </summary>
	    public IWorkshopSettings CurrentWorkshopSettings
        {
			get { return this.currentWorkshopSettings; }
			set { this.currentWorkshopSettings = value; }
		}
        #endregion

        #region Methods

        /// <summary>
        /// Gets the current rolling road details.
        /// </summary>
        /// <returns>The current rolling road type.</returns>
        /// <exception cref="System.InvalidOperationException">If the current rolling road type is null and cannot be found in the database.</exception>
        private IRollingRoadDetails GetCurrentRollingRoadDetails()
        {
            // The cached value is reused once set; assigning the property replaces it without
            // re-querying.
            if (this.currentRollingRoadDetails == null)
            {
                DataTable currentRollingRoadDetailsDataTable = this.GetData("usp_CurrentRollingRoadDetails_Select", null);
                // Only the first row is used; any extra rows are ignored.
                if (currentRollingRoadDetailsDataTable.Rows.Count < 1)
                {
                    throw new System.InvalidOperationException("Attempting to get CurrentRollingRoadDetails when it has not been set.");
                }

                this.currentRollingRoadDetails = new RollingRoadDetails(currentRollingRoadDetailsDataTable.Rows[0]);
            }

            return this.currentRollingRoadDetails;
        }

        /// <summary>
        /// Gets the current workshop settings.
        /// </summary>
        /// <returns>The current workshop settings.</returns>
        private IWorkshopSettings GetCurrentWorkshopSettings()
        {
            // get workshop settings
            if (this.currentWorkshopSettings == null)
            {
                DataTable workshopSettings = this.GetData("usp_WorkshopSettings_Select", null);
                // An empty or multi-row result still produces a settings object, with every value
                // left unset.
                this.currentWorkshopSettings = new WorkshopSettings(workshopSettings);
            }

            return this.currentWorkshopSettings;
        }

        /// <summary>
        /// Gets the calibration adjustment value.
        /// </summary>
        /// <returns>The adjustment offset.</returns>
        public byte? GetCalibrationAdjustmentValue()
        {
            byte? calibrationAdjustment = null;
            // Queried on every call, unlike the cached rolling road and workshop settings.
            DataTable unitCalibrationSettingsDataTable = this.GetData("usp_UnitCalibrationSettings_Select", null);
            if (unitCalibrationSettingsDataTable.Rows.Count > 0)
            {
                // byte.Parse throws on DBNull, negative values or anything above 255; null is
                // returned only when no row exists.
                calibrationAdjustment = byte.Parse(unitCalibrationSettingsDataTable.Rows[0]["CalibrationAdjustment"].ToString());
            }

            return calibrationAdjustment;
        }
        #endregion
    }
}
