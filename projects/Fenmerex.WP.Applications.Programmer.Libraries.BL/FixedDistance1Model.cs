using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Caliburn.Micro;


namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// This is the model for the Fixed Distance 
    /// </summary>
    public class FixedDistance1Model :
        DisposableObject,
        IFixedDistance1Model,
        IFixedDistanceControllerModel
    {
        #region Private fields

        /// <summary>
        /// The minimum distance.
        /// </summary>
        private const int MyMinDistance = 0;

        /// <summary>
        /// The maximum distance.
        /// </summary>
        private const int MyMaxDistance = 999;

        /// <summary>
        /// The millimetres in kilometre.
        /// </summary>
        private const int MillimetresInKilometre = 1000000;

        /// <summary>
        /// The millimetres in metre.
        /// </summary>
        private const int MillimetresInMetre = 1000;

        /// <summary>
        /// The data provider.
        /// </summary>
        protected ISettingsDataProvider myDataProvider;

        /// <summary>
        /// The comms helper.
        /// </summary>
        protected IFixedDistance1ModelCommsHelper myCommsHelper;

        /// <summary>
        /// The dil helper.
        /// </summary>
        private IDILHandlerModel myDilHelper;

        /// <summary>
        /// The current country id.
        /// </summary>
        private EnumSupportedCountry myCurrentCountryId;

        /// <summary>
        /// The current language id.
        /// </summary>
        private EnumSupportedLanguage myCurrentLanguageId;

        /// <summary>
        /// The current language culturecode.
        /// </summary>
        private string myCurrentLanguageCultureCode;

        /// <summary>
        /// The state.
        /// </summary>
        private EnumFixedDistance1State myState;

        /// <summary>
        /// The number of runs.
        /// </summary>
        private int myNumberOfRuns;

        /// <summary>
        /// The track length.
        /// </summary>
        private int myTrackLength;

        /// <summary>
        /// The current run.
        /// </summary>
        private byte myCurrentRun;

        /// <summary>
        /// The reverse flag.
        /// </summary>
        private bool myReverseFlag;

        /// <summary>
        /// The run metrics.
        /// </summary>
        private List<FixedDistance1RunMetric> myRunMetrics;

        /// <summary>
        /// The existing w factor.
        /// </summary>
        private int myExistingWFactor;

        /// <summary>
        /// The average w factor.
        /// </summary>
        protected int myAverageWFactor;

        /// <summary>
        /// The calculated k factor.
        /// </summary>
        protected int myCalculatedKFactor;

        /// <summary>
        /// The switch settings.
        /// </summary>
        private bool[] mySwitchSettings;

        /// <summary>
        /// The run tolerance.
        /// </summary>
        private double myRunTolerance;

        /// <summary>
        /// Occurs when the state changes.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Thread states for stopping PulseCapture threads
        /// </summary>
        private readonly ThreadStates myPulseCaptureThreadStates = new ThreadStates(new List<int> { 5, 6, 8 });

        #endregion

        /// <summary>
        /// Initialises a new instance of the <see cref="FixedDistance1Model"/> class.
        /// </summary>
        /// <param name="dataProvider">
        /// The data provider.
        /// </param>
        /// <param name="commsHelper">
        /// The comms helper.
        /// </param>
        /// <param name="dilHelper">
        /// The dil helper.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="dataProvider"/> is <see langword="null"/>.</para>
        /// <para>- or - </para>
        /// <para><paramref name="commsHelper"/> is <see langword="null"/>.</para>
        /// <para>- or - </para>
        /// <para><paramref name="dilHelper"/> is <see langword="null"/>.</para>
        /// </exception>
        public FixedDistance1Model(
            ISettingsDataProvider dataProvider,
            IFixedDistance1ModelCommsHelper commsHelper,
            IDILHandlerModel dilHelper)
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

            this.myDataProvider = dataProvider;
            this.myCommsHelper = commsHelper;
            this.myDilHelper = dilHelper;
            // State is reset before the event subscriptions, so events never see metrics that have
            // not been initialised.
            this.ResetState();

            this.myCommsHelper.Point1PulseReceived += this.myCommsHelper_Point1PulseReceived;
            this.myCommsHelper.Point2FinalPulseMessageOfDriveReceived += this.myCommsHelper_Point2FinalPulseMessageOfDriveReceived;
            this.myCommsHelper.Point2PulseReceived += this.myCommsHelper_Point2PulseReceived;
        }

        /// <summary>
        /// Gets TrackLength.
        /// </summary>
        public int TrackLength
        {
            get { return this.myTrackLength; }
        }

        /// <summary>
        /// Gets RunTolerance.
        /// </summary>
        public double RunTolerance
        {
            get { return this.myRunTolerance; }
        }

        /// <summary>
        /// Gets CurrentLanguageCultureCode.
        /// </summary>
        public string CurrentLanguageCultureCode
        {
            get { return this.myCurrentLanguageCultureCode; }
        }

        /// <summary>
        /// Gets a value indicating whether SwapPoints.
        /// </summary>
        public bool SwapPoints
        {
            get { return this.myReverseFlag; }
        }

        /// <summary>
        /// Gets Distance 1.
        /// </summary>
        public int Distance1
        {
            // This reads the current run's metric. When all runs are complete it reads run 0.
            get { return this.myRunMetrics[this.myCurrentRun].Distance1; }
        }

        /// <summary>
        /// Gets Distance 2.
        /// </summary>
        public int Distance2
        {
            get { return this.myRunMetrics[this.myCurrentRun].Distance2; }
        }

        /// <summary>
        /// Gets CurrentState.
        /// </summary>
        public EnumFixedDistance1State CurrentState
        {
            get { return this.myState; }
        }

        /// <summary>
        /// Gets WFactors.
        /// </summary>
        public List<int> WFactors
        {
            get
            {
                var returnValue = new List<int>();
                foreach (FixedDistance1RunMetric item in this.myRunMetrics)
                {
                    returnValue.Add(item.WFactor);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Gets CurrentRun.
        /// </summary>
        public int CurrentRun
        {
            get { return this.myCurrentRun; }
        }

        /// <summary>
        /// Gets a value indicating whether CurrentTachographHasDilSwitches.
        /// </summary>
        public bool CurrentTachographHasDilSwitches
        {
            get { return this.myDataProvider.CurrentTachographHasDilSwitches; }
        }

        /// <summary>
        /// Gets a value indicating whether CurrentTachographCanBeUpdated.
        /// </summary>
        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                // Update is allowed for radio-style tachographs and for the two named DTCO
                // variants, but the Mechcal variant is always excluded, even when it reports as
                // radio style.
                return (this.myDataProvider.CurrentTachographIsRadioStyle ||
                    this.myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.DTCO1381V02_Electromech ||
                    this.myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.DTCO1381V05) &&
                    this.myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.DTCO1381V031_Mechcal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether CurrentTachographCanBeUpdatedWithWFactor.
        /// </summary>
        public bool CurrentTachographCanBeUpdatedWithWFactor
        {
            get { return this.myDataProvider.CurrentTachographIsRadioStyle; }
        }

        /// <summary>
        /// Gets a value indicating whether CurrentTachographCanBeUpdatedWithKFactor.
        /// </summary>
        public bool CurrentTachographCanBeUpdatedWithKFactor
        {
            get
            {
                bool returnValue;
                // These listed models never accept a K factor write. Every other model, including
                // unknown ones, is treated as able to accept it.
                switch (this.myDataProvider.CurrentTacographTachoId)
                {
                    case EnumSupportedTachographModel.DTCO1381V01_Electronic:
                    case EnumSupportedTachographModel.DTCO1381V01_Electromech:
                    case EnumSupportedTachographModel.DTCO1381V12:
                    case EnumSupportedTachographModel.DTCO1381V031_Electronic:
                    case EnumSupportedTachographModel.DTCO1381V13:
                        returnValue = false;
                        break;
                    default:
                        returnValue = true;
                        break;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Gets MinWFactor.
        /// </summary>
        public int MinWFactor
        {
            get { return this.myDataProvider.CurrentTacograph.WFactorMin; }
        }

        /// <summary>
        /// Gets MaxWFactor.
        /// </summary>
        public int MaxWFactor
        {
            get { return this.myDataProvider.CurrentTacograph.WFactorMax; }
        }

        /// <summary>
        /// Gets MinDistance.
        /// </summary>
        public int MinDistance
        {
            get { return MyMinDistance; }
        }

        /// <summary>
        /// Gets MaxDistance.
        /// </summary>
        public int MaxDistance
        {
            get { return MyMaxDistance; }
        }

        private bool showResults = false;
        public bool ShowResults {
            get => showResults;
            set => showResults = value;
        }

        #region Public Methods

        /// <summary>
        /// Signals that the current step has been completed.
        /// </summary>
        public void StopStepCompleted()
        {
            switch (this.myState)
            {
                case EnumFixedDistance1State.WaitingForStep:
                    // The state is set before waiting for the pulse, because the
                    // Point1PulseReceived event overwrites it with TransmittingPoint1FinalMessage.
                    this.myState = EnumFixedDistance1State.WaitingForWPulse;
                    this.WaitForSingleWPulseCapture();
                    break;
                case EnumFixedDistance1State.TransmittingPoint1FinalMessage:
                    this.myState = EnumFixedDistance1State.AcceptingDistance1;
                    break;
                case EnumFixedDistance1State.Point2SchemeCalibrated:
                    // The shared thread states move on before the state changes. These same states
                    // were passed to StartWPulseCapture, which lets the capture threads step
                    // forward.
                    this.myPulseCaptureThreadStates.MoveToNextStep();
                    this.myState = EnumFixedDistance1State.WaitForStep2DistanceToBeInput;
                    break;
                case EnumFixedDistance1State.TransmittingPointTwoFinalMessage:
                    this.myState = EnumFixedDistance1State.AcceptingDistance2;
                    break;
                default:
                    throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }

            this.OnStateChanged(new EventArgs());
        }

        public void SetDistanceMeasured(int theDistanceMeasured)
        {
            // Distances are only accepted at the two points of a run, in millimetres from 0 to
            // 999. Which point is being entered is decided by the state, not by the caller.
            if (this.myState == EnumFixedDistance1State.AcceptingDistance1 || this.myState == EnumFixedDistance1State.AcceptingDistance2)
            {
                if (theDistanceMeasured < MyMinDistance || theDistanceMeasured > MyMaxDistance)
                {
                    throw new ArgumentOutOfRangeException("theDistanceMeasured");
                }

                if (this.myState == EnumFixedDistance1State.AcceptingDistance1)
                {
                    this.myRunMetrics[this.myCurrentRun].Distance1 = theDistanceMeasured;
                    // Point2SchemeCalibrated is set before the pulse capture starts, so pulse
                    // events raised by the capture always find the model already in the state that
                    // expects them.
                    this.myState = EnumFixedDistance1State.Point2SchemeCalibrated;
                    this.StartWPulseCapture();
                }
                else
                {
                    FixedDistance1RunMetric currentMetrics = this.myRunMetrics[this.myCurrentRun];
                    currentMetrics.Distance2 = theDistanceMeasured;
                    currentMetrics.WFactor = CalculateWFactor(currentMetrics.Distance1, currentMetrics.Distance2, currentMetrics.PulseCount, this.myTrackLength);

                    // Once Distance2 is accepted the run is complete, so the W factor is computed
                    // before the run index moves on. Distance1, Distance2 and PulseCount all read
                    // the current run, so incrementing first would store the value in the wrong
                    // metric.
                    this.myCurrentRun++;
                    // After the last run the index returns to 0. This keeps Distance1 and
                    // Distance2 readable, because an index equal to the run count would be out of
                    // range for myRunMetrics.
                    if (this.myCurrentRun == this.myNumberOfRuns)
                    {
                        this.myState = EnumFixedDistance1State.AllRunsComplete;
                        this.myCurrentRun = 0;
                    }
                    else
                    {
                        // Outside Switzerland the measuring points are swapped for each new run,
                        // so successive runs drive the track in opposite directions. Switzerland
                        // keeps the same direction for every run.
                        if (this.myCurrentCountryId != EnumSupportedCountry.Switzerland)
                        {
                            this.myReverseFlag = !this.myReverseFlag;
                        }

                        this.myState = EnumFixedDistance1State.WaitingForStep;
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Attempting to SetDistanceMeasured when Model not in correct state.");
            }

            this.OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Methods Set Existing W Factor 
        /// </summary>
        /// <param name="existingWFactor">
        /// The existing w factor.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The variable is out of range.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public void SetExistingWFactor(int existingWFactor)
        {
            if (this.myState != EnumFixedDistance1State.WaitingForExistingWFactor)
            {
                throw new InvalidOperationException("Attempting to SetExistingWFactor when Model not in correct state.");
            }

            // The range comes from the current tachograph, so a different tachograph model accepts
            // different values.
            if (existingWFactor < this.MinWFactor || existingWFactor > this.MaxWFactor)
            {
                throw new ArgumentOutOfRangeException("existingWFactor");
            }

            this.myExistingWFactor = existingWFactor;
            // Entering the existing W factor is the first step of the Swiss method. After it, the
            // flow continues exactly as for the other methods.
            this.myState = EnumFixedDistance1State.WaitingForStep;
        }

        /// <summary>
        /// Method Get Percentage Error.
        /// </summary>
        /// <returns>
        /// Int value of percentage Error.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public int GetPercentageError()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetPercentageError when Model not in correct state.");
            }

            return CalculatePercentageError(this.GetAveragedWFactor(), this.WFactors);
        }

        /// <summary>
        /// Method Get Averaged W Factor 
        /// </summary>
        /// <returns>
        /// The averaged w factor.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public int GetAveragedWFactor()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetAveragedWFactor when Model not in correct state.");
            }

            // The average is computed once, then cached. The run W factors cannot change while the
            // state is AllRunsComplete, so the cached value stays valid until ResetState.
            if (this.myAverageWFactor == int.MinValue)
            {
                this.myAverageWFactor = CalculateAverageWFactor(this.WFactors);
            }

            return this.myAverageWFactor;
        }

        /// <summary>
        /// Method Get Calculated K Factor.
        /// </summary>
        /// <returns>
        /// Int Type for Calculated KFactor.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public int GetCalculatedKFactor()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state.");
            }

            // The K factor and the switch settings are computed together from the same DIL
            // calculation, so whichever getter runs first fills in both.
            if (this.myCalculatedKFactor == int.MinValue)
            {
                if (this.myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation calculatePressed = this.myDilHelper.DILcalculate(this.myDataProvider, this.GetAveragedWFactor(), false);
                    this.myCalculatedKFactor = (int)calculatePressed.KFactor;
                    this.mySwitchSettings = calculatePressed.SwitchSetting;
                }
                else
                {
                    // Without DIL switches the K factor is the averaged W factor itself, and the
                    // switch settings become an empty array rather than null. The empty array
                    // stops GetDilSwitchSettings from recalculating.
                    this.myCalculatedKFactor = this.GetAveragedWFactor();
                    this.mySwitchSettings = new bool[0];  
                }
            }

            return this.myCalculatedKFactor;
        }

        /// <summary>
        /// Method Get Percentage Difference Error.
        /// </summary>
        /// <returns>
        /// The Double value of the percentage Different Error.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public double GetPercentageDifferenceError()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetPercentageDifferenceError when Model not in correct state.");
            }

            return CalculatePercentageDifferenceError(this.GetAveragedWFactor(), this.GetExistingWFactor());
        }

        /// <summary>
        /// Method Is W Factor Over Tolerance 
        /// </summary>
        /// <returns>
        /// bool value for Tolerance.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public bool IsWFactorOverTolerance()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to Check IsWFactorOverTolerance when Model not in correct state.");
            }

            return CheckWFactorOverTolerance(this.WFactors, this.myRunTolerance);
        }

        /// <summary>
        /// Method Get Existing W Factor.
        /// </summary>
        /// <returns>
        /// Int value of ExistingWFactor.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public int GetExistingWFactor()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetExistingWFactor when Model not in correct state.");
            }

            EnumFixedDistanceMethodType fixedDistanceMethodType = this.GetFixedDistanceMethodType();
            // The existing W factor is only captured in the Swiss flows, so in the other flows
            // this value would be meaningless.
            if (fixedDistanceMethodType != EnumFixedDistanceMethodType.Switzerland && fixedDistanceMethodType != EnumFixedDistanceMethodType.SwitzerlandRadioStyle)
            {
                throw new InvalidOperationException("Attempting to GetExistingWFactor when the FixedDistanceMethodType does not support this functionality.");
            }

            return this.myExistingWFactor;
        }

        /// <summary>
        /// Method Get DIL Switch Settings.
        /// </summary>
        /// <returns>
        /// The return value is the Swtich Settings.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The model is not in the correct state.
        /// </exception>
        public bool[] GetDilSwitchSettings()
        {
            if (this.myState != EnumFixedDistance1State.AllRunsComplete)
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
            }

            // Null means the settings have not been calculated yet. This path also sets the K
            // factor, so either getter may be called first.
            if (this.mySwitchSettings == null)
            {
                if (this.myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation calculatePressed = this.myDilHelper.DILcalculate(this.myDataProvider, this.GetAveragedWFactor(), false);
                    this.myCalculatedKFactor = (int)calculatePressed.KFactor;
                    this.mySwitchSettings = calculatePressed.SwitchSetting;
                }
                else
                {
                    // This branch leaves myCalculatedKFactor untouched. GetCalculatedKFactor later
                    // sees its marker still in place and sets it to the averaged W factor.
                    this.mySwitchSettings = new bool[0];  
                }
            }

            return this.mySwitchSettings;
        }

        /// <summary>
        /// Method Initial Communications.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">
        /// If a communications has failed.
        /// </exception>
        public virtual void InitiateComms()
        {
            Trace.WriteLine(this.GetType().Name + ".InitiateComms() : entered.");
            // For mechanical tachographs this call is made only for its effect on the data
            // provider. Its return value is ignored.
            if (this.myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Mechanical)
            {
                this.myDataProvider.CurrentSensorPulsesPerRev();
            }

            // QUARIREX and EFAS035 tachographs skip comms initiation here, so for them this method
            // never fails.
            if (this.myDataProvider.CurrentTacograph.TachoId != EnumSupportedTachographModel.QUARIREX &&
                this.myDataProvider.CurrentTacograph.TachoId != EnumSupportedTachographModel.EFAS035)
                if (!this.myCommsHelper.InitiateComms(false))
                {
                    throw new SyleliaCommunicationException(
                        "Unable to initiate tachograph comms",
                        EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                        new SyleliaAppExtendedExceptionInfo()
                        {
                            TachoType = this.myDataProvider.CurrentTacographTachoId,
                            Country = this.myDataProvider.CurrentCountryId,
                            SupportingData = "Unable to get exact error code due to code abstraction"
                        });
                }
        }

        /// <summary>
        /// Method Stop Communications Resources.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">
        /// If a communications has failed.
        /// </exception>
        public void StopCommsResources()
        {
            if (!this.myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException(
                    "Unable to stop comms or return to default session",
                    EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = this.myDataProvider.CurrentTacographTachoId,
                        Country = this.myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error code due to code abstraction"
                    });
            }
        }

        /// <summary>
        /// Method Get Existing W Factor From Tachograph
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">
        /// If a communications has failed.
        /// </exception>
        public virtual void GetExistingWFactorFromTachograph()
        {
            this.myExistingWFactor = this.myCommsHelper.GetExistingWFactorFromTachograph(this.myDataProvider.CurrentTacograph);
        }

        /// <summary>
        /// Method Send Result To Tachograph.
        /// </summary>
        /// <exception cref="SyleliaCommunicationException">
        /// If a communications has failed.
        /// </exception>
        public virtual void SendResultsToTachograph()
        {
            ITachoType currentTachograph = this.myDataProvider.CurrentTacograph;

            // The true argument is used for writing, whereas InitiateComms above passes false.
            if (!this.myCommsHelper.InitiateComms(true))
            {
                throw new SyleliaCommunicationException(
                    "Unable to start comms or set session type",
                    EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = this.myDataProvider.CurrentTacographTachoId,
                        Country = this.myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error code due to code abstraction"
                    });
            }

            bool result = false;

            if (this.CurrentTachographCanBeUpdatedWithWFactor)
            {
                try
                {
                    // This writes the average, which GetAveragedWFactor computes if it is not yet
                    // cached.
                    result = this.myCommsHelper.SendWFactorToTachograph(currentTachograph, this.GetAveragedWFactor());
                }
                catch (Exception ex)
                {
                    // Comms resources are released on every failure path before the error is
                    // raised again. `throw ex` resets the stack trace.
                    this.myCommsHelper.StopCommsResources();
                    throw ex;
                }

                if (!result)
                {
                    this.myCommsHelper.StopCommsResources();
                    throw new SyleliaCommunicationException(
                    "Unable to stop comms or return to default session",
                    EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = this.myDataProvider.CurrentTacographTachoId,
                        Country = this.myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error code due to code abstraction"
                    });
                }
            }

            // Both the W factor and the K factor may be written in one session. `result` is
            // reused, so a K factor write replaces the W factor outcome.
            if (this.CurrentTachographCanBeUpdatedWithKFactor)
            {
                try
                {
                    // This writes the K factor, which GetCalculatedKFactor computes if it is not
                    // yet cached.
                    result = this.myCommsHelper.SendKFactorToTachograph(currentTachograph, this.GetCalculatedKFactor());
                }
                catch (Exception ex)
                {
                    this.myCommsHelper.StopCommsResources();
                    throw ex;
                }

                if (!result)
                {
                    this.myCommsHelper.StopCommsResources();
                    throw new SyleliaCommunicationException(
                    "Unable to stop comms or return to default session",
                    EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = this.myDataProvider.CurrentTacographTachoId,
                        Country = this.myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error code due to code abstraction"
                    });
                }
            }

            // The final stop is checked separately, so a failure to return to the default session
            // still raises an error even after successful writes.
            if (!this.myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException(
                    "Unable to stop comms or return to default session",
                    EnumErrorCode.AppSW_E_PM_10_Generic_Code,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = this.myDataProvider.CurrentTacographTachoId,
                        Country = this.myDataProvider.CurrentCountryId,
                        SupportingData = "Unable to get exact error code due to code abstraction"
                    });
            }
        }

        /// <summary>
        /// Method Store Calculated K Factor.
        /// </summary>
        /// <returns>
        /// The result of storing the k factor.
        /// </returns>
        public int StoreCalculatedKFactor()
        {
            // The K factor is narrowed to ushort, so values outside 0 to 65535, including the
            // int.MinValue "not calculated" marker, wrap around.
            return IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor((ushort)this.myCalculatedKFactor);
        }

        #endregion

        #region Static calculator methods

        /// <summary>
        /// Method Calculate W Factor.
        /// </summary>
        /// <param name="distance1">
        /// The first distance.
        /// </param>
        /// <param name="distance2">
        /// The second distance.
        /// </param>
        /// <param name="pulseCount">
        /// The pulse count.
        /// </param>
        /// <param name="trackLength">
        /// The track length.
        /// </param>
        /// <returns>
        /// Int value of the WFactor.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The argument is out of range.
        /// </exception>
        internal static int CalculateWFactor(int distance1, int distance2, int pulseCount, int trackLength)
        {
            if (distance1 < 0)
            {
                throw new ArgumentOutOfRangeException("distance1");
            }

            if (distance2 < 0)
            {
                throw new ArgumentOutOfRangeException("distance2");
            }

            if (pulseCount < 0)
            {
                throw new ArgumentOutOfRangeException("pulseCount");
            }

            if (trackLength < 0)
            {
                throw new ArgumentOutOfRangeException("trackLength");
            }

            // Track length arrives in metres and the pulse distances in millimetres, so the track
            // length is scaled before they are combined. A track length that is too large
            // overflows the int multiplication silently, because there is no checked context.
            trackLength *= MillimetresInMetre;
            // The measured run distance is the track length, minus the overshoot at point one,
            // plus the overshoot at point two. For example, a 40 m track with Distance1 = 120 and
            // Distance2 = 80 gives 40000 - 120 + 80 = 39960 mm.
            trackLength = trackLength - distance1 + distance2;
            // A zero effective length would divide by zero below, so the result is 0 pulses per km
            // instead. A negative effective length is not caught here and gives a negative W
            // factor.
            if (trackLength == 0)
            {
                return 0;
            }

            // This is pulses per kilometre: (1,000,000 / length in mm) * pulses. For example,
            // 1,000,000 / 39960 * 31968 ≈ 800000 (25.025... * 31968), rounded to an int. Float
            // precision limits the accuracy for large pulse counts.
            float calculation = ((float)MillimetresInKilometre / trackLength) * pulseCount;
            return (int)Math.Round(calculation);
        }

        /// <summary>
        /// Method Calculate Average W Factor.
        /// </summary>
        /// <param name="wFactors">
        /// List of WFactors.
        /// </param>
        /// <returns>
        /// Int value of the WFactors.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="wFactors"/> is <see langword="null"/>.
        /// </exception>
        internal static int CalculateAverageWFactor(List<int> wFactors)
        {
            if (wFactors == null)
            {
                throw new ArgumentNullException("wFactors");
            }

            // An empty list averages to 0 instead of dividing by zero.
            if (wFactors.Count == 0)
            {
                return 0;
            }

            int sum = 0;
            foreach (int item in wFactors)
            {
                sum += item;
            }

            // The sum is an int accumulated without a check. For example, 799 + 801 + 800 = 2400,
            // and 2400 / 3 = 800.
            float calculation = (float)sum / wFactors.Count;
            return (int)Math.Round(calculation);
        }

        /// <summary>
        /// Method Calculate Percentage Error.
        /// </summary>
        /// <param name="averageWFactor">
        /// The average w factor.
        /// </param>
        /// <param name="wFactors">
        /// List of wFactors.
        /// </param>
        /// <returns>
        /// Int value of the Percentage Error.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="averageWFactor"/> is negative.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="wFactors"/> is <see langword="null"/>.
        /// </exception>
        internal static int CalculatePercentageError(int averageWFactor, List<int> wFactors)
        {
            if (averageWFactor < 0)
            {
                throw new ArgumentOutOfRangeException("averageWFactor");
            }

            if (wFactors == null)
            {
                throw new ArgumentNullException("wFactors");
            }

            // A zero average would divide by zero, so 0% error is reported.
            if (averageWFactor == 0)
            {
                return 0;
            }

            if (wFactors.Count == 0)
            {
                return 0;
            }

            // Sorting puts the smallest and largest W factors at the ends, so the deviation is the
            // full spread. For example, factors 790, 800, 810 with an average of 800 give 20 / 800
            // * 100 = 2.5, which rounds to 2 (banker's rounding). This sorts the caller's list in
            // place; the WFactors property returns a new list each time.
            wFactors.Sort();
            // This is the spread between the smallest and largest run factor. It is not the
            // deviation from the average.
            int deviation = Math.Abs(wFactors[0] - wFactors[wFactors.Count - 1]);
            float calculation = ((float)deviation / averageWFactor) * 100;

            return (int)Math.Round(calculation);
        }

        /// <summary>
        /// Method Calculate Percentage Difference Error.
        /// </summary>
        /// <param name="averageWFactor">
        /// The Average w factor.
        /// </param>
        /// <param name="existingWFactor">
        /// The existing w factor.
        /// </param>
        /// <returns>
        /// Double value of the Percentage Difference.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// An argument is negative.
        /// </exception>
        internal static double CalculatePercentageDifferenceError(int averageWFactor, int existingWFactor)
        {
            if (averageWFactor < 0)
            {
                throw new ArgumentOutOfRangeException("averageWFactor");
            }

            if (existingWFactor < 0)
            {
                throw new ArgumentOutOfRangeException("existingWFactor");
            }

            // A zero average would divide by zero, so 0% difference is reported. The result is not
            // rounded, unlike CalculatePercentageError. For example, an average of 800 against an
            // existing value of 780 gives 2.5.
            if (averageWFactor == 0)
            {
                return 0;
            }

            int difference = Math.Abs(averageWFactor - existingWFactor);
            float percentage = ((float)difference / averageWFactor) * 100;

            return percentage;
        }

        /// <summary>
        /// Method Check W Factor Over Tolerance.
        /// </summary>
        /// <param name="wFactors">
        /// List of WFactors.
        /// </param>
        /// <param name="myFixedDistanceTolerance">
        /// The fixed distance tolerance.
        /// </param>
        /// <returns>
        /// True if any two w factors differ by more than the tolerance.
        /// </returns>
        internal static bool CheckWFactorOverTolerance(List<int> wFactors, double myFixedDistanceTolerance)
        {
            // With no runs there is nothing to compare, so the result is reported as within
            // tolerance.
            if (wFactors.Count == 0)
            {
                return false;
            }

            // After sorting, each pair with j >= i compares a larger or equal value against the
            // smaller one. The difference is therefore always taken relative to the smaller W
            // factor of the pair.
            wFactors.Sort();

            for (int i = 0; i < wFactors.Count; i++)
            {
                // Stored as a float so that the division below is done in floating point and not
                // as integer division.
                float wFactorReference = wFactors[i];
                for (int j = i; j < wFactors.Count; j++)
                {
                    int result = Math.Abs(wFactors[i] - wFactors[j]);
                    // A W factor of 0 makes this a division of 0 by 0, which gives NaN. A
                    // comparison with NaN is always false, so that pair never counts as over
                    // tolerance.
                    float divideResult = result / wFactorReference;
                    float result100 = divideResult * 100;

                    // The result is rounded to two decimal places before it is compared with the
                    // tolerance. For example, 800 against 810 gives 1.25, which fails a tolerance
                    // of 1.2 but passes 1.25.
                    double roundedResult = Math.Round(result100, 2);

                    if (roundedResult > myFixedDistanceTolerance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Method call to wait for single W Pulse Capture.
        /// </summary>
        private void WaitForSingleWPulseCapture()
        {
            this.myCommsHelper.WaitForSingleWPulseCapture();
        }

        /// <summary>
        /// Method call to start W Pulse Capture.
        /// </summary>
        private void StartWPulseCapture()
        {
            this.myCommsHelper.StartWPulseCapture(myPulseCaptureThreadStates);
        }

        /// <summary>
        /// Event Point one Pulse Received event from the tacho implementation.
        /// </summary>
        /// <param name="sender">
        /// The object calling the event.
        /// </param>
        /// <param name="e">
        /// The arguments being sent.
        /// </param>
        private void myCommsHelper_Point1PulseReceived(object sender, EventArgs e)
        {
            // These handlers run on whatever thread the comms helper raises its events from, so
            // StateChanged subscribers may be called off the UI thread.
            this.myState = EnumFixedDistance1State.TransmittingPoint1FinalMessage;
            this.OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Event of sending the final message from Point two from the tacho implementation.
        /// </summary>
        /// <param name="sender">
        /// The object calling the event.
        /// </param>
        /// <param name="e">
        /// The arguments being sent.
        /// </param>
        private void myCommsHelper_Point2FinalPulseMessageOfDriveReceived(object sender, EventArgs e)
        {
            // This only sets and announces the state. StopStepCompleted accepts
            // TransmittingPointTwoFinalMessage but not this state, so the step cannot be completed
            // from here.
            this.myState = EnumFixedDistance1State.TransmittedPointTwoFinalMessage;
            this.OnStateChanged(new EventArgs());
        }

        /// <summary>
        /// Event of getting the pulses from point two from the tacho implementation.
        /// </summary>
        /// <param name="sender">
        /// The object calling the event.
        /// </param>
        /// <param name="e">
        /// The arguments being sent.
        /// </param>
        private void myCommsHelper_Point2PulseReceived(object sender, PulseCountEventArgs e)
        {
            // The pulse count is stored against the current run before the state change. Distance2
            // is entered later and relies on this count for the W factor.
            this.myRunMetrics[this.myCurrentRun].PulseCount = e.PulseCount;
            this.myState = EnumFixedDistance1State.TransmittingPointTwoFinalMessage;
            this.OnStateChanged(new EventArgs());
        }


        /// <summary>
        /// Method Create Metrics.
        /// </summary>
        /// <returns>
        /// List of Metrics.
        /// </returns>
        private List<FixedDistance1RunMetric> CreateMetrics()
        {
            List<FixedDistance1RunMetric> returnValue = new List<FixedDistance1RunMetric>();

            for (int i = 0; i < this.myNumberOfRuns; i++)
            {
                returnValue.Add(new FixedDistance1RunMetric());
            }

            return returnValue;
        }

        /// <summary>
        /// Method for when the State changes.
        /// </summary>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void OnStateChanged(EventArgs e)
        {
            // The handler is copied before it is invoked, so an unsubscribe on another thread
            // cannot null it between the check and the call.
            EventHandler handler = this.StateChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Method Reset State.
        /// </summary>
        private void ResetState()
        {
            // All settings are copied once, so later changes in the data provider do not affect a
            // test that is already running.
            this.myNumberOfRuns = this.myDataProvider.FixedDistance1NumberOfRuns;
            this.myTrackLength = this.myDataProvider.FixedDistanceTrackLength;
            this.myCurrentCountryId = this.myDataProvider.CurrentCountryId;
            this.myCurrentLanguageId = this.myDataProvider.CurrentLanguageId;
            this.myCurrentLanguageCultureCode = this.myDataProvider.CurrentLanguageCultureCode;
            this.myRunTolerance = this.myDataProvider.FixedDistanceRunTolerance;
            this.myCurrentRun = 0;
            this.myReverseFlag = false;
            // The metrics are created after myNumberOfRuns is set, because CreateMetrics sizes the
            // list from it.
            this.myRunMetrics = this.CreateMetrics();
            this.myExistingWFactor = 0;
            // int.MinValue marks the average as "not yet calculated". GetAveragedWFactor and
            // GetCalculatedKFactor only compute their value while the field still holds this
            // marker.
            this.myAverageWFactor = Int32.MinValue;
            // The K factor shares the same "not yet calculated" marker, so a new reset forces both
            // values to be recomputed.
            this.myCalculatedKFactor = this.myAverageWFactor;

            // This must come after myCurrentCountryId is set, because the method type is derived
            // from it. Only the non-radio Swiss method asks for the existing W factor first.
            switch (this.GetFixedDistanceMethodType())
            {
                case EnumFixedDistanceMethodType.EC:
                    this.myState = EnumFixedDistance1State.WaitingForStep;
                    break;

                case EnumFixedDistanceMethodType.SwitzerlandRadioStyle:
                    this.myState = EnumFixedDistance1State.WaitingForStep;
                    break;

                case EnumFixedDistanceMethodType.Switzerland:
                    this.myState = EnumFixedDistance1State.WaitingForExistingWFactor;
                    break;

                case EnumFixedDistanceMethodType.Sweden:
                    this.myState = EnumFixedDistance1State.WaitingForStep;
                    break;

                case EnumFixedDistanceMethodType.Italy:
                    this.myState = EnumFixedDistance1State.WaitingForStep;
                    break;
                // Unknown method types fail during construction rather than leaving the state
                // unset.
                default:
                    throw new InvalidOperationException("Unsupported EnumFixedDistanceMethodType.");
            }
        }

        /// <summary>
        /// Method Get Fixed Distance Method Type.
        /// </summary>
        /// <returns>
        /// A Enum Fixed Distance Method Type.
        /// </returns>
        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            if (this.myCurrentCountryId == EnumSupportedCountry.Switzerland)
            {
                if (this.myDataProvider.CurrentTachographIsRadioStyle)
                {
                    return EnumFixedDistanceMethodType.SwitzerlandRadioStyle;
                }
                else
                    return EnumFixedDistanceMethodType.Switzerland;
            }
            else if (this.myCurrentCountryId == EnumSupportedCountry.Sweden)
            {
                return EnumFixedDistanceMethodType.Sweden;
            }
            else if (this.myCurrentCountryId == EnumSupportedCountry.Italy)
            {
                return EnumFixedDistanceMethodType.Italy;
            }
            else
                return EnumFixedDistanceMethodType.EC;
        }

        #region IDisposableObject Implementation

        /// <summary>
        /// The dispose of managed objects.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Nothing to do here dispose of managed members
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// The dispose of unmanaged objects.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // The comms helper is passed in, but this model disposes it. Its events are not
            // unsubscribed.
            this.myCommsHelper.Dispose();
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
