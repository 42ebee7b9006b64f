/*
 * Tests FixedDistance2Model with NUnit and Rhino Mocks, mocking a settings provider, a comms
 * helper and a DIL handler. Instance tests record the settings they need, switch to replay, build
 * the model through CreateFixedDistance2Model and then drive it. CompleteRun drives one run: it
 * calls StopStepCompleted, then raises the point 1 and point 2 sensor pulse events on the comms
 * mock. The model then moves from Point1DriveForSensorPulse to Point2DriveForSensorPulse, and on
 * to the next run or to DisplayFinalResult. State guards are checked through exact
 * InvalidOperationException messages, and the static calculation methods are checked directly
 * against tables of inputs and expected results.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Rhino.Mocks;
using Rhino.Mocks.Interfaces;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    /// <summary>
    /// Test class for FixedDistance2Model.
    /// </summary>
    [TestFixture]
    public class FixedDistance2ModelTest
    {
        /// <summary>
        /// The constructor fills these fields only once, so every test works on the same repository
        /// and mocks. Each test that records starts with BackToRecordAll, which drops the
        /// expectations and event subscriptions an earlier test left on them.
        /// </summary>
        private MockRepository mocks;
        /// <summary>
        /// Source of the country, run count, track length, culture code and tachograph style. Each
        /// test records only the properties whose values it depends on.
        /// </summary>
        private ISettingsDataProvider mockSettingsDataProvider;
        /// <summary>
        /// Tests push pulse data into the model by raising Point1SensorPulseReceived and
        /// Point2SensorPulseReceived on this mock. Nothing is ever recorded on it.
        /// </summary>
        private IFixedDistance2ModelCommsHelper mockCommsHelper;
        /// <summary>
        /// Only handed to the model's constructor. No test records or verifies a call on it, so any
        /// call the model makes gets a default return value.
        /// </summary>
        private IDILHandlerModel mockDilHelper;

        /// <summary>
        /// Point 1 pulse data for every CompleteRun call. It is also the pulse the state-guard
        /// tests raise on Point1SensorPulseReceived.
        /// </summary>
        private SensorPulseEventArgs myPoint1EventArgs;
        /// <summary>
        /// Point 2 pulse data for every CompleteRun call. The two step-count state tests raise it
        /// on Point1SensorPulseReceived instead.
        /// </summary>
        private SensorPulseEventArgs myPoint2EventArgs;
        
        /// <summary>
        /// Create a new instance of the FixedDistance2ModelTest class.
        /// </summary>
        public FixedDistance2ModelTest()
        {
            // Create mocks and initialise the sensor pulse data.
            mocks = new MockRepository();
            // DynamicMock rather than StrictMock lets the model read members a test did not
            // record: those reads return the default value of their type instead of throwing. The
            // not-in-DisplayFinalResult tests depend on this, because they record nothing at all.
            mockSettingsDataProvider = mocks.DynamicMock<ISettingsDataProvider>();
            mockCommsHelper = mocks.DynamicMock<IFixedDistance2ModelCommsHelper>();
            mockDilHelper = mocks.DynamicMock<IDILHandlerModel>();

            // Point 1's first two values (100, 50) and all three of point 2's (120, 55, 70) match
            // the first five inputs of the CalculateWFactor row that expects 3548 with a track
            // length of 20. The run-based tests that record a track length of 20 expect that same
            // 3548.
            myPoint1EventArgs = new SensorPulseEventArgs(100, 50, -1);
            myPoint2EventArgs = new SensorPulseEventArgs(120, 55, 70);
        }

        /// <summary>
        /// Code that is run before _EACH_ test execution.
        /// </summary>
        [SetUp]
        public void ClassSetUp() { }

        /// <summary>
        /// Code that is run before _all_ tests in this test class is executed.
        /// </summary>
        [TestFixtureSetUp]
        public void TestSetUp()
        {
        }


        /// <summary>
        /// Code that is run after _all_ tests in this test class is executed.
        /// </summary>
        [TestFixtureTearDown]
        public void TestTearDown() { }

        /// <summary>
        /// Code that is run after _EACH_ test execution.
        /// </summary>
        [TearDown]
        public void ClassTearDown() { }


        /// <summary>
        /// Test the Constructor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "dataProvider", MatchType = MessageMatch.Contains)]
        public void ConstructFixedDistance2ModelWithNullDataProvider()
        {
            // MessageMatch.Contains only needs the text dataProvider somewhere in the message.
            // ArgumentNullException puts the parameter name into its message when one is given, so
            // renaming the constructor parameter breaks this check.
            FixedDistance2Model dataModel = new FixedDistance2Model(null, mockCommsHelper, mockDilHelper);
        }

        /// <summary>
        /// Test the Constructor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "commsHelper", MatchType = MessageMatch.Contains)]
        public void ConstructFixedDistance2ModelWithNullInterfaceComms()
        {
            // The first and third arguments are valid mocks, so only a null check on commsHelper
            // can produce an ArgumentNullException that names commsHelper.
            FixedDistance2Model dataModel = new FixedDistance2Model(mockSettingsDataProvider, null, mockDilHelper);
        }

        /// <summary>
        /// Test the Constructor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "dilHelper", MatchType = MessageMatch.Contains)]
        public void ConstructFixedDistance2ModelWithNullDILHandlerModel()
        {
            // Same pattern for the third argument. With dataProvider and commsHelper both valid,
            // the expected exception has to come from the dilHelper check.
            FixedDistance2Model dataModel = new FixedDistance2Model(mockSettingsDataProvider, mockCommsHelper, null);
        }

        /// <summary>
        /// Test the track length property.
        /// </summary>
        [Test()]
        public void GetTrackLengthTest()
        {
            // Returns the shared mocks to record mode and clears leftovers from earlier tests. The
            // Expect.Call below is then stored as an expectation instead of being answered.
            mocks.BackToRecordAll();

            // Records an expected read of FixedDistanceTrackLength that returns 25. VerifyAll
            // fails if TrackLength never reads it.
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(25);

            // ReplayAll must come after every Expect.Call and before the model is built. From here
            // on, reading the property returns the recorded 25 instead of recording again.
            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // The expected 25 is exactly the recorded value, so this checks that TrackLength
            // passes the setting through unchanged.
            Assert.AreEqual(25, dataModel.TrackLength);

            // Fails the test if a recorded expectation was not met, for example if TrackLength
            // took its value from anywhere other than the settings provider.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the current language property.
        /// </summary>
        [Test()]
        public void GetCurrentLanguageCultureCodeTest()
        {
            mocks.BackToRecordAll();

            // The recorded string must come back unchanged from CurrentLanguageCultureCode.
            // Together with VerifyAll, this shows the model reads the culture code from the
            // settings provider.
            Expect.Call(mockSettingsDataProvider.CurrentLanguageCultureCode).Return("en-GB");

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            Assert.AreEqual("en-GB", dataModel.CurrentLanguageCultureCode);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the swap points property.
        /// </summary>
        [Test()]
        [TestCase(EnumSupportedCountry.Austria, false)]
        [TestCase(EnumSupportedCountry.Belguim, false)]
        [TestCase(EnumSupportedCountry.Bulgaria, false)]
        [TestCase(EnumSupportedCountry.Croatia, false)]
        [TestCase(EnumSupportedCountry.Czech_Republic, false)]
        [TestCase(EnumSupportedCountry.Denmark, false)]
        [TestCase(EnumSupportedCountry.Estonia, false)]
        [TestCase(EnumSupportedCountry.Finland, false)]
        [TestCase(EnumSupportedCountry.France, false)]
        [TestCase(EnumSupportedCountry.Germany, false)]
        [TestCase(EnumSupportedCountry.Greece, false)]
        [TestCase(EnumSupportedCountry.Hungary, false)]
        [TestCase(EnumSupportedCountry.Ireland, false)]
        [TestCase(EnumSupportedCountry.Italy, false)]
        [TestCase(EnumSupportedCountry.Latvia, false)]
        [TestCase(EnumSupportedCountry.Lithuania, false)]
        [TestCase(EnumSupportedCountry.Netherlands, false)]
        [TestCase(EnumSupportedCountry.Norway, false)]
        [TestCase(EnumSupportedCountry.Poland, false)]
        [TestCase(EnumSupportedCountry.Portugal, false)]
        [TestCase(EnumSupportedCountry.Romania, false)]
        [TestCase(EnumSupportedCountry.Russian_Federation, false)]
        [TestCase(EnumSupportedCountry.Slovenia, false)]
        [TestCase(EnumSupportedCountry.Spain, false)]
        [TestCase(EnumSupportedCountry.Sweden, false)]
        [TestCase(EnumSupportedCountry.Switzerland, false)]
        [TestCase(EnumSupportedCountry.Turkey, false)]
        [TestCase(EnumSupportedCountry.United_Kingdom, false)]
        public void GetSwapPointsForCountryPreRunTest(EnumSupportedCountry country, bool result)
        {
            // Enum.GetValues returns one entry per declared member. This guard therefore fails
            // whenever EnumSupportedCountry holds a number of values other than 85, before the
            // model is even built.
            Assert.AreEqual(85,
                            Enum.GetValues(typeof (EnumSupportedCountry)).Length,
                            "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryDefaultTest.");

            mocks.BackToRecordAll();

            // CurrentCountryId is the only recorded setting. Every row, Sweden included, expects
            // SwapPoints to be false at this point.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Read straight after construction, before any StopStepCompleted or pulse event, so
            // this is the value for the starting state.
            Assert.AreEqual(result, dataModel.SwapPoints);

            // Confirms the country was actually read while SwapPoints was being worked out.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the swap points property.
        /// </summary>
        [Test()]
        [TestCase(EnumSupportedCountry.Austria, false, true)]
        [TestCase(EnumSupportedCountry.Belguim, false, true)]
        [TestCase(EnumSupportedCountry.Bulgaria, false, true)]
        [TestCase(EnumSupportedCountry.Croatia, false, true)]
        [TestCase(EnumSupportedCountry.Czech_Republic, false, true)]
        [TestCase(EnumSupportedCountry.Denmark, false, true)]
        [TestCase(EnumSupportedCountry.Estonia, false, true)]
        [TestCase(EnumSupportedCountry.Finland, false, true)]
        [TestCase(EnumSupportedCountry.France, false, true)]
        [TestCase(EnumSupportedCountry.Germany, false, true)]
        [TestCase(EnumSupportedCountry.Greece, false, true)]
        [TestCase(EnumSupportedCountry.Hungary, false, true)]
        [TestCase(EnumSupportedCountry.Ireland, false, true)]
        [TestCase(EnumSupportedCountry.Italy, false, true)]
        [TestCase(EnumSupportedCountry.Latvia, false, true)]
        [TestCase(EnumSupportedCountry.Lithuania, false, true)]
        [TestCase(EnumSupportedCountry.Netherlands, false, true)]
        [TestCase(EnumSupportedCountry.Norway, false, true)]
        [TestCase(EnumSupportedCountry.Poland, false, true)]
        [TestCase(EnumSupportedCountry.Portugal, false, true)]
        [TestCase(EnumSupportedCountry.Romania, false, true)]
        [TestCase(EnumSupportedCountry.Russian_Federation, false, true)]
        [TestCase(EnumSupportedCountry.Slovenia, false, true)]
        [TestCase(EnumSupportedCountry.Spain, false, true)]
        [TestCase(EnumSupportedCountry.Sweden, true, false)]
        [TestCase(EnumSupportedCountry.Switzerland, false, true)]
        [TestCase(EnumSupportedCountry.Turkey, false, true)]
        [TestCase(EnumSupportedCountry.United_Kingdom, false, true)]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetSwapPointsForCountryOnEvenRunTest(EnumSupportedCountry country, bool setWFactor, bool result)
        {
            // Same 85-value guard on EnumSupportedCountry as in GetSwapPointsForCountryPreRunTest.
            Assert.AreEqual(85,
                            Enum.GetValues(typeof (EnumSupportedCountry)).Length,
                            "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryOnEvenRunTest.");

            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);
            // Two runs are configured, so after the single CompleteRun below the model sits
            // between run 1 and run 2. Repeat.AtLeastOnce lets the model read the run count and
            // track length any number of times above zero.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Only the Sweden row sets an existing W-factor, and it is also the only row expecting
            // SwapPoints false after the first of two runs. Every other country expects true.
            if (setWFactor)
                dataModel.SetExistingWFactor(12345);
            
            // Finishes run 1 of 2. SwapPoints is then read while the second run has not started.
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            Assert.AreEqual(result, dataModel.SwapPoints);

            mocks.VerifyAll();
        }


        /// <summary>
        /// Test the swap points property.
        /// </summary>
        [Test()]
        [TestCase(EnumSupportedCountry.Austria, false, false)]
        [TestCase(EnumSupportedCountry.Belguim, false, false)]
        [TestCase(EnumSupportedCountry.Bulgaria, false, false)]
        [TestCase(EnumSupportedCountry.Croatia, false, false)]
        [TestCase(EnumSupportedCountry.Czech_Republic, false, false)]
        [TestCase(EnumSupportedCountry.Denmark, false, false)]
        [TestCase(EnumSupportedCountry.Estonia, false, false)]
        [TestCase(EnumSupportedCountry.Finland, false, false)]
        [TestCase(EnumSupportedCountry.France, false, false)]
        [TestCase(EnumSupportedCountry.Germany, false, false)]
        [TestCase(EnumSupportedCountry.Greece, false, false)]
        [TestCase(EnumSupportedCountry.Hungary, false, false)]
        [TestCase(EnumSupportedCountry.Ireland, false, false)]
        [TestCase(EnumSupportedCountry.Italy, false, false)]
        [TestCase(EnumSupportedCountry.Latvia, false, false)]
        [TestCase(EnumSupportedCountry.Lithuania, false, false)]
        [TestCase(EnumSupportedCountry.Netherlands, false, false)]
        [TestCase(EnumSupportedCountry.Norway, false, false)]
        [TestCase(EnumSupportedCountry.Poland, false, false)]
        [TestCase(EnumSupportedCountry.Portugal, false, false)]
        [TestCase(EnumSupportedCountry.Romania, false, false)]
        [TestCase(EnumSupportedCountry.Russian_Federation, false, false)]
        [TestCase(EnumSupportedCountry.Slovenia, false, false)]
        [TestCase(EnumSupportedCountry.Spain, false, false)]
        [TestCase(EnumSupportedCountry.Sweden, true, false)]
        [TestCase(EnumSupportedCountry.Switzerland, false, false)]
        [TestCase(EnumSupportedCountry.Turkey, false, false)]
        [TestCase(EnumSupportedCountry.United_Kingdom, false, false)]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetSwapPointsForCountryOnOddRunTest(EnumSupportedCountry country, bool setWFactor, bool result)
        {
            // Same 85-value guard on EnumSupportedCountry as the other swap-point tests.
            Assert.AreEqual(85,
                            Enum.GetValues(typeof(EnumSupportedCountry)).Length,
                            "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryOnOddRunTest.");


            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);
            // Four runs are configured and two CompleteRun calls follow, so SwapPoints is read
            // between run 2 and run 3. Here every row, Sweden included, expects false.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(4);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Sweden again gets an existing W-factor before the first run. This keeps the rows
            // matched with the even-run test, which differs only in the run count and the number
            // of completed runs.
            if (setWFactor)
                dataModel.SetExistingWFactor(12345);

            // Two runs out of four, using the same pulse data each time.
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            Assert.AreEqual(result, dataModel.SwapPoints);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the get current state.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentStateAfterOneStepTest()
        {
            mocks.BackToRecordAll();

            // Only the run count is recorded. CurrentCountryId is left to the dynamic mock, so any
            // read of it returns the enum's default value.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // A single StopStepCompleted with no earlier SetExistingWFactor is expected to take
            // the model from its starting state to waiting for the point 1 pulse.
            dataModel.StopStepCompleted();

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.Point1DriveForSensorPulse, dataModel.CurrentState);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the get current state.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentStateAfterTwoStepTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.StopStepCompleted();
            
            // Raise invokes whatever handler the model attached to Point1SensorPulseReceived on
            // this mock, with the fixture as sender. The model should then be waiting for point 2,
            // whichever pulse data it received.
            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint2EventArgs);

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.Point2DriveForSensorPulse, dataModel.CurrentState);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the get current state.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentStateAfterThreeStepTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.StopStepCompleted();

            // The same sequence and the same expected state as GetCurrentStateAfterTwoStepTest.
            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint2EventArgs);

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.Point2DriveForSensorPulse, dataModel.CurrentState);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the get current state.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentStateAfterOneRunOnOneRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            // With one run configured, the single CompleteRun ends the last run. The state must
            // therefore be DisplayFinalResult rather than the start of another run.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(1);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.DisplayFinalResult, dataModel.CurrentState);

            mocks.VerifyAll();
        }

        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetWFactorsPreRunTest()
        {
            // One entry per configured run: before any run, each of the two slots in WFactors is
            // expected to hold -1.
            List<int> expectedResult = new List<int> { -1, -1 };

            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            ValidateListOfInts(expectedResult, dataModel.WFactors);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the WFactors property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetWFactorsAfterOneRunTest()
        {
            // After one of two runs, the first slot holds 3548, the value the CalculateWFactor
            // table gives for this pulse data with a track length of 20. The second slot still
            // holds -1.
            List<int> expectedResult = new List<int> { 3548, -1 };

            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            ValidateListOfInts(expectedResult, dataModel.WFactors);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the current run property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentRunPreRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // CurrentRun is expected to be 0 before any run. GetCurrentRunAfterOneRunTest expects
            // 1 after one CompleteRun.
            Assert.AreEqual(0, dataModel.CurrentRun);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the current run property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCurrentRunAfterOneRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            Assert.AreEqual(1, dataModel.CurrentRun);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")] 
        public void StopStepCompletedOnGetExistingWFactorStateTest()
        {
            mocks.BackToRecordAll();

            // For Sweden with no existing W-factor set, StopStepCompleted straight after
            // construction must throw. A United Kingdom model gets Point1DriveForSensorPulse from
            // the same call, so the state after construction depends on the country.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();
 
            // ExpectedMessage without a MatchType is compared exactly, so this wording has to stay
            // identical to the model's message. No VerifyAll follows, because the exception ends
            // the test, so the recorded values only feed the model.
            dataModel.StopStepCompleted();
        }

        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void StopStepCompletedOnPoint1DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();
            
            // On a fresh United Kingdom model, StopStepCompleted moves the model out of its
            // starting state to waiting for the point 1 pulse.
            dataModel.StopStepCompleted();

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.Point1DriveForSensorPulse, dataModel.CurrentState);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1DriveForSensorPulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.StopStepCompleted();

            // The first call was valid and left the model waiting for a point 1 pulse. A second
            // call with no pulse in between must throw.
            dataModel.StopStepCompleted();
        }


        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2DriveForSensorPulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Goto the Point1DriveForSensorPulse state.
            dataModel.StopStepCompleted();

            // Moves the model on to waiting for the point 2 pulse. StopStepCompleted must be
            // refused there as well.
            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint1EventArgs);

            dataModel.StopStepCompleted();
        }
        
        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void StopStepCompletedOnPoint1DriveToPointStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // With two runs configured, finishing run 1 leaves the model ready for another
            // StopStepCompleted. That call is again expected to lead to Point1DriveForSensorPulse.
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();

            // Verify the the current state is correct.
            Assert.AreEqual(EnumFixedDistance2State.Point1DriveForSensorPulse, dataModel.CurrentState);

            mocks.VerifyAll();
        }
        
        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1DriveForSensorPulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();

            // A second StopStepCompleted in a row during run 2 must throw, the same rule as in run
            // 1.
            dataModel.StopStepCompleted();
        }


        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2DriveForSensorPulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();

            // During run 2 the point 1 pulse again moves the model to waiting for point 2, where
            // StopStepCompleted is refused.
            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint1EventArgs);

            dataModel.StopStepCompleted();
        }


        /// <summary>
        /// Test the stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnDisplayFinalResultStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            // Both configured runs are now complete, so the model is in DisplayFinalResult.
            // StopStepCompleted must throw there, because no run remains.
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();
        }
        
        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorWithWFactorLessThanMinWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // The bound comes from the model's own MinWFactor, so this test follows whatever
            // minimum the model reports. One below it must raise ArgumentOutOfRangeException
            // naming existingWFactor.
            dataModel.SetExistingWFactor(dataModel.MinWFactor - 1);
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorWithWFactorGreaterThanMaxWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // One above MaxWFactor must be rejected the same way. The two tests after this one
            // check that both bounds themselves are accepted.
            dataModel.SetExistingWFactor(dataModel.MaxWFactor + 1);
        }


        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorWithWFactorOfMinWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Exactly MinWFactor must be accepted. After both runs, GetExistingWFactor must return
            // it unchanged; on a fresh model that getter is expected to throw.
            dataModel.SetExistingWFactor(dataModel.MinWFactor);

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            Assert.AreEqual(dataModel.MinWFactor, dataModel.GetExistingWFactor());

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorWithWFactorOfMaxWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Exactly MaxWFactor must be accepted and read back unchanged after both runs,
            // mirroring the minimum test.
            dataModel.SetExistingWFactor(dataModel.MaxWFactor);

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            Assert.AreEqual(dataModel.MaxWFactor, dataModel.GetExistingWFactor());

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        public void SetExistingWFactorOnPoint1DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();
            
            // A United Kingdom model in its starting state refuses SetExistingWFactor, whereas the
            // Sweden tests make this call before the first run. Only an InvalidOperationException
            // passes here: an ArgumentOutOfRangeException for 12345 would fail the test.
            dataModel.SetExistingWFactor(12345);
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnPoint1DriveForSensorPulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.StopStepCompleted();
            
            // Also refused once the model is waiting for the point 1 pulse of run 1.
            dataModel.SetExistingWFactor(12345);
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnPoint2DriveForSensorPulseStateRun1Test()

        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.StopStepCompleted();

            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint1EventArgs);
            
            // Also refused while the model is waiting for the point 2 pulse of run 1.
            dataModel.SetExistingWFactor(12345);
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnDisplayFinalResultStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            // One run is configured, so the single CompleteRun reaches DisplayFinalResult, where
            // SetExistingWFactor is refused too.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(1);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.SetExistingWFactor(12345);
        }
        
        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnPoint1DriveToPointStateRun2Test()

        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Refused between run 1 and run 2, so the existing W-factor can only be set before the
            // first run.
            dataModel.SetExistingWFactor(12345);
        }
        
        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnPoint1DriveForSensorPulseStateRun2Test()

        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();
            
            // Refused while run 2 waits for its point 1 pulse.
            dataModel.SetExistingWFactor(12345);
        }
        
        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnPoint2DriveForSensorPulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            dataModel.StopStepCompleted();

            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, myPoint1EventArgs);
            
            // Refused while run 2 waits for its point 2 pulse.
            dataModel.SetExistingWFactor(12345);
        }

        /// <summary>
        /// Test the set existing wFactor stop step completed.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void SetExistingWFactorOnDisplayFinalResultStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();
            
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Refused in DisplayFinalResult after both runs.
            dataModel.SetExistingWFactor(12345);
        }

        /// <summary>
        /// Test the FixedDistanceMethodType property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetFixedDistanceMethodTypeWithNonSwedishCountryTest()
        {
            mocks.BackToRecordAll();

            // CurrentTachographIsRadioStyle is not recorded, so any read of it returns the dynamic
            // mock's default. The United Kingdom is expected to give TwoRunMethod.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            Assert.AreEqual(EnumFixedDistanceMethodType.TwoRunMethod, dataModel.GetFixedDistanceMethodType());

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the FixedDistanceMethodType property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetFixedDistanceMethodTypeWithSwedishCountryAndRadioStyleTachographTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            // Sweden with a radio-style tachograph is expected to give FourRunMethodSwedish. The
            // next test changes only this flag.
            Expect.Call(mockSettingsDataProvider.CurrentTachographIsRadioStyle).Return(true);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            Assert.AreEqual(EnumFixedDistanceMethodType.FourRunMethodSwedish, dataModel.GetFixedDistanceMethodType());

            mocks.VerifyAll();
        }

        /// <summary>
        /// Test the FixedDistanceMethodType property.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetFixedDistanceMethodTypeWithSwedishCountryAndNonRadioStyleTachographTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            // The same country with the flag false is expected to give FourRunMethodNonSwedish.
            // Both recorded properties therefore decide the method type for Sweden.
            Expect.Call(mockSettingsDataProvider.CurrentTachographIsRadioStyle).Return(false);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            Assert.AreEqual(EnumFixedDistanceMethodType.FourRunMethodNonSwedish, dataModel.GetFixedDistanceMethodType());

            mocks.VerifyAll();
        }


        /// <summary>
        /// Test the GetPercentageError method.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetPercentageError when Model not in correct state.")]
        public void GetPercentageErrorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            // Nothing is recorded, so every setting the model reads comes back as a default value.
            // The call must still be refused, because a fresh model is not in DisplayFinalResult.
            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.GetPercentageError();
        }

        /// <summary>
        /// Test the GetPercentageError method.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetGetPercentageErrorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Both runs use the same pulse data and produce equal W-factors. The expected error of
            // 0 matches CalculatePercentageError when every value equals the average.
            Assert.AreEqual(0, dataModel.GetPercentageError());
        }


        /// <summary>
        /// Test the GetAveragedWFactor
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetAveragedWFactor when Model not in correct state.")]
        public void GetAveragedWFactorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Called on a fresh model, outside DisplayFinalResult, with no settings recorded.
            dataModel.GetAveragedWFactor();
        }

        /// <summary>
        /// Test the GetAveragedWFactor method.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetAveragedWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Two identical runs at track length 20 each give 3548, and the average of two equal
            // values is that same 3548.
            Assert.AreEqual(3548, dataModel.GetAveragedWFactor());
        }

        #region GetCalculatedKFactor Tests
        /// <summary>
        /// Test the GetCalculatedKFactor
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetAveragedKFactor when Model not in correct state.")]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCalculatedKFactorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Called on a fresh model, outside DisplayFinalResult, with no settings recorded.
            dataModel.GetCalculatedKFactor();
        }

        /// <summary>
        /// Test the GetCalculatedKFactor method.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetCalculatedKFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // Expected to equal the averaged W-factor from the same two runs, 3548.
            Assert.AreEqual(3548, dataModel.GetCalculatedKFactor());
        }
        #endregion

        /// <summary>
        /// Test the GetPercentageDifferenceError
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetPercentageDifferenceError when Model not in correct state.")]
        public void GetPercentageDifferenceErrorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Called on a fresh model, outside DisplayFinalResult, with no settings recorded.
            dataModel.GetPercentageDifferenceError();
        }


        /// <summary>
        /// Test the GetPercentageDifferenceError.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetPercentageDifferenceErrorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.SetExistingWFactor(4545);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            // Traced: the runs give 3548 and the existing value is 4545, so |3548 − 4545| / 3548 ×
            // 100 = 997 / 3548 × 100 ≈ 28.10. That lies within the ±0.01 allowed, and uses the
            // same division by the average that the CalculatePercentageDifferenceError rows
            // follow.
            ValidateDecimalWithinRange(28.1, .01, dataModel.GetPercentageDifferenceError());
        }

        /// <summary>
        /// Test the get ExistingWFactor
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetExistingWFactor when Model not in correct state.")]
        public void GetExistingWFactorWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Refused on a fresh model, before any value could have been set.
            dataModel.GetExistingWFactor();
        }

        /// <summary>
        /// Test the get ExistingWFactor method.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetExistingWFactorTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Sweden);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            dataModel.SetExistingWFactor(47801);

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // 47801 is set before the runs and must come back unchanged after both, whatever
            // W-factors the runs measured.
            Assert.AreEqual(47801, dataModel.GetExistingWFactor());
        }

        /// <summary>
        /// Test the GetDilSwitchSettings
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to GetDilSwitchSettings when Model not in correct state.")]
        public void GetDilSwitchSettingsWhenNotInDisplayFinalResultStateTest()
        {
            mocks.BackToRecordAll();

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            // Called on a fresh model, outside DisplayFinalResult, with no settings recorded.
            dataModel.GetDilSwitchSettings();
        }

        /// <summary>
        /// Test the GetDilSwitchSettings method.
        /// </summary>
        [Test()]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void GetDilSwitchSettingsTest()
        {
            // Eight switch positions, all expected true, for two identical runs at track length
            // 20.
            bool[] expectedResult = new bool[] {true, true, true, true, true, true, true, true};

            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.United_Kingdom);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(20);

            mocks.ReplayAll();

            FixedDistance2Model dataModel = CreateFixedDistance2Model();

            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);
            CompleteRun(dataModel, myPoint1EventArgs, myPoint2EventArgs);

            // ValidateListOfBools checks the array length before the values, so a result with
            // other than eight entries fails cleanly.
            ValidateListOfBools(expectedResult, dataModel.GetDilSwitchSettings());
        }


        #region Static CalculateWFactor Tests
        /// <summary>
        /// Test the Invalid wPulseWidthPoint1 fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "wPulseWidthPoint1", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidWPulseWidthPoint1Test()
        {
            // Each guard test passes -1 in one position and 0 in the rest. Only that argument can
            // be out of range, and MessageMatch.Contains requires its name in the message.
            FixedDistance2Model.CalculateWFactor(-1, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Test the Invalid flexiPulseWidthPoint1 fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "flexiPulseWidthPoint1", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidFlexiPulseWidthPoint1Test()
        {
            // -1 for flexiPulseWidthPoint1. A 0 in the first position passes its check, since only
            // this argument may be named.
            FixedDistance2Model.CalculateWFactor(0, -1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Test the Invalid wPulseWidthPoint2 fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "wPulseWidthPoint2", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidWPulseWidthPoint2Test()
        {
            // -1 for wPulseWidthPoint2, with 0 in the other five positions.
            FixedDistance2Model.CalculateWFactor(0, 0, -1, 0, 0, 0);
        }

        /// <summary>
        /// Test the Invalid flexiPulseWidthPoint2 fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "flexiPulseWidthPoint2", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidFlexiPulseWidthPoint2Test()
        {
            // -1 for flexiPulseWidthPoint2, with 0 in the other five positions.
            FixedDistance2Model.CalculateWFactor(0, 0, 0, -1, 0, 0);
        }

        /// <summary>
        /// Test the Invalid wFactorPulseCountPoint2 fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "wFactorPulseCountPoint2", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidWFactorPulseCountPoint2Test()
        {
            // -1 for wFactorPulseCountPoint2, with 0 in the other five positions.
            FixedDistance2Model.CalculateWFactor(0, 0, 0, 0, -1, 0);
        }

        /// <summary>
        /// Test the Invalid trackLength fed into CalculateWFactor.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "trackLength", MatchType = MessageMatch.Contains)]
        public void CalculateWFactorWithInvalidTrackLengthTest()
        {
            // Because this call may only fail on trackLength, 0 must pass the checks on all five
            // arguments before it.
            FixedDistance2Model.CalculateWFactor(0, 0, 0, 0, 0, -1);
        }

        /// <summary>
        /// Test the CalculateWFactor function.
        /// </summary>
        /// <annotation>
        /// This is by no means an extensive test of the CalculateWFactor function.
        /// </annotation>
        [Test()]
        [TestCase(0, 0, 100, 60, 0, 1000, 1)]
        [TestCase(0, 60, 0, 0, 0, 0, 0)]
        [TestCase(0, 0, 100, 0, 0, 20, 50)]
        [TestCase(0, 0, 100, 0, 0, 0, 0)]
        [TestCase(0, 0, 100, 40, 0, 1000, 0)]
        [TestCase(0, 0, 100, 40, 0, 20, 20)]
        [TestCase(0, 0, 100, 40, 0, 0, 0)]
        [TestCase(0, 0, 100, 50, 0, 1000, 1)]
        [TestCase(0, 0, 100, 50, 0, 20, 25)]
        [TestCase(0, 0, 100, 50, 0, 0, 0)]
        [TestCase(0, 0, 100, 60, 0, 20, 30)]
        [TestCase(0, 0, 100, 60, 0, 0, 0)]
        [TestCase(0, 0, 0, 40, 0, 1000, 0)]
        [TestCase(0, 0, 0, 40, 0, 20, 0)]
        [TestCase(0, 0, 0, 40, 0, 0, 0)]
        [TestCase(0, 0, 0, 50, 0, 1000, 0)]
        [TestCase(0, 0, 0, 50, 0, 20, 0)]
        [TestCase(0, 0, 0, 50, 0, 0, 0)]
        [TestCase(0, 0, 0, 60, 0, 1000, 0)]
        [TestCase(0, 0, 0, 60, 0, 20, 0)]
        [TestCase(0, 0, 0, 60, 0, 0, 0)]
        [TestCase(100, 50, 120, 55, 70, 20, 3548)]
        [TestCase(100, 60, 90, 70, 50, 20, 2569)]
        [TestCase(100, 60, 90, 70, 0, 20, 69)]
        [TestCase(100, 50, 100, 50, 0, 1000, 1)]
        [TestCase(100, 100, 100, 100, 0, 1000, 2)]
        [TestCase(0, 0, 100, 0, 0, 1000, 1)]
        [TestCase(0, 0, 0, 0, 0, 0, 0)]
        [TestCase(0, 0, 0, 0, 0, 1000, 0)]
        [TestCase(0, 0, 0, 0, 7, 1000, 7)]
        [TestCase(0, 0, 0, 0, 7, 20, 350)]
        [TestCase(0, 0, 0, 0, 7, 0, 0)]
        [TestCase(100, 0, 0, 0, 0, 1000, 1)]
        [TestCase(100, 0, 0, 0, 0, 20, 50)]
        [TestCase(100, 0, 0, 0, 0, 0, 0)]
        [TestCase(100, 40, 0, 0, 0, 1000, 0)]
        [TestCase(100, 40, 0, 0, 0, 20, 20)]
        [TestCase(100, 40, 0, 0, 0, 0, 0)]
        [TestCase(100, 50, 0, 0, 0, 1000, 1)]
        [TestCase(100, 50, 0, 0, 0, 20, 25)]
        [TestCase(100, 50, 0, 0, 0, 0, 0)]
        [TestCase(100, 60, 0, 0, 0, 1000, 1)]
        [TestCase(100, 60, 0, 0, 0, 20, 30)]
        [TestCase(100, 60, 0, 0, 0, 0, 0)]
        [TestCase(0, 40, 0, 0, 0, 1000, 0)]
        [TestCase(0, 40, 0, 0, 0, 20, 0)]
        [TestCase(0, 40, 0, 0, 0, 0, 0)]
        [TestCase(0, 50, 0, 0, 0, 1000, 0)]
        [TestCase(0, 50, 0, 0, 0, 20, 0)]
        [TestCase(0, 50, 0, 0, 0, 0, 0)]
        [TestCase(0, 60, 0, 0, 0, 1000, 0)]
        [TestCase(0, 60, 0, 0, 0, 20, 0)]
        [Ignore("Written for an older FixedDistance2Model (other country rules, method types, run flow and W-factor formula); see README.")]
        public void CalculateWFactorTest(int wPulseWidthPoint1, int flexiPulseWidthPoint1, int wPulseWidthPoint2, int flexiPulseWidthPoint2, int wFactorPulseCountPoint2, int trackLength, int result)
        {
            // Rows where each point's width and flexi value are both nonzero, or both zero, fit a
            // simple sum. Add the pulse count to flexi ÷ width for each point, scale by 1000 ÷
            // trackLength and round: (70 + 50/100 + 55/120) × 1000/20 ≈ 3547.9 → 3548, and (50 +
            // 60/100 + 70/90) × 50 ≈ 2568.9 → 2569. Every row with trackLength 0 expects 0.
            Assert.AreEqual(result, FixedDistance2Model.CalculateWFactor(wPulseWidthPoint1, flexiPulseWidthPoint1, wPulseWidthPoint2, flexiPulseWidthPoint2, wFactorPulseCountPoint2, trackLength));
        }
        #endregion

        #region Static CalculateAverageWFactor Tests
        /// <summary>
        /// Test with a a null collection of WFactors.
        /// CalculateAverageWFactor function.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "wFactors", MatchType = MessageMatch.Contains)]
        public void CalculateAverageWFactorWithNullWFactorTest()
        {
            // A NullReferenceException from reading the list would fail this test. The result must
            // be an ArgumentNullException that names wFactors.
            FixedDistance2Model.CalculateAverageWFactor(null);
        }

        /// <summary>
        /// Test with a 0 item collection of WFactors.
        /// CalculateAverageWFactor function.
        /// </summary>
        [Test()]
        public void CalculateAverageWFactorFrom0Test()
        {
            // An empty list must return 0, so integer division by its zero count must not happen.
            Assert.AreEqual(0,FixedDistance2Model.CalculateAverageWFactor(new List<int>()));
        }

        /// <summary>
        /// Test with a 1 item collection of WFactors.
        /// CalculateAverageWFactor function.
        /// </summary>
        [Test()]
        [TestCase(0,0)]
        [TestCase(1234, 1234)]
        [TestCase(123, 123)]
        public void CalculateAverageWFactorFrom1Test(int wFactor1, int result)
        {
            // With a single entry the average is the entry itself, zero included.
            Assert.AreEqual(result, FixedDistance2Model.CalculateAverageWFactor(new List<int>{wFactor1}));
        }
        
        /// <summary>
        /// Test with a 4 item collection of WFactors.
        /// CalculateAverageWFactor function.
        /// </summary>
        [Test()]
        [TestCase(123, 123, 123, 123, 123)]
        [TestCase(1234, 123, 123, 1234, 678)]
        [TestCase(1234, 123, 123, 1235, 679)]
        [TestCase(1234, 123, 123, 1233, 678)]
        [TestCase(0, 0, 0, 0, 0)]
        public void CalculateAverageWFactorFrom4Test(int wFactor1, int wFactor2, int wFactor3, int wFactor4, int result)
        {
            // The expected values follow rounding to the nearest integer: 2715 / 4 = 678.75 → 679
            // and 2713 / 4 = 678.25 → 678. The tie 2714 / 4 = 678.5 is expected as 678, its even
            // neighbour.
            Assert.AreEqual(result, FixedDistance2Model.CalculateAverageWFactor(new List<int> { wFactor1, wFactor2, wFactor3, wFactor4 }));
        }
        #endregion

        #region Static CalculatePercentageError Tests
        /// <summary>
        /// Test the Invalid AverageWFactor fed into CalculatePercentageError.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "averageWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageErrorWithInvalidAverageWFactorTest()
        {
            // The check on averageWFactor must fire even with an empty list, which would otherwise
            // return 0.
            FixedDistance2Model.CalculatePercentageError(-1, new List<int> ());
        }

        /// <summary>
        /// Test the null collection of WFactors.
        /// CalculatePercentageError function.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentNullException), ExpectedMessage = "wFactors", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageErrorWithNullWFactorTest()
        {
            // A valid average of 1 with a null list must raise ArgumentNullException naming
            // wFactors.
            FixedDistance2Model.CalculatePercentageError(1, null);
        }

        /// <summary>
        /// Test with a 0 item collection of WFactors.
        /// CalculatePercentageError function.
        /// </summary>
        [Test()]
        public void CalculatePercentageErrorFrom0Test()
        {
            // An empty list gives 0 whatever the average, here 100.
            Assert.AreEqual(0, FixedDistance2Model.CalculatePercentageError(100, new List<int>()));
        }

        /// <summary>
        /// Test with a 1 item collection of WFactors.
        /// CalculatePercentageError function.
        /// </summary>
        [Test()]
        public void CalculatePercentageErrorFrom1Test()
        {
            // A single W-factor equal to the average gives no error.
            Assert.AreEqual(0, FixedDistance2Model.CalculatePercentageError(123, new List<int> { 123 }));
        }
        
        /// <summary>
        /// Test with a 4 item collection of WFactors.
        /// CalculatePercentageError function.
        /// </summary>
        [Test()]
        [TestCase(123, 123, 123, 123, 123, 0)]
        [TestCase(1230, 1220, 1210, 1200, 1215, 2)]
        [TestCase(1200, 1210, 1220, 1230, 1215, 2)]
        [TestCase(0, 0, 0, 0, 0, 0)]
        [TestCase(1200, 1230, 1220, 1210, 1215, 2)]
        [TestCase(1230, 1220, 1210, 1210, 1218, 2)]
        [TestCase(1210, 1230, 1220, 1210, 1218, 2)]
        [TestCase(1210, 1210, 1220, 1230, 1218, 2)]
        public void CalculatePercentageErrorFrom4Test(int wFactor1, int wFactor2, int wFactor3, int wFactor4, int averageWFactor, int result)
        {
            // The rows agree with taking the spread between the largest and smallest W-factor as a
            // percentage of the average and rounding: 30 / 1215 ≈ 2.47% and 20 / 1218 ≈ 1.64% both
            // expect 2. Permuted rows show that order does not matter, and an all-zero row expects
            // 0.
            Assert.AreEqual(result, FixedDistance2Model.CalculatePercentageError(averageWFactor, new List<int> { wFactor1, wFactor2, wFactor3, wFactor4 }));
        }
        #endregion

        #region Static CalculatePercentageDifferenceError Tests
        /// <summary>
        /// Test the Invalid averageWFactor fed into CalculatePercentageDifferenceError.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "averageWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageDifferenceErrorWithInvalidWFactorTest()
        {
            // A negative averageWFactor must be rejected, with 0 given for the existing value.
            FixedDistance2Model.CalculatePercentageDifferenceError(-1, 0);
        }

        /// <summary>
        /// Test the Invalid existingWFactor fed into CalculatePercentageDifferenceError.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentOutOfRangeException), ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
        public void CalculatePercentageDifferenceErrorWithInvalidExistingWFactorTest()
        {
            // An averageWFactor of 0 is accepted here, so only existingWFactor can cause this
            // exception.
            FixedDistance2Model.CalculatePercentageDifferenceError(0, -1);
        }


        /// <summary>
        /// Test the CalculatePercentageDifferenceError function.
        /// </summary>
        /// <annotation>
        /// This is by no means an extensive test of the CalculatePercentageDifferenceError function.
        /// </annotation>
        [Test()]
        [TestCase(123, 123, 0)]
        [TestCase(1218, 1200, 1.47)]
        [TestCase(0, 123, 0)]
        [TestCase(123, 0, 100)]
        [TestCase(0, 0, 0)]
        [TestCase(1215, 1200, 1.23)]
        public void CalculatePercentageDifferenceErrorTest(int averageWFactor, int existingWFactor, double result)
        {
            // The rows fit |average − existing| / average × 100: 18 / 1218 ≈ 1.48, 15 / 1215 ≈
            // 1.23 and 123 / 123 = 100. A zero average expects 0 rather than a division by zero.
            // The ±0.1 range absorbs rounding in the expected values.
            ValidateDecimalWithinRange(result, 0.1, FixedDistance2Model.CalculatePercentageDifferenceError(averageWFactor, existingWFactor));
        }
        #endregion

        #region Helper function

        /// <summary>
        /// Creates a new FixedDistance2Model.
        /// </summary>
        /// <returns>Returns a new instance of the Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.FixedDistance2Model class.</returns>
        private FixedDistance2Model CreateFixedDistance2Model()
        {
            // Every model built here receives the same three mock instances. A model created after
            // ReplayAll therefore sees whatever the current test recorded.
            return new FixedDistance2Model(mockSettingsDataProvider, mockCommsHelper, mockDilHelper);
        }

        /// <summary>
        /// Validates two list of ints.
        /// </summary>
        /// <param name="expectedInts">The expected list of ints.</param>
        /// <param name="actualInts">The actual list of ints.</param>
        private void ValidateListOfInts(List<int> expectedInts, List<int> actualInts)
        {
            // Counts are compared first, so an actual list shorter than expected fails here
            // instead of throwing ArgumentOutOfRangeException inside the loop.
            Assert.AreEqual(expectedInts.Count, actualInts.Count);

            // Compares by position, so order matters and the first mismatch reports both values at
            // that index.
            for (int index = 0; index < expectedInts.Count; index++)
                Assert.AreEqual(expectedInts[index], actualInts[index]);
        }

        /// <summary>
        /// Validates two list of bools.
        /// </summary>
        /// <param name="expectedBools">The expected list of bools.</param>
        /// <param name="actualBools">The actual list of bools.</param>
        private void ValidateListOfBools(bool[] expectedBools, bool[] actualBools)
        {
            // Same length-first rule for arrays, which keeps an IndexOutOfRangeException out of
            // the loop.
            Assert.AreEqual(expectedBools.Length, actualBools.Length);

            for (int index = 0; index < expectedBools.Length; index++)
                Assert.AreEqual(expectedBools[index], actualBools[index]);
        }

        /// <summary>
        /// Completes a run.
        /// </summary>
        /// <param name="model">FixedDistance2Model to complete a run on.</param>
        /// <param name="point1EventArgs">Sensor pulses received from the 1st point.</param>
        /// <param name="point2EventArgs">Sensor pulses recieved from the 2nd point.</param>
        private void CompleteRun(FixedDistance2Model model, SensorPulseEventArgs point1EventArgs, SensorPulseEventArgs point2EventArgs)
        {
            // StopStepCompleted has to come first, because the state tests show it is refused once
            // the model is waiting for a pulse.
            model.StopStepCompleted();

            // Raise invokes the handlers attached to the event on mockCommsHelper, with this
            // fixture as sender. It reaches the model only through the mock that
            // CreateFixedDistance2Model passed to it.
            mockCommsHelper.Raise(c => (c).Point1SensorPulseReceived += null, this, point1EventArgs);
            // The point 2 pulse ends the run. Afterwards the model is ready for another
            // StopStepCompleted if runs remain, or in DisplayFinalResult after the last configured
            // run.
            mockCommsHelper.Raise(c => (c).Point2SensorPulseReceived += null, this, point2EventArgs);
        }

        /// <summary>
        /// Validates that the actualValue is betweeen the targetValue +- targetValueHalfRange.
        /// </summary>
        /// <param name="targetValue">The target value.</param>
        /// <param name="targetValueHalfRange">The acceptable half range of deviation from the target.</param>
        /// <param name="actualValue">The actual value.</param>
        private void ValidateDecimalWithinRange(double targetValue, double targetValueHalfRange, double actualValue)
        {
            // Both bounds are inclusive: with a target of 28.1 and a half range of 0.01, any value
            // from 28.09 to 28.11 passes.
            Assert.GreaterOrEqual(actualValue, targetValue - targetValueHalfRange);
            Assert.LessOrEqual(actualValue, targetValue + targetValueHalfRange);
        }
        #endregion
    }
}
