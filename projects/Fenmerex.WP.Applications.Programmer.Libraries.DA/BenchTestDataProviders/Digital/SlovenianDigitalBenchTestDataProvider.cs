/*
 * Supplies the Slovenian digital bench test as a fixed, ordered list of steps. Each step pairs a
 * resource key and its text arguments with an optional device command, its parameters, expected
 * value, duration and user-action flag. GetTestSteps ignores benchTestType and builds a new list
 * on each call: three speed checks, then Work, Available and Rest duty-mode checks for both
 * drivers, then a completion step.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class SlovenianDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // In each speed step the commandParams value sets the speed (40, 80, 120) and the
            // first text argument repeats it, so change both together; each step runs for time 60.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed",new [] { "40", "60" }, textPositionIndex: 1, command:EnumBenchTestCommand.SetSpeedAndRPM, commandParams:new [] { "40" }, time: 60));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "60" }, textPositionIndex: 2, command: EnumBenchTestCommand.SetSpeedAndRPM, commandParams: new[] { "80" }, time: 60));
            // Only this last speed step sets stopPulses, after the overspeed check at 120.
            steps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "120", "60" }, textPositionIndex: 3, command: EnumBenchTestCommand.SetSpeedAndRPM, commandParams: new[] { "120" }, time: 60, stopPulses: true));
            // Each duty mode's steps share one textPositionIndex (Work 5, Available 6, Rest 7).
            // This first Work step carries no command; the next sends KLineCommand for both
            // drivers, needs user action and checks expectedValue 2.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, textPositionIndex: 5));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, textPositionIndex: 5, command: EnumBenchTestCommand.KLineCommand, commandParams: new [] { "Both","Work"}, expectedValue:2, isUserActionRequired: true));
            // KLineCommandWithWait holds the mode for time 120, which matches the "120" text
            // argument.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Work"), "120" }, textPositionIndex: 5, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Work"}, time: 120));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Available"), Utils.Translate("Available") }, textPositionIndex: 6, command: EnumBenchTestCommand.KLineCommand, commandParams: new[] { "Both", "Available" }, expectedValue: 3, isUserActionRequired: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Available"), "120" }, textPositionIndex: 6, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Available"}, time: 120));
            // A command-free repeat of the same text follows the wait for Available and Rest, but
            // not for Work.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "120" }, textPositionIndex: 6));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Rest"), Utils.Translate("Rest") }, textPositionIndex: 7, command: EnumBenchTestCommand.KLineCommand, commandParams: new[] { "Both", "Rest" }, expectedValue: 1, isUserActionRequired: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Rest"), "120" }, textPositionIndex: 7, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Rest"}, time: 120));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "120" }, textPositionIndex: 7));
            // Index 9 closes the test; indices 4 and 8 are not used here.
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", textPositionIndex:9));

            return steps;
        }
    }
}
