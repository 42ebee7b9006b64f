/*
 * Builds the ordered list of steps for the Belgian tachograph bench test by overriding
 * GetTestSteps from BenchTestDataProviderBase with a single list literal. Every call constructs
 * new BenchTestStep objects, and the elements are returned in the order they appear here. The
 * sequence opens with a Start command. It then runs setup prompts, a time write and activity
 * writes, drawer checks and timed port reads. After BeginVehicleActivitySimulation, the same block
 * of speed commands repeats for a series of target speeds. It closes with Work, Available and Rest
 * activity writes, each followed by a 120 wait value, and a final odometer check.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    using System;
    using System.Collections.Generic;

    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Resources;

    using XCut = Fenmerex.WP.Common.XCut;

    /// <summary>
    /// Contains the bench test steps for the Belgium tachograph bench test.
    /// </summary>
    public class BelgianRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets the steps for the "Bench test - Belgium".
        /// </summary>
        /// <param name="benchTestType">Type of the bench test.</param>
        /// <returns>
        /// A list of bench test steps.
        /// </returns>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // Each speed block after BeginVehicleActivitySimulation has six steps in this order:
            // RptSpeedCheckLimits, RptCheckPointers, two RptSpeedCheckPlusMinus steps (ranges
            // "-2","1" then "-3","-1", tagged -1 and -2), RptInsertCard with 120, and
            // RptRemoveActivityDrivers. For example, the 99 block checks limits at "99" and
            // compares pointers against "100". Its six steps also carry 100 as a later positional
            // argument. The blocks from 99 through 179 do the same with 100 to 180, while the 39,
            // 79, 101 and 61 blocks do not. The literal text "@ActualValueText@" sits where a
            // fixed value would otherwise go.
            var ret = new List<IBenchTestStep>
                {
                    new BenchTestStep("", null, 0, XCut.Enum.EnumBenchTestCommand.Start, null),
                    new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 1, XCut.Enum.EnumBenchTestCommand.Prompt, null, 1, 0, true, 0, 0, 1),
                    new BenchTestStep("WPSettingTimeTo0", null, 2, XCut.Enum.EnumBenchTestCommand.SetTime, new[] { "00:00" }),
                    new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 3, XCut.Enum.EnumBenchTestCommand.WriteActivity, new[] { "Both", "Work" }),
                    new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 3, XCut.Enum.EnumBenchTestCommand.WriteCard, new[] { "Both", "Work" }, 2, 0, true),

                    new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, XCut.Enum.EnumBenchTestCommand.CloseDrawerCheck),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5),
                    new BenchTestStep("WPRemFrontCableFitTest", new[] { Utils.Translate("Work") }, 4, XCut.Enum.EnumBenchTestCommand.Prompt, null, 0, 0, true, 0, 0, 1),
                    new BenchTestStep("WPNoteClockTime", null, 5, XCut.Enum.EnumBenchTestCommand.Prompt, null),

                    new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, XCut.Enum.EnumBenchTestCommand.RptCloseDrawerCheck, new[] { "1324" }),

                    new BenchTestStep("KmPerHForS", new[] { "60", "10" }, 6, XCut.Enum.EnumBenchTestCommand.RptSpeed, new[] { "Continue" }, 60, 0, false, 0, 0, 0, 1, 0, false, false, 10),
                    new BenchTestStep("KmPerHForS", new[] { "0", "10" }, 7, XCut.Enum.EnumBenchTestCommand.RptSpeed, new[] { "Continue" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep("CloseDrawer", null, 0, XCut.Enum.EnumBenchTestCommand.RptCloseDrawer, new[] { "1324" }),
                    new BenchTestStep("OpenDrawerAndVerifyClockToChart", new[] { "00:00", "5" }, 8, XCut.Enum.EnumBenchTestCommand.Prompt, null, 0, 0, true, 0, 0, 1, 1),
                    new BenchTestStep("CloseDrawer", null, 9, XCut.Enum.EnumBenchTestCommand.Prompt, null, 0, 0, true, 0, 0, 1, 1),
                    new BenchTestStep("NoteOdometer", null, 10, XCut.Enum.EnumBenchTestCommand.Prompt, null, 0, 0, true, 0, 0, 1, 1),

                    // Check clock times are still as expected and drawer remains open.
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptCloseDrawerCheck, new[] { "1324" }),

                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.BeginVehicleActivitySimulation),

                    // First step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "39", "39" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "39" }, 39, 0, false, 0, 0, 1, 1, 0, false, false, 0, true),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "40" }, 1, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "40" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 2, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, null),

                    // Second step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "79", "79" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "79" }, 79, 0, false, 0, 0, 1, 1),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "80" }, 4, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "80" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 5, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, null),

                    // Third step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "99", "99" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "99" }, 99, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 100),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "100" }, 7, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3, 1, 0.0, false, false, 0, false, 0, 100),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "100" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 100),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 100),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 8, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100),

                    // Fourth step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "124", "124" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "124" }, 124, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 125),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "125" }, 7, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3, 1, 0.0, false, false, 0, false, 0, 125),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "125" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 125),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 125),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 8, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125),

                    // Fifth step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "139", "139" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "139" }, 139, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 140),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "140" }, 7, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3, 1, 0.0, false, false, 0, false, 0, 140),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "140" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 140),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 140),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 8, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140),

                    // Sixth step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "159", "159" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "159" }, 159, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 160),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "160" }, 7, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3, 1, 0.0, false, false, 0, false, 0, 160),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "160" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 160),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 160),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 8, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 160),

                    // Seventh step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "179", "179" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "179" }, 179, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 180),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "180" }, 7, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0, 0, true, 1, 2, 3, 1, 0.0, false, false, 0, false, 0, 180),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "180" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 180),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 180),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 8, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180),

                    // Eighth step of activity pattern.
                    new BenchTestStep(string.Empty, new[] { "101", "101" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "101" }, 101, 0, false, 0, 0, 1),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "100" }, 10, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0,0, true, 1, 2, 3),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "100" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 11, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }),
                    new BenchTestStep(string.Empty, new[] { "61", "61" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckLimits, new[] { "@ActualValueText@", "61" }, 61, 0, false, 0, 0, 1, 1, 0, false, false, 0, true),
                    new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "60" }, 2, XCut.Enum.EnumBenchTestCommand.RptCheckPointers, null, 0,0, true, 1, 2, 3),
                    new BenchTestStep(string.Empty, new[] { "@ActualValueText@", "60" }, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptSpeedCheckPlusMinus, new[] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2),
                    new BenchTestStep("SpeedKmPerHForS", new[] { "@ActualValueText@", "120" }, 3, XCut.Enum.EnumBenchTestCommand.RptInsertCard, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, string.Empty, false, false, false, 0, true),
                    new BenchTestStep(string.Empty, new[] { "-1" }, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivityDrivers, new[] { "-1" }),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptRemoveActivity),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.RptRemove),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5),
                    new BenchTestStep("", null, 0, XCut.Enum.EnumBenchTestCommand.RptCloseDrawerCheck, new[] { "2400" }),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5),
                    new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 5, XCut.Enum.EnumBenchTestCommand.WriteActivity, new[] { "Both", "Work" }),
                    new BenchTestStep("ForSecs", new[] { Utils.Translate("Work"), "120" }, 6, XCut.Enum.EnumBenchTestCommand.Prompt, new[] { "Both", "Work" }),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120),
                    new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Available") }, 7, XCut.Enum.EnumBenchTestCommand.WriteActivity, new[] { "Both", "Available" }),
                    new BenchTestStep("ForSecs", new[] { Utils.Translate("Available"), "120" }, 8, XCut.Enum.EnumBenchTestCommand.Prompt, new[] { "Both", "Available" }),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120),
                    new BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 9, XCut.Enum.EnumBenchTestCommand.WriteActivity, new[] { "Both", "Rest" }),
                    new BenchTestStep("ForSecs", new[] { Utils.Translate("Rest"), "120" }, 10, XCut.Enum.EnumBenchTestCommand.Prompt, new[] { "Both", "Rest" }),
                    new BenchTestStep(string.Empty, null, 0, XCut.Enum.EnumBenchTestCommand.ReadPortResponse, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120),
                    new BenchTestStep("CheckOdometerPlusKm", new[] { "@ActualValueText@" }, 12, XCut.Enum.EnumBenchTestCommand.RptOdometerCheckNoteMargins, new[] { "@ActualValueText@" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, string.Empty, false, false, false, 0, true)
                };

            // The list is built fresh inside this method and is not kept anywhere, so a caller
            // that adds, removes or reorders steps affects only its own copy. Utils.Translate is
            // also invoked again for the Work, Available and Rest labels on every call rather than
            // once.
            return ret;
        }
    }
}
