/*
 * Builds a fixed, ordered list of bench-test steps, each a BenchTestStep made from positional
 * literal arguments under the column headings the code's own comments give. The list runs in
 * phases: four set-up speeds, four analysis entries for the same speeds, actual-value comparisons,
 * timed speed runs, a distance run bracketed by odometer steps, timed rest and available duty
 * modes, and closing drawer and completion steps. Callers receive the steps in the order of the
 * Add calls, so moving a line changes the sequence they see.
 */
using System.Collections.Generic;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Derives from BenchTestDataProviderBase and overrides GetTestSteps, the only member defined
    /// here.
    /// </summary>
    public class SwedishNonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Each call creates a new list and new step objects, and calls Translate again for the
        /// duty-mode labels, so a caller may change the returned list without affecting later
        /// calls.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {

            // No capacity is given; the list grows as each of the Add calls below runs.
            List<IBenchTestStep> testSteps = new List<IBenchTestStep>();

            //       BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1, ""));

            //***Kmperh 100 (Setting Up)
            testSteps.Add(new BenchTestStep("KmPerH", new string[] { "100" }, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 4, 1, 0, false, false, 0, false, 0, 0, 1, ""));
            //***Kmperh 125 (Setting Up)
            testSteps.Add(new BenchTestStep("KmPerH", new string[] { "125" }, 5, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 4, 1, 0, false, false, 0, false, 0, 0, 1, ""));
            //***Kmperh 140 (Setting Up)
            testSteps.Add(new BenchTestStep("KmPerH", new string[] { "140" }, 7, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 4, 1, 0, false, false, 0, false, 0, 0, 1, ""));
            //***Kmperh 180 (Setting Up)
            testSteps.Add(new BenchTestStep("KmPerH", new string[] { "180" }, 9, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 4, 1, 0, false, false, 0, false, 0, 0, 1, ""));

           // for Analyzing Test Results
            //***Kmperh 100 (Analysing)
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AnalyseTestResults, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3, 0, 0, ""));
            //***Kmperh 125 (Analysing)
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AnalyseTestResults, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2, 0, 0, ""));
            //***Kmperh 140 (Analysing)
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AnalyseTestResults, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1, 0, 0, ""));
            //***Kmperh 180 (Analysing)
            testSteps.Add(new BenchTestStep("", null, 0,   EnumBenchTestCommand.AnalyseTestResults, new string[] { "180" }, 0,0 , false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            //***ACTUAL VALUE COMPARISONS***
            //      BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("OpenDrawer", null, 1, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, true, 0, 0, 0, ""));
            
            // Each comparison step passes its speed twice: as the first config entry and as the
            // nineteenth argument (100 here, then 125, 140 and 180). The second config entry is
            // the literal token "@ActualVal@", kept as written for whatever reads the step.
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "100", "@ActualVal@"}, 2, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100, 0, ""));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "125", "@ActualVal@"}, 2, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125, 0, ""));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "140", "@ActualVal@"}, 2, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140, 0, ""));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "180", "@ActualVal@"}, 2, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180, 0, ""));

            //      BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForPulseTime, null, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            // The config value "3" is passed as a string. Like the other named instruction steps
            // through the drawer check, this step sets the eighth argument to true and the
            // eleventh to 1.
            testSteps.Add(new BenchTestStep("SetTimeToMinutesBeforeThe", new string[] { "3" }, 3, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // Uses the same argument pattern as the previous step and differs only in its key and
            // its third argument, 4.
            testSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 4, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            // Comes after the chart and drawer step and before the first timed speed run.
            testSteps.Add(new BenchTestStep("AtFullHourStartTheTest", null, 5, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // Uses the longer 27-argument form. For each of the four speeds, EXP holds the speed,
            // the sixteenth argument repeats the 10 seconds from config, the nineteenth repeats
            // the speed and the twenty-sixth is true.
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "10" }, 6, EnumBenchTestCommand.SetKMH, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0, "", false, false, false, 0, true, false));
            // Same form as the 100 km/h step, with 125 in the config, in EXP and as the nineteenth
            // argument.
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "125", "10" }, 6, EnumBenchTestCommand.SetKMH, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0, "", false, false, false, 0, true, false));
            // Same form, with 140 in each of the three places.
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "140", "10" }, 6, EnumBenchTestCommand.SetKMH, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0, "", false, false, false, 0, true, false));
            // Same form, with 180 in each of the three places.
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "10" }, 6, EnumBenchTestCommand.SetKMH, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0, "", false, false, false, 0, true, false));

            //***DRIVER CREW*** Set Driver/Crew Mode to Work
            //      BENCH TEST STEP   CONFIG                  EXP                             FIELDS
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new string[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work") }, 7, EnumBenchTestCommand.SetDriverCrewDutyModes, new string[] { "Both", "Work" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));
      
            
            //       BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "0", "120"}, 8, EnumBenchTestCommand.SetKMH, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
            
            // Sits between the 0 km/h, 120-second run and the pulse-distance wait, with the eighth
            // argument true like the other instruction steps.
            testSteps.Add(new BenchTestStep("NoteOdometer", null, 8, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // A command-only step with an empty key, third argument 0 and null config, like the
            // other Wait and Analyse entries.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForPulseDistance, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            //      BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "125", "10" }, 9, EnumBenchTestCommand.SetKMH, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The config repeats the previous segment ("125", "10") and then adds "50" and "490".
            // EXP holds "50", and the sixteenth argument is 490, the last config value.
            testSteps.Add(new BenchTestStep("KmForSec2", new string[] { "125", "10", "50", "490" }, 9, EnumBenchTestCommand.SetKMH, new string[] { "50" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 490, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The config grows to six values. EXP is "100", and the sixteenth argument is 90,
            // again the last config value. Across these three steps the sixteenth argument runs
            // 10, 490 and 90.
            testSteps.Add(new BenchTestStep("KmForSec3", new string[] { "125", "10", "50", "490", "100", "90" }, 9, EnumBenchTestCommand.SetKMH, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 90, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Matches the first 125 km/h segment except that the third argument is 10 and the
            // twenty-sixth argument is true, unlike the three steps before it.
            testSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "125", "10" }, 10, EnumBenchTestCommand.SetKMH, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, true, false));

            // Placed directly after the last SetKMH step and before the duty-mode steps.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForKMHSteps, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            //***DRIVER CREW*** Set Driver/Crew Mode to Rest and/or Available
            //      BENCH TEST STEP   CONFIG                                                EXP                                                         FIELDS
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest") }, 11, EnumBenchTestCommand.None, new string[] { "0" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            // Uses the SetDriverCrewDutySeconds command. Its config pairs the two translated Rest
            // labels with "120", and the sixteenth argument is also 120. The step before it uses
            // command None with EXP "0".
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "120" }, 11, EnumBenchTestCommand.SetDriverCrewDutySeconds, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, ""));
            // Repeats the Rest pattern for Available: an instruction step with command None, EXP
            // "0" and the eighth argument true.
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available") }, 11, EnumBenchTestCommand.None, new string[] { "0" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            // The timed Available step, shaped like the Rest step above, with "120" in config and
            // 120 as the sixteenth argument.
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "120" }, 11, EnumBenchTestCommand.SetDriverCrewDutySeconds, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, ""));
         
   
            // Passes "10" as config and "0" as EXP, and uses 12 as its third argument, after the
            // duty-mode group that uses 11.
            testSteps.Add(new BenchTestStep("CheckOdometerPlusKm", new string[] { "10" }, 12, EnumBenchTestCommand.None, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            //       BENCH TEST STEP   CONFIG                          EXP                             FIELDS
            testSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 13, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            //***TEST COMPLETE***
            //      BENCH TEST STEP   CONFIG                                      EXP                  FIELDS
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForCompleteSteps, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // The WaitForCompleteSteps entry is added last, so it is always the final element of
            // the returned list.
            return testSteps; 
        }
    }
}
