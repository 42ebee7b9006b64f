namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels
{
    using System;
    using System.Data;

    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels;

    /// <summary>
    /// Defines information associated with a workshop's settings.
    /// </summary>
    public class WorkshopSettings : IWorkshopSettings
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkshopSettings" /> class.
        /// </summary>
        /// <param name="settingsTable">The settings table.</param>
        public WorkshopSettings(DataTable settingsTable)
        {
            // Only a table with exactly one row is read; zero or several rows leave every property
            // at its default, so the strings stay null rather than empty and both dates stay null.
            if (settingsTable.Rows.Count == 1)
            {
                // A DataRow returns DBNull.Value rather than null for an empty column, so this
                // test is always true and a DBNull column becomes an empty string through
                // ToString.
                this.StationNumber = settingsTable.Rows[0]["StationNumber"] != null  ? settingsTable.Rows[0]["StationNumber"].ToString() : string.Empty;
                // The dates are checked against DBNull explicitly because DateTime.Parse would
                // throw on the empty string DBNull turns into.
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["ApprovalDate"]))
                {
                    // Round-tripping through ToString and DateTime.Parse depends on the current
                    // culture; day and month can swap if the formatting and parsing cultures
                    // differ.
                    this.DateOfAproval = DateTime.Parse(settingsTable.Rows[0]["ApprovalDate"].ToString());
                }

                this.StationSealNumber = settingsTable.Rows[0]["StationSealNumber"] != null ? settingsTable.Rows[0]["StationSealNumber"].ToString() : string.Empty;
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["DueCalibrationDate"]))
                {
                    this.NextCalibrationDueDate = DateTime.Parse(settingsTable.Rows[0]["DueCalibrationDate"].ToString());
                }

                // WarningCalibrationDue and the following options are kept as raw text; callers
                // convert them themselves.
                this.WarningCalibrationDue = settingsTable.Rows[0]["WarningCalibrationDue"] != null ? settingsTable.Rows[0]["WarningCalibrationDue"].ToString() : string.Empty;
                this.RollingRoadType = settingsTable.Rows[0]["RollingRoadType"] != null ? settingsTable.Rows[0]["RollingRoadType"].ToString() : string.Empty;
                this.RollingRoadTestSpeed = settingsTable.Rows[0]["RollingRoadTestSpeed"] != null ? settingsTable.Rows[0]["RollingRoadTestSpeed"].ToString() : string.Empty;
                this.TyreCorrectionFactor = settingsTable.Rows[0]["TyreCorrectionFactor"] != null ? settingsTable.Rows[0]["TyreCorrectionFactor"].ToString() : string.Empty;
                this.FixedDistanceLength = settingsTable.Rows[0]["FixedDistanceLength"] != null ? settingsTable.Rows[0]["FixedDistanceLength"].ToString() : string.Empty;
                this.FixedDistance1NumberOfRuns = settingsTable.Rows[0]["FixedDistance1"] != null ? settingsTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;
                this.FixedDistance2NumberOfRuns = settingsTable.Rows[0]["FixedDistance2"] != null ? settingsTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
                // ConfigureAnalogueBenchTest is never filled from the table and stays null unless
                // set by a caller.
                this.AnalogueBenchTestType = settingsTable.Rows[0]["AnalogueBenchTestType"] != null ? settingsTable.Rows[0]["AnalogueBenchTestType"].ToString() : string.Empty;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Null means the column was DBNull or the table did not hold exactly one row.
        /// </summary>
        private DateTime? myDateOfAproval = null;
        private DateTime? myDateCalibrationDue = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the station number.
        /// </summary>
        /// <value>
        /// The station number.
        /// </value>
        public string StationNumber { get; set; }

        /// <summary>
        /// Gets or sets the approval date.
        /// </summary>
        /// <value>
        /// The approval date.
        /// </value>
        public DateTime? DateOfAproval
        {
            get { return this.myDateOfAproval; }
            set { this.myDateOfAproval = value; }
        }

        /// <summary>
        /// Gets or sets the station seal number.
        /// </summary>
        /// <value>
        /// The station seal number.
        /// </value>
        public string StationSealNumber { get; set; }

        /// <summary>
        /// Gets or sets the warning calibration due.
        /// </summary>
        /// <value>
        /// The warning calibration due.
        /// </value>
        public string WarningCalibrationDue { get; set; }

        /// <summary>
        /// Gets or sets the next calibration due date.
        /// </summary>
        public System.DateTime? NextCalibrationDueDate
        {
            get { return this.myDateCalibrationDue; }
            set { this.myDateCalibrationDue = value; }
        }

        /// <summary>
        /// Gets or sets the tyre correction factor.
        /// </summary>
        /// <value>
        /// The tyre correction factor.
        /// </value>
        public string TyreCorrectionFactor { get; set; }

        /// <summary>
        /// Gets or sets the type of the rolling road.
        /// </summary>
        /// <value>
        /// The type of the rolling road.
        /// </value>
        public string RollingRoadType { get; set; }

        /// <summary>
        /// Gets or sets the rolling road test speed.
        /// </summary>
        /// <value>
        /// The rolling road test speed.
        /// </value>
        public string RollingRoadTestSpeed { get; set; }

        /// <summary>
        /// Gets or sets the length of the fixed distance.
        /// </summary>
        /// <value>
        /// The length of the fixed distance.
        /// </value>
        public string FixedDistanceLength { get; set; }

        /// <summary>
        /// Gets or sets the fixed distance1 number of runs.
        /// </summary>
        /// <value>
        /// The fixed distance1 number of runs.
        /// </value>
        public string FixedDistance1NumberOfRuns { get; set; }

        /// <summary>
        /// Gets or sets the fixed distance2 number of runs.
        /// </summary>
        /// <value>
        /// The fixed distance2 number of runs.
        /// </value>
        public string FixedDistance2NumberOfRuns { get; set; }

        /// <summary>
        /// Gets or sets the type of the analogue bench test.
        /// </summary>
        /// <value>
        /// The type of the analogue bench test.
        /// </value>
        public string AnalogueBenchTestType { get; set; }

        /// <summary>
        /// Gets or sets the configure analogue bench test.
        /// </summary>
        /// <value>
        /// The configure analogue bench test.
        /// </value>
        public string ConfigureAnalogueBenchTest { get; set; }

        #endregion
    }
}
