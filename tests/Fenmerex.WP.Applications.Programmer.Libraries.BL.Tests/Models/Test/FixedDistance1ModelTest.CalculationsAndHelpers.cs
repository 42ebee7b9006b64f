/*
 * Unit tests for the static calculation methods of FixedDistance1Model (W factor, average W
 * factor, percentage error and percentage difference) and for the state guard on
 * GetDilSwitchSettings. The calculation tests call the static methods directly and need no mocks.
 * The state tests build a model from the fixture's mock settings, comms and DIL helpers.
 * CompleteRun drives one run by calling StopStepCompleted, raising comms events on the mock and
 * setting measured distances, in a fixed order. The small validators compare lists, arrays and
 * doubles within a tolerance.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.EventArgs;
using EnumSupportedCountry=Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    public partial class FixedDistance1ModelTest
    {
        /// <summary>
        /// A freshly built model has had no steps completed or events raised, so asking for DIL
        /// settings must throw with exactly this message.
        /// </summary>
        [Test]
        [ExpectedException(typeof (InvalidOperationException),
            ExpectedMessage = "Attempting to GetDilSwitchSettings when Model not in correct state.")]
        public void GetDilSwitchSettingsWhenNotInDisplayFinalResultStateTest()
        {
            //arrange
            mocks.BackToRecordAll();
            // No expectations are recorded between the two calls, so the model gets no stubbed
            // settings values.
            mocks.ReplayAll();

            FixedDistance1Model target = CreateFixedDistance1Model();

            //act
            target.GetDilSwitchSettings();

            //assert

        }

        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetDilSwitchSettingsTest()
        {
            //arrange
            bool[] expectedBools = {true, true, true, true, true, true, true, true};
            // The country and run settings are recorded as expectations, and Repeat.AtLeastOnce
            // lets the model read the run count and track length more than once.
            mocks.BackToRecordAll();
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(20).Repeat.AtLeastOnce();
            mocks.ReplayAll();

            // The two CompleteRun calls match the run count of 2 returned by the settings mock, so
            // the model reaches its final result state before GetDilSwitchSettings is read.
            FixedDistance1Model target = CreateFixedDistance1Model();
            CompleteRun(target, 330, 1000, 220);
            CompleteRun(target, 300, 900, 200);

            //act
            
            //assert
            ValidateListOfBools(expectedBools, target.GetDilSwitchSettings());
        }



        /// <summary>
        /// Each negative argument must give an ArgumentOutOfRangeException naming that parameter.
        /// The other arguments are 0 and the exception still names the negative one, so 0 passes
        /// the checks for distance1, distance2, pulseCount and trackLength.
        /// </summary>
        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "distance1", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidDistance1Test()
        {
            //arrange
            
            //act
            FixedDistance1Model.CalculateWFactor(-1, 0, 0, 0);

            //assert
            
        }

        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "distance2", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidDistance2Test()
        {
            //arrange
            
            //act
            FixedDistance1Model.CalculateWFactor(0, -1, 0, 0);

            //assert
            
        }

        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "pulseCount", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidPulseCountTest()
        {
            //arrange
            
            //act
            FixedDistance1Model.CalculateWFactor(0, 0, -1, 0);

            //assert
            
        }

        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "trackLength", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidTrackLengthTest()
        {
            //arrange
            
            //act
            FixedDistance1Model.CalculateWFactor(0, 0, 0, -1);

            //assert
            
        }

        /// <summary>
        /// The test case columns are distance1, distance2, trackLength, pulseCount, result, but the
        /// call passes pulseCount before trackLength, which matches the method's parameter order.
        /// The cases expect 0 rather than an exception whenever trackLength or pulseCount is 0. For
        /// example, (1000, 1000, 1, 0) gives 0, while (1000, 1000, 1, 1) gives 1000.
        /// </summary>
        [Test]
        [TestCase(1000, 1000, 0, 0, 0)] //divide by zero
        [TestCase(330, 0, 20, 1000, 50839)] //send trigger at point 1
        [TestCase(0, 0, 0, 0, 0)]
        [TestCase(1000, 0, 1, 0, 0)]
        [TestCase(0, 1000, 1, 0, 0)]
        [TestCase(1000, 1000, 1, 0, 0)]
        [TestCase(1000, 1000, 1, 1, 1000)]
        [TestCase(0, 0, 1000, 1, 1)]
        [TestCase(330, 220, 20, 1000, 50277)]
        [TestCase(300, 200, 20, 900, 45226)]
        [TestCase(0, 220, 20, 1000, 49456)]
        public void CalculateWFactorTest(int distance1, int distance2, int trackLength, int pulseCount, int result)
        {
            //arrange
            
            //act
            
            //assert
            Assert.AreEqual(result,
                            FixedDistance1Model.CalculateWFactor(distance1, distance2, pulseCount,
                                                                                trackLength));
        }

        /// <summary>
        /// A null list must be rejected with an ArgumentNullException naming wFactors, not treated
        /// as empty.
        /// </summary>
        [Test]
        [ExpectedException(typeof (ArgumentNullException),
            ExpectedMessage = "wFactors", MatchType = MessageMatch.Contains)]
        public void CalculateAverageWFactorWithNullWFactorTest()
        {
            //arrange

            //act
            FixedDistance1Model.CalculateAverageWFactor(null);

            //assert

        }

        /// <summary>
        /// An empty list must average to 0 instead of dividing by a zero count.
        /// </summary>
        [Test]
        public void CalculateAverageWFactorFrom0Test()
        {
            //arrange
            List<int> wFactors = new List<int>();

            //act

            //assert
            Assert.AreEqual(0, FixedDistance1Model.CalculateAverageWFactor(wFactors));
        }

        [Test]
        [TestCase(0, 0)]
        [TestCase(123, 123)]
        [TestCase(1234, 1234)]
        public void CalculateAverageWFactorFrom1Test(int wFactor1, int result)
        {
            //arrange
            List<int> wFactors = new List<int> {wFactor1};

            //act

            //assert
            Assert.AreEqual(result, FixedDistance1Model.CalculateAverageWFactor(wFactors));
        }

        /// <summary>
        /// The averages pin the rounding. The sum 2713 gives 678.25, which becomes 678. The sum
        /// 2715 gives 678.75, which becomes 679. The sum 2714 gives 678.5, which becomes 678.
        /// </summary>
        [Test]
        [TestCase(123, 123, 123, 123, 123)]
        [TestCase(1234, 123, 123, 1233, 678)]
        [TestCase(1234, 123, 123, 1234, 678)]
        [TestCase(0, 0, 0, 0, 0)]
        [TestCase(1234, 123, 123, 1235, 679)]
        public void CalculateAverageWFactorFrom4Test(int wFactor1, int wFactor2, int wFactor3, int wFactor4, int result)
        {
            //arrange
            List<int> wFactors = new List<int> {wFactor1, wFactor2, wFactor3, wFactor4};

            //act

            //assert
            Assert.AreEqual(result, FixedDistance1Model.CalculateAverageWFactor(wFactors));
        }

        /// <summary>
        /// A negative average is rejected even when the list is empty, so the average is checked
        /// whatever the list holds.
        /// </summary>
        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "averageWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageErrorWithInvalidAverageWFactorTest()
        {
            //arrange
            List<int> wFactors = new List<int>();

            //act
            FixedDistance1Model.CalculatePercentageError(-1, wFactors);

            //assert

        }

        [Test]
        [ExpectedException(typeof (ArgumentNullException),
            ExpectedMessage = "wFactors", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageErrorWithNullWFactorTest()
        {
            //arrange

            //act
            FixedDistance1Model.CalculatePercentageError(1, null);

            //assert

        }

        /// <summary>
        /// Both an empty list and a single factor equal to the average must give 0 error.
        /// </summary>
        [Test]
        public void CalculatePercentageErrorFrom0Test()
        {
            //arrange
            List<int> wFactors = new List<int>();

            //act

            //assert
            Assert.AreEqual(0, FixedDistance1Model.CalculatePercentageError(100, wFactors));
        }

        [Test]
        public void CalculatePercentageErrorFrom1Test()
        {
            //arrange
            List<int> wFactors = new List<int> {123};

            //act

            //assert
            Assert.AreEqual(0, FixedDistance1Model.CalculatePercentageError(123, wFactors));
        }

        /// <summary>
        /// The same four values appear in several orders and all expect 2, so the result must not
        /// depend on list order. The averages match the rounded mean: 4870/4 = 1217.5 becomes 1218,
        /// and 4860/4 becomes 1215.
        /// </summary>
        [Test]
        [TestCase(1210, 1230, 1220, 1210, 1218, 2)]
        [TestCase(1230, 1220, 1210, 1210, 1218, 2)]
        [TestCase(1200, 1230, 1220, 1210, 1215, 2)]
        [TestCase(1210, 1210, 1220, 1230, 1218, 2)]
        [TestCase(1230, 1220, 1210, 1200, 1215, 2)]
        [TestCase(1200, 1210, 1220, 1230, 1215, 2)]
        [TestCase(123, 123, 123, 123, 123, 0)]
        [TestCase(0, 0, 0, 0, 0, 0)]
        public void CalculatePercentageErrorFrom4Test(int wFactor1, int wFactor2, int wFactor3, int wFactor4, int averageWFactor, int result)
        {
            //arrange
            List<int> wFactors = new List<int> {wFactor1, wFactor2, wFactor3, wFactor4};

            //act

            //assert
            Assert.AreEqual(result, FixedDistance1Model.CalculatePercentageError(averageWFactor, wFactors));
        }

        /// <summary>
        /// As with CalculateWFactor, each negative argument is rejected by name while 0 passes for
        /// the other one.
        /// </summary>
        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "averageWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageDifferenceErrorWithInvalidWFactorTest()
        {
            //arrange

            //act
            FixedDistance1Model.CalculatePercentageDifferenceError(-1, 0);

            //assert

        }

        [Test]
        [ExpectedException(typeof (ArgumentOutOfRangeException),
            ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageDifferenceErrorWithInvalidExistingWFactorTest()
        {
            //arrange

            //act
            FixedDistance1Model.CalculatePercentageDifferenceError(0, -1);

            //assert

        }

        /// <summary>
        /// The expected figures equal the difference divided by averageWFactor times 100. For
        /// example, 15/1215*100 is about 1.234 and 18/1218*100 is about 1.478, and 123 against 0
        /// gives 100. A zero average is expected to give 0 instead of failing. The tolerance of 0.1
        /// also admits nearby values such as 1.25.
        /// </summary>
        [Test]
        [TestCase(0, 123, 0)]
        [TestCase(123, 123, 0)]
        [TestCase(0, 0, 0)] //divide by zero
        [TestCase(123, 0, 100)] //divide by zero
        [TestCase(1215, 1200, 1.23)]
        [TestCase(1218, 1200, 1.47)]
        public void CalculatePercentageDifferenceErrorTest(int averageWFactor, int existingWFactor, double result)
        {
            //arrange
            
            //act
            
            //assert
            ValidateDecimalWithinRange(result, .1,
                            FixedDistance1Model.CalculatePercentageDifferenceError(averageWFactor,
                                                                                   existingWFactor));
        }


        /************* Helper methods. *************/
        private FixedDistance1Model CreateFixedDistance1Model()
        {
            // Each call builds a new model over the fixture's shared mocks, so any expectations
            // must be recorded before this is called.
            return new FixedDistance1Model(mockSettingsDataProvider, mockCommsHelper, mockDilHelper);
        }

        private void ValidateListOfInts(List<int> expectedInts, List<int> actualInts)
        {
            // The counts are compared first, so a length mismatch fails clearly before indexing
            // runs past the shorter list.
            Assert.AreEqual(expectedInts.Count, actualInts.Count);
            for (int i = 0; i < expectedInts.Count; i++)
            {
                Assert.AreEqual(expectedInts[i], actualInts[i]);
            }
        }

        private void ValidateListOfBools(bool[] expectedBools, bool[] actualBools)
        {
            // The lengths are checked first for the same reason as in ValidateListOfInts, then
            // each flag is compared by position.
            Assert.AreEqual(expectedBools.Length, actualBools.Length);
            for (int i = 0; i < expectedBools.Length; i++)
            {
                Assert.AreEqual(expectedBools[i], actualBools[i]);
            }
        }

        /// <summary>
        /// The order of steps here follows one run through the model. A step is completed, then the
        /// point 1 pulse event fires, then distance1 is set after the next step. The final-pulse
        /// message is raised before the point 2 pulse event, which carries pulseCount and a true
        /// flag, and distance2 is set last. Reordering these calls may leave the model in a state
        /// where the next call does not apply.
        /// </summary>
        private void CompleteRun(FixedDistance1Model model, int distance1, int pulseCount, int distance2)
        {
            model.StopStepCompleted();
            // Rhino Mocks fires the event on the mock comms helper, which reaches handlers the
            // model attached when it was constructed.
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(distance1);
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(pulseCount, true));
            model.StopStepCompleted();
            model.SetDistanceMeasured(distance2);
        }

        /// <summary>
        /// The check is inclusive on both ends, so a value exactly targetValue plus or minus
        /// targetValueHalfRange passes.
        /// </summary>
        private void ValidateDecimalWithinRange(double targetValue, double targetValueHalfRange, double actualValue)
        {
            Assert.GreaterOrEqual(actualValue, targetValue - targetValueHalfRange);
            Assert.LessOrEqual(actualValue, targetValue + targetValueHalfRange);
        }
    }
}
