/*
 * Measures an RPM sensor's pulses per revolution and writes the result to the tachograph. The
 * constructor puts the model in NotStarted with PulsesPerRev at -1 and subscribes to the comms
 * helper's TestCompleted event. StopStepCompleted is allowed only from NotStarted: it moves to
 * StepCompleted and asks the helper to start the test. When the helper reports a pulse count, the
 * handler computes PulsesPerRev from the data provider's test rpm, moves to TestCompleted and
 * raises StateChanged. SendResultsToTachograph then opens comms, sends PulsesPerRev and stops
 * comms, throwing a communication exception at whichever step fails.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.XCut.ThreadManager;

    public class RpmSensorModel : DisposableObject, IRpmSensorModel
    {
        #region Fields

        /// <summary>
        /// Length of the counting window in seconds; CalculatePulsesPerRev multiplies revolutions
        /// per second by it.
        /// </summary>
        private const double TestDuration = 3.0;
        private const double SecondsInMinute = 60.0;

        private ISettingsDataProvider myDataProvider;
        private IRpmSensorModelCommsHelper myCommsHelper;
        private EnumRpmSensorState myState;
        /// <summary>
        /// Holds -1 from ResetState until the first TestCompleted replaces it with the value from
        /// CalculatePulsesPerRev.
        /// </summary>
        private int myPulsesPerRev;

        #endregion

        #region  Events

        public event EventHandler StateChanged;

        #endregion

        #region Constructors

        public RpmSensorModel(ISettingsDataProvider dataProvider, IRpmSensorModelCommsHelper commsHelper)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (commsHelper == null)
            {
                throw new ArgumentNullException("commsHelper");
            }

            myDataProvider = dataProvider;
            myCommsHelper = commsHelper;

            // Sets NotStarted and PulsesPerRev -1 before the test-completed event is hooked up.
            ResetState();

            myCommsHelper.TestCompleted += myCommsHelper_TestCompleted;
        }

        #endregion

        #region Properties

        public EnumRpmSensorState CurrentState
        {
            get { return myState; }
        }

        public int CurrentRpmSensorTestRpm
        {
            // Read from the data provider on every access rather than stored here.
            get { return myDataProvider.RpmSensorTestRpm; }
        }

        public int PulsesPerRev
        {
            get { return myPulsesPerRev; }
        }

        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                var currentTacho = myDataProvider.CurrentTacograph;

                // Only these three tachograph models give true; any other model gives false.
                if (currentTacho.TachoId == EnumSupportedTachographModel.Argus
                    || currentTacho.TachoId == EnumSupportedTachographModel.Sapphire
                    || currentTacho.TachoId == EnumSupportedTachographModel.QUARIREX_850_MOD_900)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Public Methods

        public void StopStepCompleted()
        {
            // ResetState runs only in the constructor, so the state never returns to NotStarted; a
            // second call therefore always throws.
            if (myState != EnumRpmSensorState.NotStarted)
            {
                throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }

            myState = EnumRpmSensorState.StepCompleted;

            // Starting the test is what later produces the TestCompleted event and its pulse
            // count.
            myCommsHelper.StartRpmSensorTest(null);

            // Listeners see StepCompleted before any test result exists.
            OnStateChanged(new EventArgs());
        }

        public void SendResultsToTachograph()
        {           
            var tachograph = myDataProvider.CurrentTacograph;

            // Comms must start before anything is sent; if InitiateComms fails, the method throws
            // without calling StopCommsResources.
            if (!myCommsHelper.InitiateComms(true))
            {
                throw new SyleliaCommunicationException(
                    "Unable to start comms or set session type",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo(){
                        TachoType = tachograph.TachoId,
                        Country = myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            if (!myCommsHelper.SendPulsesPerRevToTachograph(tachograph, PulsesPerRev))
            {
                // Stops comms before throwing so a failed send does not leave the session running;
                // the stop result is ignored on this path.
                myCommsHelper.StopCommsResources();
                throw new SyleliaCommunicationException(
                    "Unable to send data to tachograph",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo(){
                        TachoType = tachograph.TachoId,
                        Country = myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            // A failed stop is also reported as an exception, even though the data has already
            // been sent.
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException(
                    "Unable to stop comms or set default session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo(){
                        TachoType = tachograph.TachoId,
                        Country = myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }            
        }

        #endregion

        /// <summary>
        /// Calculates the pulses per rev from the pulses counted during the test at the given test rpm.
        /// </summary>
        internal static int CalculatePulsesPerRev(int pulseCount, int testRpm)
        {
            // Negative pulse counts and negative rpm are both rejected.
            if (pulseCount < 0)
            {
                throw new ArgumentOutOfRangeException("pulseCount");
            }

            if (testRpm < 0)
            {
                throw new ArgumentOutOfRangeException("testRpm");
            }

            // Zero rpm returns 0 instead of dividing by zero in the lines below.
            if (testRpm == 0)
            {
                return 0;
            }

            // Worked example: testRpm 600 gives rps 10, so pulses, the revolutions in the 3-second
            // window, is 30. A pulseCount of 240 then gives 240 / 30 = 8, times 1000 = 8000.
            var rps = (double) testRpm / SecondsInMinute;
            var pulses = rps * TestDuration;
            // The result is scaled by 1000, and the int cast drops any fraction: for example,
            // 8.0004 * 1000 = 8000.4 becomes 8000.
            var ppr = (int) (pulseCount / pulses * 1000);

            return ppr;
        }

        #region EventHandlers

        private void myCommsHelper_TestCompleted(object sender, PulseCountEventArgs e)
        {
            myState = EnumRpmSensorState.TestCompleted;
            // Uses the test rpm held by the data provider at the moment the event arrives.
            myPulsesPerRev = CalculatePulsesPerRev(e.PulseCount, myDataProvider.RpmSensorTestRpm);
            OnStateChanged(new EventArgs());
        }

        #endregion

        #region Helper Methods

        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        private void ResetState()
        {
            myState = EnumRpmSensorState.NotStarted;
            myPulsesPerRev = -1;
        }

        #endregion

        #region Resource Disposal Methods

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            // The comms helper is owned by this model and is disposed with it, in the
            // unmanaged-object path.
            myCommsHelper.Dispose();
            base.DisposeOfUnmanagedObjects();
        }
        
        #endregion
    }
}
