/*
 * Builds a fixed, ordered script of bench-test steps for one provider. The script runs through
 * setup commands and user prompts, measurement commands, a first three-step chart run, drawer
 * prompts, five blocks of InstallTestChartCertifyWithChart steps, and closing duty-mode set/check
 * pairs, each followed by a chart advance. Every call constructs a new list of new BenchTestStep
 * objects in one fixed order, so a step's list position is the order the caller receives. Besides
 * constructing objects, the code reads labels from Resources.Utils.Translate for the duty-mode
 * steps, and nothing is kept between calls.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// <summary>
    /// Supplies its step list through the GetTestSteps override of BenchTestDataProviderBase. It
    /// declares no fields, so instances carry no state and one call has no effect on the next.
    /// </summary>
    public class GermanRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets its result by appending steps to a local list and returning it; there is no
        /// branching, so the order of steps is fixed. Each BenchTestStep takes 27 positional
        /// arguments with no names at the call site, so an edit must keep every value at its
        /// position. The patterns noted below, such as which positions repeat which values, are
        /// what keep neighbouring steps consistent with each other.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list on every call means a caller that edits, removes or reorders the returned
            // steps does not change the list that any later call returns.
            var _result = new List<IBenchTestStep>();

            // The script opens with InitializeBenchTest, which has an empty name, null arrays and
            // zeros. Unnamed steps like this one, and the Wait, measurement and plain advance
            // steps further down, keep the empty string in the first position and 0 in the third.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.InitializeBenchTest, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The third argument numbers the named steps in a running sequence: 1 here, 2 for the
            // time step, 3 shared by the duty-mode pair, then 4 and 5 for the next two prompts,
            // continuing up to 11 before the blocks restart their own numbering.
            _result.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 1, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // SetWPTime receives its argument as a one-element string array holding "00:00". The
            // drawer prompt further down carries "00:01" among its display values.
            _result.Add(new BenchTestStep("WPSettingTimeTo0", null, 2, EnumBenchTestCommand.SetWPTime, new string[] { "00:00" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Duty-mode changes come as a set/check pair that shares name, display array, number
            // and command arguments. The set half sends {"Both","Rest"} as its fifth argument, and
            // its display array holds the Translate result for "Rest" twice.
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest") }, 3, EnumBenchTestCommand.SettingDriverCrewDutyModes, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The check half repeats the same values under CheckDriverCrewDutyModes and differs
            // from the set step in two places: the sixth position is 1 instead of 0, and the
            // eighth is true instead of false. The later check steps also set the eighth position
            // but leave the sixth at 0.
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest") }, 3, EnumBenchTestCommand.CheckDriverCrewDutyModes, new string[] { "Both", "Rest" }, 1, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // A bare Wait step with all default values separates the duty-mode pair from the
            // dongle prompt.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // User-input prompts in this list take two forms. This one, like the drawer prompts,
            // sets the eighth position to true and the eleventh to 1, while the lead-switch and
            // clock-note prompts around it leave those positions false and 0.
            _result.Add(new BenchTestStep("WPRemoveFrontDongle", null, 4, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("WPNoteClockTime", null, 5, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The first measurement command receives "1324" as its only argument. The same value
            // is passed again to the calibration update and to the second measurement below; the
            // measurement after the blocks uses "2400" instead. Keep these values in step when one
            // of them changes.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.MeasureSpeedAndEncoderAndMeasureSpeed, new string[] { "1324" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The first chart run is built from three steps that share number 6. Each step repeats
            // all earlier pairs in its display array and appends one new pair. The fifth argument
            // holds the first element of the newest pair and the sixteenth holds its second
            // element: here the display is {"170","5"}, the fifth is {"170"} and the sixteenth is
            // 5.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The second step appends ("180","10"), giving the display {"170","5","180","10"}, so
            // the fifth argument becomes {"180"} and the sixteenth becomes 10, both taken from the
            // appended pair.
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "10" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The third step appends ("0","10"), giving fifth {"0"} and sixteenth 10. Unlike the
            // block steps further down, these three steps leave the nineteenth position at 0.
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "170", "5", "180", "10", "0", "10" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The calibration-update command comes directly after the three-step run and reuses
            // the "1324" argument of the measurement that preceded it.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.UpdateCalibrationAndFVandMeasureSpeedAndSpeedMinusSpeedT, new string[] { "1324" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The display values of this drawer prompt are "00:01" and "5", but its sixteenth
            // position stays 0. The rule that the sixteenth position repeats the last display
            // value holds for the chart steps, not for this prompt.
            _result.Add(new BenchTestStep("OpenDrawerAndVerifyClockToChart", new string[] { "00:01", "5" }, 7, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Closing the drawer uses the same prompt flags as opening it (eighth true, eleventh
            // 1) and takes the next number, 8.
            _result.Add(new BenchTestStep("CloseDrawer", null, 8, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // A second measurement with "1324" is placed after the drawer prompts and before the
            // chart advance.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.MeasureSpeedAndEncoderAndMeasureSpeed, new string[] { "1324" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // This step uses the AdvanceChart command itself, with display {"180"} and 180 in the
            // sixteenth position. Inside the blocks that follow, steps named AdvanceChartForS use
            // InstallTestChartCertifyWithChart with fifth argument {"0"} and keep 180 in the same
            // two positions.
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 9, EnumBenchTestCommand.AdvanceChart, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // This is the first of five blocks. Every step in a block carries the same nineteenth
            // value, equal to the largest fifth-argument value in that block: 100 here, then 125,
            // 140, 160 and 180. Each block opens with a two-step run numbered 10, then an advance
            // numbered 11, then steps numbered 1 to 12.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "90", "5" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // The second step of the opening run appends ("100","120") to ("90","5"), giving fifth
            // {"100"} and sixteenth 120.
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "90", "5", "100", "120" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // The advance numbered 11 closes the opening run of the block and, like the other
            // block advances, puts 180 in the sixteenth position.
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // This is number 1 of the block and the only step in the block with the seventeenth
            // position true; the number 1 step of each of the other four blocks sets it in the
            // same way. It starts a three-step rising run of 30, 60 and 90, each paired with 15.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "30", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "30", "15", "60", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "30", "15", "60", "15", "90", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // Number 2 runs the same three-step shape downward from the block maximum: 100 for 5,
            // then 90 and 60 paired with 15 each.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "5" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "100", "5", "90", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "100", "5", "90", "15", "60", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // Numbers 3 to 8 alternate a single pair with a 180 advance: 30 with 15, advance, 30
            // with 5, advance, 60 with 10, advance.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "30", "15" }, 3, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "30", "5" }, 5, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "60", "10" }, 7, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // Number 9 is a two-step run, 80 with 5 and then 90 with 10, and is followed by
            // advance number 10.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "5" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "80", "5", "90", "10" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // Number 11 is a three-step run of 90 with 5, 100 with 10 and 90 with 120, so the
            // sixteenth position of its last step is 120.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "90", "5" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "90", "5", "100", "10" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "90", "5", "100", "10", "90", "120" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // Number 12 is a two-step run in which both pairs end in 120: 60, then 30.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "60", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, false, false));
            // The last step of the block is the only step in it with the twenty-sixth position
            // true. The same true sits on the final step of each of the five blocks and nowhere
            // else in the list.
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "60", "120", "30", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, true, false));
            // The second block has a maximum of 125 and keeps the first block's layout with
            // different values: the low value becomes 40 at numbers 1, 3 and 5, and the nineteenth
            // position is 125 throughout.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "115", "5" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "115" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "115", "5", "125", "120" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false));
            // At the block start the seventeenth position is true again, and the rising run is 40,
            // 80 and 120, each paired with 15.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "40", "15", "80", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "40", "15", "80", "15", "120", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0, "", false, false, false, 0, false, false));
            // The descending run starts from the block maximum: 125 with 5, then 120 and 80 paired
            // with 15.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "125", "5" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "125", "5", "120", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "125", "5", "120", "15", "80", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "10" }, 7, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "110", "5", "120", "10" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "115", "5" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "115" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "115", "5", "125", "10" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0, "", false, false, false, 0, false, false));
            // The three-step run at number 11 ends on 120 paired with 120, and the two-step run at
            // number 12 continues with 80 and then 40, both paired with 120.
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "115", "5", "125", "10", "120", "120" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, true, false));
            // The third block has a maximum of 140. It opens with 130 and 140 and carries 140 in
            // the nineteenth position. Otherwise it repeats the values of the 125 block, except
            // where the top values appear (130 and 140 in place of 115 and 125).
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "130", "5" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "130" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "130", "5", "140", "120" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false));
            // The rising run at the start of this block matches the 125 block: 40, 80 and 120
            // paired with 15, with the seventeenth position true.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "40", "15", "80", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "40", "15", "80", "15", "120", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "140", "5" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "140", "5", "120", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "140", "5", "120", "15", "80", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "10" }, 7, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "110", "5", "120", "10" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "130", "5" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "130" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "130", "5", "140", "10" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "130", "5", "140", "10", "120", "120" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, true, false));
            // The fourth block has a maximum of 160 and a low value of 60. Its rising run is 60,
            // 100 and 140 and its descending run is 160, 140 and 100.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "120" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "60", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "60", "15", "100", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "60", "15", "100", "15", "140", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "160", "5" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "160", "5", "140", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "160", "5", "140", "15", "100", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "60", "15" }, 3, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "60", "5" }, 5, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "10" }, 7, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0, "", false, false, false, 0, false, false));
            // Number 9 in this block goes from 110 to 140, where the two previous blocks went from
            // 110 to 120.
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "110", "5", "140", "10" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "10" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "150", "5", "160", "10", "140", "120" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "100", "120", "60", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, true, false));
            // The fifth block has a maximum of 180. Its opening run of 170 with 5 and then 180
            // uses the same values as the first chart run before the blocks, but pairs 180 with
            // 120 rather than 10. Every step in the block has 180 in the nineteenth position.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "120" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false));
            // The rising run climbs in steps of 60 (40, 100, 160), and the seventeenth position is
            // true as at every block start.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "40", "15", "100", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "40", "15", "100", "15", "160", "15" }, 1, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0, "", false, false, false, 0, false, false));
            // The descending run goes 180, 160, 100, each step repeating the earlier pairs in its
            // display array.
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "5" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "180", "5", "160", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "180", "5", "160", "15", "100", "15" }, 2, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "10" }, 7, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "10" }, 9, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "10" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmForSec3", new string[] { "170", "5", "180", "10", "160", "120" }, 11, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, false, false));
            // The last block ends with 100 and then 40, both paired with 120, and sets the
            // twenty-sixth position to true as every block does.
            _result.Add(new BenchTestStep("KmForSec2", new string[] { "100", "120", "40", "120" }, 12, EnumBenchTestCommand.InstallTestChartCertifyWithChart, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, true, false));
            // After the blocks, AdvanceChart is called with no display values and 5 in the
            // sixteenth position; the three AdvanceChart steps after it use 180.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceChart, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The final measurement passes "2400", the one measurement argument in the list other
            // than "1324".
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.MeasureSpeedAndEncoderAndMeasureSpeed, new string[] { "2400" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The Work set step holds the Translate result for "Work" twice plus "180" in its
            // display array and is numbered 1. Its seventeenth position is true, which no other
            // duty-mode step sets.
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work"), "180" }, 1, EnumBenchTestCommand.SettingDriverCrewDutyModes, new string[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));
            // Its check partner sets the eighth position to true and leaves the seventeenth false,
            // following the set-then-check layout used earlier for Rest.
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work"), "180" }, 1, EnumBenchTestCommand.CheckDriverCrewDutyModes, new string[] { "Both", "Work" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Each duty-mode pair is followed by an AdvanceChart step with 180 in the sixteenth
            // position, matching the "180" at the end of the pair's display array.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceChart, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Available is numbered 2 and the Rest pair below is numbered 3, continuing from the 1
            // of the Work pair; both use the same set-then-check layout and command argument shape
            // {"Both", mode}.
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "180" }, 2, EnumBenchTestCommand.SettingDriverCrewDutyModes, new string[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "180" }, 2, EnumBenchTestCommand.CheckDriverCrewDutyModes, new string[] { "Both", "Available" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceChart, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "180" }, 3, EnumBenchTestCommand.SettingDriverCrewDutyModes, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "180" }, 3, EnumBenchTestCommand.CheckDriverCrewDutyModes, new string[] { "Both", "Rest" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceChart, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The closing prompt is numbered 5 and uses the same flag pattern as the earlier
            // drawer prompts: eighth position true, eleventh position 1.
            _result.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 5, EnumBenchTestCommand.WaitForUserInput, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // WaitForStateChange is the last step appended, placed after the closing prompt.
            _result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForStateChange, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // The returned list holds every step appended above, in the order it was appended.
            return _result;
        }
    }
}
