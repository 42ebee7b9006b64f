/*
 * Supplies a fixed, ordered script of bench-test steps for a radio unit, built as a new list of
 * BenchTestStep objects on each call. The order of the Add calls is the order in which the steps
 * are returned. Several steps depend on their neighbours. Duty-mode changes come as a send step
 * followed by a set step with matching arguments, and speed-curve steps come in staged sequences
 * that repeat the earlier stages' values. Mode names go through Utils.Translate, while numeric
 * strings are passed unchanged.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// <summary>
    /// Derives from BenchTestDataProviderBase and supplies its step list by overriding
    /// GetTestSteps.
    /// </summary>
    public class UKRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        #region IBenchTestDataProvider Members
        /// <summary>
        /// Returns a fresh list on every call, so a caller may reorder or remove steps without
        /// affecting later calls.
        /// </summary>
        public override List<Interfaces.DataModels.IBenchTestStep> GetTestSteps(int benchTestType)
        {
            var steps = new List<Interfaces.DataModels.IBenchTestStep>();

            // The opening step sends and receives CAN messages before any time or duty setting is
            // applied.
            steps.Add(new DataModels.BenchTestStep("WPBenchTestReqClockTest", null, 1, EnumBenchTestCommand.EnumSendRecvCanMessages, null, 0, 0, true, 0, 0, 1, 1, 0, false, false));
            // The time is passed as one string parameter in hours:minutes form.
            steps.Add(new DataModels.BenchTestStep("WPSettingTimeTo0", null, 2, EnumBenchTestCommand.EnumWPSendTime, new string[]{"00:00"}, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            // These two steps share the same key, translated arguments and "Both"/"Rest"
            // parameters. The first uses the WPSend command and the second the Set command, and
            // they also differ in the sixth and eighth arguments (0/false versus 1/true). Changing
            // the mode in one step without the other would make the pair disagree.
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModes", new[]{Utils.Translate("Rest"),Utils.Translate("Rest")}, 3, EnumBenchTestCommand.EnumWPSendDutyStatusWithCrewId, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 3, EnumBenchTestCommand.EnumSetDutyStatusWithCrewId, new string[] { "Both", "Rest" }, 1, 0, true, 0, 0, 0, 1, 0, false, false));
            // The same resource key is used for a custom speed-control dialog here and for a
            // keypad time request two steps later.
            steps.Add(new DataModels.BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, EnumBenchTestCommand.EnumDialogCustomSpeedControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("WPRemoveFrontDongle",new[]{Utils.Translate("Rest")},4, EnumBenchTestCommand.EnumNone, null, 0, 0, true, 0, 0, 1, 1, 0, false, false));
            // Keypad steps carry their value as a single string parameter, here "1324" and later
            // "2400".
            steps.Add(new DataModels.BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, EnumBenchTestCommand.EnumTimeInputRequestKeypad, new string[] { "1324" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("WPNoteClockTime", null, 5, EnumBenchTestCommand.EnumNone, null, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            // Each speed is covered by a pair. A KmPerHForS step has the speed and "10" as display
            // arguments, and a KmForSec2 step appends "0" and "10" and switches the command
            // parameter to "0". For 125 the pair is {"125","10"} with parameter "125", then
            // {"125","10","0","10"} with parameter "0". Both end with 10, false, 0, 125, and the
            // pattern repeats for 140 and 180.
            steps.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "125", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[]{"125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125));
            steps.Add(new DataModels.BenchTestStep("KmForSec2", new[] { "125", "10", "0", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125));
            steps.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "140", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140));
            steps.Add(new DataModels.BenchTestStep("KmForSec2", new[] { "140", "10", "0", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140));
            steps.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "180", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180));
            steps.Add(new DataModels.BenchTestStep("KmForSec2", new[] { "180", "10", "0", "10" }, 6, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180));
            steps.Add(new DataModels.BenchTestStep("NoteOdometer", null, 7, EnumBenchTestCommand.EnumNone, null, 1, 0, true, 0, 0, 1, 1, 0, false, false));
            // This sequence grows the display arguments one stage at a time: ("40","150"), then
            // ("80","150") is added, then ("100","180"). Each command parameter is the first value
            // of the newest stage: 40, 80, 100.
            steps.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "150" }, 8, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 150));
            steps.Add(new DataModels.BenchTestStep("KmForSec2", new[] { "40", "150", "80", "150" }, 8, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 150));
            // Its trailing number is 180, matching the last stage, where the two steps before it
            // use 150. It also passes a further run of arguments ending in true, which no other
            // step here sets.
            steps.Add(new DataModels.BenchTestStep("KmForSec3", new[] { "40", "150", "80", "150", "100", "180" }, 8, EnumBenchTestCommand.EnumVehicleSpeedCurve, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, true));
            // The display arguments "0" and "30" are plain strings rather than translated text.
            // The step also sets the extra true argument used by the first CheckOdometer step.
            steps.Add(new DataModels.BenchTestStep("DisconnectSensorAndVerifyToKmPerH", new[] {"0","30"}, 1, EnumBenchTestCommand.EnumNone, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, true));
            // Slider dialogs carry a trailing number. It is 5 here and 120 after each duty-mode
            // pair, matching the "120" shown in that pair's display arguments.
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumDialogSliderControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumTimeInputRequestKeypad, new string[] { "2400" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumDialogSliderControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));
            // The Work, Available, Rest cycle repeats the send/set pairing from the start. The
            // step numbers run 2, 3, 4, and only the mode names are translated, not "120".
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Work"), Utils.Translate("Work"), "120" }, 2, EnumBenchTestCommand.EnumWPSendDutyStatusWithCrewId, new string[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Work"), Utils.Translate("Work"), "120" }, 2, EnumBenchTestCommand.EnumSetDutyStatusWithCrewId, new string[] { "Both", "Work" }, 1, 0, true, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumDialogSliderControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Available"), Utils.Translate("Available"), "120" }, 3, EnumBenchTestCommand.EnumWPSendDutyStatusWithCrewId, new string[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Available"), Utils.Translate("Available"), "120" }, 3, EnumBenchTestCommand.EnumSetDutyStatusWithCrewId, new string[] { "Both", "Available" }, 1, 0, true, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumDialogSliderControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Rest"), Utils.Translate("Rest"), "120" }, 4, EnumBenchTestCommand.EnumWPSendDutyStatusWithCrewId, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("SettingDriverCrewDutyModesForS", new[] { Utils.Translate("Rest"), Utils.Translate("Rest"), "120" }, 4, EnumBenchTestCommand.EnumSetDutyStatusWithCrewId, new string[] { "Both", "Rest" }, 1, 0, true, 0, 0, 0, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumDialogSliderControlUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            // Two CheckOdometer steps share a key. The first has number 0 and the trailing true
            // argument. The second has number 1 and the true/1 flags also seen on NoteOdometer.
            steps.Add(new DataModels.BenchTestStep("CheckOdometer", null, 0, EnumBenchTestCommand.EnumNone, null, 0, 0, false, 0, 0, 0, 1, 0, false, false,0,true));
            steps.Add(new DataModels.BenchTestStep("CheckOdometer", null, 1, EnumBenchTestCommand.EnumNone, null, 0, 0, true, 0, 0, 1, 1, 0, false, false));
            // This step pairs a custom speed-control dialog with the true/1 flag values of the
            // steps around it.
            steps.Add(new DataModels.BenchTestStep("DisconnectPowerAndVerifyPowerDisconnectOn", null, 2, EnumBenchTestCommand.EnumDialogCustomSpeedControlUI, null, 0, 0, true, 0, 0, 1, 1, 0, false, false));
            steps.Add(new DataModels.BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 3, EnumBenchTestCommand.EnumNone, null, 0, 0, true, 0, 0, 1, 1, 0, false, false));
            // The script closes with an OK message box that has no resource key and no parameters.
            steps.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EnumMessageBoxOkUI, null, 0, 0, false, 0, 0, 0, 1, 0, false, false));
            // The caller receives the steps in the order added; nothing here sorts them by their
            // step numbers, which repeat and restart.
            return steps;
        }
        #endregion


    }
}
