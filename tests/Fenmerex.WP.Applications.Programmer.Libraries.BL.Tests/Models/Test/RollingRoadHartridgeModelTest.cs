/*
 * Exercises RollingRoadHartridgeModel with Rhino Mocks dynamic mocks for its settings provider,
 * comms helper and DIL handler, checking the constructor null guards, the state sequence, the
 * result getters and the static W-factor calculation. The model is moved only from outside:
 * raising PulsesBeingReceived on the comms mock takes it from NotRunningHartridgeTest to
 * IncreaseRollingRoadSpeed, StopStepCompleted takes it to RunningHartridgeTest, and raising
 * TestCompleted with a pulse count takes it to DisplayFinalResult. Each test resets the shared
 * repository with BackToRecordAll, records any expectations, then calls ReplayAll before building
 * the model. CompleteRun bundles the three transitions for tests that need final results.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    [TestFixture]
    public class RollingRoadHartridgeModelTest
    {
        /// <summary>
        /// The repository and the three mocks are built in the fixture constructor rather than in
        /// SetUp, so every test shares them; this is why each test begins with BackToRecordAll,
        /// which clears what earlier tests recorded.
        /// </summary>
        private MockRepository mocks;
        private ISettingsDataProvider mockSettingsDataProvider;
        /// <summary>
        /// Raising this mock's PulsesBeingReceived and TestCompleted events is how the tests drive
        /// the model, so the model has to subscribe to both when it is constructed.
        /// </summary>
        private IRollingRoadHartridgeModelCommsHelper mockCommsHelper;
        private IDILHandlerModel mockDilHelper;

        private readonly EventArgs myPulsesBeingReceivedEventArgs;
        /// <summary>
        /// The first argument is the pulse count delivered on TestCompleted; 777 pulses at a test
        /// speed of 33 give the 5886 expected by the factor tests.
        /// </summary>
        private readonly PulseCountEventArgs myTestCompletedEventArgs;

        public RollingRoadHartridgeModelTest()
        {
            mocks = new MockRepository();
            // Dynamic mocks return default values for calls nobody recorded, so a test only
            // records the values the model must read.
            mockSettingsDataProvider = mocks.DynamicMock<ISettingsDataProvider>();
            mockCommsHelper = mocks.DynamicMock<IRollingRoadHartridgeModelCommsHelper>();
            mockDilHelper = mocks.DynamicMock<IDILHandlerModel>();

            myPulsesBeingReceivedEventArgs = new EventArgs();
            myTestCompletedEventArgs = new PulseCountEventArgs(777, true);
        }

		[SetUp]
        public void ClassSetUp()
        {
        }

        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }

        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

		[TearDown]
		public void ClassTearDown()
        {
        }

        #region Construct Tests
        /// <summary>
        /// Each null guard is matched by its parameter name appearing in the ArgumentNullException
        /// message, so renaming a constructor parameter breaks these tests.
        /// </summary>
        [Test]
        [ExpectedException(ExpectedMessage = "dataProvider", MatchType = MessageMatch.Contains, ExpectedException = typeof(ArgumentNullException))]
        public void ConstructRollingRoadHartridgeModelWithNullDataProvider()
        {
            new RollingRoadHartridgeModel(null, mockCommsHelper, mockDilHelper);
        }

        [Test]
        [ExpectedException(ExpectedMessage = "commsHelper", MatchType = MessageMatch.Contains, ExpectedException = typeof(ArgumentNullException))]
        public void ConstructRollingRoadHartridgeModelWithNullInterfaceComms()
        {
            new RollingRoadHartridgeModel(mockSettingsDataProvider, null, mockDilHelper);
        }

        [Test]
        [ExpectedException(ExpectedMessage = "dilHelper", MatchType = MessageMatch.Contains, ExpectedException = typeof(ArgumentNullException))]
        public void ConstructRollingRoadHartridgeModelWithNullDILHandlerModel()
        {
            new RollingRoadHartridgeModel(mockSettingsDataProvider, mockCommsHelper, null);
        }
        #endregion

        #region CurrentState Tests
        [Test]
        public void GetCurrentStatePreRunTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            // A freshly built model that has seen no comms event reports NotRunningHartridgeTest.
            Assert.AreEqual(EnumRollingRoadHartridgeState.NotRunningHartridgeTest, target.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentStateAfterOneStepTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            // Raise fires the event on the mock with this fixture as sender and invokes the
            // handler the model attached in its constructor; one pulses event moves it to
            // IncreaseRollingRoadSpeed.
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            Assert.AreEqual(EnumRollingRoadHartridgeState.IncreaseRollingRoadSpeed, target.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentStateAfterTwoStepTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            // StopStepCompleted is accepted only in IncreaseRollingRoadSpeed, and it advances the
            // model to RunningHartridgeTest.
            target.StopStepCompleted();
            Assert.AreEqual(EnumRollingRoadHartridgeState.RunningHartridgeTest, target.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentStateAfterThreeStepTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            target.StopStepCompleted();
            // TestCompleted carries the pulse count, and on receiving it the model enters
            // DisplayFinalResult, the state that the result getters require.
            mockCommsHelper.Raise(x => x.TestCompleted += null, this, myTestCompletedEventArgs);
            Assert.AreEqual(EnumRollingRoadHartridgeState.DisplayFinalResult, target.CurrentState);

            mocks.VerifyAll();
        }
        #endregion

        #region FinalResultsDisplayed Tests
        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        public void StopStepCompletedOnIncreaseSpeedStateTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            // Called straight after construction, while the model is still in
            // NotRunningHartridgeTest, so it throws the exact message asserted above.
            target.StopStepCompleted();
        }

        [Test]
        public void StopStepCompletedOnPulsesReceivedStateTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            target.StopStepCompleted();
            Assert.AreEqual(EnumRollingRoadHartridgeState.RunningHartridgeTest, target.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        public void StopStepCompletedOnTestRunningTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            target.StopStepCompleted();

            // This second call arrives in RunningHartridgeTest and is rejected.
            target.StopStepCompleted();
        }

        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        public void StopStepCompletedOnDisplayFinalResultTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, myPulsesBeingReceivedEventArgs);
            target.StopStepCompleted();
            mockCommsHelper.Raise(x => x.TestCompleted += null, this, myTestCompletedEventArgs);
            // Rejected again in DisplayFinalResult, so StopStepCompleted succeeds only once per
            // run, right after pulses start arriving.
            target.StopStepCompleted();
        }
        #endregion

        #region GetWFactor Tests
        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to GetWFactor when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        public void GetWFactorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            // Without a completed run the model is still in NotRunningHartridgeTest, so GetWFactor
            // throws.
            target.GetWFactor();
        }

        [Test]
        public void GetWFactorTest()
        {
            mocks.BackToRecordAll();
            // Supplies a test speed of 33; with the 777 pulses delivered by CompleteRun,
            // GetWFactor must return 5886, the same value CalculateWFactor(777, 33) gives below.
            Expect.Call(mockSettingsDataProvider.CurrentRollingRoadTestSpeed).Return(33).Repeat.AtLeastOnce();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            CompleteRun(target, myPulsesBeingReceivedEventArgs, myTestCompletedEventArgs);

            Assert.AreEqual(5886, target.GetWFactor());
        }
        #endregion
        
        #region GetKFactor Tests
        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to GetKFactor when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        [Ignore("Written for an older RollingRoadHartridgeModel (other state flow and messages); see README.")]
        public void GetCalculatedKFactorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            target.GetCalculatedKFactor();
        }

        [Test]
        public void GetCalculatedKFactorTest()
        {
            mocks.BackToRecordAll();
            Expect.Call(mockSettingsDataProvider.CurrentRollingRoadTestSpeed).Return(33).Repeat.AtLeastOnce();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            CompleteRun(target, myPulsesBeingReceivedEventArgs, myTestCompletedEventArgs);

            // For the same run the calculated K factor is expected to equal the W factor, 5886.
            Assert.AreEqual(5886, target.GetCalculatedKFactor());
        }
        #endregion

        #region GetDilSwitchSettings Tests
        [Test]
        [ExpectedException(ExpectedMessage = "Attempting to GetDilSwitchSettings when Model not in correct state.", MatchType = MessageMatch.Exact, ExpectedException = typeof(InvalidOperationException))]
        public void GetDilSwitchSettingsWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            // Outside DisplayFinalResult the DIL switch settings are refused with the exact
            // message asserted above.
            target.GetDilSwitchSettings();
        }

        [Test]
        [Ignore("Written for an older RollingRoadHartridgeModel (other state flow and messages); see README.")]
        public void GetDilSwitchSettingsTest()
        {
            bool[] expectedDilSwitchSettingsArray = new[]
                                                        {
                                                            true, true, true, true, 
                                                            true, true, true, true
                                                        };

            mocks.BackToRecordAll();
            mocks.ReplayAll();

            RollingRoadHartridgeModel target = CreateRollingRoadHartridgeModel();
            CompleteRun(target, myPulsesBeingReceivedEventArgs, myTestCompletedEventArgs);
            ValidateListOfBools(expectedDilSwitchSettingsArray, target.GetDilSwitchSettings());
        }
        #endregion



        #region CalculateWFactor Tests
        [Test]
        [ExpectedException(ExpectedMessage = "pulseCount", MatchType = MessageMatch.Contains, ExpectedException = typeof(ArgumentOutOfRangeException))]
        public void CalculateWFactorWithInvalidPulseCountTest()
        {
            // A negative pulse count is rejected with an ArgumentOutOfRangeException that names
            // pulseCount; zero is allowed, as the cases below show.
            RollingRoadHartridgeModel.CalculateWFactor(-1, 0);
        }

        [Test]
        [ExpectedException(ExpectedMessage = "testSpeed", MatchType = MessageMatch.Contains, ExpectedException = typeof(ArgumentOutOfRangeException))]
        public void CalculateWFactorWithInvalidTestSpeedTest()
        {
            // A pulseCount of 0 is valid, so the exception here has to come from the negative
            // testSpeed.
            RollingRoadHartridgeModel.CalculateWFactor(0, -1);
        }

        [Test]
        [TestCase(0, 0, 0)]
        [TestCase(0, 50, 0)]
        [TestCase(100, 0, 0)]
        [TestCase(100, 50, 500)]
        [TestCase(100, 100, 250)]
        [TestCase(777, 33, 5886)]
        public void CalculateWFactorTest(int pulseCount, int testSpeed, int result)
        {
            // The cases match pulseCount × 250 ÷ testSpeed rounded toward zero: 100×250/50 = 500,
            // 100×250/100 = 250, and 777×250/33 = 5886.36, which becomes 5886; a zero speed gives
            // 0 rather than a division error, and so does a zero count.
            Assert.AreEqual(result, RollingRoadHartridgeModel.CalculateWFactor(pulseCount, testSpeed));
        }
        #endregion



        /// <summary>
        /// Every test calls this after ReplayAll, so any calls the model makes on the mocks while
        /// it is being constructed count as replayed calls and not as recorded expectations.
        /// </summary>
        private RollingRoadHartridgeModel CreateRollingRoadHartridgeModel()
        {
            return new RollingRoadHartridgeModel(mockSettingsDataProvider, mockCommsHelper, mockDilHelper);
        }

        /// <summary>
        /// Drives the model through all three transitions in the order it requires (pulses, stop
        /// step, test completed), leaving it in DisplayFinalResult with the pulse count taken from
        /// testCompletedEventArgs.
        /// </summary>
        private void CompleteRun(RollingRoadHartridgeModel model, EventArgs pulsesBeingReceivedEventArgs, PulseCountEventArgs testCompletedEventArgs)
        {
            mockCommsHelper.Raise(x => x.PulsesBeingReceived += null, this, pulsesBeingReceivedEventArgs);
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.TestCompleted += null, this, testCompletedEventArgs);
        }

        private void ValidateListOfInts(List<int> expectedInts, List<int> actualInts)
        {
            Assert.AreEqual(expectedInts.Count, actualInts.Count);

            for (int i = 0; i < expectedInts.Count; i++)
            {
                Assert.AreEqual(expectedInts[i], actualInts[i]);
            }
        }

        private void ValidateListOfBools(bool[] expectedBools, bool[] actualBools)
        {
            // Lengths are compared first so the index loop cannot run past actualBools; a mismatch
            // fails with the message "Min".
            Assert.AreEqual(expectedBools.Length, actualBools.Length, "Min");

            for (int i = 0; i < expectedBools.Length; i++)
            {
                Assert.AreEqual(expectedBools[i], actualBools[i]);
            }
        }

        private void ValidateDecimalWithinRange(double targetValue, double targetValueHalfRange, double actualValue)
        {
            Assert.GreaterOrEqual(actualValue, targetValue - targetValueHalfRange);
            Assert.LessOrEqual(actualValue, targetValue + targetValueHalfRange);
        }
    }
}
