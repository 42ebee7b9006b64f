/*
 * Checks which states of FixedDistance1Model accept SetDistanceMeasured, for the first and the
 * second run of a two-run measurement. Each test re-arms the shared Rhino Mocks repository,
 * records the settings the model reads (country, number of runs, track length), switches to replay
 * and builds a model with the class's CreateFixedDistance1Model helper. It then moves the model
 * forward with StopStepCompleted calls and events raised on the mocked comms helper, in the order
 * the model expects, before calling SetDistanceMeasured. The call is accepted after the point 1
 * measure step and must throw InvalidOperationException in the other states reached here. Run 2
 * tests first finish a whole run with CompleteRun, then repeat the run 1 steps.
 */
#region Using Directives
using System;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    /// <summary>
    /// Tests FixedDistance1Model
    /// </summary>
    public partial class FixedDistance1ModelTest
    {
        #region Run-01
        #region Set Distance Calculated - Invalid Scenario's

        /// <summary>
        /// Passes only if the last call throws InvalidOperationException with exactly this message.
        /// The point 1 pulse has arrived, but the StopStepCompleted that leads to the measure step
        /// has not been called, so the distance is refused.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1ReceivedOnePulseStateRun1Test()
        {
            // Puts every mock in the shared repository back into record mode. This drops
            // expectations left from earlier use of the repository, so only the three recorded
            // below apply to this test.
            mocks.BackToRecordAll();

            // No Repeat is given, so Rhino Mocks expects exactly one read of CurrentCountryId. A
            // missing or extra read is only reported where VerifyAll runs or the mock rejects the
            // call.
            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            // Two runs are configured. AtLeastOnce accepts any number of reads above zero, and
            // VerifyAll fails if the model never reads the value.
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            // Every read returns a track length of 10. None of these tests asserts anything
            // derived from it; they check state changes only.
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            // Recorded return values are only served in replay mode, so this call must come before
            // the model is created or used.
            mocks.ReplayAll();

            // Created after ReplayAll, so each settings read the model makes is answered from the
            // expectations recorded above.
            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //Calling SetDistanceMeasured out of Scenario.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Positive case: the review step, the first point 1 pulse and a second StopStepCompleted
        /// bring the model to the point 1 measure step. There the distance is accepted, and the
        /// model moves on to the point 2 check step, where it waits for the user to acknowledge.
        /// </summary>
        [Test]
        public void SetDistanceMeasuredOnPoint1MeasureDistanceStateRun1Test()
        {
            // Same arrange pattern as every test in this file, so a test does not depend on what
            // earlier tests recorded.
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // 333 is an arbitrary distance. The test checks only the resulting state, not how the
            // value is stored.
            objFixedDistance1Model.SetDistanceMeasured(333);

            // The accepted call advanced the state machine: the point 1 measure step hands over to
            // the point 2 check step.
            Assert.AreEqual(EnumFixedDistance1State.Point2CheckStepPendingUserAck, objFixedDistance1Model.CurrentState);

            // Fails if a recorded settings read was never made, for example if
            // FixedDistance1NumberOfRuns was not read despite AtLeastOnce. This check only runs in
            // tests that finish without an exception.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Follows the positive path, then calls SetDistanceMeasured a second time. The first call
        /// has already moved the model on to point 2, so the repeat must throw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            // Each test builds its own model, so state from another test never leaks into this
            // sequence.
            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Accepted, exactly as in the positive test, and it leaves the model waiting for
            // acknowledgement at the point 2 check step.
            objFixedDistance1Model.SetDistanceMeasured(333);
            objFixedDistance1Model.SetDistanceMeasured(333); //2nd call not valid for State
        }

        /// <summary>
        /// One StopStepCompleted past the point 2 check step, the model waits for the drive's final
        /// pulse message. It must still refuse a distance.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2WaitForFinalPulseMessageOfDriveStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1- Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Accepted. It moves the model to the point 2 check step.
            objFixedDistance1Model.SetDistanceMeasured(333);
            // Acknowledges the point 2 check step. No point 2 comms event has been raised yet, so
            // the next call hits the waiting state.
            objFixedDistance1Model.StopStepCompleted();
            // Refused: the model is waiting for the final pulse message, not for a distance.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// After the final pulse message of the point 2 drive arrives, the model is still in the
        /// point 2 drive sequence and rejects a distance.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2DriveForOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1- Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // First, the valid path up to the point 2 check step, as in the tests above.
            objFixedDistance1Model.SetDistanceMeasured(333);
            // Acknowledging the check step puts the model in the state that listens for
            // Point2FinalPulseMessageOfDriveReceived. The raised event below only has this effect
            // because this call comes first.
            objFixedDistance1Model.StopStepCompleted();

            //Raise "Final pulse of drive received event.
            mockCommsHelper.Raise(y => y.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            //Call SetDistanceMeasured after We Raise Point2FinalPulseMessageOfDriveReceived - Error.
            objFixedDistance1Model.SetDistanceMeasured(333);

        }

        /// <summary>
        /// Adds the point 2 pulse count event after the final pulse message. Even once the count
        /// has been reported, SetDistanceMeasured is still out of order.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2ReceivedOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted();

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Same preparation as the previous test. The point 2 events must be raised in the same
            // order, final pulse message first, then the pulse count.
            objFixedDistance1Model.SetDistanceMeasured(333);
            // Acknowledges the point 2 check step so the two point 2 events below are handled in
            // sequence.
            objFixedDistance1Model.StopStepCompleted();

            //Raise "Final pulse of drive received event.
            mockCommsHelper.Raise(y => y.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            //The Pulse Count Finished
            mockCommsHelper.Raise(y => y.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));


            //Call SetDistanceMeasured after We Raise Point2PulseReceived - Error.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Runs one full run out of two with CompleteRun. It then checks that the model stops at
        /// the results display and waits for acknowledgement, rather than starting run 2 on its
        /// own.
        /// </summary>
        [Test]
        public void SetDistanceMeasuredOnPoint2MeasureDistanceStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            // The model is created in replay mode before CompleteRun drives it through every step
            // of the first run.
            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Every CompleteRun call in this file passes the same three arguments, so all the run
            // 2 tests start from the state asserted below.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            // With two runs configured, finishing run 1 leaves the model at the results display,
            // waiting for the user to acknowledge. The run 2 tests use this as their starting
            // point.
            Assert.AreEqual(EnumFixedDistance1State.FixedDistanceDisplayResultsPendingUserAck, objFixedDistance1Model.CurrentState);

            // Checks that the settings reads made while completing the run matched the recorded
            // expectations.
            mocks.VerifyAll();
        }

        /// <summary>
        /// The only test here with a single run: after that run completes, the model shows results
        /// and refuses a further distance.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnDisplayFinalResultStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            // One run here, so CompleteRun finishes the last run instead of the first of two.
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(1);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Same inputs as the two-run tests, so only the configured number of runs differs.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            // Refused: the results display does not accept a measured distance.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }
    
        #endregion
        #endregion
        #region Run-02
        #region Set Distance Calculated - Invalid Scenario's

        /// <summary>
        /// Same sequence as the single-run case, but with two runs. After run 1 the model is at the
        /// results display, which comes before point 1 of run 2, so SetDistanceMeasured throws.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1DriveToPointStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Ends at the results display of run 1, as asserted in the positive run 1 measure
            // test.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            // Refused, because the results display has not been acknowledged yet.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// After CompleteRun, one StopStepCompleted acknowledges the results and starts point 1 of
        /// run 2. A distance is refused before the point 1 pulse arrives.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1DriveForOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Starting state is the run 1 results display, waiting for acknowledgement.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);
            objFixedDistance1Model.StopStepCompleted(); ///1/2 the point 1, run 2
            // Refused: the run 2 point 1 pulse has not been received.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// The run 1 pulse test repeated after a completed run. It checks that the distance is
        /// rejected at the same step of the second run.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1ReceivedOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Every remaining run 2 test starts here, at the results display after run 1.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //Calling SetDistanceMeasured out of Scenario.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Run 2 version of the positive point 1 test: the same steps after CompleteRun reach the
        /// measure step, and the distance is accepted.
        /// </summary>
        [Test]
        public void SetDistanceMeasuredOnPoint1MeasureDistanceStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            // Completes run 1 so the steps below act on the second of the two configured runs.
            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Accepted: the model is at the point 1 measure step of run 2.
            objFixedDistance1Model.SetDistanceMeasured(333);

            // Same target state as in run 1, which shows that run 2 goes through the same point
            // sequence.
            Assert.AreEqual(EnumFixedDistance1State.Point2CheckStepPendingUserAck, objFixedDistance1Model.CurrentState);

            // Checks that the settings expectations were met across both runs' steps.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Run 2 version of the repeated-call test: a second distance right after the accepted one
        /// must throw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2DriveToPointStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Accepted. It moves run 2 to the point 2 check step.
            objFixedDistance1Model.SetDistanceMeasured(333);
            objFixedDistance1Model.SetDistanceMeasured(333); //2nd call not valid for State
        }

        /// <summary>
        /// Run 2 version of the waiting-for-final-pulse test: after the point 2 check step is
        /// acknowledged, a distance is refused.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2WaitForFinalPulseMessageOfDriveStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            objFixedDistance1Model.SetDistanceMeasured(333);
            // Acknowledges the run 2 point 2 check step. No comms event follows, so the model is
            // still waiting.
            objFixedDistance1Model.StopStepCompleted();
            // Refused, because the model is waiting for the final pulse message of the drive.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Run 2 version: the final pulse message of the point 2 drive has arrived, and a distance
        /// is still refused.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2DriveForOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Valid path up to the run 2 point 2 check step.
            objFixedDistance1Model.SetDistanceMeasured(333);
            // This acknowledgement must come before the final pulse event below, in the same order
            // as in run 1.
            objFixedDistance1Model.StopStepCompleted();

            //Raise "Final pulse of drive received event.
            mockCommsHelper.Raise(y => y.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            //Call SetDistanceMeasured after We Raise Point2FinalPulseMessageOfDriveReceived - Error.
            objFixedDistance1Model.SetDistanceMeasured(333);

        }

        /// <summary>
        /// Run 2 version of the point 2 pulse count test: after the final pulse message and the
        /// pulse count event, a distance is still rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint2ReceivedOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(this.mockSettingsDataProvider.CurrentCountryId).Return(Common.XCut.Enum.EnumSupportedCountry.Germany);
            Expect.Call(this.mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
            Expect.Call(this.mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);

            mocks.ReplayAll();

            FixedDistance1Model objFixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(objFixedDistance1Model, 33, 1234, 22);

            ///Point 1 - Review Test
            objFixedDistance1Model.StopStepCompleted(); ///2/2 the point 1, run 2

            //The Point 1 "First" Pulse - Received
            mockCommsHelper.Raise(y => y.Point1PulseReceived += null, this, new EventArgs());

            //This transitions state
            objFixedDistance1Model.StopStepCompleted();

            // Accepted at the run 2 point 1 measure step. This starts the point 2 sequence whose
            // later states are tested below.
            objFixedDistance1Model.SetDistanceMeasured(333);
            // Acknowledges the point 2 check step so the final pulse message and the pulse count
            // event are handled in order.
            objFixedDistance1Model.StopStepCompleted();

            //Raise "Final pulse of drive received event.
            mockCommsHelper.Raise(y => y.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            //The Pulse Count Finished
            mockCommsHelper.Raise(y => y.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));

            //Call SetDistanceMeasured after We Raise Point2PulseReceived - Error.
            objFixedDistance1Model.SetDistanceMeasured(333);
        }

        #endregion
        #endregion
    }
}
