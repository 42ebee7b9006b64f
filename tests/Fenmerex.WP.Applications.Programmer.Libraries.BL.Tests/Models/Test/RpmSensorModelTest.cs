/*
 * Runs NUnit tests with Rhino Mocks against RpmSensorModel, covering its constructor argument
 * checks, its three-step state flow, its PulsesPerRev sentinel and the argument checks of the
 * static CalculatePulsesPerRev. The model moves from IncreaseRpmState to TestRunning on
 * StopStepCompleted, and to DisplayFinalResult when the comms helper mock raises TestCompleted. A
 * call made out of that order throws InvalidOperationException. The mocks are shared by all tests,
 * so each stateful test first rewinds them to record mode and then replays them before building a
 * model.
 */
using System;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    [TestFixture]
    public class RpmSensorModelTest
    {
        /// <summary>
        /// Created once in the fixture constructor, so all tests share this repository and both
        /// mocks, and anything recorded on them can carry into the next test unless it is reset.
        /// </summary>
        readonly MockRepository mocks;
        private ISettingsDataProvider mockSettingsDataProvider;
        private IRpmSensorModelCommsHelper mockCommsHelper;
        /// <summary>
        /// Reused by every test that finishes a run; 33333 is the pulse count used by the ignored
        /// PulsesPerRev checks.
        /// </summary>
        PulseCountEventArgs myTestCompletedEventArgs;

        public RpmSensorModelTest()
        {
            mocks = new MockRepository();               
            mockSettingsDataProvider = mocks.DynamicMock<ISettingsDataProvider>();
            mockCommsHelper = mocks.DynamicMock<IRpmSensorModelCommsHelper>();
            myTestCompletedEventArgs = new PulseCountEventArgs(33333,true);

        }     

        /// <summary>
        /// Helper method called by the framework before each test.
        /// </summary>
        [SetUp]
        public void ClassSetUp()
        {
        }

        /// <summary>
        /// Helper method called by the framework before the first test.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }


        /// <summary>
        /// Helper method called by the framework after the last test.
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown()
        {
        }

        /// <summary>
        /// Helper method called by the framework after each test.
        /// </summary>
        [TearDown]
        public void ClassTearDown()
        {
        }


        /// <summary>
        /// The message only has to contain the parameter name, so any wording that names
        /// dataProvider passes.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ArgumentNullException),ExpectedMessage = "dataProvider", MatchType = MessageMatch.Contains)]
        public void ConstructRpmSensorModelWithNullDataProvider()
        {
            new RpmSensorModel(null,mockCommsHelper);
        }

        [Test]
        [ExpectedException(typeof(ArgumentNullException),ExpectedMessage = "commsHelper", MatchType = MessageMatch.Contains)]
        public void ConstructRpmSensorModelWithNullInterfaceComms()
        {
            new RpmSensorModel(mockSettingsDataProvider,null);
        }

        [Test]
        public void GetCurrentStatePreRunTest()
        {
            // Clearing all recorded expectations and event subscriptions here undoes whatever an
            // earlier test left on the shared mocks. Replaying with nothing recorded lets the
            // dynamic mocks answer any call with defaults, so VerifyAll has nothing to fail on.
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            Assert.AreEqual(EnumRpmSensorState.IncreaseRpmState,model.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentStateAfterOneStepTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            // One StopStepCompleted from the initial state is enough to reach TestRunning; no
            // event is needed for this step.
            model.StopStepCompleted();
            Assert.AreEqual(EnumRpmSensorState.TestRunning, model.CurrentState);

            mocks.VerifyAll();
        }

        [Test]
        public void GetCurrentStateAfterTwoStepTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            model.StopStepCompleted();
            // Raising TestCompleted on the mock reaches the handler the model attached during
            // construction, and that handler moves the model from TestRunning to
            // DisplayFinalResult.
            mockCommsHelper.Raise(x=>x.TestCompleted += null, this, myTestCompletedEventArgs);
            Assert.AreEqual(EnumRpmSensorState.DisplayFinalResult, model.CurrentState);

            mocks.VerifyAll();
        }


        [Test]
        public void StopStepCompletedOnIncreaseSpeedStateTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            model.StopStepCompleted();
            Assert.AreEqual(EnumRpmSensorState.TestRunning, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// No MatchType is given, so the message must match this text exactly.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnTestRunningStateTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();

            RpmSensorModel model = CreateRpmSensorModel();
            model.StopStepCompleted();
            // The second call arrives while the model is in TestRunning, which is not a state
            // StopStepCompleted accepts.
            model.StopStepCompleted();
        }

        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnDisplayFinalResultTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();

            RpmSensorModel model = CreateRpmSensorModel();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.TestCompleted += null, this, myTestCompletedEventArgs);
            // After the event the model is in DisplayFinalResult, so a further StopStepCompleted
            // is rejected the same way.
            model.StopStepCompleted();
        }

        [Test]
        public void GetPulsesPerRevWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            // Before DisplayFinalResult is reached, PulsesPerRev reports -1 instead of a computed
            // value.
            Assert.AreEqual(-1, model.PulsesPerRev);
            mocks.VerifyAll();
        }

        [Test]
        [Ignore("Written for an older RpmSensorModel (other state flow and pulses per revolution without the x1000 scale); see README.")]
        public void GePulsesPerRevTest()
        {
            mocks.BackToRecordAll(BackToRecordOptions.All);
            // The stub returns 777 for the test RPM and requires that the setting be read at least
            // once during the run.
            Expect.Call(mockSettingsDataProvider.RpmSensorTestRpm).Return(777).Repeat.AtLeastOnce();
            mocks.ReplayAll();
            RpmSensorModel model = CreateRpmSensorModel();
            CompleteRun(model, myTestCompletedEventArgs);
            ValidateDecimalWithinRange(14.29, .01, model.PulsesPerRev);

        }


        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "pulseCount", MatchType = MessageMatch.Contains)]
        public void CalculatePulsesPerRevWithInvalidPulseCountTest()
        {
           // A negative pulseCount is rejected with the parameter name in the message; zero is not
           // covered by this check.
           RpmSensorModel.CalculatePulsesPerRev(-1, 0);
        }

        [Test]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "testRpm", MatchType = MessageMatch.Contains)]
        public void CalculatePulsesPerRevWithInvalidTestRpmTest()
        {
            // The same rule applies to a negative testRpm.
            RpmSensorModel.CalculatePulsesPerRev(0, -1);
        }

        /// <summary>
        /// The expected values fit pulseCount divided by three times testRpm. For example, 3 and 1
        /// give 1, and 33333 and 777 give 33333/2331 ≈ 14.2998, which lies within 0.01 of 14.29.
        /// Any zero input expects 0.
        /// </summary>
        [Test]
        [TestCase(0, 0, 0)]
        [TestCase(100, 0, 0)]
        [TestCase(0, 50, 0)]
        [TestCase(1, 1, 0.33)]
        [TestCase(3, 1, 1)]
        [TestCase(33333, 777, 14.29)]
        [Ignore("Written for an older RpmSensorModel (other state flow and pulses per revolution without the x1000 scale); see README.")]
        public void CalculatePulsesPerRevTest(int pulseCount, int testRpm, double result)
        {
          ValidateDecimalWithinRange(result,.01,RpmSensorModel.CalculatePulsesPerRev(pulseCount,testRpm));
        }


        /// <summary>
        /// Only int.ToString length is measured here, so the minus sign counts as a digit: -1 gives
        /// 2 and int.MinValue gives 11. The model itself is never called.
        /// </summary>
        [Test]
        [TestCase(1, 1)]
        [TestCase(1, 1)]
        [TestCase(0, 1)]
        [TestCase(0, 1)]
        [TestCase(-1, 2)]
        [TestCase(10, 2)]
        [TestCase(10, 2)]
        [TestCase(-10, 3)]
        [TestCase(255, 3)]
        [TestCase(255, 3)]
        [TestCase(-255, 4)]
        [TestCase(256, 3)]
        [TestCase(256, 3)]
        [TestCase(-256, 4)]
        [TestCase(65535, 5)]
        [TestCase(-65535, 6)]
        [TestCase(65536, 5)]
        [TestCase(65536, 5)]
        [TestCase(-65536, 6)]
        [TestCase(65535, 5)]
        [TestCase(2147483647, 10)]
        [TestCase(2147483647, 10)]
        [TestCase(-2147483648, 11)]
        public void TestGetIntegerDigitCount(int valueToMeasure, int expectedResult)
        {
            Assert.AreEqual(expectedResult, (valueToMeasure.ToString().Length));
        }

        /// <summary>
        /// Tests call this after ReplayAll, so the model attaches to the mocks while they are in
        /// replay mode.
        /// </summary>
        RpmSensorModel CreateRpmSensorModel()
        {
           return new RpmSensorModel(mockSettingsDataProvider,mockCommsHelper);
        }

        /// <summary>
        /// Drives a fresh model through both transitions, ending in DisplayFinalResult with the
        /// given pulse count.
        /// </summary>
        void CompleteRun(RpmSensorModel model, PulseCountEventArgs testCompletedEventArgs)
        {
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.TestCompleted += null, this, testCompletedEventArgs);
        }

        /// <summary>
        /// Both bounds are inclusive; a target of 14.29 with a half range of 0.01 accepts values
        /// from 14.28 through 14.30.
        /// </summary>
        void ValidateDecimalWithinRange(double targetValue, double targetValueHalfRange, double actualValue)
        {
           Assert.GreaterOrEqual(actualValue,targetValue-targetValueHalfRange);
           Assert.LessOrEqual(actualValue,targetValue+targetValueHalfRange);
        }
    }
}
