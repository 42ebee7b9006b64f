/*
 * Builds the fixed, ordered list of steps for the Dutch digital bench test: speed checks at 40 and
 * 80, an overspeed check at 180, then three passes that set both drivers to Rest, Available and
 * Work at 10, and a completion step. Every duty-mode mask array names Both, so each mode is
 * applied to both drivers together. Each call allocates a new list. Entries sharing the third
 * argument form one numbered step, and the step numbers used are 1, 2, 3, 5, 6, 7 and 9.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Data Provider for the Dutch digital bench test
    /// </summary>
    public class DutchDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets the test steps.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            var retSteps = new List<IBenchTestStep>();

            // Pause entries carry the speed as their only mask value and repeat the second display
            // value, 10, as the sixteenth argument.
            retSteps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "40", "10" }, 1, EnumBenchTestCommand.Pause, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "10" }, 2, EnumBenchTestCommand.Pause, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            // The overspeed entry uses the longer constructor overload with five trailing
            // arguments ending in true. It carries 70 in both its display array and its sixteenth
            // argument.
            retSteps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "180", "70" }, 3, EnumBenchTestCommand.Pause, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 70, false, 0, 0, 0, "", false, false, false, 0, true));

            // Steps 5, 6 and 7 share one shape per mode: a None entry with translated labels, a
            // Mask entry naming Both and the mode, then a KMPH entry at 10.
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 5, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // The sixth argument of each Mask entry differs per mode: 1 for Rest here, 3 for
            // Available and 2 for Work.
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 5, EnumBenchTestCommand.Mask, new[] { "Both", "Rest" }, 1, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // The speed 10 appears both as the second display value and as the sixteenth argument.
            // The mask array matches the preceding Mask entry.
            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "10" }, 5, EnumBenchTestCommand.KMPH, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Available") }, 6, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Available") }, 6, EnumBenchTestCommand.Mask, new[] { "Both", "Available" }, 3, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "10" }, 6, EnumBenchTestCommand.KMPH, new[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            // Steps 6 and 7 end with an extra entry that repeats the KMPH entry's translated
            // labels but with command None, no mask array and 0 as the sixteenth argument; the
            // Rest pass at step 5 has no such entry.
            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "10" }, 6, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // Work pass: same shape as Available, with a Mask sixth argument of 2.
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 7, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));
            retSteps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 7, EnumBenchTestCommand.Mask, new[] { "Both", "Work" }, 2, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Work"), "10" }, 7, EnumBenchTestCommand.KMPH, new[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, ""));

            retSteps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Work"), "10" }, 7, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            // Final entry, step 9, with no display values and no command; it is the last element
            // of the returned list.
            retSteps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 9, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, ""));

            return retSteps;
        }
    }
}
