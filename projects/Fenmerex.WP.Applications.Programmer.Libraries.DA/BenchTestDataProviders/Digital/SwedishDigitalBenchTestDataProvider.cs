/*
 * Supplies the Swedish digital bench test as a fixed, ordered list of steps built fresh on each
 * call, with benchTestType ignored. Unlike the Slovenian sequence it has no speed steps: it runs
 * duty-mode checks for both drivers in the order Rest, Available, Work, then a completion step.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class SwedishDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // Each mode's steps share one textPositionIndex (Rest 1, Available 2, Work 3). First
            // comes a KLineCommand for both drivers that needs user action and checks
            // expectedValue, then a KLineCommandWithWait for time 120, matching the "120" text
            // argument.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Rest"), Utils.Translate("Rest") }, textPositionIndex: 1, command: EnumBenchTestCommand.KLineCommand, commandParams: new [] { "Both" , "Rest"}, expectedValue:3, isUserActionRequired: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Rest"), "120" }, textPositionIndex: 1, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Rest"}, time: 120));
            // Rest and Available end with a command-free repeat of the wait text.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Rest"), "120" }, textPositionIndex: 1));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Available"), Utils.Translate("Available") }, textPositionIndex: 2, command: EnumBenchTestCommand.KLineCommand, commandParams: new [] { "Both" , "Available"}, expectedValue:3, isUserActionRequired: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Available"), "120" }, textPositionIndex: 2, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Available"}, time: 120));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "120" }, textPositionIndex: 2));
            // Work instead starts with a command-free step and expects value 2, where Rest and
            // Available expect 3.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Work"), Utils.Translate("Work") }, textPositionIndex: 3));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Work"), Utils.Translate("Work") }, textPositionIndex: 3, command: EnumBenchTestCommand.KLineCommand, commandParams: new [] { "Both" , "Work"}, expectedValue:2, isUserActionRequired: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Work"), "120" }, textPositionIndex: 3, command: EnumBenchTestCommand.KLineCommandWithWait, commandParams: new [] { "Both" , "Work"}, time: 120));
            // Index 5 closes the test; index 4 is skipped.
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", textPositionIndex:5));

            return steps;
        }
    }
}
