/*
 * Builds the Spanish digital bench test as a fixed, ordered list of steps, created anew on each
 * GetTestSteps call. Three StartSertTestInitial speed steps come first. Crew duty steps follow for
 * Work, Rest and Available, each pairing a SetupRequestDriverIdChange step with a
 * SetCardDriversDriveTime step, and a final step closes the list. Display values go through
 * Utils.Translate, while the command argument arrays keep the plain strings "Both", "Work", "Rest"
 * and "Available".
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Retrieves the Spanish digital bench test step data
    /// </summary>
    public class SpanishDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Gets the test steps.
        /// </summary>
        /// <param name="benchTestType">Type of the bench test steps being requested. For a button light test, the test steps can be different
        /// relative to a bench test performed after installing a tachograph.</param>
        /// <returns></returns>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> benchTestData = new List<IBenchTestStep>();

            // Each speed step repeats its speed in both arrays and passes a later number that
            // matches its second display value: 40/30, 80/15 and 125/68. Only the 125 step uses
            // the longer argument list ending in true.
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "40", "30" }, 1, EnumBenchTestCommand.StartSertTestInitial, new[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 30));
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "80", "15" }, 2, EnumBenchTestCommand.StartSertTestInitial, new[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 15));
            benchTestData.Add(new BenchTestStep("KmPerHForSVerifyTachoSpeedDisplayed", new[] { "125", "68" }, 3, EnumBenchTestCommand.StartSertTestInitial, new[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 68, false, 0, 0, 0, "", false, false, false, 0, true));
            // This first SetDriverCrewDutyModes step uses command None with the full argument
            // list, ahead of a step with the same text that uses SetupRequestDriverIdChange.
            benchTestData.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 5,
                EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // Work passes 2 as the sixth argument, while Rest and Available pass 3. The third
            // argument groups the steps as 5 for Work, 6 for Rest, 7 for Available and 9 for the
            // closing step.
            benchTestData.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Work"), Utils.Translate("Work") }, 5,
                EnumBenchTestCommand.SetupRequestDriverIdChange, new[] { "Both", "Work" }, 2, 0, true));
            benchTestData.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Work"), "60" }, 5, EnumBenchTestCommand.SetCardDriversDriveTime, new[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 60));
            benchTestData.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 6,
                EnumBenchTestCommand.SetupRequestDriverIdChange, new[] { "Both", "Rest"  }, 3, 0, true));
            benchTestData.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "60" }, 6, EnumBenchTestCommand.SetCardDriversDriveTime, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 60));
            // Repeats the previous step's text with command None and no argument array, and the
            // same pattern is used again for Available.
            benchTestData.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Rest"), "60" }, 6, EnumBenchTestCommand.None));
            benchTestData.Add(new BenchTestStep("SetDriverCrewDutyModes", new[] { Utils.Translate("Available"), Utils.Translate("Available") }, 7,
                EnumBenchTestCommand.SetupRequestDriverIdChange, new[] { "Both", "Available" }, 3, 0, true));
            benchTestData.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "60" }, 7, EnumBenchTestCommand.SetCardDriversDriveTime, new[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 60));
            benchTestData.Add(new BenchTestStep("Driver1And2SetTo", new[] { Utils.Translate("Available"), "60" }, 7, EnumBenchTestCommand.None));
            benchTestData.Add(new BenchTestStep("TestCompletedHomeToExit", null, 9, EnumBenchTestCommand.None, null));

            return benchTestData;
        }
    }
}
