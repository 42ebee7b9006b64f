/*
 * Builds the fixed, ordered list of steps for the Danish digital bench test: a symbol check,
 * setting both drivers to Rest, speed checks at 40, 80 and 120, an overspeed check at 180, two
 * mixed Work/Available duty pairs at 121, and a completion step. Each call allocates a new list,
 * so a caller can change it without affecting later calls. Each entry uses BenchTestStep's
 * positional constructor. Consecutive entries that share the third argument belong to one numbered
 * step.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Data Provider for the Danish digital bench test
    /// </summary>
    public class DanishDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets the test steps.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // Entries are appended in the order listed, and the returned list keeps that order.
            var retSteps = new List<IBenchTestStep>();

            // Only this first entry passes 1 as the eleventh argument; every other entry in this
            // list passes 0 there.
            retSteps.Add(new BenchTestStep("wspVerifyCorrectSymbols", null, 1, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // Duty-mode changes come as a pair sharing one step number: first a None entry with
            // only the translated labels, then a Mask entry. The Mask entry's untranslated array
            // names the target (Both, Rest), its sixth argument is 1 and its eighth is true.
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 2, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 2, EnumBenchTestCommand.Mask, new[] { "Both", "Rest" }, 1, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // The speed in the display array, 120, is repeated as the sixteenth argument. The KMPH
            // entry reuses the same untranslated target array as the Mask entry above.
            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "120" }, 2, EnumBenchTestCommand.KMPH, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, ""));

            // In each Pause entry the first display value (40 here) is the only mask value, and
            // the second (10) is repeated as the sixteenth argument; steps 3 to 5 raise the speed
            // 40, 80, 120.
            retSteps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "40", "10" }, 3, EnumBenchTestCommand.Pause, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "10" }, 4, EnumBenchTestCommand.Pause, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "120", "10" }, 5, EnumBenchTestCommand.Pause, new[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            // The overspeed check at 180 uses the longer constructor overload, with five extra
            // trailing arguments ending in true. It carries 51 as its sixteenth argument in place
            // of the 10 used by the speed steps.
            retSteps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "180", "51" }, 6, EnumBenchTestCommand.Pause, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 51, false, 0, 0, 0, "", false, false, false, 0, true));

            // Step 7 has three entries: a None entry with no display values, a Mask entry for Work
            // and Available, and a KMPH entry carrying 121 in both its display array and its
            // sixteenth argument.
            retSteps.Add(new BenchTestStep("wspCheckingBenchTestActivities", null, 7, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("wspCheckingBenchTestActivities", new[] { Utils.Translate("Work"), Utils.Translate("Available") }, 7, EnumBenchTestCommand.Mask, new[] { "Work", "Available" }, 1, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("wspDriverDutySettings", new[] { Utils.Translate("Work"), Utils.Translate("Available"), "121" }, 7, EnumBenchTestCommand.KMPH, new[] { "Work", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 121, false, 0, 0, 0, ""));

            // Step 8 repeats the step 7 pattern with the two modes swapped, Available then Work,
            // in both the translated labels and the mask array.
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Work") }, 8, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Work") }, 8, EnumBenchTestCommand.Mask, new[] { "Available", "Work" }, 1, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("wspDriverDutySettings", new[] { Utils.Translate("Available"), Utils.Translate("Work"), "121" }, 8, EnumBenchTestCommand.KMPH, new[] { "Available", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 121, false, 0, 0, 0, ""));

            // Final entry, step 9, with no display values and no command.
            retSteps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 9, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            return retSteps;
        }
    }
}
