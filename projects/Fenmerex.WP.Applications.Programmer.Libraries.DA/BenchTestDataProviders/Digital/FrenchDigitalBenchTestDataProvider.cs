/*
 * Builds hard-coded step sequences for a digital bench test and picks one of two by an integer
 * test type. Each sequence starts with a step carrying the @GetOdometer@ token. It then runs one
 * or more velocity stages, each a set, response, compare-range group followed by a delay. It ends
 * with a wait, an odometer compare, a zero-velocity wait and a completion step. No state is kept
 * between calls, and each call builds and returns a fresh list, so a caller can change it without
 * affecting later calls.
 */
using System.Collections.Generic;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    /// <summary>
    /// Adds no fields and overrides only GetTestSteps, so instances hold no state of their own
    /// beyond what the base class may keep.
    /// </summary>
    public class FrenchDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {

        /// <summary>
        /// The first sequence is returned only when benchTestType is exactly 1; every other value,
        /// including 0 and negatives, falls through to the second sequence.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            if (benchTestType == 1)
            {
                // Each velocity stage is three steps sharing one step number (2, 3, then 4) plus a
                // delay step numbered 0. Stages run at 20, 100 and 180, each with 360 as the
                // second argument.
                var steps = new List<IBenchTestStep>();
                steps.Add(new BenchTestStep("StartOdometerKm", new string[] { "@GetOdometer@" }, 1, EnumBenchTestCommand.WaitForSeconds, null, 0, 0, false, 0, 0, 0, 10));
                steps.Add(new BenchTestStep("KmPerHForS", new string[] { "20", "360" }, 2, EnumBenchTestCommand.SetMeasuredVelocity, new string[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
                steps.Add(new BenchTestStep(" ", new string[] { "@ActualVal@" }, 2, EnumBenchTestCommand.Response));
                // The numeric argument after the second array repeats the stage velocity (20 here,
                // then 100 and 180), while the pair array grows by four per stage: 2/3, 6/7,
                // 10/11.
                steps.Add(new BenchTestStep("KmPerHForSpeedRecordedKmPerH", new string[] { "20", "360", "@ActualVal@", "@Deviation@" }, 2, EnumBenchTestCommand.CompareRange, new string[] { "2", "3" }, 20, 0, false, 0, 0, 0, 1, 1.1, false, true));
                steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DelayMs, new string[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 350));
                steps.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "360" }, 3, EnumBenchTestCommand.SetMeasuredVelocity, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
                steps.Add(new BenchTestStep(" ", new string[] { "@ActualVal@" }, 3, EnumBenchTestCommand.Response));
                steps.Add(new BenchTestStep("KmPerHForSpeedRecordedKmPerH", new string[] { "100", "360", "@ActualVal@", "@Deviation@" }, 3, EnumBenchTestCommand.CompareRange, new string[] { "6", "7" }, 100, 0, false, 0, 0, 0, 1, 1.1, false, true));
                steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DelayMs, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 350));
                steps.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "360" }, 4, EnumBenchTestCommand.SetMeasuredVelocity, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
                steps.Add(new BenchTestStep(" ", new string[] { "@ActualVal@" }, 4, EnumBenchTestCommand.Response));
                steps.Add(new BenchTestStep("KmPerHForSpeedRecordedKmPerH", new string[] { "180", "360", "@ActualVal@", "@Deviation@" }, 4, EnumBenchTestCommand.CompareRange, new string[] { "10", "11" }, 180, 0, false, 0, 0, 0, 1, 1.1, false, true));
                // Only the last delay in each sequence passes the extended argument list ending in
                // true; the earlier delays stop after 350.
                steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DelayMs, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 350, false, 0, 0, 0, "", false, false, false, 0, true));
                steps.Add(new BenchTestStep(" ", null, 0, EnumBenchTestCommand.WaitForSeconds, null, 0, 0, false, 0, 0, 0, 10));
                // The later numeric argument, 0.3, is one hundredth of 30; the second sequence
                // keeps the same ratio with 3.5 and 0.035.
                steps.Add(new BenchTestStep("FinalOdometerDistanceTravelledKm", new string[] { "@ActualValueText@", "@ActualVal@", "@Deviation@" }, 6, EnumBenchTestCommand.CompareOdometer, new string[] { "13", "0" }, 30, 0, false, 0, 0, 0, 1, 0.3, false, true));
                steps.Add(new BenchTestStep("BENCHTEST", null, 7, EnumBenchTestCommand.WaitForVelocityZero, null, 1, 0, false, 0, 0, 0, 1, 0.5, false, true));
                steps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 8, EnumBenchTestCommand.ResponseComplete, null, 0, 0, false, 0, 0, 0, 1, 0, false, false));

                return steps;
            }
            else
            { 
                // One stage at 180, with 70 as the second argument, replaces the three stages, and
                // its delay passes 60 where the first sequence passes 350.
                var steps = new List<IBenchTestStep>();
                steps.Add(new BenchTestStep("StartOdometerKm", new string[] { "@GetOdometer@" }, 1, EnumBenchTestCommand.WaitForSeconds, null, 0, 0, false, 0, 0, 0, 10));
                steps.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "70" }, 2, EnumBenchTestCommand.SetMeasuredVelocity, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
                steps.Add(new BenchTestStep(" ", new string[] { "@ActualVal@" }, 2, EnumBenchTestCommand.Response));
                steps.Add(new BenchTestStep("KmPerHForSpeedRecordedKmPerH", new string[] { "180", "70", "@ActualVal@", "@Deviation@" }, 2, EnumBenchTestCommand.CompareRange, new string[] { "2", "3" }, 180, 0, false, 0, 0, 0, 1, 1.1, false, true));
                steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DelayMs, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 60, false, 0, 0, 0, "", false, false, false, 0, true));
                steps.Add(new BenchTestStep(" ", null, 0, EnumBenchTestCommand.WaitForSeconds, null, 0, 0, false, 0, 0, 0, 10));
                steps.Add(new BenchTestStep("FinalOdometerDistanceTravelledKm", new string[] { "@ActualValueText@", "@ActualVal@", "@Deviation@" }, 4, EnumBenchTestCommand.CompareOdometer, new string[] { "5", "0" }, 3.5, 0, false, 0, 0, 0, 1, 0.035, false, true));
                // Both sequences end with the same zero-velocity wait and completion steps,
                // numbered to follow the odometer compare.
                steps.Add(new BenchTestStep("BENCHTEST", null, 5, EnumBenchTestCommand.WaitForVelocityZero, null, 1, 0, false, 0, 0, 0, 1, 0.5, false, true));
                steps.Add(new BenchTestStep("TestCompletedHomeToExit", null, 6, EnumBenchTestCommand.ResponseComplete, null, 0, 0, false, 0, 0, 0, 1, 0, false, false));

                return steps;
            }

        }

    }
}
