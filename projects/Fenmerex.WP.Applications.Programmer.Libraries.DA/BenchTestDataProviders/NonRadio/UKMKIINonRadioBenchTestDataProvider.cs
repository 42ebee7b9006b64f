/*
 * Builds a fixed, ordered list of tachograph bench-test steps. The list opens with speed-scale
 * prompts, then tell-tale illumination checks and duration steps at five speeds, operator
 * instructions, and timed speed runs. It goes on to paired duty-mode and voltage steps, closing
 * instructions and an end step. GetTestSteps creates a new list on each call and appends every
 * BenchTestStep through positional arguments only, so each Add's place in the code is that step's
 * place in the returned list. The speeds 100, 125, 140, 160 and 180 recur across several groups
 * and stay paired with the same per-speed values in each.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Overrides GetTestSteps from BenchTestDataProviderBase with one hard-coded step sequence.
    /// </summary>
    public class UKMKIINonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> testDefinition = new List<IBenchTestStep>();

            // The speed-scale group starts with a prompt step, then adds one KmPerH step per
            // speed, passing the speed as the string array while the third argument rises by two
            // per speed (3, 5, 7, 9, 11).
            testDefinition.Add(new BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1));
            testDefinition.Add(new BenchTestStep("KmPerH", new string[] { "100" }, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testDefinition.Add(new BenchTestStep("KmPerH", new string[] { "125" }, 5, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testDefinition.Add(new BenchTestStep("KmPerH", new string[] { "140" }, 7, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testDefinition.Add(new BenchTestStep("KmPerH", new string[] { "160" }, 9, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            // Of the speed prompts, only the 180 step sets the eighth argument true, matching the
            // instruction steps further down.
            testDefinition.Add(new BenchTestStep("KmPerH", new string[] { "180" }, 11, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            // One CheckTellTaleIllumCircuit step per speed carries that speed as its command
            // value. The eighteenth argument counts down from 4 at 100 to 0 at 180, and the
            // duration steps below repeat this pairing.
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTellTaleIllumCircuit, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 4, 0, 0));
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTellTaleIllumCircuit, new[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3, 0, 0));
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTellTaleIllumCircuit, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2, 0, 0));
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTellTaleIllumCircuit, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1, 0, 0));
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTellTaleIllumCircuit, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));

            // The duration steps keep the same countdown in the eighteenth argument and place the
            // speed in the nineteenth, so 125 goes with 3 and 160 with 1. The seventeenth argument
            // is true for all five.
            testDefinition.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.TellTaleIllumDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 4, 100, 0));
            testDefinition.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.TellTaleIllumDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 3, 125, 0));
            testDefinition.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.TellTaleIllumDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 2, 140, 0));
            testDefinition.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.TellTaleIllumDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 1, 160, 0));
            // Of the duration steps, only the 180 step passes the two extra trailing arguments, an
            // empty string and true.
            testDefinition.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.TellTaleIllumDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 180, 0, "", true));

            // These instruction steps have no command, set the eighth argument true and the
            // eleventh to 1, where the speed prompts used 5. Their third argument numbers them 2
            // to 6.
            testDefinition.Add(new BenchTestStep("ItIsAMandatoryRequirementToPerform", null, 2, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 3, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("VerifyTellTaleTurnsAndBulbsWork", null, 4, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // The duty-mode word goes through Utils.Translate for display, while the 00:00 time
            // stays a literal.
            testDefinition.Add(new BenchTestStep("SetTimeToFitTestCharts", new string[] { "00:00", Utils.Translate("Work", null)}, 5, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("CloseThe", null, 6, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));

            // Each timed run shows speed and seconds in the display array. It repeats the seconds
            // (10) as the sixteenth argument and the speed as the nineteenth, and sends only the
            // speed as the SetSpeed value. All five share third argument 7.
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "100", "10" }, 7, EnumBenchTestCommand.SetSpeed, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "125", "10" }, 7, EnumBenchTestCommand.SetSpeed, new[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "140", "10" }, 7, EnumBenchTestCommand.SetSpeed, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "160", "10" }, 7, EnumBenchTestCommand.SetSpeed, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "180", "10" }, 7, EnumBenchTestCommand.SetSpeed, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0));
            // The zero-speed run sends "0" as its command value, and it is the
            // only step that passes the longer set of trailing arguments.
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "0", "10" }, 8, EnumBenchTestCommand.SetSpeed, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, true));

            // This check step has no command and shows the value 5. It sits between the zero-speed
            // run, numbered 8, and the longer runs, whose numbering restarts at 1.
            testDefinition.Add(new BenchTestStep("OpenTachographAndCheckChartToClock", new string[] { "5" }, 9, EnumBenchTestCommand.None, new[] { "0" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));

            // The longer runs at 40, 80 and 100 keep their seconds (150, 150, 180) in both the
            // display array and the sixteenth argument, but leave the nineteenth at 0. Only the 40
            // run sets the seventeenth argument true.
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new [] { "40", "150" }, 1, EnumBenchTestCommand.SetSpeed, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 150, true, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new [] { "80", "150" }, 2, EnumBenchTestCommand.SetSpeed, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 150, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new [] { "100", "180" }, 3, EnumBenchTestCommand.SetSpeed, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0));
            // A text-less SetSpeed step with the value "Stop" follows the last run and comes
            // before the duty-mode steps.
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeed, new[] { "Stop" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));

            // Each duty mode forms a pair: an instruction step, then a SpotVoltageSetup step, both
            // with the same third argument (5, 6, 7) and 120 seconds. The command step also passes
            // the 120 as its sixteenth argument.
            testDefinition.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[] { Utils.Translate("Work", null), Utils.Translate("Work", null), "120" }, 5, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // The command array holds "Both" and the untranslated mode name, while the display
            // array uses the translated one, so only display text depends on Utils.Translate.
            testDefinition.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Work", null), "120" }, 5, EnumBenchTestCommand.SpotVoltageSetup, new[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[] { Utils.Translate("Available", null), Utils.Translate("Available", null), "120" }, 6, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Available", null), "120" }, 6, EnumBenchTestCommand.SpotVoltageSetup, new[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[] { Utils.Translate("Rest", null), Utils.Translate("Rest", null), "120" }, 7, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("ForSecs", new[] { Utils.Translate("Rest", null), "120" }, 7, EnumBenchTestCommand.SpotVoltageSetup, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0));

            // The closing instructions continue the third-argument numbering from 9 through 12,
            // with the same flag pattern as the earlier instruction steps.
            testDefinition.Add(new BenchTestStep("CheckOdometer", null, 9, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("SetKExact", null, 10, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));

            testDefinition.Add(new BenchTestStep("SwitchOffPwrSup", null, 11, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testDefinition.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 12, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // EndTest is appended last, with no text and a zero third argument.
            testDefinition.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EndTest, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));

            return testDefinition;
        }
    }
}
