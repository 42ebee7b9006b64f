/*
 * Builds the Portuguese digital bench test as a fixed, ordered list of BenchTestStep objects,
 * overriding GetTestSteps from BenchTestDataProviderBase. The list order is the order the steps
 * are handed back. The sequence opens with a delay and then runs a StartSertTestInitial step at
 * 50, followed by the same command with "0". Two VerifyValueWithinTolerance checks come next, then
 * three more StartSertTestInitial steps and a closing step.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Retrieves the portuguese digital bench test step data
    /// </summary>
    public class PortugueseDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets the test steps.
        /// </summary>
        /// <param name="benchTestType">Type of the bench test steps being requested. For a button light test, the test steps can be different 
        /// relative to a bench test performed after installing a tachograph.</param>
        /// <returns></returns>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list is created on every call, so changes a caller makes to the returned steps
            // do not carry into later calls.
            List<IBenchTestStep> benchTestData = new List<IBenchTestStep>();

            // The leading delay step has an empty first string and no value array, and its last
            // argument is 1000.
            benchTestData.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Delay, null, 0, 0, false, 0, 0, 0, 1000));
            benchTestData.Add(new BenchTestStep("VerifyTheSpeedOnTheTachographIs", new[] { "50", "1" }, 3, EnumBenchTestCommand.None));
            benchTestData.Add(new BenchTestStep("TestStartedSpeedKmPerHForS", new[] { "50", "72" }, 1, EnumBenchTestCommand.StartSertTestInitial, new[] { "50" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 72));
            benchTestData.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StartSertTestInitial, new[] { "0" }));
            benchTestData.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Delay, null, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, true)); // Delay for the next test step
            // The value strings here are the placeholder tokens @ActualVal@ and @Deviation@ rather
            // than numbers. This step and the next share the argument array {"4","0"}, 1000 and
            // 0.1.
            benchTestData.Add(new BenchTestStep("DistanceEqualsM", new[] { "@ActualVal@", "@Deviation@" }, 1, EnumBenchTestCommand.VerifyValueWithinTolerance, new[] { "4", "0" }, 1000, 0, false, 0, 0, 0, 1, 0.1, true));
            benchTestData.Add(new BenchTestStep("AccuracyPercent", new[] { "@ActualVal@" }, 2, EnumBenchTestCommand.VerifyValueWithinTolerance, new[] { "4", "0" }, 1000, 0, false, 0, 0, 0, 10, 0.1, true));
            benchTestData.Add(new BenchTestStep("WPContinue", null, 3, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1));

            // The three speed steps at 40, 80 and 180 each repeat the speed in both arrays and
            // pass 30 as a later argument. Only the 180 step uses the longer argument list ending
            // in true.
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "40", "30" }, 1, EnumBenchTestCommand.StartSertTestInitial, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 30, true));
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "30" }, 2, EnumBenchTestCommand.StartSertTestInitial, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 30, false));
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "180", "30" }, 3, EnumBenchTestCommand.StartSertTestInitial, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 30, false, 0, 0, 0, "", false, false, false, 0, true));
            benchTestData.Add(new BenchTestStep("TestCompletedHomeToExit", null, 5, EnumBenchTestCommand.None, null));

            return benchTestData;
        }
    }
}
