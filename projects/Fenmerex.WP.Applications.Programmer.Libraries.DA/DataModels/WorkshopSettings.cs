/*
 * Maps the workshop settings table into station, approval, calibration and test-setup values, most
 * of them kept as text. The constructor reads only when the table has exactly one row; with zero
 * or several rows, every string stays null and both dates stay DateTime.MinValue. All properties
 * have public setters, so callers can change values after loading.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    internal class WorkshopSettings : IWorkshopSettings
    {
        #region Implementation of IWorkshopSettings

        public WorkshopSettings(DataTable settingsTable)
        {
            // A null table throws NullReferenceException here, because nothing checks it before
            // the Rows access. A missing column throws ArgumentException from the row indexer.
            if (settingsTable.Rows.Count == 1)
            {
                // The DataRow indexer returns DBNull.Value rather than null for an empty cell, and
                // its ToString gives an empty string, so database nulls in text columns end up as
                // empty strings.
                StationNumber = settingsTable.Rows[0]["StationNumber"] != null ? settingsTable.Rows[0]["StationNumber"].ToString() : string.Empty;
                // Dates are parsed only when the cell holds a value, and DateTime.Parse reads the
                // cell's text form under the current culture. A database null leaves the date at
                // DateTime.MinValue.
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["ApprovalDate"]))
                {
                    DateOfAproval = DateTime.Parse(settingsTable.Rows[0]["ApprovalDate"].ToString());
                }
                StationSealNumber = settingsTable.Rows[0]["StationSealNumber"] != null ? settingsTable.Rows[0]["StationSealNumber"].ToString() : string.Empty;
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["DueCalibrationDate"]))
                {
                    DateCalibrationDue = DateTime.Parse(settingsTable.Rows[0]["DueCalibrationDate"].ToString());
                }
                WarningCalibrationDue = settingsTable.Rows[0]["WarningCalibrationDue"] != null ? settingsTable.Rows[0]["WarningCalibrationDue"].ToString() : string.Empty;
                RollingRoadType = settingsTable.Rows[0]["RollingRoadType"] != null ? settingsTable.Rows[0]["RollingRoadType"].ToString() : string.Empty;
                RollingRoadTestSpeed = settingsTable.Rows[0]["RollingRoadTestSpeed"] != null ? settingsTable.Rows[0]["RollingRoadTestSpeed"].ToString() : string.Empty;
                TyreCorrectionFactor = settingsTable.Rows[0]["TyreCorrectionFactor"] != null ? settingsTable.Rows[0]["TyreCorrectionFactor"].ToString() : string.Empty;
                DigitalBenchTestType = settingsTable.Rows[0]["DigitalBenchTestType"] != null ? settingsTable.Rows[0]["DigitalBenchTestType"].ToString() : string.Empty;
                FixedDistanceLength = settingsTable.Rows[0]["FixedDistanceLength"] != null ? settingsTable.Rows[0]["FixedDistanceLength"].ToString() : string.Empty;
                FixedDistanceRunTolerance = settingsTable.Rows[0]["FixedDistanceRunTolerance"] != null ? settingsTable.Rows[0]["FixedDistanceRunTolerance"].ToString() : string.Empty;
                // The FixedDistance1 and FixedDistance2 columns feed the run-count properties,
                // whose names differ from the columns.
                FixedDistance1NumberOfRuns = settingsTable.Rows[0]["FixedDistance1"] != null ? settingsTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;
                FixedDistance2NumberOfRuns = settingsTable.Rows[0]["FixedDistance2"] != null ? settingsTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
            }
        }

        public string StationNumber { get; set; }

        /// <summary>
        /// DateTime.MinValue unless the ApprovalDate cell held a value.
        /// </summary>
        public DateTime DateOfAproval { get; set; }

        public string StationSealNumber { get; set; }

        public string WarningCalibrationDue { get; set; }

        public DateTime DateCalibrationDue { get; set; }

        public string TyreCorrectionFactor { get; set; }

        public string DigitalBenchTestType { get; set; }

        public string RollingRoadType { get; set; }

        public string RollingRoadTestSpeed { get; set; }

        public string FixedDistanceLength { get; set; }

        public string FixedDistanceRunTolerance { get; set; }

        public string FixedDistance1NumberOfRuns { get; set; }

        public string FixedDistance2NumberOfRuns { get; set; }

        #endregion
    }
}
