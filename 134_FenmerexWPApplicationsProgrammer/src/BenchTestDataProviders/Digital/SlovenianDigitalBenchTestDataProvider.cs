using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Steps are returned in run order, and several list entries share one testStepId so they make
    /// up one numbered step on the bench.
    /// </summary>
    public class SlovenianDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// benchTestType is not read; every call gets the same sequence.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // The first value is the speed shown to the operator and the second is the wait in
            // seconds, matching waitTime 60.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed",new [] { "40", "60" }, testStepId: 1, commandType:EnumBenchTestCommand.SetSpeedAndRPM, parameters:new [] { "40" }, waitTime: 60));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "60" }, testStepId: 2, commandType: EnumBenchTestCommand.SetSpeedAndRPM, parameters: new[] { "80" }, waitTime: 60));
            // Only this step asks for the overspeed indication, so the 120 km/h step is where the
            // visual warning is checked.
            steps.Add(new BenchTestStep("KmPerHForSVerifyOverspeedVisualWarning", new[] { "120", "60" }, testStepId: 3, commandType: EnumBenchTestCommand.SetSpeedAndRPM, parameters: new[] { "120" }, waitTime: 60, includeOverspeedIndication: true));
            // This entry has no command type, so in step 5 it comes before the K-line command that
            // sets both drivers to Work.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, testStepId: 5));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, testStepId: 5, commandType : EnumBenchTestCommand.KLineCommand, parameters: new [] { "Both","Work"}, retryTime:2, retry: true));
            // The "120" in the display values matches the 120-second waitTime, so a change to one
            // should be made to the other.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Work"), "120" }, testStepId: 5, commandType : EnumBenchTestCommand.KLineCommandWithWait, parameters: new [] { "Both" , "Work"}, waitTime: 120));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Available"), Utils.Translate("Available") }, testStepId: 6, commandType: EnumBenchTestCommand.KLineCommand, parameters: new[] { "Both", "Available" }, retryTime: 3, retry: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Available"), "120" }, testStepId: 6, commandType : EnumBenchTestCommand.KLineCommandWithWait, parameters: new [] { "Both" , "Available"}, waitTime: 120));
            // Repeats the Available text with no command and no wait after the timed hold.
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "120" }, testStepId: 6));
            steps.Add(new BenchTestStep("SetDriverCrewDutyModes", new [] { Utils.Translate("Rest"), Utils.Translate("Rest") }, testStepId: 7, commandType: EnumBenchTestCommand.KLineCommand, parameters: new[] { "Both", "Rest" }, retryTime: 1, retry: true));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new [] { Utils.Translate("Rest"), "120" }, testStepId: 7, commandType : EnumBenchTestCommand.KLineCommandWithWait, parameters: new [] { "Both" , "Rest"}, waitTime: 120));
            steps.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "120" }, testStepId: 7));
            // Step ids skip 4 and 8.
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", testStepId:9));

            return steps;
        }
    }
}
