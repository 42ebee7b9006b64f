/*
 * Builds a fixed, ordered list of bench test steps for a digital unit, which the base provider
 * type exposes through its GetTestSteps override. The list runs three conveyor speed checks at 40,
 * 80 and 180, then sets both drivers to Rest, Available and Work in turn, and ends with a
 * completion step. Each step pairs a message key and its display arguments with a step number, an
 * optional command and that command's arguments.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum; using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Holds no state, so every call builds a new list.
    /// </summary>
    public class UKMKIIDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// The benchTestType argument is never read, so every test type gets the same thirteen
        /// steps in the same order.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // Steps are added in the order they are meant to run; the list order is what sequences
            // them, since several steps share a step number.
            var testSteps = new List<IBenchTestStep>();

            // In each speed step the second display argument and the eleventh value after the
            // command arguments match: 10 here and in the 80 step, 60 in the 180 step.
            testSteps.Add(new BenchTestStep(
                "KmPerHForSVerifyTachoSpeedDisplayed",
                new[] { "40", "10" },
                1,
                EnumBenchTestCommand.ConveyoTestSpeed,
                new[] { "40" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "KmPerHForSVerifyTachoSpeedDisplayed",
                new[] { "80", "10" },
                2,
                EnumBenchTestCommand.ConveyoTestSpeed,
                new[] { "80" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // This is the only step whose second-to-last flag is true.
            testSteps.Add(new BenchTestStep(
                "KmPerHForSVerifyOverspeedVisualWarning",
                new[] { "180", "60" },
                3,
                EnumBenchTestCommand.ConveyoTestSpeed,
                new[] { "180" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 60, false, 0, 0, 0, "", false, false, false, 0, true, false));

            // Display arguments go through Resources.Utils.Translate, but command arguments such
            // as "Both" and "Rest" stay untranslated.
            testSteps.Add(new BenchTestStep(
                "SetDriverCrewDutyModes",
                new[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest") },
                5,
                default(EnumBenchTestCommand),
                null,
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // For Rest, the step with no command comes before the CardInsert and ChangeMode pair.
            // For Available and Work it comes after that pair.
            testSteps.Add(new BenchTestStep(
                "SetDriverCrewDutyModes",
                new[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest") },
                5,
                EnumBenchTestCommand.CardInsert,
                new[] { "Both", "Rest" },
                1d, 0, true, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // ChangeMode repeats the CardInsert arguments, and its display text and numeric value
            // both carry 60.
            testSteps.Add(new BenchTestStep(
                "Driver1And2SetTo",
                new[] { Resources.Utils.Translate("Rest"), "60" },
                5,
                EnumBenchTestCommand.ChangeMode,
                new[] { "Both", "Rest" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 60, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "SetDriverCrewDutyModes",
                new[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available") },
                6,
                EnumBenchTestCommand.CardInsert,
                new[] { "Both", "Available" },
                3d, 0, true, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "Driver1And2SetTo",
                new[] { Resources.Utils.Translate("Available"), "60" },
                6,
                EnumBenchTestCommand.ChangeMode,
                new[] { "Both", "Available" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 60, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // A step with default(EnumBenchTestCommand) and null command arguments repeats the
            // message of the step before it without issuing a command of its own.
            testSteps.Add(new BenchTestStep(
                "Driver1And2SetTo",
                new[] { Resources.Utils.Translate("Available"), "60" },
                6,
                default(EnumBenchTestCommand),
                null,
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "SetDriverCrewDutyModes",
                new[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work") },
                7,
                EnumBenchTestCommand.CardInsert,
                new[] { "Both", "Work" },
                2d, 0, true, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "Driver1And2SetTo",
                new[] { Resources.Utils.Translate("Work"), "60" },
                7,
                EnumBenchTestCommand.ChangeMode,
                new[] { "Both", "Work" },
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 60, false, 0, 0, 0, "", false, false, false, 0, false, false));

            testSteps.Add(new BenchTestStep(
                "Driver1And2SetTo",
                new[] { Resources.Utils.Translate("Work"), "60" },
                7,
                default(EnumBenchTestCommand),
                null,
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // The closing step has no display arguments at all, so its message takes null rather
            // than an empty array.
            testSteps.Add(new BenchTestStep(
                "TestCompletedHomeToExit",
                null,
                9,
                default(EnumBenchTestCommand),
                null,
                0d, 0, false, 0, 0, 0, 1, 0d, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // The caller receives the newly built list and may change it without affecting later
            // calls.
            return testSteps;
        }
    }
}
