using System;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
	public partial class FixedDistance1ModelTest
	{
		/// <summary>
		/// Tests that state transitions are okay for typical situation of
		/// User setting distance a 2nd time (because first time they didn't
		/// like it)
		/// </summary>
		[Test]
		public void SetDistanceMeasuredOnPoint2MeasureDistanceStateRun2Test()
		{
			// BackToRecordAll throws away any expectations left by setup so that each test can
			// record its own. Replay must come before the model is built, because the model reads
			// these settings while it is being constructed.
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			// Two runs are set, so the model moves to DisplayFinalResult only after both runs are
			// complete.
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			// Any settings call made before this point would be recorded as an expectation instead
			// of returning the stubbed value.
			mocks.ReplayAll();

			//////////////////////////////////
			// do run 1
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// Run 1 uses smaller figures than run 2. The test only checks the state order, not how
			// the final factor is worked out from these numbers.
			CompleteRun(mdlFixedDistance1, 33, 1234, 22);

			//////////////////////////////////
			// do run 2
			//////////////////////////////////
			CompleteRun(mdlFixedDistance1, 333, 1234, 222);
			//Do Step 11 to get current state
			Assert.AreEqual(EnumFixedDistance1State.DisplayFinalResult, mdlFixedDistance1.CurrentState);
			// VerifyAll fails the test if the model never read the run count or the track length.
			// Each is recorded with Repeat.AtLeastOnce.
			mocks.VerifyAll();
		}


		/// <summary>
		/// Tests that attempting to call SetDistanceMeasured when the Model
		/// is not in the right state throws exception
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException),
		ExpectedMessage = "Attempting to SetDistanceMeasured when Model not in correct state.")]
		public void SetDistanceMeasuredOnDisplayFinalResultStateRun2Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// do run 1
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// After this run the model is in Point2MeasureDistance for run 2, so the
			// SetDistanceMeasured inside the second CompleteRun is still allowed there.
			CompleteRun(mdlFixedDistance1, 33, 1234, 22);

			//////////////////////////////////
			// do run 2
			//////////////////////////////////
			CompleteRun(mdlFixedDistance1, 333, 1234, 222);
			//FAIL
			mdlFixedDistance1.SetDistanceMeasured(333);
		}


		/// <summary>
		/// Tests that SetExistingWFactor throws exception when WFactor is less than 
		/// MinWFactor.
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException), 
		ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
		[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
		public void SetExistingWFactorWithWFactorLessThanMinWFactorTest()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model fd1 = CreateFixedDistance1Model();
			// MinWFactor - 1 is the nearest value below the allowed range, so this checks that the
			// lower bound itself is where rejection starts. The expected message only has to
			// contain the parameter name existingWFactor.
			fd1.SetExistingWFactor(fd1.MinWFactor - 1);
		}


		/// <summary>
		/// Tests that SetExistingWFactor throws exception when WFactor is greater than 
		/// MaxWFactor.
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentOutOfRangeException),
		ExpectedMessage = "existingWFactor", MatchType = MessageMatch.Contains)]
		[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
		public void SetExistingWFactorWithWFactorGreaterThanMaxWFactorTest()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model fd1 = CreateFixedDistance1Model();
			// MaxWFactor + 1 is the nearest value above the allowed range, so this checks that the
			// upper bound itself is where rejection starts. The expected message only has to
			// contain the parameter name existingWFactor.
			fd1.SetExistingWFactor(fd1.MaxWFactor + 1);
		}


		/// <summary>
		/// Tests that SetExistingWFactor works okay when WFactor is MinWFactor
		/// </summary>
		[Test]
		[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
		public void SetExistingWFactorWithWFactorOfMinWFactorTest()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// instantiate model
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// The bound itself must be accepted, because the range check is inclusive at
			// MinWFactor.
			mdlFixedDistance1.SetExistingWFactor(mdlFixedDistance1.MinWFactor);
			CompleteRun(mdlFixedDistance1, 330, 1000, 220);
			CompleteRun(mdlFixedDistance1, 300, 900, 200);
			// This passes only if the two completed runs after it leave the entered existing
			// factor as it was.
			Assert.AreEqual(mdlFixedDistance1.MinWFactor, mdlFixedDistance1.GetExistingWFactor());
			mocks.VerifyAll();
		}

		/// <summary>
		/// Tests that SetExistingWFactor works okay when WFactor is MaxWFactor
		/// </summary>
		[Test]
		[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
		public void SetExistingWFactorWithWFactorOfMaxWFactorTest()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// instantiate model
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// The bound itself must be accepted, because the range check is inclusive at
			// MaxWFactor.
			mdlFixedDistance1.SetExistingWFactor(mdlFixedDistance1.MaxWFactor);
			CompleteRun(mdlFixedDistance1, 330, 1000, 220);
			CompleteRun(mdlFixedDistance1, 300, 900, 200);
			// This passes only if the two completed runs after it leave the entered existing
			// factor as it was.
			Assert.AreEqual(mdlFixedDistance1.MaxWFactor, mdlFixedDistance1.GetExistingWFactor());
			mocks.VerifyAll();
		}


		/// <summary>
		/// Tests the state of the model after SetExistingWFactor is called
		/// when the model is in GetExistingWFactor state.
		/// </summary>
		[Test]
		[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
		public void SetExistingWFactorOnGetExistingWFactorStateTest()
		{
			mocks.BackToRecordAll();
			// With SAE the model starts in GetExistingWFactor. The ECE tests below start in
			// Point1DriveToPoint instead, so the country set here decides which actions the first
			// state accepts.
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// 12345 must lie between MinWFactor and MaxWFactor for the SAE setup, or this call
			// would throw instead of testing the state. Entering the factor leaves the model in
			// GetExistingWFactor and does not move it on.
			mdlFixedDistance1.SetExistingWFactor(12345);
			Assert.AreEqual(EnumFixedDistance1State.GetExistingWFactor, mdlFixedDistance1.CurrentState);
			mocks.VerifyAll();
		}


		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint1DriveToPointStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//For ECE, Step 1 is point1drivetopoint state.
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// Under ECE the model never enters GetExistingWFactor, so the factor is refused even
			// from the very first state.
			mdlFixedDistance1.SetExistingWFactor(12345);
		}



		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint1DriveForOnePulseStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// This is the only stop step needed to leave Point1DriveToPoint, so each
			// StopStepCompleted moves the model on by exactly one state here.
			mdlFixedDistance1.StopStepCompleted();							//First stop step
			//Now model is in Point1DriveForOnePulse state, SetExistingWFactor should fail
			mdlFixedDistance1.SetExistingWFactor(12345);
		}



		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint1ReceivedOnePulseStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			//Raise pulse received, model now in Point1ReceivedOnePulse state
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			
			mdlFixedDistance1.SetExistingWFactor(12345);							//model not in correct state
		}



		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint1MeasureDistanceStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			// This stop step reaches Point1MeasureDistance only because the Point1 pulse event was
			// raised first. Without that event the model would still be waiting for the pulse.
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			mdlFixedDistance1.SetExistingWFactor(12345);							//Model not in correct state
		}

		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException),
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint2DriveToPointStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			// The first measured distance moves the model from Point1MeasureDistance to
			// Point2DriveToPoint.
			mdlFixedDistance1.SetDistanceMeasured(333);
			mdlFixedDistance1.SetExistingWFactor(12345);							//Model not in correct state
		}


		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint2WaitForFinalPulseMessageOfDriveStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			mdlFixedDistance1.SetDistanceMeasured(333);
			// After this step the model waits for the final pulse message of the drive.
			mdlFixedDistance1.StopStepCompleted();									//Do third stop step
			mdlFixedDistance1.SetExistingWFactor(12345);							//Model not in correct state
		}

		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException),
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint2DriveForOnePulseStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// step through states to get to Point2DriveForOnePulse state
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			mdlFixedDistance1.SetDistanceMeasured(333);								//Set a distance
			mdlFixedDistance1.StopStepCompleted();									//Do third stop step
			// The final-pulse message is what moves the model into Point2DriveForOnePulse. It has
			// to arrive before any Point2PulseReceived event.
			mockCommsHelper.Raise(helper =>
				helper.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());	//Raise pulse received
																							//Model should now be in Point2DriveForOnePulse State

			//////////////////////////////////
			// attempt to SetExistingWFactor, model should throw exception
			//////////////////////////////////
			mdlFixedDistance1.SetExistingWFactor(12345);							//Exception should throw
		}


		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException),
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint2ReceivedOnePulseStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// step through states to get to Point2ReceivedOnePulse state
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			mdlFixedDistance1.SetDistanceMeasured(333);								//Set a distance
			mdlFixedDistance1.StopStepCompleted();									//Do third stop step
			mockCommsHelper.Raise(helper =>
				helper.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());	//Raise pulse received
			// PulseCountEventArgs carries a pulse count of 12345 and a flag. Here it only serves
			// to move the model into Point2ReceivedOnePulse.
			mockCommsHelper.Raise(helper =>
				helper.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));	//Raise pulse received
																							//Model should now be in Point2ReceivedOnePulse State

			//////////////////////////////////
			// attempt to SetExistingWFactor, model should throw exception
			//////////////////////////////////
			mdlFixedDistance1.SetExistingWFactor(12345);							//Exception should throw
		}



		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint2MeasureDistanceStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// step through states to get to Point2MeasureDistance state
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();									//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());			//Raise Message received
			mdlFixedDistance1.StopStepCompleted();									//Do second stop step
			mdlFixedDistance1.SetDistanceMeasured(333);								//Set a distance
			mdlFixedDistance1.StopStepCompleted();									//Do third stop step
			mockCommsHelper.Raise(helper =>
				helper.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());	//Raise pulse received
			mockCommsHelper.Raise(helper =>
				helper.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));	//Raise pulse received
																							//Model should now be in Point2ReceivedOnePulse State
			mdlFixedDistance1.StopStepCompleted();									//Do fourth stop step to get to Point2MeasureDistance State

			//////////////////////////////////
			// attempt to SetExistingWFactor, model should throw exception
			//////////////////////////////////
			mdlFixedDistance1.SetExistingWFactor(12345);							//Exception should throw
		}


		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException),
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnDisplayFinalResultStateRun1Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			// With one run set, the second SetDistanceMeasured below finishes the whole step and
			// moves the model to DisplayFinalResult instead of starting a second run.
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(1).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// step through states to get to DisplayFinalResult state
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			mdlFixedDistance1.StopStepCompleted();						//First stop step
			mockCommsHelper.Raise(helper =>
				helper.Point1PulseReceived += null, this, new EventArgs());	//Raise Message received
			mdlFixedDistance1.StopStepCompleted();						//Do second stop step
			mdlFixedDistance1.SetDistanceMeasured(333);					//Set a distance
			mdlFixedDistance1.StopStepCompleted();						//Do third stop step
			mockCommsHelper.Raise(helper =>
			    helper.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs());     //Raise pulse received
			mockCommsHelper.Raise(helper =>
				helper.Point2PulseReceived += null, this, new PulseCountEventArgs(12345, true));	//Raise pulse received
																							//Model should now be in Point2ReceivedOnePulse State
			mdlFixedDistance1.StopStepCompleted();						//Do fourth stop step to get to Point2MeasureDistance State
			// The second measured distance of the only run finishes the step.
			mdlFixedDistance1.SetDistanceMeasured(333);					//Set a Distance, model now in DisplayFinalResult state

			//////////////////////////////////
			// attempt to SetExistingWFactor, model should throw exception
			//////////////////////////////////
			mdlFixedDistance1.SetExistingWFactor(12345);					//Exception should throw
		}


		/// <summary>
		/// Tests that attempting to call SetExistingWFactor when the Model is not 
		/// in the correct state throws exception.
		/// </summary>
		[Test]
		[ExpectedException(typeof(InvalidOperationException), 
		ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
		public void SetExistingWFactorOnPoint1DriveToPointStateRun2Test()
		{
			mocks.BackToRecordAll();
			Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.Germany);
			Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2).Repeat.AtLeastOnce();
			Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Return(10).Repeat.AtLeastOnce();
			mocks.ReplayAll();

			//////////////////////////////////
			// do run 1
			//////////////////////////////////
			FixedDistance1Model mdlFixedDistance1 = CreateFixedDistance1Model();
			// After run 1 of 2 the model goes back to Point1DriveToPoint for run 2, not to
			// GetExistingWFactor. The factor can only be entered before the first run.
			CompleteRun(mdlFixedDistance1, 33, 1234, 22);

			//////////////////////////////////
			// Model should now be back in Point1DriveToPoint state, so attempt to SetExistingWFactor
			//////////////////////////////////
			mdlFixedDistance1.SetExistingWFactor(12345);
		}

	}
}
