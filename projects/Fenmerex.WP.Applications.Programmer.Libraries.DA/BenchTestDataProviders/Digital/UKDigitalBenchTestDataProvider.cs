/*
 * Produces the UK digital bench test step list as a fresh list on each call. It has the same
 * sequence, commands and duty-mode settings as the Serbian provider, apart from the first two
 * speed checks. Those use 40 and 80 with a time of 10 instead of 20 and 80 with 60. The entries
 * then move through an overspeed check, rest, available and work sequences for both drivers, and a
 * closing step. Entries that share a group number sit next to each other in list order.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using DutyMode = Fenmerex.WP.Common.XCut.Enum.EnumBenchTestDriverDuty;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class UKDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // The second display value tracks the time: "40" and "10" pair with time 10. If the
            // speed or the time changes, edit both the display array and the command arguments.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "40", "10" }, 1, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "40" }, time: 10)); 
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "10" }, 2, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "80" }, time: 10));
            // The overspeed check keeps time 60 and is the only step with stopPulses set.
            steps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "180", "60" }, 3, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "180" }, time: 60, stopPulses: true));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Rest.ToString()), Utils.Translate(DutyMode.Rest.ToString()) }, 5, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            // Duty modes are translated for display but passed untranslated to the command. The
            // integer 1 here, 3 for Available and 2 for Work must stay paired with its mode.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Rest.ToString()), Utils.Translate(DutyMode.Rest.ToString()) }, 5, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Rest.ToString() }, 1, isUserActionRequired: true)); //for adding rest duty entries
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Rest.ToString()), "60" }, 5, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Rest.ToString() }, time: 60));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Available.ToString()), Utils.Translate(DutyMode.Available.ToString()) }, 6, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Available.ToString() }, 3, isUserActionRequired: true)); //for adding driving duty entries
            // This DriverLoginSetSpeed step repeats the Available mode for "Both" with time 60,
            // following the SetDMTwoDrivers step above it.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Available.ToString()), "60" }, 6, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Available.ToString() }, time: 60));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Available.ToString()), "60" }, 6, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Work.ToString()), Utils.Translate(DutyMode.Work.ToString()) }, 7, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Work.ToString() }, 2, isUserActionRequired: true)); // for adding other duty entries
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Work.ToString()), "60" }, 7, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Work.ToString() }, time: 60));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Work.ToString()), "60" }, 7, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            // The closing entry in group 9 has null display values and command None.
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 9, EnumBenchTestCommand.None));
            return steps;
        }
    }
}
