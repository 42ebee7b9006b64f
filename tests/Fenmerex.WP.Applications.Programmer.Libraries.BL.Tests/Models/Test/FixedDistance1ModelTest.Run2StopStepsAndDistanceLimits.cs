/*
 * Exercises the second run of a two-run fixed-distance measurement and the limits on the entered
 * distance. Each test returns the shared mocks to record mode, records the country, a run count of
 * 2 and a track length of 10 from the settings mock, switches to replay, and then builds a fresh
 * model. CompleteRun advances a model through a finished run, and events raised on mockCommsHelper
 * stand in for pulse messages. Tests that walk the run-2 states always follow the same order:
 * StopStepCompleted, Point1PulseReceived, StopStepCompleted, SetDistanceMeasured,
 * StopStepCompleted, Point2FinalPulseMessageOfDriveReceived, then Point2PulseReceived. Each test
 * stops at one step and either asserts CurrentState or expects StopStepCompleted or
 * SetDistanceMeasured to throw InvalidOperationException with a fixed message.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    using System;

    using BL = Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
   
    using Rhino.Mocks;

    using NUnit.Framework;

    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;

    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Test fixture for <see cref="FixedDistance1Model"/>.
    /// </summary>
    public partial class FixedDistance1ModelTest
    {
        #region Methods

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint1DriveToPointStateRun2Test()
        {
            // Puts every mock back into record mode, so the expectations recorded below are the
            // ones this test replays and verifies.
            mocks.BackToRecordAll();

            // With no Repeat clause, Rhino Mocks records this call once, so VerifyAll fails unless
            // the model reads the country exactly once. Germany is the country that the run-2
            // tests and the distance-limit tests rely on.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            // A run count of 2 lets the model enter a second run after CompleteRun finishes the
            // first. AtLeastOnce allows the model to read the count as often as it needs.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            // The track length is fixed at 10 in every test in this file, so any limits derived
            // from it stay the same across tests.
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            // Switches every mock to replay, so reads made from here on return the recorded values
            // and are counted for verification.
            mocks.ReplayAll();

            // The model is created only after ReplayAll, so any settings it reads during
            // construction are answered from the recorded expectations.
            var fixedDistance1Model = CreateFixedDistance1Model();

            // Completes the first run with the values 33, 1234 and 22. The test name places the
            // model at the Point1 drive-to-point step of run 2 afterwards.
            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            // A single StopStepCompleted from the start of run 2 moves the model on to waiting for
            // one pulse at Point1.
            Assert.AreEqual(BL.Enum.EnumFixedDistance1State.Point1DriveForOnePulseRun2, fixedDistance1Model.CurrentState);

            // Confirms that the country was read exactly once and that the run count and track
            // length were each read at least once.
            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1DriveForOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            // Moves the model into Point1DriveForOnePulseRun2, the same transition that the
            // previous test asserts.
            fixedDistance1Model.StopStepCompleted();

            // In that state no Point1 pulse has arrived yet, so a second stop is rejected. The
            // exception ends the test, so there is no VerifyAll step.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint1ReceivedOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            // Raise fires Point1PulseReceived on the comms mock. The lambda only identifies the
            // event, and += null subscribes nothing. Any handler the model attached to this event
            // runs here.
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            // The stop is accepted only because the pulse event came first. It moves the model to
            // measuring the distance at Point1.
            fixedDistance1Model.StopStepCompleted();

            // Point1MeasureDistanceRun2 is the state in which SetDistanceMeasured is accepted
            // during run 2.
            Assert.AreEqual(BL.Enum.EnumFixedDistance1State.Point1MeasureDistanceRun2, fixedDistance1Model.CurrentState);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1MeasureDistanceStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // While the model waits for a measured distance, a further stop is refused with the
            // same message used for every wrong-state stop.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint2DriveToPointStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // 333 is a distance entered while the model is in Point1MeasureDistanceRun2. The tests
            // that follow depend on it being accepted, because the next stop must succeed.
            fixedDistance1Model.SetDistanceMeasured(333);

            // After a distance is entered, this stop sends the model towards Point2, where it
            // waits for the final pulse message of the drive.
            fixedDistance1Model.StopStepCompleted();

            // The model stays in this waiting state until Point2FinalPulseMessageOfDriveReceived
            // is raised.
            Assert.AreEqual(BL.Enum.EnumFixedDistance1State.Point2WaitForFinalPulseMessageOfDriveRun2, fixedDistance1Model.CurrentState);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2WaitForFinalPulseMessageOfDriveStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            fixedDistance1Model.SetDistanceMeasured(333);

            fixedDistance1Model.StopStepCompleted();

            // A stop made before the final pulse message arrives is rejected.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2DriveForOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            fixedDistance1Model.SetDistanceMeasured(333);

            fixedDistance1Model.StopStepCompleted();

            // The final pulse message advances the model into its Point2 drive-for-one-pulse
            // state, as the test name says. It is not a stop, so it does not satisfy
            // StopStepCompleted.
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            // The state has moved on but no Point2 pulse has arrived, so this stop is still
            // rejected.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint2ReceivedOnePulseStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            fixedDistance1Model.SetDistanceMeasured(333);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            // Unlike Point1PulseReceived, the Point2 pulse event carries a PulseCountEventArgs,
            // built here from 12345 and true. Only the state that follows is asserted, not how the
            // model uses those values.
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));

            // With both Point2 events raised in order, the stop is accepted.
            fixedDistance1Model.StopStepCompleted();

            // Point2MeasureDistanceRun2 mirrors the Point1 measuring state at the second point of
            // run 2.
            Assert.AreEqual(BL.Enum.EnumFixedDistance1State.Point2MeasureDistanceRun2, fixedDistance1Model.CurrentState);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2MeasureDistanceStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            CompleteRun(fixedDistance1Model, 33, 1234, 22);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            fixedDistance1Model.SetDistanceMeasured(333);

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());

            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));

            fixedDistance1Model.StopStepCompleted();

            // The stop is refused because the model is still waiting for the Point2 distance.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.StopStepCompleted"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnDisplayFinalResultStateRun2Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            // With a run count of 2, completing two runs in a row uses up every run. The second
            // run uses different values: 333, 1234 and 222.
            CompleteRun(fixedDistance1Model, 33, 1234, 22);
            CompleteRun(fixedDistance1Model, 333, 1234, 222);

            // After the last run the test name places the model at the final-result display, where
            // no further stop is accepted.
            fixedDistance1Model.StopStepCompleted();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.ArgumentOutOfRangeException), ExpectedMessage = "theDistanceMeasured", MatchType = MessageMatch.Contains)]
        public void SetDistanceMeasuredWithDistanceLessThanMinDistanceTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            // This test calls no CompleteRun, so the stops and the pulse event below act on run 1.
            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // MinDistance - 1 is just below the lower limit. The expected message only needs to
            // contain the parameter name, because ArgumentOutOfRangeException appends that name to
            // its message.
            fixedDistance1Model.SetDistanceMeasured(fixedDistance1Model.MinDistance - 1);
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.ArgumentOutOfRangeException), ExpectedMessage = "theDistanceMeasured", MatchType = MessageMatch.Contains)]
        public void SetDistanceMeasuredWithDistanceGreaterThanMaxDistanceTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // MaxDistance + 1 is just above the upper limit and produces the same
            // ArgumentOutOfRangeException naming theDistanceMeasured.
            fixedDistance1Model.SetDistanceMeasured(fixedDistance1Model.MaxDistance + 1);
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        public void SetDistanceMeasuredWithDistanceOfMinDistanceTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // Exactly MinDistance is accepted, which shows that the lower limit is inclusive.
            fixedDistance1Model.SetDistanceMeasured(fixedDistance1Model.MinDistance);

            // During run 1 the accepted distance is exposed through Distance1.
            Assert.AreEqual(fixedDistance1Model.MinDistance, fixedDistance1Model.Distance1);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        public void SetDistanceMeasuredWithDistanceOfMaxDistanceTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            fixedDistance1Model.StopStepCompleted();

            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());

            fixedDistance1Model.StopStepCompleted();

            // Exactly MaxDistance is accepted, which shows that the upper limit is inclusive as
            // well.
            fixedDistance1Model.SetDistanceMeasured(fixedDistance1Model.MaxDistance);

            // Together with the previous test, this shows that Distance1 keeps the entered value
            // unchanged at both ends of the range.
            Assert.AreEqual(fixedDistance1Model.MaxDistance, fixedDistance1Model.Distance1);

            mocks.VerifyAll();
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnGetExistingWFactorStateTest()
        {
            mocks.BackToRecordAll();

            // Switzerland, unlike Germany, starts the model in the state the test name calls
            // GetExistingWFactor. The run count and track length are still recorded so that
            // construction sees the same settings as the other tests.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Switzerland);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            // A distance entered straight after construction in that state is rejected with the
            // SetDistanceMeasured wrong-state message.
            fixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            // With Germany and no steps taken, the model is still driving to Point1 in run 1, so
            // entering a distance is refused.
            fixedDistance1Model.SetDistanceMeasured(333);
        }

        /// <summary>
        /// Unit Test for <see cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFixedDistance1Model.SetDistanceMeasured"/>.
        /// </summary>
        [Test]
        [ExpectedException(typeof(System.InvalidOperationException), ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
        public void SetDistanceMeasuredOnPoint1DriveForOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            var fixedDistance1Model = CreateFixedDistance1Model();

            // A single stop moves the model to waiting for a Point1 pulse in run 1.
            fixedDistance1Model.StopStepCompleted();

            // No Point1PulseReceived is raised before this call, so the model has not reached its
            // measuring state and the distance is refused.
            fixedDistance1Model.SetDistanceMeasured(333);
        }

        #endregion
    }
}
