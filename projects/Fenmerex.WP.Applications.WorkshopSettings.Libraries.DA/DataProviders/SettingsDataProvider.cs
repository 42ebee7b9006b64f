/*
 * Reads the workshop's general settings into a WorkshopSettings model and writes single settings
 * back through stored procedures. ReturnWorkshopSettings hands the select result to BuildObject,
 * which fills the model only when exactly one row comes back; otherwise every property keeps its
 * default. Nearly every setting, numbers included, is carried as text for callers to parse, and
 * only the approval and calibration-due dates become DateTime. Updates forward the single
 * parameter an IIndividualSetting builds and succeed when any row is affected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        public SettingsDataProvider(string serverName, string databaseName) 
            : base(serverName, databaseName)
        {
        }

        public IWorkshopSettings ReturnWorkshopSettings()
        {
            var table = GetData("usp_WorkshopSettings_Select", null);
            var returnValue = BuildObject(table);

            return returnValue;
        }

        /// <summary>
        /// The parameter the IIndividualSetting returns decides which setting changes; this method
        /// only wraps it in a list.
        /// </summary>
        public bool UpdateWorkshopSettings(IIndividualSetting individualSetting)
        {
            var parameterList = new List<SyleliaSqlParameter>
            {
                individualSetting.ReturnDatabaseParameter()
            };

            var returnValue = Execute("usp_WorkshopSettings_Update", parameterList);

            return returnValue > 0;
        }

        /// <summary>
        /// Depends only on the table passed in and maps its columns by name; a column missing from
        /// the select makes the row indexer throw ArgumentException.
        /// </summary>
        private static IWorkshopSettings BuildObject(DataTable settingsTable)
        {
            var settingsObject = new DataModels.WorkshopSettings();

            if(settingsTable.Rows.Count == 1)
            {
                settingsObject.StationNumber = settingsTable.Rows[0]["StationNumber"] != null ? settingsTable.Rows[0]["StationNumber"].ToString() : string.Empty;
                // The DBNull test leaves the date property unset when no date is stored; otherwise
                // DateTime.Parse would receive the empty string from DBNull.ToString and throw
                // FormatException.
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["ApprovalDate"]))
                {
                    // ToString and DateTime.Parse both use the current culture, so the text form
                    // and the parse agree on the same machine.
                    settingsObject.DateOfAproval = DateTime.Parse(settingsTable.Rows[0]["ApprovalDate"].ToString());
                }
                settingsObject.StationSealNumber = settingsTable.Rows[0]["StationSealNumber"] != null ? settingsTable.Rows[0]["StationSealNumber"].ToString() : string.Empty;
                if (!DBNull.Value.Equals(settingsTable.Rows[0]["DueCalibrationDate"]))
                {
                    settingsObject.NextCalibrationDueDate =
                        DateTime.Parse(settingsTable.Rows[0]["DueCalibrationDate"].ToString());
                }
                settingsObject.WarningCalibrationDue = settingsTable.Rows[0]["WarningCalibrationDue"] != null ? settingsTable.Rows[0]["WarningCalibrationDue"].ToString() : string.Empty;
                settingsObject.RollingRoadType = settingsTable.Rows[0]["RollingRoadType"] != null ? settingsTable.Rows[0]["RollingRoadType"].ToString() : string.Empty;
                settingsObject.RollingRoadTestSpeed = settingsTable.Rows[0]["RollingRoadTestSpeed"] != null ? settingsTable.Rows[0]["RollingRoadTestSpeed"].ToString() : string.Empty;
                settingsObject.TyreCorrectionFactor = settingsTable.Rows[0]["TyreCorrectionFactor"] != null ? settingsTable.Rows[0]["TyreCorrectionFactor"].ToString() : string.Empty;
                settingsObject.DigitalBenchTestType = settingsTable.Rows[0]["DigitalBenchTestType"] != null ? settingsTable.Rows[0]["DigitalBenchTestType"].ToString() : string.Empty;
                settingsObject.FixedDistanceLength = settingsTable.Rows[0]["FixedDistanceLength"] != null ? settingsTable.Rows[0]["FixedDistanceLength"].ToString() : string.Empty;
                settingsObject.FixedDistanceRunTolerance = settingsTable.Rows[0]["FixedDistanceRunTolerance"] != null ? settingsTable.Rows[0]["FixedDistanceRunTolerance"].ToString() : string.Empty;
                // Columns FixedDistance1 and FixedDistance2 fill the NumberOfRuns properties, so
                // here the column and property names differ.
                settingsObject.FixedDistance1NumberOfRuns = settingsTable.Rows[0]["FixedDistance1"] != null ? settingsTable.Rows[0]["FixedDistance1"].ToString() : string.Empty;
                settingsObject.FixedDistance2NumberOfRuns = settingsTable.Rows[0]["FixedDistance2"] != null ? settingsTable.Rows[0]["FixedDistance2"].ToString() : string.Empty;
                settingsObject.AnalogueBenchTestType = settingsTable.Rows[0]["AnalogueBenchTestType"] != null ? settingsTable.Rows[0]["AnalogueBenchTestType"].ToString() : string.Empty;
                settingsObject.CurrentMaintenance = settingsTable.Rows[0]["CurrentMaintenance"] != null ? settingsTable.Rows[0]["CurrentMaintenance"].ToString() : string.Empty;
                settingsObject.TotalMaintenance = settingsTable.Rows[0]["TotalMaintenance"] != null ? settingsTable.Rows[0]["TotalMaintenance"].ToString() : string.Empty;
            }

            return settingsObject;

        }
    }
}
