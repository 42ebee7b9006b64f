/*
 * Drives the fixed-distance-1 model through the second half of a run and checks the state, run
 * counter and per-run W factors it reports. Each test resets the shared mocks to record mode, sets
 * what the settings provider returns (country, number of runs, track length), replays, builds the
 * model with CreateFixedDistance1Model, then moves it on by calling StopStepCompleted and
 * SetDistanceMeasured and by raising comms-helper events. The traced path is Point1DriveToPoint,
 * stop, Point1WaitForOnePulse, Point1 pulse, stop, Point1MeasureDistance, SetDistanceMeasured,
 * stop, Point2WaitForFinalPulseMessageOfDrive, final-pulse message and Point2 pulse, stop,
 * DisplayWorking. A StopStepCompleted out of turn must throw InvalidOperationException. After a
 * full run the model returns to Point1DriveToPoint if runs remain, or shows DisplayFinalResult
 * after the last run.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    public partial class FixedDistance1ModelTest
    {
        /// <summary>
        /// Walks one run step by step up to the Point2 pulse. With four configured runs, the last
        /// stop must leave the model in DisplayWorking, showing that the run count does not change
        /// where this step leads.
        /// </summary>
        [Test]
        public void GetCurrentStateAfterFiveStepTest()
        {
            // Clears the expectations recorded by the shared setup so each test states exactly
            // which settings the model may read.
            mocks.BackToRecordAll();

            // Germany starts the model in Point1DriveToPoint. The Switzerland test shows that
            // another country starts in a state that rejects StopStepCompleted.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            // AtLeastOnce lets the model read the run count and track length as often as it likes,
            // while VerifyAll still fails if it never reads them.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
            
            // Switches every mock to replay, so the values set above are returned from here on.
            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            // Point1DriveToPoint to Point1WaitForOnePulse.
            model.StopStepCompleted();
            // The Point1 pulse event is what allows the next stop to be accepted. Without it, the
            // second stop throws, as the Point1DriveForOnePulse test shows.
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            // A stop in Point1MeasureDistance is rejected until a distance is supplied here.
            model.SetDistanceMeasured(33);
            model.StopStepCompleted();
            // Both Point2 events are raised before the stop. The final-pulse message alone is not
            // enough, as the Point2DriveForOnePulse test shows.
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            // Carries the pulse count for this run (1234). The boolean argument is passed through
            // as the other tests pass it.
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(1234, true));
            model.StopStepCompleted();
            Assert.AreEqual(EnumFixedDistance1State.DisplayWorking, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// With a single configured run, completing it must end the measurement in
        /// DisplayFinalResult instead of starting another run.
        /// </summary>
        [Test]
        public void GetCurrentStateAfterSixStepOnOneRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(1).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            // CompleteRun is the shared helper that takes the model through a whole run. Its three
            // numbers are two distances and a pulse count, passed in the same order in every call
            // here.
            CompleteRun(model, 33, 1234, 33);
            Assert.AreEqual(EnumFixedDistance1State.DisplayFinalResult,
                            model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// With two runs, finishing the first must loop back to Point1DriveToPoint, ready for run
        /// two.
        /// </summary>
        [Test]
        public void GetCurrentStateAfterSixStepOnTwoRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            CompleteRun(model, 33, 1234, 33);
            Assert.AreEqual(EnumFixedDistance1State.Point1DriveToPoint,
                            model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// Before any run, WFactors holds one -1 placeholder for each configured run.
        /// </summary>
        [Test]
        public void GetWFactorsPreRunTest()
        {
            // Two entries because FixedDistance1NumberOfRuns returns 2 below.
            List<int> expectedValue = new List<int>{-1, -1};

            mocks.BackToRecordAll();

            // Only the run count is set here, without country or track length. Building the model
            // needs nothing more for WFactors to be read.
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);

            mocks.ReplayAll();

            var model = CreateFixedDistance1Model();
            // ValidateListOfInts is a shared helper that compares the list with the expected
            // values.
            ValidateListOfInts(expectedValue, model.WFactors);
            mocks.VerifyAll();
        }

        /// <summary>
        /// After one of two runs, the first slot holds that run's result and the second keeps its
        /// -1 placeholder.
        /// </summary>
        [Test]
        public void GetWFactorsAfterOneRunTest()
        {
            // 1248357 agrees with 12345 × 1000 / (10 − 0.333 + 0.222) = 1248357.77 with the
            // fraction dropped, using the pulse count, track length and both distances given
            // below.
            List<int> expectedValue = new List<int>{1248357, -1};

            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            // Distances 333 and 222 with pulse count 12345 produce the W factor expected above.
            CompleteRun(model, 333, 12345, 222);
            ValidateListOfInts(expectedValue, model.WFactors);
            mocks.VerifyAll();
        }

        /// <summary>
        /// A freshly built model reports run 0 before any run is completed.
        /// </summary>
        [Test]
        public void GetCurrentRunPreRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);

            mocks.ReplayAll();

            var model = CreateFixedDistance1Model();
            // Zero here means no run has been completed yet.
            Assert.AreEqual(0, model.CurrentRun);
            mocks.VerifyAll();
        }

        /// <summary>
        /// Completing one run moves CurrentRun from 0 to 1.
        /// </summary>
        [Test]
        public void GetCurrentRunAfterOneRunTest()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            CompleteRun(model, 333, 1234, 222);
            Assert.AreEqual(1, model.CurrentRun);
            mocks.VerifyAll();
        }

        /// <summary>
        /// With Switzerland as the country, the model starts in the state named in the test, and a
        /// stop there is rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnGetExistingWFactorStateTest()
        {
            mocks.BackToRecordAll();

            // The country is the only difference from the Germany tests, so it alone decides that
            // StopStepCompleted fails on the first call.
            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Switzerland);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            // The expected exception ends the test here, so VerifyAll is not reached, as in every
            // test below that expects a throw.
            model.StopStepCompleted();
        }

        /// <summary>
        /// The first stop of a run is always accepted and leads to waiting for the Point1 pulse.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint1DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            // The model now waits for the comms helper to report the Point1 pulse.
            Assert.AreEqual(EnumFixedDistance1State.Point1WaitForOnePulse, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// A second stop with no Point1 pulse event in between must be rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1DriveForOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            // Throws because no Point1PulseReceived was raised after the first stop.
            model.StopStepCompleted();
        }

        /// <summary>
        /// After the Point1 pulse, a stop moves the model on to measuring the first distance.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint1ReceivedOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            // The model now expects SetDistanceMeasured before another stop.
            Assert.AreEqual(EnumFixedDistance1State.Point1MeasureDistance, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// A stop in Point1MeasureDistance without a measured distance must throw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint1MeasureDistanceStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            // Throws because SetDistanceMeasured was skipped.
            model.StopStepCompleted();
        }

        /// <summary>
        /// Supplying the first distance and stopping moves the model to Point2, where it waits for
        /// the end-of-drive message.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint2DriveToPointStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            // This value is the first run's measured distance. The later steps of this test do not
            // depend on it.
            model.SetDistanceMeasured(333);
            model.StopStepCompleted();
            // The model now waits for the Point2FinalPulseMessageOfDriveReceived event.
            Assert.AreEqual(EnumFixedDistance1State.Point2WaitForFinalPulseMessageOfDrive, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// A stop while still waiting for the end-of-drive message must be rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2WaitForFinalPulseMessageOfDriveStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(333);
            model.StopStepCompleted();
            // Throws because no Point2 event arrived after the previous stop.
            model.StopStepCompleted();
        }

        /// <summary>
        /// After the end-of-drive message but before the Point2 pulse, a stop must still be
        /// rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2DriveForOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(333);
            model.StopStepCompleted(); 
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            // Throws because Point2PulseReceived has not yet been raised.
            model.StopStepCompleted();
        }

        /// <summary>
        /// Once both Point2 events have arrived, a stop moves the model to DisplayWorking.
        /// </summary>
        [Test]
        public void StopStepCompletedOnPoint2ReceivedOnePulseStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(333);
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            // Supplies the run's pulse count (12345) along with the Point2 pulse.
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));
            model.StopStepCompleted();
            // DisplayWorking is reached here with two configured runs, as it was with four in the
            // first test.
            Assert.AreEqual(EnumFixedDistance1State.DisplayWorking, model.CurrentState);
            mocks.VerifyAll();
        }

        /// <summary>
        /// In the state reached after the Point2 pulse stop, which this test's name calls
        /// Point2MeasureDistance and the earlier test shows to be DisplayWorking, a further stop
        /// without a measured distance must throw.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnPoint2MeasureDistanceStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(333);
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));
            model.StopStepCompleted();
            // Throws because no second SetDistanceMeasured came between the two stops.
            model.StopStepCompleted();
        }

        /// <summary>
        /// With one configured run, supplying the second distance and stopping ends in
        /// DisplayFinalResult, and any stop there must be rejected.
        /// </summary>
        [Test]
        [ExpectedException(typeof(InvalidOperationException), ExpectedMessage = "Attempting to StopStepCompleted when Model not in correct state.")]
        public void StopStepCompletedOnDisplayFinalResultStateRun1Test()
        {
            mocks.BackToRecordAll();

            Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
            Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(1).Repeat.AtLeastOnce();
            Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();

            mocks.ReplayAll();

            FixedDistance1Model model = CreateFixedDistance1Model();
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new EventArgs());
            model.StopStepCompleted();
            model.SetDistanceMeasured(333);
            model.StopStepCompleted();
            mockCommsHelper.Raise(x => x.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());
            mockCommsHelper.Raise(x => x.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));
            model.StopStepCompleted();
            // Second distance of the run. In the one-run test this step leads on to
            // DisplayFinalResult through CompleteRun.
            model.SetDistanceMeasured(333);
            // Reached in DisplayFinalResult, so this stop throws the expected exception.
            model.StopStepCompleted();
        }
    }
}
