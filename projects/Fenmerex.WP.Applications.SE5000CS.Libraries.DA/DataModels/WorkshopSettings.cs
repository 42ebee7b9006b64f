/*
 * Copies workshop settings from a settings table into settable properties. Only a table with
 * exactly one row is read. Station, seal, warning, rolling-road, tyre-factor and fixed-distance
 * values are kept as text, and the approval and calibration-due dates are parsed into DateTime.
 * Any other row count leaves every property at its default, and callers can still overwrite each
 * value afterwards.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using System;
using System.Data;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels
{
    /// <summary>
    /// All properties are public settable, so values from the table are only a starting point.
    /// </summary>
    public class WorkshopSettings : IWorkshopSettings
    {
        #region Constructor

        /// <summary>
        /// A null table throws NullReferenceException on the row count.
        /// </summary>
        public WorkshopSettings(DataTable settingsTable)
        {
            // Zero or several rows skip everything, leaving strings null and dates at
            // DateTime.MinValue. The indexer returns DBNull.Value rather than null for an empty
            // field, so the null checks below pass and DBNull.ToString gives an empty string. A
            // missing column throws ArgumentException.
            if (settingsTable.Rows.Count == 1)
            {
                //Setting Station Number
                StationNumber = settingsTable.Rows[0]["StationNumber"] != null ? settingsTable.Rows[0]["StationNumber"].ToString() : string.Empty;

                //Setting Date of Approval
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["ApprovalDate"]))
                {
                    // DateTime.Parse uses the current culture, so day and month order follows the
                    // machine's settings, and unreadable text throws FormatException. A DBNull
                    // date leaves DateTime.MinValue.
                    DateOfAproval = DateTime.Parse(settingsTable.Rows[0]["ApprovalDate"].ToString());
                }

                //Setting Station Seal Number
                StationSealNumber = settingsTable.Rows[0]["StationSealNumber"] != null ? settingsTable.Rows[0]["StationSealNumber"].ToString() : string.Empty;

                //Setting Date Calibration Due
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["DueCalibrationDate"]))
                {
                    // The calibration-due date follows the same rules as the approval date.
                    DateCalibrationDue = DateTime.Parse(settingsTable.Rows[0]["DueCalibrationDate"].ToString());
                }

                //Setting Warning Calibration Due
                WarningCalibrationDue = settingsTable.Rows[0]["WarningCalibrationDue"] != null ? settingsTable.Rows[0]["WarningCalibrationDue"].ToString() : string.Empty;

                // Setting Rolling Road Type
                RollingRoadType = settingsTable.Rows[0]["RollingRoadType"] != null ? settingsTable.Rows[0]["RollingRoadType"].ToString() : string.Empty;

                //Setting Rolling Road Test Speed
                RollingRoadTestSpeed = settingsTable.Rows[0]["RollingRoadTestSpeed"] != null ? settingsTable.Rows[0]["RollingRoadTestSpeed"].ToString() : string.Empty;

                //Setting Tyre Correction Factor
                TyreCorrectionFactor = settingsTable.Rows[0]["TyreCorrectionFactor"] != null ? settingsTable.Rows[0]["TyreCorrectionFactor"].ToString() : string.Empty;

                //Setting Fixed Distance Length
                FixedDistanceLength = settingsTable.Rows[0]["FixedDistanceLength"] != null ? settingsTable.Rows[0]["FixedDistanceLength"].ToString() : string.Empty;

                //Setting Fixed Distance 1 Number of Runs
                FixedDistance1NumberOfRuns = settingsTable.Rows[0]["FixedDistance1"] != null ? settingsTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;

                //Setting Fixed Distance 2 Number of Runs
                FixedDistance2NumberOfRuns = settingsTable.Rows[0]["FixedDistance2"] != null ? settingsTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get Station number
        /// </summary>
        public string StationNumber { get; set; }

        /// <summary>
        /// Get Date of Approval "DD/MM/YY" 
        /// </summary>
        public DateTime DateOfAproval { get; set; }

        /// <summary>
        /// Get Station Seal Number
        /// </summary>
        public string StationSealNumber { get; set; }

        /// <summary>
        /// Get Warning Calibration Due Message
        /// </summary>
        public string WarningCalibrationDue { get; set; }

        /// <summary>
        /// Get Date of Calibration Due "DD/MM/YY"
        /// </summary>
        public DateTime DateCalibrationDue { get; set; }

        /// <summary>
        /// Get Tyre Correction Factor
        /// </summary>
        public string TyreCorrectionFactor { get; set; }

        /// <summary>
        /// Get Rolling Road Type
        /// </summary>
        public string RollingRoadType { get; set; }

        /// <summary>
        /// Get Rolling Road Test Speed
        /// </summary>
        public string RollingRoadTestSpeed { get; set; }

        /// <summary>
        /// Get Fixed Distance Length
        /// </summary>
        public string FixedDistanceLength { get; set; }

        /// <summary>
        /// Get Fixed Distance 1 Number of Runs
        /// </summary>
        public string FixedDistance1NumberOfRuns { get; set; }

        /// <summary>
        /// Get Fixed Distance 2 Number of Runs
        /// </summary>
        public string FixedDistance2NumberOfRuns { get; set; }

        #endregion
    }
}
