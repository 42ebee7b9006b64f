/*
 * Builds a fixed, ordered list of bench test steps for the Serbian digital variant. The list has
 * two speed display checks, an overspeed check at 180, then rest, available and work sequences for
 * both drivers, and a closing step. Each entry pairs a text key and its display values with a
 * group number, a command and the command's parameters. Optional time, pulse-stop and user-action
 * settings follow. Entries that share a group number sit together in list order.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using DutyMode = Fenmerex.WP.Common.XCut.Enum.EnumBenchTestDriverDuty;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class SerbianDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list is built on every call, so a caller that changes the returned steps does
            // not affect later calls.
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // The first display value repeats the speed sent to SetEpiAndSpeed, and the second
            // repeats the time. Here that is "20" and "60" with time 60, so change the command
            // parameter and time together with these strings.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "20", "60" }, 1, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "20" }, time: 60));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "60" }, 2, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "80" }, time: 60));
            // This is the only step that sets stopPulses.
            steps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "180", "60" }, 3, EnumBenchTestCommand.SetEpiAndSpeed, new[] { "180" }, time: 60, stopPulses: true));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Rest.ToString()), Utils.Translate(DutyMode.Rest.ToString()) }, 5, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            // Display values go through Utils.Translate, while the command parameters keep the
            // untranslated enum name. The integer after the parameters is 1 for Rest, 3 for
            // Available and 2 for Work, so it stays with its mode and is not a running count.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Rest.ToString()), Utils.Translate(DutyMode.Rest.ToString()) }, 5, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Rest.ToString() }, 1, isUserActionRequired: true)); //for adding rest duty entries
            // Each SetDMTwoDrivers step is followed by a DriverLoginSetSpeed step for "Both" with
            // the same mode and time 60.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Rest.ToString()), "60" }, 5, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Rest.ToString() }, time: 60));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Available.ToString()), Utils.Translate(DutyMode.Available.ToString()) }, 6, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Available.ToString() }, 3, isUserActionRequired: true)); //for adding driving duty entries
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Available.ToString()), "60" }, 6, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Available.ToString() }, time: 60));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Available.ToString()), "60" }, 6, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate(DutyMode.Work.ToString()), Utils.Translate(DutyMode.Work.ToString()) }, 7, EnumBenchTestCommand.SetDMTwoDrivers, new[] { "Both", DutyMode.Work.ToString() }, 2, isUserActionRequired: true)); // for adding other duty entries
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Work.ToString()), "60" }, 7, EnumBenchTestCommand.DriverLoginSetSpeed, new[] { "Both", DutyMode.Work.ToString() }, time: 60));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate(DutyMode.Work.ToString()), "60" }, 7, EnumBenchTestCommand.None)); //only for verification of SetDriverCrewDutyModes()
            // The closing step has null display values and no command, and it is the only entry in
            // group 9.
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 9, EnumBenchTestCommand.None));
            return steps;
        }
    }
}
