/*
 * Builds one fixed, ordered list of bench-test steps and hands it back to the caller through an
 * override of BenchTestDataProviderBase. Each step is a BenchTestStep built from positional
 * arguments: a text key, an array of display values, a step number, an EnumBenchTestCommand with
 * its own string arguments, and a run of numeric and boolean settings. Five speed values, 100,
 * 125, 140, 160 and 180, appear again and again. They show up first as single speed steps, then as
 * correction-value commands, then as scale steps, then as short pulse runs, and finally as one
 * eight-step pulse block per speed. The class holds no state, and each call builds a new list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Adds no fields or helpers of its own; the one override below carries all of the class's
    /// behaviour.
    /// </summary>
    public class DutchNonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Returns the same sequence of steps on every call, fixed in code, with nothing read from
        /// files or settings.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list is made on each call, so a caller that changes the returned list does not
            // affect later calls.
            var testSteps = new List<IBenchTestStep>();

            // Each constructor call here passes twenty positional arguments unless noted
            // otherwise. Across the whole list the twelfth argument is always 1. Steps 16 to 21
            // are the only ones whose last argument is 1 rather than 0.
            testSteps.Add(new BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1));
            // The five speed steps share one key and number themselves 3, 5, 7, 9 and 11 in the
            // third argument. Their eleventh argument is 5, which differs from every later step.
            testSteps.Add(new BenchTestStep("KmPerH", new[] { "100" }, 3, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testSteps.Add(new BenchTestStep("KmPerH", new[] { "125" }, 5, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testSteps.Add(new BenchTestStep("KmPerH", new[] { "140" }, 7, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            testSteps.Add(new BenchTestStep("KmPerH", new[] { "160" }, 9, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            // Only the last of the five speed steps sets the eighth argument to true. Later steps
            // use this same flag at the end of several groups.
            testSteps.Add(new BenchTestStep("KmPerH", new[] { "180" }, 11, EnumBenchTestCommand.NoCommand, null, 0, 0, true, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));
            // A step with an empty key, a null display array and 0 as its step number carries only
            // a command; this holds for every command-only step in the list. Here the command
            // argument repeats a speed string from the steps above.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetCorrectionValue, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 4, 0, 0));
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetCorrectionValue, new[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3, 0, 0));
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetCorrectionValue, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2, 0, 0));
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetCorrectionValue, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1, 0, 0));
            // The eighteenth argument counts down 4, 3, 2, 1, 0 across the five correction-value
            // steps, so the 180 step carries 0 and the 100 step carries 4.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetCorrectionValue, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            // The seventeenth argument is true here and in the step at 92, and false in every
            // other step.
            testSteps.Add(new BenchTestStep("ItIsAMandatoryRequirementToPerform", null, 1, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0));
            // The sixth argument is 1 only here, at 31 and at 50, each time together with a true
            // eighth argument and a 1 in the eleventh.
            testSteps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 2, EnumBenchTestCommand.NoCommand, null, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // The display values pass through Utils.Translate while the list is being built, but
            // the command arguments "Both" and "Rest" stay as fixed strings. The two kinds of
            // array therefore must not be swapped.
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] {Utils.Translate("Rest"), Utils.Translate("Rest") }, 3, EnumBenchTestCommand.NoCommand, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            // Has the same arguments as the step above except the eighth (true) and the eleventh
            // (1). The pair at 93 and 94 follows the same pattern.
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] {Utils.Translate("Rest"), Utils.Translate("Rest") }, 3, EnumBenchTestCommand.NoCommand, new[] { "Both", "Rest" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 4, EnumBenchTestCommand.NoCommand, null, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testSteps.Add(new BenchTestStep("SetTimeToMinutesBeforeThe", new[] { "0" }, 5, EnumBenchTestCommand.NoCommand, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Each scale step pairs a speed string with the literal token "@ActualVal@", and the
            // nineteenth argument holds that same speed as a number (100 here, 125 to 180 below).
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new[] { "100", "@ActualVal@" }, 6, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new[] { "125", "@ActualVal@" }, 6, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new[] { "140", "@ActualVal@" }, 6, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new[] { "160", "@ActualVal@" }, 6, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("ScaleTypeKmPerH", new[] { "180", "@ActualVal@" }, 6, EnumBenchTestCommand.NoCommand, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180, 0));
            // A single command-only step, with its eighth argument true, sits between the scale
            // steps and the pulse steps.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GetPulseNumbersPerTen, null, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            // From here on, in each GetPulsesForS step the display array lists pairs of speed and
            // a second number, and that second number equals the sixteenth argument. Here the pair
            // is "90" and "10", and the sixteenth argument is 10.
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "90", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0));
            // The command argument is the last speed in the display array, so {"90","10","0","10"}
            // yields "0". Every GetPulsesForS step in this list keeps that rule.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "90", "10", "0", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "10", "0", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0));
            // Uses the same speeds as the 125 pair above, and only the nineteenth argument, 140,
            // tells the two pairs apart.
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "10", "0", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "140", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "140", "10", "0", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "160", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "160", "10", "0", "10" }, 7, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0));
            // The two manual steps here come between the ten-second pulse pairs and the 120-second
            // blocks. Both set the eighth argument to true.
            testSteps.Add(new BenchTestStep("OpenDrawerAndVerifyClockToChart", new[] { "00:01", "5" }, 8, EnumBenchTestCommand.NoCommand, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            testSteps.Add(new BenchTestStep("CloseThe", null, 9, EnumBenchTestCommand.NoCommand, null, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Begins the 100 block. The sixteenth argument is 120 to match the "120" after each
            // speed, and the step numbers run 10, 10, 10, 11, 11, 11, 12, 12, 12. This first step
            // alone leaves the nineteenth argument at 0 instead of 100.
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "0", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0));
            // The display array grows by one speed pair per step. The step at 53 has three pairs,
            // and its command argument, "60", is the speed of the last pair.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "30", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "30", "120", "60", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            // Step number 11 starts a new triple whose first display pair is "90" and "120", and
            // the triple's last command argument returns to "90".
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "90", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "90", "120", "100", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "90", "120", "100", "120", "90", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "60", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "60", "120", "30", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0));
            // Uses the 25-argument overload: "", three false values and 0 come after the usual
            // twenty, and the last argument is true. Each later block for 125 to 180 ends with
            // this same overload.
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "60", "120", "30", "120", "90", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, true));
            // The 125 block has eight steps rather than nine, because it starts at KmForSec2 with
            // step number 10. Each later block is laid out the same way.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "80", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            // In each block the middle triple (step number 11) reaches the block's own speed in
            // its second pair, for example "125" here, "140" at 71, "160" at 79 and "180" at 87.
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "120", "125", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "120", "120", "125", "120", "120", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "80", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0));
            // Ends the 125 block using the 25-argument overload. Its command argument "120" is the
            // last speed in the display array.
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "80", "120", "40", "120", "120", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, true));
            // The 140 block repeats the speeds of the 125 block except the "140" at 71, and the
            // nineteenth argument is 140 throughout.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "80", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "120", "140", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "120", "120", "140", "120", "120", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "80", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "80", "120", "40", "120", "120", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, true));
            // The 160 block uses 60 and 100 for the ramp under step number 10, and its other
            // speeds are 140, 160 and 100.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "60", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "60", "120", "100", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "140", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "140", "120", "160", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "140", "120", "160", "120", "140", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "100", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "100", "120", "60", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "100", "120", "60", "120", "140", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, true));
            // The 180 block uses 40 and 100 for the ramp under step number 10, and its other
            // speeds are 160, 180 and 100.
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "100", "120" }, 10, EnumBenchTestCommand.GetPulsesForS, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "160", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "160", "120", "180", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "160", "120", "180", "120", "160", "120" }, 11, EnumBenchTestCommand.GetPulsesForS, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "100", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            testSteps.Add(new BenchTestStep("KmForSec2", new[] { "100", "120", "40", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0));
            // The last step of the 180 block, and the last use of the 25-argument overload.
            testSteps.Add(new BenchTestStep("KmForSec3", new[] { "100", "120", "40", "120", "160", "120" }, 12, EnumBenchTestCommand.GetPulsesForS, new[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, true));
            // Returns the speed to "0" with step number 1, a true seventeenth argument and 0 in
            // the nineteenth. This is the only pulse step besides 51 with a zero nineteenth
            // argument.
            testSteps.Add(new BenchTestStep("KmPerHForS", new[] { "0", "120" }, 1, EnumBenchTestCommand.GetPulsesForS, new[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, true, 0, 0, 0));
            // Uses the "Work" duty modes, translated in the same way as at 29. The third display
            // value "120" matches the sixteenth argument of the wait step at 95.
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[] {Utils.Translate("Work"), Utils.Translate("Work"), "120" }, 2, EnumBenchTestCommand.NoCommand, new[] { "Both", "Work"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[] {Utils.Translate("Work"), Utils.Translate("Work"), "120" }, 2, EnumBenchTestCommand.NoCommand, new[] { "Both", "Work" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // A command-only wait step whose sixteenth argument, 120, equals the duration carried
            // in the display values of the two steps above.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForS, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0));
            // The last manual step, with its eighth argument true like the other steps that end a
            // group.
            testSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 3, EnumBenchTestCommand.NoCommand, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // The EndTest command is the final step added, so it stays last in the returned list.
            testSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EndTest, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            
            // The returned list holds 82 steps in the order they were added.
            return testSteps;
        }
    }
}
