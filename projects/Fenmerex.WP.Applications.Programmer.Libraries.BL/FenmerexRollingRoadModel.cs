/*
 * Drives a rolling-road calibration run for the current tachograph and holds its L, W and K factor
 * results. A caller first chooses between a manual L factor and a calculated one, then starts the
 * run through the comms helper. The helper's events report the calculated L and W factors, and
 * finally that the speed has reached zero. At that point the model writes the supported factors to
 * the tachograph and publishes messages announcing each stage. Factor getters check the state
 * field, and a shared thread-state object tracks the steps of the helper's run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Handles the business of communicating with the tacho device. Available to 
    /// be called by rolling road methods to save encapsulated operations
    /// </summary>
    public class FenmerexRollingRoadModel : DisposableObject, IFenmerexRollingRoadModel
    {

        #region Private fields

        /// <summary>
        /// Source of the current tachograph type, country, rolling-road details and DIL-switch
        /// capability; it is read live by most properties.
        /// </summary>
        protected ISettingsDataProvider myDataProvider;

        /// <summary>
        /// Factor results of the run. A K factor of 0 and null switch settings mean "not yet
        /// derived from the W factor", which the K factor and switch getters rely on.
        /// </summary>
        protected ushort myLFactor = 0;
        protected int myWFactor = 0;
        protected ushort myKFactor = 0;
        private bool[] mySwitchSettings;

        /// <summary>
        /// Run state. The getters compare it with &lt; against enum members, so they depend on the
        /// enum's declared numeric order.
        /// </summary>
        internal EnumRollingRoadFenmerexState myState = EnumRollingRoadFenmerexState.WaitingForAxleChoice;

        protected IFenmerexRollingRoadModelCommsHelper myCommsHelper;
        private IDILHandlerModel myDilHelper;

        private double _lFactorCorrectionFactor = 0.0;

        /// <summary>
        /// Step tracker shared with the comms helper for its background run. It is advanced in
        /// StartFenmerexRollingRoadTestCalculations and reset in CleanUpFenmerexRollingRoad.
        /// </summary>
        internal ThreadStates myThreadStates = new ThreadStates(new List<int> { 1, 2 });

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of FenmerexRollingRoadModel for use by consumers, such as view models
        /// </summary>
        /// <param name="dataProvider">Tachograph data provider</param>
        /// <param name="commsHelper">Fenmerex specific commsHelper</param>
        public FenmerexRollingRoadModel(ISettingsDataProvider dataProvider,IFenmerexRollingRoadModelCommsHelper commsHelper,IDILHandlerModel dilHelper, double lFactorCorrectionFactor)
        {
            // All three collaborators are used without further null checks, so they are rejected
            // here. The correction factor is a double and needs no check.
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");
            if (commsHelper == null) throw new ArgumentNullException("commsHelper");
            if (dilHelper == null) throw new ArgumentNullException("dilHelper");

            myDataProvider = dataProvider;
            myCommsHelper = commsHelper;
            myDilHelper = dilHelper;
            _lFactorCorrectionFactor = lFactorCorrectionFactor;

            VehicleHasDualAxle = false;
            // The tachograph type is copied once at construction. Later changes in the data
            // provider do not reach this value unless it is set again, and the capability
            // properties below all read this copy.
            CurrentTacographTachoId = myDataProvider.CurrentTacographTachoId;

            // These subscriptions are made once in the constructor. CleanUpFenmerexRollingRoad
            // removes only SpeedZeroed, and UpdateDelagates puts it back.
            myCommsHelper.LFactorCalculated += new EventHandler<Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs>(myCommsHelper_LFactorCalculated);
            myCommsHelper.WFactorCalculated += new EventHandler<Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs>(myCommsHelper_WFactorCalculated);
            myCommsHelper.SpeedZeroed += new EventHandler(myCommsHelper_SpeedZeroed);
        }

        #endregion
        public EnumSupportedTachographModel CurrentTacographTachoId { get; set; }

        public EnumRollingRoadFenmerexState CurrentState
        {
            get
            {
                return myState;
            }
            set
            {
                myState = value;
            }
        }

        public bool CurrentTachographHasDilSwitches
        {
            get
            {

                    return myDataProvider.CurrentTachographHasDilSwitches;

            }
        }

        /// <summary>
        /// Gets a value indicating whether the Current Tachograph type is a "Radio style" model.
        /// m3,m3ex,v3,v3ex
        /// </summary>
        public bool CurrentTachographIsRadioStyle
        {
            get
            {
                    return myDataProvider.CurrentTachographIsRadioStyle;

            }
        }

        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                // True for radio-style, MkIII DTCO, KMC or M1/N1 models, but DTCOV3 is excluded
                // even when it reports as radio style. This gates the whole write-back in the
                // speed-zeroed handler.
                return (myDataProvider.CurrentTachographIsRadioStyle || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_MkIIIDTCO || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_KMC || CurrentTachographIsM1N1) && (CurrentTacographTachoId != EnumSupportedTachographModel.Tachograph_DTCOV3);
            }
        }

        public bool CurrentTachographCanBeUpdatedWithWFactor
        {
            get
            {
                // Radio-style models other than DTCOV3, plus M1/N1. For example, a radio-style
                // DTCOV3 gets false, while an M1/N1 unit gets true whatever its style.
                return (myDataProvider.CurrentTachographIsRadioStyle && CurrentTacographTachoId != EnumSupportedTachographModel.Tachograph_DTCOV3) || CurrentTachographIsM1N1;
            }
        }

        public bool CurrentTachographCanBeUpdatedWithKFactor
        {
            get
            {
                // Every model qualifies except the six listed and M1/N1. Because of this, an M1/N1
                // unit receives a W factor but never a K factor.
                return !(CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_EuroV
                    || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_EuroIVA
                    || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_ANTT
                    || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_French2400x
                    || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_DTCOV3
                    || CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_MkIIIDTCO_Plus
                    || CurrentTachographIsM1N1);
            }
        }

        public bool CurrentTachographCanBeUpdatedWithLFactor
        {
            get
            {
                // Same rule as the W factor check but without the M1/N1 case, so M1/N1 units never
                // receive an L factor.
                return myDataProvider.CurrentTachographIsRadioStyle && (CurrentTacographTachoId != EnumSupportedTachographModel.Tachograph_DTCOV3);

            }
        }

        public bool CurrentTachographIsM1N1
        {
            get
            {
                return CurrentTacographTachoId == EnumSupportedTachographModel.Tachograph_M1OrN1;

            }
        }

        public int MinLFactor
        {
            get { return myDataProvider.CurrentTacograph.LFactorMin; }
        }

        public int MaxLFactor
        {
            get { return myDataProvider.CurrentTacograph.LFactorMax; }
        }

        public string CurrentLanguageCultureCode
        {
            get { return myDataProvider.CurrentLanguageCultureCode; }
        }

        public EnumSupportedCountry MyCurrentCountryId
        {
            get
            {
                return myDataProvider.CurrentCountryId;
            }
        }

        public string MyRollingRoadType
        {
            get
            {
                return myDataProvider.CurrentRollingRoadDetails.RollingRoadName;
            }
        }

        /// <summary>
        /// ViewModel trigger proprety
        /// </summary>
        public bool ShowResults { get; set; }

        /// <summary>
        /// Not all countries support the printing of reports. When running in these modes we do not need to retrieve
        /// additional VIN or ECU information from the tachograph.
        /// </summary>
        public bool CountrySupportsPrinting
        {
            // Only the Netherlands counts as a printing country. That makes it the only country
            // for which VIN and ECU serial numbers are fetched after a run.
            get { return myDataProvider.CurrentCountryId == EnumSupportedCountry.Netherlands; }
        }

        /// <summary>
        /// VIN to store for printing
        /// </summary>
        public string TachoVIN { get; private set; }

        /// <summary>
        /// ECU serial number to store for printing
        /// </summary>
        public string TachoECUSerialNumber { get; private set; }

        public double LFactorCorrectionFactor
        {
            get
            
            {
                return _lFactorCorrectionFactor;
            }
            set
            {
                _lFactorCorrectionFactor = value;
            }
        }

        /// <summary>
        /// Tracking value for EU S5 model to trigger LFactor calculation even if the value is the same as previous run end.
        /// This is required due to efforts to reduce traffict during run, this is also reported by the tacho.
        /// 
        /// Details - because the ignition initialisation packet is the same for end and start of run trigger, and because we retain
        /// that response to reduce traffic in the relevent curves with a special case for kline, the tracking value doesn't
        /// update, therefore LFactorCalculation is not triggered.
        /// </summary>
        public double LFactorTrackValue { get; set; }

        public bool VehicleHasDualAxle { get; set; }

        #region Public
        /// <summary>
        /// Manual entry path for the L factor, valid only before any axle choice is acted on. It
        /// moves straight to the same state that the LFactorCalculated event sets, so the run then
        /// only needs the W factor.
        /// </summary>
        public void SetLFactor(ushort lFactor)
        {
            if (myState != EnumRollingRoadFenmerexState.WaitingForAxleChoice)
            {
                throw new InvalidOperationException("Attempting to SetLFactor when Model not in WaitingForAxleChoice state.");
            }
            myLFactor = lFactor;
            myState = EnumRollingRoadFenmerexState.LFactorCalculationAborted;
        }

        /// <summary>
        /// Alternative to SetLFactor: it leaves the L factor to be measured by the run.
        /// </summary>
        public void MustCalcLFactor()
        {
            if (myState != EnumRollingRoadFenmerexState.WaitingForAxleChoice)
            {
                throw new InvalidOperationException("Attempting to MustCalcLFactor when Model not in WaitingForAxleChoice state.");
            }
            myState = EnumRollingRoadFenmerexState.LFactorCalc;
        }

        /// <summary>
        /// Start LFactor and/or Wfactor test calculations
        /// This method assumes someone else has optained the comms port and has created a valid Kline connetion or will call
        /// StartRollingRoad will call opensessin
        /// In either case call stop comms resources when done
        /// </summary>
        public void StartFenmerexRollingRoadTestCalculations()
        {
            // Valid only after SetLFactor or MustCalcLFactor. A second call after the W factor has
            // arrived throws, because the state has moved on.
            if (myState != EnumRollingRoadFenmerexState.LFactorCalc && myState != EnumRollingRoadFenmerexState.LFactorCalculationAborted)
            {
                throw new InvalidOperationException("Attempting to StartFenmerexRollingRoadTestCalculations when Model not in correct state." + myState);
            }

            // With a manual L factor, the shared thread states are advanced one step before the
            // helper starts. With a calculated L factor, the run begins at its first step.
            if (myState == EnumRollingRoadFenmerexState.LFactorCalculationAborted)
            {
                myThreadStates.MoveToNextStep();
            }
            // The rolling road's K factor is cast to uint for the helper. The correction factor
            // and dual-axle flag must be set before this call, because they are passed by value
            // here.
            myCommsHelper.StartFenmerexRollingRoadTestCalculations(
                myThreadStates,
                (uint)myDataProvider.CurrentRollingRoadKFactor,
                LFactorCorrectionFactor,
                VehicleHasDualAxle,
                myDataProvider);
        }

        /// <summary>
        /// Start the test but just go till speed zero
        /// </summary>
        public void StartFenmerexRollingRoadTestZeroSpeedWait()
        {
            Trace.WriteLine("StartFenmerexRollingRoadTestZeroSpeedWait()");
            // Requires the state that WFactorCalculated sets, so it can only follow a run that has
            // already reported a W factor.
            if (myState != EnumRollingRoadFenmerexState.WFactorCalc)
            {
                throw new InvalidOperationException("Attempting to StartFenmerexRollingRoadTestZeroSpeedWait when Model not in correct state.");
            }
            myCommsHelper.StartFenmerexRollingRoadTestZeroSpeedWait();
        }

        public ushort StartLFactorCalulation(double d)
        {
            return 0;
        }

        /// <summary>
        /// Call to signify you are out of the rolling road method,, this method will stop comms and set default session
        /// This method will throw an exception if it fails to stop and set, in which case resources cannot safely
        /// continue, restart app
        /// </summary>
        public void CleanUpFenmerexRollingRoad()
        {
        // Cancels the helper's threads and detaches only the speed-zeroed handler, then clears the
        // factors. The state field is left unchanged. UpdateDelagates must run before another run
        // can trigger the write-back.
        Trace.WriteLine(string.Format("CleanUpFenmerexRollingRoad() - CancelRollingRoadThreads"));
            myCommsHelper.CancelRollingRoadThreads();
            myCommsHelper.SpeedZeroed -= new EventHandler(myCommsHelper_SpeedZeroed);
            myThreadStates.ResetState();
            myLFactor = 0;
            myWFactor = 0;
            myKFactor = 0;
            mySwitchSettings = null;
        }

        public void UpdateDelagates()
        {
            // Removing first, then adding, keeps exactly one subscription. Removing a handler that
            // is not attached does nothing, and equal delegates for the same method and target
            // match on removal.
            myCommsHelper.SpeedZeroed -= new EventHandler(myCommsHelper_SpeedZeroed);
            myCommsHelper.SpeedZeroed += new EventHandler(myCommsHelper_SpeedZeroed);
        }

        public void UpdateCustomStates(ThreadStates myStates)
        {
            throw new NotSupportedException();
        }

        public void StartFenmerexRollingRoadPortugueseTest()
        {
            throw new NotSupportedException();
        }

        public virtual void InitiateComms()
        {
                // Opens comms read-only. On failure it releases the helper's resources and returns
                // without throwing, so callers cannot tell that it failed from this method.
                if (!myCommsHelper.InitiateComms(false))
                {
                    myCommsHelper.StopCommsResources();
                }
        }

        /// <summary>
        /// Call to signify you are out of the check calibration method,, this method will stop comms and set default session
        /// </summary>
        public void StopCommsResources()
        {
            // Unlike InitiateComms, a failed stop is raised as a communication exception carrying
            // the current tachograph type.
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.UnknownOemError, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId, SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        public int GetCalculatedKFactor()
        {
            // Any state declared at or after LFactorCalculationAborted passes. Reading the K
            // factor before a W factor arrives derives it from a W factor of 0.
            if (myState < EnumRollingRoadFenmerexState.LFactorCalculationAborted)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state." + myState);
            }

            // The K factor is derived lazily from the W factor and cached together with the switch
            // settings. A derived value of 0 is treated as "not computed" and is recalculated on
            // every call.
            if (myKFactor == 0)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    Applications.Programmer.BL.Interfaces.Info.IDILInformation dilInfo = myDilHelper.DILcalculate(myDataProvider, myWFactor, false);

                    // The DIL calculation's K factor goes through a ushort cast. Unless the build
                    // enables checked arithmetic, values above 65535 keep only their low 16 bits.
                    myKFactor = (ushort)dilInfo.KFactor;
                    mySwitchSettings = dilInfo.SwitchSetting;
                }
                else
                {
                    // There are no DIL switches on the tacho, so the K factor should be 
                    // equal to the W factor.
                    myKFactor = (ushort)myWFactor;
                    // Example: with no DIL switches and a W factor of 8000, the K factor becomes
                    // 8000 and the switch array is empty rather than null, so GetDilSwitchSettings
                    // will not recompute.
                    mySwitchSettings = new bool[0];
                }
            }

            return myKFactor;
        }


        public int GetCalculatedLFactor()
        {
            if (myState < EnumRollingRoadFenmerexState.LFactorCalculationAborted)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedLFactor when Model not in correct state." + myState);
            }

            return myLFactor;
        }

        public int GetCalculatedWFactor()
        {
            // The W factor is readable only once the WFactorCalc state or a later one is reached.
            // The L factor is readable earlier, from LFactorCalculationAborted.
            if (myState < EnumRollingRoadFenmerexState.WFactorCalc)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedWFactor when Model not in correct state.");
            }

            return myWFactor;
        }

        public bool[] GetDilSwitchSettings()
        {
            if (myState < EnumRollingRoadFenmerexState.LFactorCalculationAborted)
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
            }

            // Mirrors GetCalculatedKFactor from the other side. With DIL switches, one
            // DILcalculate call fills both caches. Without them, only the switch array is set and
            // the K factor stays as it was.
            if (mySwitchSettings == null)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    Applications.Programmer.BL.Interfaces.Info.IDILInformation dilInfo = myDilHelper.DILcalculate(myDataProvider, myWFactor, false);

                    myKFactor = (ushort)dilInfo.KFactor;
                    mySwitchSettings = dilInfo.SwitchSetting;
                }
                else
                {
                    mySwitchSettings = new bool[0];
                }
            }

            return mySwitchSettings;
        }

        public int StoreCalculatedKFactor()
        {
            // The programmer data provider is resolved from the IoC container on each call, and
            // the cached K factor is passed as it stands. That value is 0 unless
            // GetCalculatedKFactor or GetDilSwitchSettings has run since the last W factor.
            return IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor(myKFactor);
        }


        public virtual void SendResultsToTachograph()
        {
            // Writes whichever of the W, K and L factors the model supports, in that order. Any
            // failure stops comms and throws, leaving later factors unsent. On success, comms stay
            // open for the caller to close.
            ITachoType myTachograph = myDataProvider.CurrentTacograph;

            EnumErrorCode result = EnumErrorCode.NoError;
            bool tachoUpdated = false;


            // K-line tachographs need a programming session and fingerprint before writing. M1/N1
            // is exempt even when it uses K-line, and non-K-line models skip straight to the
            // writes.
            if (myTachograph.KLine && myTachograph.TachoId != EnumSupportedTachographModel.Tachograph_M1OrN1)
            {
                result = myCommsHelper.StartKlineProgrammingSession();
                if (result == EnumErrorCode.NoError)
                {
                    result = myCommsHelper.WriteKlineFingerprint(myTachograph);
                }
            }

            if (result == EnumErrorCode.NoError)
            {
                if (CurrentTachographCanBeUpdatedWithWFactor)
                {
                    try
                    {
                        // A thrown error or a false result both release comms before the exception
                        // leaves, so the helper is not left holding an open session.
                        tachoUpdated = myCommsHelper.SendWFactorToTachograph(myTachograph, myWFactor);
                    }
                    catch (Exception)
                    {
                        myCommsHelper.StopCommsResources();
                        throw;
                    }

                    if (!tachoUpdated)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.UnknownOemError, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }
                if (CurrentTachographCanBeUpdatedWithKFactor)
                {
                    try
                    {
                        // Sends the cached K factor, which is not derived here. If no getter has
                        // filled it since the last W factor, 0 is sent.
                        tachoUpdated = myCommsHelper.SendKFactorToTachograph(myTachograph, myKFactor);
                    }
                    catch (Exception)
                    {
                        myCommsHelper.StopCommsResources();
                        throw;
                    }

                    if (!tachoUpdated)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.UnknownOemError, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }
                if (CurrentTachographCanBeUpdatedWithLFactor)
                {
                    try
                    {
                        tachoUpdated = myCommsHelper.SendLFactorToTachograph(myTachograph, myLFactor);
                    }
                    catch (Exception)
                    {
                        myCommsHelper.StopCommsResources();
                        throw;
                    }

                    if (!tachoUpdated)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.UnknownOemError, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }
            }
            else
            {
                // Reached only when the session or fingerprint step failed. The helper's actual
                // error code is passed on, unlike the generic code used for the write failures.
                myCommsHelper.StopCommsResources();
                throw new SyleliaCommunicationException("Unable to start comms or set session", result, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId });
            }
        }

        private bool SendKFactorToTachograph()
        {
            // Sends the cached K factor to the provider's current tachograph and returns the
            // helper's flag. It does not stop comms on failure.
            return myCommsHelper.SendKFactorToTachograph(myDataProvider.CurrentTacograph, myKFactor);
        }

        internal void myCommsHelper_LFactorCalculated(object sender, Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            // A calculated L factor leads to the same state as a manual SetLFactor. The pulse
            // count is narrowed to ushort before it is stored and published.
            myState = EnumRollingRoadFenmerexState.LFactorCalculationAborted;
            myLFactor = (ushort)e.PulseCount;
            EA.Publish(new RollingRoadLFactorCalculatedMessage(myLFactor, true));
        }

        internal void myCommsHelper_WFactorCalculated(object sender, Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            // A new W factor clears the cached K factor and switch settings, so the lazy getters
            // recompute them from this value instead of a previous run's.
            myState = EnumRollingRoadFenmerexState.WFactorCalc;
            myWFactor = e.PulseCount;
            myKFactor = 0;
            mySwitchSettings = null;
            EA.Publish(new RollingRoadWFactorCalculatedMessage(myWFactor));
        }

        private void myCommsHelper_SpeedZeroed(object sender, EventArgs e)
        {
            // The run is first marked as succeeded. If the model cannot be updated, the handler
            // stops here, comms stay open and no message is published.
            myState = EnumRollingRoadFenmerexState.RunSucceeded;
            if (CurrentTachographCanBeUpdated)
            {

                // Any exception from the write-back, the VIN read or the final stop propagates to
                // whatever raised the event. The state then stays at RunSucceeded and no
                // parameters-sent message is published.
                SendResultsToTachograph();

                // ShowResults is set only after all supported factors were written. The printing
                // data below is read before comms are closed, while the session is still
                // available.
                ShowResults = true;

                if (CountrySupportsPrinting)
                {
                    GetVINandECUInfoFromTachograph();
                }

                if (!myCommsHelper.StopCommsResources())
                {
                    throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.UnknownOemError, new SyleliaAppExtendedExceptionInfo { TachoType = CurrentTacographTachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                }

                // This state and its message are reached only after a successful write and a
                // successful stop of comms.
                myState = EnumRollingRoadFenmerexState.FenmerexRollingRodParametersSent;
                EA.Publish(new RollingRoadParametersSentMessage());
            }

        }

        public virtual void GetVINandECUInfoFromTachograph()
        {
            // Only radio-style units are queried. For other models both properties keep their
            // previous values, which are null on a fresh instance.
            if (CurrentTachographIsRadioStyle)
            {
                TachoVIN = myCommsHelper.GetVINFromTachograph(myDataProvider.CurrentTacograph);
                TachoECUSerialNumber = myCommsHelper.GetECUSerialNumberFromTachograph(myDataProvider.CurrentTacograph);
            }
        }

        #endregion

        /// <summary>
        /// Do all clean-up for members owned by object that must be explicitly freed, in the
        /// context of a DisposeableObject
        /// </summary>
        override protected void DisposeOfManagedObjects()
        {
            // Disposes the comms helper, logs the inner exception of any failure and rethrows it.
            // Base clean-up runs only when the helper disposes without throwing.
            try
            {
                myCommsHelper.Dispose();
            }
            catch (Exception e)
            {
                Trace.WriteLine("DisposeOfManagedObjects() - " + e.InnerException);
                throw;
            }
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Do all potential exception throwing memory free operations which cannot
        /// be done in finalisers in the context of DisposeableObject
        /// </summary>
        override protected void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
