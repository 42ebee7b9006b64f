/*
 * Builds workshop settings from a DataTable that must hold exactly one row. Text columns are
 * copied with ToString, and the two date columns are parsed only when they are not DBNull. With
 * any other row count every property keeps its default: null strings and DateTime.MinValue dates.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataModels
{
    class WorkshopSettingsStub : IWorkshopSettings
    {
        public WorkshopSettingsStub(DataTable settingsTable)
        {
            // Zero rows or two or more rows skip all assignments. A null table throws
            // NullReferenceException here.
            if (settingsTable.Rows.Count == 1)
            {
                // The DataRow indexer returns DBNull.Value rather than null for an empty cell, so
                // the null check passes and DBNull's ToString yields an empty string. A missing
                // column name throws ArgumentException.
                StationNumber = settingsTable.Rows[0]["StationNumber"] != null ? settingsTable.Rows[0]["StationNumber"].ToString() : string.Empty;
                // A DBNull approval date leaves DateOfAproval at DateTime.MinValue. DateTime.Parse
                // uses the current culture, so text it cannot read throws FormatException.
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["ApprovalDate"]))
                    this.DateOfAproval = DateTime.Parse(settingsTable.Rows[0]["ApprovalDate"].ToString());
                this.StationSealNumber = settingsTable.Rows[0]["StationSealNumber"] != null ? settingsTable.Rows[0]["StationSealNumber"].ToString() : string.Empty;
                // Same rule as the approval date: DBNull leaves DateCalibrationDue at
                // DateTime.MinValue.
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["DueCalibrationDate"]))
                    this.DateCalibrationDue = DateTime.Parse(settingsTable.Rows[0]["DueCalibrationDate"].ToString());
                this.WarningCalibrationDue = settingsTable.Rows[0]["WarningCalibrationDue"] != null ? settingsTable.Rows[0]["WarningCalibrationDue"].ToString() : string.Empty;
                this.RollingRoadType = settingsTable.Rows[0]["RollingRoadType"] != null ? settingsTable.Rows[0]["RollingRoadType"].ToString() : string.Empty;
                this.RollingRoadTestSpeed = settingsTable.Rows[0]["RollingRoadTestSpeed"] != null ? settingsTable.Rows[0]["RollingRoadTestSpeed"].ToString() : string.Empty;
                this.TyreCorrectionFactor = settingsTable.Rows[0]["TyreCorrectionFactor"] != null ? settingsTable.Rows[0]["TyreCorrectionFactor"].ToString() : string.Empty;
                this.DigitalBenchTestType = settingsTable.Rows[0]["DigitalBenchTestType"] != null ? settingsTable.Rows[0]["DigitalBenchTestType"].ToString() : string.Empty;
                this.FixedDistanceLength = settingsTable.Rows[0]["FixedDistanceLength"] != null ? settingsTable.Rows[0]["FixedDistanceLength"].ToString() : string.Empty;
                this.FixedDistanceRunTolerance = settingsTable.Rows[0]["FixedDistanceRunTolerance"] != null ? settingsTable.Rows[0]["FixedDistanceRunTolerance"].ToString() : string.Empty;
                // The columns FixedDistance1 and FixedDistance2 are stored in the NumberOfRuns
                // properties.
                this.FixedDistance1NumberOfRuns = settingsTable.Rows[0]["FixedDistance1"] != null ? settingsTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;
                this.FixedDistance2NumberOfRuns = settingsTable.Rows[0]["FixedDistance2"] != null ? settingsTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
            }

        }

        /// <summary>
        /// Every property has a public setter, so values read from the table can be overwritten
        /// after construction.
        /// </summary>
        public string StationNumber { get; set; }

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

    }
}
