using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Description: Represents the model behind the RpmSensor view.
    ///
    /// The RPM Sensor test allows the maximum count of pulses per rotation of the flywheel.
    /// </summary>
    public class RpmSensorModelStub : DisposableObject, IRpmSensorModel
    {
        /// <summary>
        /// The number of (default) seconds in a minute.
        /// </summary>
        private const Double SecondsInMinute = 60;

        /// <summary>
        /// The duration of the RpmSensorTest in seconds.
        /// </summary>
        private const Double TestDuration = 3;

        /// <summary>
        /// Reference to the settings data provider.
        /// </summary>
        // Xcut #861941 Duplicate "Settings" dataprovider removed 
        private ISettingsDataProvider myDataProvider;

        /// <summary>
        /// The comms helper.
        /// </summary>
        private IRpmSensorModelCommsHelper myCommsHelper;

        /// <summary>
        /// The RPM Sensor Test state.
        /// </summary>
        private EnumRpmSensorState myState;

        /// <summary>
        /// The pulses per revolution.
        /// </summary>
        private int myPulsesPerRev;

        /// <summary>
        /// This event handler occurs on state change.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Initialises a new instance of the <see cref="RpmSensorModelStub"/> class.
        /// </summary>
        /// <param name="dataProvider">Reference to the settings data provider.</param>
        /// <param name="commsHelper">The comms helper.</param>
        [ImportingConstructor]
        public RpmSensorModelStub(
            ISettingsDataProvider dataProvider, 
            IRpmSensorModelCommsHelper commsHelper)
        {
            // Both dependencies are checked before any field is set, so a failed construction
            // never leaves a half-wired model that has subscribed to comms events.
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
            // The state starts as Ready with PulsesPerRev at -1, so PulsesPerRev reads -1 until a
            // test has completed and a real value has been calculated.
            ResetState();

            // The subscription is made last, after the state is reset, so a TestCompleted raised
            // straight away cannot be overwritten by ResetState.
            myCommsHelper.TestCompleted += myCommsHelper_TestCompleted;
        }

        /// <summary>
        /// Gets the current state of the RPM test.
        /// </summary>
        public EnumRpmSensorState CurrentState
        {
            get
            {
                return myState;
            }
        }

        /// <summary>
        /// Gets the current RPM Test RPM.
        /// </summary>
        public Int32 CurrentRpmSensorTestRpm
        {
            get
            {
                return myDataProvider.RpmSensorTestRpm;
            }
        }

        /// <summary>
        /// Gets the current pulses per revolution.
        /// </summary>
        public Int32 PulsesPerRev
        {
            get
            {
                return myPulsesPerRev;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Current Tacho can be Updated.
        /// </summary>
        public Boolean CurrentTachographCanBeUpdated
        {
            get
            {       //Select current Tachograph from Database
                // A null current tacho would throw a NullReferenceException here, because nothing
                // checks it before TachoId is read.
                ITachoType currentTacho = myDataProvider.CurrentTacograph;

                // #220169 Code review defect
                if (currentTacho.TachoId == EnumSupportedTachographModel.HCT ||
                    currentTacho.TachoId == EnumSupportedTachographModel.DTCO_1387)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Step has completed - update state.
        /// If more test steps required then this can be executed here.
        /// </summary>
        public void StopStepCompleted()
        {

            // The model only moves from Ready to TestComplete. Calling this from any other state,
            // including TestCompleteWaitPulseCaptureData, throws.
            if (myState != EnumRpmSensorState.Ready)
            {
                throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }

            //RpmSensor does not have any more test steps
            myState = EnumRpmSensorState.TestComplete;
            OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Sends the results to the tachograph.
        /// </summary>
        public void SendResultsToTachograph()
        {
            // Only HCT2 or DTCO1318 are allowed here - but to be robust get current tacho
            // just to be absolutely sure.

            ITachoType currentTacho = myDataProvider.CurrentTacograph;

            // Set the Tacho comms helper here.
            if (false == myCommsHelper.InitiateComms(true))
            {
                // If comms has broken down for geniune reasons.
                throw new SyleliaCommunicationException(EnumErrorCode.ERR_PROGRAMMER_ECB_RESOURCE_NOT_AVAILABLE);
            }

            // Send the pulses per rev to the tachograph
            if (false == myCommsHelper.SendPulsesPerRevToTachograph(currentTacho, PulsesPerRev))
            {
                // If comms has broken down for geniune reasons.
                // #459894 Don't leave the interface holding the comm port open, so shutdown cleanly.
                myCommsHelper.StopCommsResources();

                // We got a "CMD_ERROR" return to the setting the PPR.
                throw new SyleliaCommunicationException(EnumErrorCode.ERR_PROGRAMM_SETTING_PULSES_PER_REV);
            }

            // Now close the comms.
            if (false == myCommsHelper.StopCommsResources())
            {
                // If comms has broken down for geniune reasons.
                throw new SyleliaCommunicationException(EnumErrorCode.ERR_PROGRAMMER_ECB_RESOURCE_NOT_AVAILABLE);
            }
        }

        /// <summary>
        /// Calculates the pulses per rev as :
        /// PULSES_PER_REV = NUMBER_OF_PULSES / (RPM / 60 * TEST_DURATION)
        /// where RPM = current Rpm sensor test speed.
        /// e.g. if RPM = 900 and duration is the default of 3 seconds then
        /// then denominator is : 900 / 60 * 3 = 15 * 3 = 45 .
        /// e.g. if RPM = 1500 and duration is the default of 3 seconds then
        /// then denominator is : 1500 / 60 * 3 = 25 * 3 = 75.
        /// This method returns PULSES_PER_REV x 1000.
        /// </summary>
        /// <param name="pulseCount">The pulse count.</param>
        /// <param name="testRpm">The test senor testing rpm.</param>
        /// <returns>A value of pulses per rev x 1000.</returns>
        internal static Int32 CalculatePulsesPerRev(Int32 pulseCount, Int32 testRpm)
        {
            // Code review defect.
            if (pulseCount < 0)
            {
                throw new ArgumentOutOfRangeException("pulseCount");
            }

            // Code review defect.
            if (testRpm < 0)
            {
                throw new ArgumentOutOfRangeException("testRpm");
            }

            // If test rpm is invalid - return 0
            if (testRpm == 0)
            {
                // Returning here avoids dividing by zero. A result of 0 therefore means either "no
                // rpm set" or "no pulses counted", and the two cannot be told apart.
                return 0;
            }

            // The worked numbers assume the 3-second duration. For example, 900 rpm gives 900 / 60
            // = 15 revolutions per second, 15 * 3 = 45 revolutions, and 90 pulses gives 90 / 45 *
            // 1000 = 2000, which means 2.000 pulses per revolution.
            Double thousand = (Double)testRpm / (Double)SecondsInMinute;                            // testRpm / 60
            Double multiplier = thousand * TestDuration;                                            // testRpm / 60 * TestDuration
            // The cast truncates toward zero rather than rounding, so 100 pulses at 1500 rpm gives
            // 100 / 75 * 1000 = 1333.33, which becomes 1333. A very large pulse count at a low rpm
            // can exceed the Int32 range when cast.
            Int32 ret = (Int32)((pulseCount / multiplier) * (Double)1000);                          // NumPulses / (testRpm / 60) × TestDuration. In units of 1/1000 of Pulses. 
            return ret;
        }

        /// <summary>
        /// Test has Completed.
        /// </summary>
        /// <param name="sender">Comms sender.</param>
        /// <param name="e">Pulse Count Event arguments.</param>
        private void myCommsHelper_TestCompleted(object sender, Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            // The state is set before the event is raised, so handlers of StateChanged see
            // TestCompleteWaitPulseCaptureData together with the newly calculated PulsesPerRev.
            myState = EnumRpmSensorState.TestCompleteWaitPulseCaptureData;
            // The rpm is read again at completion time, so a change to the setting made during the
            // test affects the result.
            myPulsesPerRev = CalculatePulsesPerRev(e.PulseCount, myDataProvider.RpmSensorTestRpm);
            OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// The on state changed.
        /// </summary>
        /// <param name="e">Standard event arguments.</param>
        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                // The handler runs on whichever thread raised TestCompleted, which for the comms
                // helper is its background thread.
                StateChanged(this, e);
            }
        }

        /// <summary>
        /// Resets the state to the intial values.
        /// </summary>
        private void ResetState()
        {
            myState = EnumRpmSensorState.Ready;
            myPulsesPerRev = -1;
        }

        /// <summary>
        /// Dispose of managed objects
        /// Include the call the base Dispose and specify dispose to true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Need to dispose managed items here.")]
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }


        protected override void DisposeOfUnmanagedObjects()
        {
            // The comms helper is disposed here, but the TestCompleted subscription is not
            // removed.
            myCommsHelper.Dispose();

            base.DisposeOfUnmanagedObjects();
        }

    }
}
