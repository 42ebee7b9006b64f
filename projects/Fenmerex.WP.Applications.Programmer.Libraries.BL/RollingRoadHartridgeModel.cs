namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.XCut;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.XCut.ThreadManager;

    /// <summary>   
    /// The <see cref="RollingRoadHartridgeModel"/> supports the use of Hartridge recalibration activities.
    /// </summary>
    public class RollingRoadHartridgeModel : DisposableObject, IRollingRoadHartridgeModel
    {
        /// <summary>
        /// Capture window in seconds; it matches the 14400 ms duration the comms helper requests
        /// when it dumps pulses.
        /// </summary>
        private const double TestDuration = 14.4;
        private const double SecondsInHour = 3600.0;
        private const int UnitKilometer = 1;

        #region Local Attributes

        /// <summary>
        /// A local reference to the data provider for access to the settings that apply.
        /// </summary>
        protected ISettingsDataProvider myDataProvider;

        /// <summary>
        /// The comms helper responsible for performing the Hartridge rolling road communications activities.
        /// </summary>
        protected IRollingRoadHartridgeModelCommsHelper myCommsHelper;

        private IDILHandlerModel myDilHelper;

        private EnumRollingRoadHartridgeState myState;

        protected int myWFactor;

        protected int myCalculatedKFactor;

        private bool[] mySwitchSettings;

        /// <summary>
        /// Step order for the capture thread: receiving pulses, then waiting to dump, then
        /// receiving data. Each MoveToNextStep advances one step.
        /// </summary>
        private ThreadStates myPulseCaptureThreadStates = new ThreadStates(
                new System.Collections.Generic.List<int>
                {
                    (int)EnumStateStepRollingRoadHartridge.ReceivingPulses,
                    (int)EnumStateStepRollingRoadHartridge.WaitingToDumpPulses,
                    (int)EnumStateStepRollingRoadHartridge.ReceivingData
                });
        #endregion
        #region Constructor

        /// <summary>
        /// Initialises a new instance of the <see cref="RollingRoadHartridgeModel"/> class.
        /// </summary>
        /// <param name="dataProvider">An instance of <see cref="ISettingsDataProvider"/> that implements the data provider.</param>
        /// <param name="commsHelper">An instance of <see cref="IRollingRoadHartridgeModelCommsHelper"/> that implements the abstract class.</param>
        /// <param name="dilHelper">An instance of <see cref="IDILHandlerModel"/> that implements the DIL handler.</param>
        public RollingRoadHartridgeModel(ISettingsDataProvider dataProvider, IRollingRoadHartridgeModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (commsHelper == null)
            {
                throw new ArgumentNullException("commsHelper");
            }

            if (dilHelper == null)
            {
                throw new ArgumentNullException("dilHelper");
            }

            myDataProvider = dataProvider;
            myCommsHelper = commsHelper;
            myDilHelper = dilHelper;

            // Both factors start at int.MinValue, the marker the getters use for "not yet
            // calculated".
            ResetState();

            myCommsHelper.PulsesBeingReceived += myCommsHelper_PulsesBeingReceived;
            myCommsHelper.TestCompleted += myCommsHelper_TestCompleted;
        }
        #endregion

        public event EventHandler StateChanged;

        public EnumRollingRoadHartridgeState CurrentState
        {
            get
            {
                return myState;
            }
        }

        public bool CurrentTachographHasDilSwitches
        {
            get
            {
                return myDataProvider.CurrentTachographHasDilSwitches;
            }
        }

        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                // Fifty3Series is excluded even when one of the other conditions holds.
                return ( myDataProvider.CurrentTachographIsRadioStyle || (EnumSupportedTachographModel.VUDD7 == myDataProvider.CurrentTacographTachoId)
                || (EnumSupportedTachographModel.RD2RT2Tacho == myDataProvider.CurrentTacographTachoId) || CurrentTachographIsM1N1) && (EnumSupportedTachographModel.Fifty3Series != myDataProvider.CurrentTacographTachoId);
            }
        }

        public bool CurrentTachographCanBeUpdatedWithWFactor
        {
            get
            {
                return ( myDataProvider.CurrentTachographIsRadioStyle ) || CurrentTachographIsM1N1;
            }
        }

        public bool CurrentTachographCanBeUpdatedWithKFactor
        {
            get
            {
                // The M1N1 unit takes the W-Factor instead, so it is excluded here.
                return !((EnumSupportedTachographModel.VU1 == myDataProvider.CurrentTacographTachoId)
                || (EnumSupportedTachographModel.VU2 == myDataProvider.CurrentTacographTachoId) || (EnumSupportedTachographModel.Fenmerex420 == myDataProvider.CurrentTacographTachoId) || (EnumSupportedTachographModel.Smith4200 == myDataProvider.CurrentTacographTachoId)|| (EnumSupportedTachographModel.Fenmerex2400 == myDataProvider.CurrentTacographTachoId) || CurrentTachographIsM1N1);
            }
        }

        public bool CurrentTachographIsM1N1
        {
            get
            {
                return (EnumSupportedTachographModel.VU20M1 == myDataProvider.CurrentTacographTachoId);
            }
        }

        /// <summary>
        /// Gets the speed to be used for rolling road testing.
        /// </summary>
        public int CurrentRollingRoadTestSpeed
        {
            get
            {
                return myDataProvider.CurrentRollingRoadTestSpeed;
            }
        }

        #region Public methods

        /// <summary>
        /// Sets that the test was successfully stopped, and therefore attempt to retrieve the results.
        /// </summary>
        public void StopStepCompleted()
        {
            // Valid only after pulses have started arriving; any other state throws, so the stop
            // cannot be given twice.
            switch (myState)
            {
                case EnumRollingRoadHartridgeState.StateTwoPulsesReceived:
                    // Move state
                    myState = EnumRollingRoadHartridgeState.StateThreeCompleted;

                    // Move to next step
                    myPulseCaptureThreadStates.MoveToNextStep();
                    break;

                default:
                    throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }

            OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Gets the calculated value required for W-Factor.
        /// </summary>
        /// <returns>An int containing the calculated W-Factor.</returns>
        public int GetWFactor()
        {
            if (myState != EnumRollingRoadHartridgeState.StateFourTestCompleted)
            {
                throw new InvalidOperationException("Attempting to GetWFactor when Model not in correct state.");
            }

            return myWFactor;
        }

        /// <summary>
        /// Gets the calculated value required for K-Factor.
        /// </summary>
        /// <returns>An int containing the calculated K-Factor.</returns>
        public int GetCalculatedKFactor()
        {
            if (myState != EnumRollingRoadHartridgeState.StateFourTestCompleted)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state.");
            }

            // Calculated once and cached; the DIL calculation also fills in the switch settings as
            // a side effect.
            if (myCalculatedKFactor == int.MinValue)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    var dilInformation = myDilHelper.DILcalculate(this.myDataProvider, GetWFactor(), false);
                    myCalculatedKFactor = (int)dilInformation.KFactor;
                    mySwitchSettings = dilInformation.SwitchSetting;
                }
                else
                {
                    myCalculatedKFactor = GetWFactor();
                    // An empty array, not null, marks a unit without DIL switches, so
                    // GetDilSwitchSettings does not calculate again.
                    mySwitchSettings = new bool[0];
                }
            }

            return myCalculatedKFactor;
        }

        /// <summary>
        /// Gets the calculated switch settings required for K-Factor, if there is a DIL switch.
        /// </summary>
        /// <returns>A boolean[] containing the calculated settings for K-Factor DIL switch.</returns>
        public bool[] GetDilSwitchSettings()
        {
            if (myState != EnumRollingRoadHartridgeState.StateFourTestCompleted)
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
            }

            // Same lazy calculation as GetCalculatedKFactor, so either getter may be called first.
            if (mySwitchSettings == null)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    var dilInformation = myDilHelper.DILcalculate(this.myDataProvider, GetWFactor(), false);
                    myCalculatedKFactor = (int)dilInformation.KFactor;
                    mySwitchSettings = dilInformation.SwitchSetting;
                }
                else
                {
                    mySwitchSettings = new bool[0];
                }
            }

            return mySwitchSettings;
        }

        /// <summary>
        /// Performs the work required to start communication with the tachograph.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">Throws exception if comms non-functional or failure occurs.</exception>
        public virtual void InitiateComms()
        {
            switch (myDataProvider.CurrentTacographTachoId)
            {
                case EnumSupportedTachographModel.DigiplusStandard:
                    // The value is read but not used afterwards.
                    EnumSupportedSensorPulsesPerRevType sensorType = myDataProvider.CurrentSensorPulsesPerRev();
                    break;

                default:
                    break;
            }

            // On failure, resources are released before throwing so the line is not left half
            // open.
            if (!myCommsHelper.InitiateComms(false))
            {
                myCommsHelper.StopCommsResources();
                throw new SyleliaCommunicationException("Unable to start comms or set session", EnumErrorCode.KLineNoResponseFromTachoGeneric, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        /// <summary>
        /// Stops any communication with the tachograph in a tidy manner.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">Throws exception if comms non-functional or failure occurs.</exception>
        public void StopComms()
        {
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.KLineNoResponseFromTachoGeneric, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        /// <summary>
        /// Performs the work required to start testing using Hartridge Rolling road.
        /// </summary>
        public void StartRollingRoadHartridgeTest()
        {
            myCommsHelper.StartRollingRoadHartridgeTest(myPulseCaptureThreadStates);
        }

        /// <summary>
        /// Performs the actions to store the calculated data to the tachograph.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">Throws exception if comms non-functional or failure occurs.</exception>
        public virtual void SendResultsToTachograph()
        {
            var tachographType = myDataProvider.CurrentTacograph;
            EnumErrorCode errorCode = EnumErrorCode.Success;

            bool success = false;

            // The M1N1 unit is written without a programming session or fingerprint.
            if (tachographType.KLine && tachographType.TachoId != EnumSupportedTachographModel.VU20M1)
            {
               errorCode = myCommsHelper.StartKlineProgrammingSession();
               if (errorCode == EnumErrorCode.Success)
               {
                   errorCode = myCommsHelper.WriteKlineFingerprint(tachographType);
               }
            }

            // Reached with Success when no session was needed, so non-K-Line units go straight to
            // the writes.
            if (errorCode == EnumErrorCode.Success)
            {
                if (CurrentTachographCanBeUpdatedWithWFactor)
                {
                    try
                    {
                       success = myCommsHelper.SendWFactorToTachograph(tachographType, myWFactor);
                    }
                    catch (Exception ex)
                    {
                        myCommsHelper.StopCommsResources();
                        throw ex;
                    }

                    if (!success)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.KLineNoResponseFromTachoGeneric, new SyleliaAppExtendedExceptionInfo() { TachoType = tachographType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }

                if (CurrentTachographCanBeUpdatedWithKFactor)
                {
                    try
                    {
                        // Sends the cached field as it stands; if GetCalculatedKFactor has not
                        // been called it is still int.MinValue.
                        success = myCommsHelper.SendKFactorToTachograph(tachographType, myCalculatedKFactor);
                    }
                    catch (Exception ex)
                    {
                        myCommsHelper.StopCommsResources();
                        throw ex;
                    }

                    if (!success)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.KLineNoResponseFromTachoGeneric, new SyleliaAppExtendedExceptionInfo() { TachoType = tachographType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }
            }
            else
            {
                myCommsHelper.StopCommsResources();
                throw new SyleliaCommunicationException("Unable to start comms or set programming session", errorCode, new SyleliaAppExtendedExceptionInfo() { TachoType = tachographType.TachoId });
            }

            // A failure to close the line is reported even after both writes have succeeded.
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.KLineNoResponseFromTachoGeneric, new SyleliaAppExtendedExceptionInfo() { TachoType = tachographType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        public int StoreCalculatedKFactor()
        {
            IProgrammerDataProvider dataProvider = Caliburn.Micro.IoC.Get<IProgrammerDataProvider>();

            // The ushort cast wraps silently for negative values or values above 65535, including
            // the int.MinValue marker.
            return dataProvider.SetCurrentKFactor((ushort)myCalculatedKFactor);
        }
        #endregion
        #region Private & protected methods

        /// <summary>
        /// Performs the work required to calculate the W-Factor.
        /// </summary>
        /// <param name="pulseCount">The total number of pulses received.</param>
        /// <param name="testSpeed">The speed of the rolling road test.</param>
        /// <exception cref="ArgumentOutOfRangeException">Throws argument exception pulse count is less than zero.</exception>
        /// <returns>An <see cref="int"/> containing the calculated W-Factor.</returns>
        internal static int CalculateWFactor(int pulseCount, int testSpeed)
        {
            if (pulseCount < 0)
            {
                throw new ArgumentOutOfRangeException("pulseCount");
            }

            if (testSpeed < 0)
            {
                throw new ArgumentOutOfRangeException("testSpeed");
            }

            // Zero speed returns 0 rather than dividing by a zero distance.
            if (testSpeed == 0)
            {
                return 0;
            }

            // Work out the distance covered during the test
            double numberSeconds = (testSpeed / SecondsInHour) * TestDuration;

            // Break down to pulses per unit of distance
            double pulsesPerSecond = (1.0 / numberSeconds) * pulseCount;

            return (int)Math.Round(pulsesPerSecond);
        }

        void myCommsHelper_PulsesBeingReceived(object sender, EventArgs e)
        {
            myState = EnumRollingRoadHartridgeState.StateTwoPulsesReceived;

            OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Raised on the capture thread, not the UI thread; the state is set before the factor is
        /// worked out.
        /// </summary>
        void myCommsHelper_TestCompleted(object sender, PulseCountEventArgs e)
        {
            myState = EnumRollingRoadHartridgeState.StateFourTestCompleted;
            myWFactor = CalculateWFactor(e.PulseCount, myDataProvider.CurrentRollingRoadTestSpeed);

            OnStateChanged(new EventArgs());
        }

        void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        private void ResetState()
        {
            myState = EnumRollingRoadHartridgeState.StateOneStart;
            myWFactor = int.MinValue;
            // Both factors share the int.MinValue "not yet calculated" marker.
            myCalculatedKFactor = myWFactor;
        }

        /// <summary>
        /// Forces the release of managed resources inherent to this class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            myCommsHelper.Dispose();

            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Forces the release of unmanaged resources inherent to this class.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
