using System;
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
    /// <summary>
    /// Test Class for FixedDistance1Model BL model
    /// </summary>
    public partial class FixedDistance1ModelTest
    {
        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point1DriveForOnePulseState) state when the modelcurrentrun is greater than 1
        /// </summary>
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state.")]
        [Test]
        public void SetExistingWFactorOnPoint1DriveForOnePulseStateRun2Test()
        {
            // Return every mock to record mode and drop earlier expectations, so each test sets
            // only the settings reads its own path needs.
            this.mocks.BackToRecordAll();
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            // Two runs are configured, so after CompleteRun the model is on run 2; the state
            // checks below therefore cover the later runs, not the first.
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            // Repeat.AtLeastOnce lets the model read the run count and track length as often as it
            // likes, so no test relies on how many reads happen per step.
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();


            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model() ;

            // Drive a whole first run so every state reached afterwards belongs to run 2.
            this.CompleteRun( testModel, 33, 1234, 22 );

            // Stop the current step so the model moves into the Point1DriveForOnePulse state,
            // where SetExistingWFactor must throw.
            testModel.StopStepCompleted();

            // Setting the existing W factor is allowed only before measuring starts; here it must
            // fail with the message in the attribute.
            testModel.SetExistingWFactor( 12345 ) ;
        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point1ReceivedOnePulseState) state when the modelcurrentrun is greater than 1
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        public void SetExistingWFactorOnPoint1ReceivedOnePulseStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            // The Point1 pulse event moves the model from driving for one pulse to having received
            // it; EventArgs carries no count at this point.
            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.SetExistingWFactor( 12345 ) ;

        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point1MeasureDistanceState) state when the modelcurrentrun is greater than 1
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        public void SetExistingWFactorOnPoint1MeasureDistanceStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            // The second stop after the Point1 pulse moves the model on to measuring the distance.
            testModel.StopStepCompleted();

            testModel.SetExistingWFactor( 12345 ) ;
        }

        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point2DriveToPointState) state when the modelcurrentrun is greater than 1
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        public void SetExistingWFactorOnPoint2DriveToPointStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            // At Point2DriveToPoint the model is still waiting for a comms message, so the call is
            // rejected there.
            testModel.SetExistingWFactor( 12345 ) ;

        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point2WaitForFinalPulseMessageOfDriveState) state when the modelcurrentrun is greater than 1
        /// </summary>
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]        
        [Test]
        public void SetExistingWFactorOnPoint2WaitForFinalPulseMessageOfDriveStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            // Stopping here leaves the model waiting for the final pulse message of the drive.
            testModel.StopStepCompleted();

            testModel.SetExistingWFactor( 12345 ) ;

        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point2DriveForOnePulseState) state when the modelcurrentrun is greater than 1.
        /// </summary>
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]        
        [Test]
        public void SetExistingWFactorOnPoint2DriveForOnePulseStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            testModel.StopStepCompleted();

            // The final pulse message moves Point2 into driving for one pulse.
            this.mockCommsHelper.Raise( m => m.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs() ) ;

            testModel.SetExistingWFactor( 12345 ) ;

        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point2ReceivedOnePulseState) state when the modelcurrentrun is greater than 1.
        /// </summary>
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        [Test]
        public void SetExistingWFactorOnPoint2ReceivedOnePulseStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs() ) ;

            // Unlike the Point1 event, the Point2 pulse carries a count (12345) in
            // PulseCountEventArgs, which moves the model into the Point2 received state.
            this.mockCommsHelper.Raise( m => m.Point2PulseReceived += null, this, new PulseCountEventArgs( 12345, true ) ) ;

            testModel.SetExistingWFactor( 12345 ) ;

        }


        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (Point2MeasureDistanceState) state when the modelcurrentrun is greater than 1.
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        public void SetExistingWFactorOnPoint2MeasureDistanceStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs() ) ;

            this.mockCommsHelper.Raise( m => m.Point2PulseReceived += null, this, new PulseCountEventArgs( 12345, true ) ) ;

            // Stop once more to reach Point2MeasureDistance.
            testModel.StopStepCompleted();

            testModel.SetExistingWFactor( 12345 ) ;
        }



        /// <summary>
        /// This method will test the SetExistingWFactor method being called in the 
        /// (DisplayFinalResultState) state when the modelcurrentrun is greater than 1.
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to SetExistingWFactor when Model not in correct state." )]
        public void SetExistingWFactorOnDisplayFinalResultStateRun2Test()
        {
            this.mocks.BackToRecordAll() ;
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 10 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll() ;

            var testModel = this.CreateFixedDistance1Model() ;

            this.CompleteRun( testModel, 33, 1234, 22 );

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point1PulseReceived += null, this, new EventArgs() ) ;

            testModel.StopStepCompleted();

            // This call should quickly progress the Model on to the Point2DriveToPoint State where
            // it is currently blocked from moving forward due to any message received from the comms helper
            testModel.SetDistanceMeasured( 333 ) ;

            testModel.StopStepCompleted();

            this.mockCommsHelper.Raise( m => m.Point2FinalPulseMessageOfDriveReceived += null, this, new EventArgs() ) ;

            this.mockCommsHelper.Raise( m => m.Point2PulseReceived += null, this, new PulseCountEventArgs( 12345, true ) ) ;

            testModel.StopStepCompleted();

            // Setting the second distance on run 2 of 2 finishes the last run and brings the model
            // to DisplayFinalResult, where changing the existing W factor must still fail.
            testModel.SetDistanceMeasured( 333 ) ;

            testModel.SetExistingWFactor( 12345 ) ;
        }


        /// <summary>
        /// This method will test the GetFixedDistanceMethodType method.
        /// </summary>
        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetFixedDistanceMethodTypeWithNonSwedishCountryTest()
        {
            this.mocks.BackToRecordAll();

            // Only the country is expected here. For a country other than Sweden the method type
            // is decided without reading the tachograph style.
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();

            // Should return strip method
            Assert.AreEqual( EnumFixedDistanceMethodType.Strip, testModel.GetFixedDistanceMethodType() );

            // VerifyAll fails if an expected read, such as CurrentTachographIsRadioStyle, never
            // happened, so the tests also check which settings the choice depends on.
            this.mocks.VerifyAll();
        }


        /// <summary>
        /// This method will test the GetFixedDistanceMethodType method.
        /// </summary>
        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetFixedDistanceMethodTypeWithSwedishCountryAndRadioStyleTachographTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Sweden );
            // Sweden is the only case in which the radio style is read; true selects BGL.
            Expect.Call( this.mockSettingsDataProvider.CurrentTachographIsRadioStyle ).Return( true );

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();

            // Should return BGL method
            Assert.AreEqual( EnumFixedDistanceMethodType.BGL, testModel.GetFixedDistanceMethodType() );

            this.mocks.VerifyAll();
        }


        /// <summary>
        /// This method will test the GetFixedDistanceMethodType method.
        /// </summary>
        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetFixedDistanceMethodTypeWithSwedishCountryAndNonRadioStyleTachographTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Sweden );
            // For Sweden with a non-radio-style tachograph the high voltage method is picked.
            Expect.Call( this.mockSettingsDataProvider.CurrentTachographIsRadioStyle ).Return( false );

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();

            // Should return high voltage method
            Assert.AreEqual( EnumFixedDistanceMethodType.HighVoltage, testModel.GetFixedDistanceMethodType() );

            this.mocks.VerifyAll();
        }


        /// <summary>
        /// This method will test the GetPercentageError Method
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to GetPercentageError when Model not in correct state." )]
        public void GetPercentageErrorWhenNotInDisplayFinalResultStateTest()
        {

            this.mocks.BackToRecordAll();

            // No expectations are recorded. The model is created and asked for a result right
            // away, still in its first state.
            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();
            // Results can be read only in DisplayFinalResult; this call comes before any run and
            // must throw.
            testModel.GetPercentageError();
        }


        /// <summary>
        /// This method will test the GetPercentageError Method.
        /// </summary>
        [Test]
        public void GetGetPercentageErrorTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            // The track length is 20 here, against 10 in the state tests, so the expected results
            // below hold only with this length.
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 20 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll();




            var testModel = this.CreateFixedDistance1Model();

            // The two runs have slightly different readings, so averaging them gives a percentage
            // error that is not zero.
            this.CompleteRun( testModel, 330, 1000, 220 );
            this.CompleteRun( testModel, 300, 900, 200 );

            // The expected error for these two runs over a track of 20 is exactly 11.
            Assert.AreEqual( 11, testModel.GetPercentageError() ) ;

        }



        /// <summary>
        /// This method will test the GetAveragedWFactor Method.
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to GetAveragedWFactor when Model not in correct state." )]
        public void GetAveragedWFactorWhenNotInDisplayFinalResultStateTest()
        {

            this.mocks.BackToRecordAll();

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();
            testModel.GetAveragedWFactor();

        }


        /// <summary>
        /// This method will test the GetAveraged W Factor method
        /// </summary>
        [Test]
        public void GetAveragedWFactorTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 20 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll();


            var testModel = this.CreateFixedDistance1Model();

            this.CompleteRun( testModel, 330, 1000, 220 );
            this.CompleteRun( testModel, 300, 900, 200 );

            // The runs of 330/1000/220 and 300/900/200 over 20 average to a W factor of 47752.
            Assert.AreEqual( 47752, testModel.GetAveragedWFactor() );
        }


        /// <summary>
        /// This method will test the GetCalculatedKFactor Method.
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to GetAveragedKFactor when Model not in correct state." )]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetCalculatedKFactorWhenNotInDisplayFinalResultStateTest()
        {

            this.mocks.BackToRecordAll();

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();
            testModel.GetCalculatedKFactor();

        }


        /// <summary>
        /// This method will test the GetCalculatedKFactor method
        /// </summary>
        [Test]
        public void GetCalculatedKFactorTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Italy );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 20 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();

            this.CompleteRun( testModel, 330, 1000, 220 );
            this.CompleteRun( testModel, 300, 900, 200 );

            // For the same runs the calculated K factor equals the averaged W factor, 47752.
            Assert.AreEqual( 47752, testModel.GetCalculatedKFactor() );
        }


        /// <summary>
        /// This method will test the GetPercentageDifferenceError method
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage="Attempting to GetPercentageDifferenceError when Model not in correct state." )]
        public void GetPercentageDifferenceErrorWhenNotInDisplayFinalResultStateTest()
        {

            this.mocks.BackToRecordAll();

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();
            testModel.GetPercentageDifferenceError();

        }


        /// <summary>
        /// This method will test the GetPercentageDifferenceError method
        /// </summary>
        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetPercentageDifferenceErrorTest()
        {
            this.mocks.BackToRecordAll();

            // Sweden is used here, unlike the Italy result tests; the runs and track length are
            // the same.
            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Sweden );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 20 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll();

            
            var testModel = this.CreateFixedDistance1Model();

            // The existing W factor must be set before the first run starts, as the Run2 tests
            // show it is refused later.
            testModel.SetExistingWFactor( 47701 );

            this.CompleteRun( testModel, 330, 1000, 220 );
            this.CompleteRun( testModel, 300, 900, 200 );


            // Compared with the 47752 that the same runs give, 47701 differs by 51, which is 51 /
            // 47701 * 100 ≈ 0.107 percent, inside 0.1 ± 0.01.
            ValidateDecimalWithinRange( 0.1, 0.01, testModel.GetPercentageDifferenceError() );
        }

        /// <summary>
        /// This method will test the GetExistingWFactor Method.
        /// </summary>
        [Test]
        [ExpectedException( typeof( InvalidOperationException ), ExpectedMessage = "Attempting to GetExistingWFactor when Model not in correct state." )]
        public void GetExistingWFactorWhenNotInDisplayFinalResultStateTest()
        {
            this.mocks.BackToRecordAll();

            this.mocks.ReplayAll();

            var testModel = this.CreateFixedDistance1Model();
            testModel.GetExistingWFactor();

        }


        /// <summary>
        /// This Method will test the GetExistingWFactor Method.
        /// </summary>
        [Test]
        [Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
        public void GetExistingWFactorTest()
        {
            this.mocks.BackToRecordAll();

            Expect.Call( this.mockSettingsDataProvider.CurrentCountryId ).Return( EnumSupportedCountry.Sweden );
            Expect.Call( this.mockSettingsDataProvider.FixedDistance1NumberOfRuns ).Return( 2 ).Repeat.AtLeastOnce();
            Expect.Call( this.mockSettingsDataProvider.FixedDistanceTrackLength ).Return( 20 ).Repeat.AtLeastOnce();

            this.mocks.ReplayAll();


            var testModel = this.CreateFixedDistance1Model();

            // The value set before the runs must come back unchanged once the final result is
            // shown, whatever the runs measured.
            testModel.SetExistingWFactor( 47801 );

            this.CompleteRun( testModel, 330, 1000, 220 );
            this.CompleteRun( testModel, 300, 900, 200 );

            // 47801 is the value set before the runs, not the 47752 the runs work out.
            Assert.AreEqual( 47801, testModel.GetExistingWFactor() );
        }
    }
}
