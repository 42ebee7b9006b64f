/*
 * Checks BenchTestStep.Verify against a tolerance given as a percentage of the expected value.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>Bench test job: a measured step is judged against its percentage tolerance.</summary>
    [TestFixture]
    public class BenchTestStepJobTests
    {
        /// <summary>
        /// Worked: 5% of 100 is 5, so 103 (3 off) passes and 106 (6 off) fails.
        /// </summary>
        [TestCase(103, true)]
        [TestCase(106, false)]
        public void Verify_PercentageTolerance(int actual, bool passes)
        {
            var step = new BenchTestStep("Speed", new[] { "100" }, 1, EnumBenchTestCommand.None,
                expectedValue: 100, actualValue: actual, tolerance: 5, isTolerancePercentage: true);
            Assert.AreEqual(passes, step.Verify());
        }
    }
}
