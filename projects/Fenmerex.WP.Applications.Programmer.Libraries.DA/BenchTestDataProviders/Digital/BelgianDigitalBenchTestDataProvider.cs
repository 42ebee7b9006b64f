/*
 * Builds one fixed step sequence for a digital bench test. It starts with a message, a speed
 * prompt and a signal check at 50 followed by one at 0. A distance step, two accuracy measurements
 * and a continue prompt follow, then Truck and Bus prompts and two rounds of three speed checks. A
 * completion prompt ends the list, which keeps the order in which steps are added.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class BelgianDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            var steps = new List<IBenchTestStep>();
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DisplayMessageKeyOrNothing));            
            steps.Add(new BenchTestStep("VerifyTheSpeedOnTheTachographIs", new[] { "50", "1" }, 3, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator));
            
            // Start test
            steps.Add(new BenchTestStep("TestStartedSpeedKmPerHForS", new[] { "50", "72" }, 1, EnumBenchTestCommand.ESignalCheckCommand, new[] { "50" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 72));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ESignalCheckCommand, new[] { "0" }));
            
            // Calculate distance
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DisplayMessageKeyOrNothing, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
            
            // Accuracy measurement
            steps.Add(new BenchTestStep("DistanceEqualsM", new[] { "@ActualVal@", "@Deviation@" }, 1, EnumBenchTestCommand.AccuracyMeasurementWith3PulseAverages, new[] { "4", "0" }, 1000, 0, false, 0, 0, 0, 1, .1, true));
            // Repeats the previous measurement with the same command, {"4","0"} and 1000, but
            // shows only the actual value and passes 2 and 10 where that step passed 1 and 1.
            steps.Add(new BenchTestStep("AccuracyPercent", new[] { "@ActualVal@" }, 2, EnumBenchTestCommand.AccuracyMeasurementWith3PulseAverages, new[] { "4", "0" }, 1000, 0, false, 0, 0, 0, 10, .1, true));
            steps.Add(new BenchTestStep("WPContinue", null, 3, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator, null, 0, 0, true, 0, 0, 1, 1, 0));
            
            // Speed verification
            steps.Add(new BenchTestStep("Truck", null, 1, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator, null, 0, 0, false, 0, 0, 2, 1, 0, false, false, 0, true, 0, 0, 1));
            // Truck and Bus differ in the third argument (1 and 3), the first boolean (false and
            // true) and the following value (2 and 5).
            steps.Add(new BenchTestStep("Bus", null, 3, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator, null, 0, 0, true, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            // In each speed check the first message argument equals the value in the following
            // array and the second equals the later integer, for example "20" with {"20"} and "10"
            // with 10, so an edit must change both.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "20", "10" }, 1, EnumBenchTestCommand.ESignalCheckCommand, new[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, true));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "90", "10" }, 2, EnumBenchTestCommand.ESignalCheckCommand, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            // Only the 180 checks pass the longer argument list ending in true, and their second
            // value is 70 rather than 10.
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "180", "70" }, 3, EnumBenchTestCommand.ESignalCheckCommand, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 70, false, 0, 0, 0, "", false, false, false, 0, true));
            // This empty-key prompt separates the first round (20, 90, 180) from the second (20,
            // 100, 180) and passes 3 where the other prompts pass 0.
            steps.Add(new BenchTestStep("", null, 4, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "20", "10" }, 1, EnumBenchTestCommand.ESignalCheckCommand, new[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, true));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "100", "10"}, 2, EnumBenchTestCommand.ESignalCheckCommand, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            steps.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "180", "70" }, 3, EnumBenchTestCommand.ESignalCheckCommand, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 70, false, 0, 0, 0, "", false, false, false, 0, true));
            steps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 5, EnumBenchTestCommand.DisplayPromptKeyAndNoOperator));

            return steps;
        }
    }
}
