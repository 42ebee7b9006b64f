/*
 * Runs a fixed-distance measurement over several runs as a state machine. For each run it turns
 * two marker distances and a captured pulse count into a W-factor, then derives averages, spreads
 * and a K-factor that can be sent to a tachograph. Callers move the test forward through
 * StopStepCompleted, SetDistanceMeasured and, for EU non-radio tachographs, SetExistingWFactor
 * first. Pulse events from the comms helper move it through the waiting states. Per-run values
 * live in a list indexed by the current run, and result methods work only once the state is
 * Complete. Averages and the K-factor are computed lazily and cached in fields that the send and
 * store methods read directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Implements both model interfaces on one object, so every caller working through either
    /// interface shares the same state and run data.
    /// </summary>
    public class FixedDistance1ModelStub : DisposableObject, IFixedDistance1Model, IFixedDistanceControllerModel
    {
        #region Constants

        /// <summary>
        /// The Minimum valid Distance for this test in millimetres.
        /// </summary>
        private const int MyMinDistance = 0;

        /// <summary>
        /// The Maximum valid Distance for this test in millimetres.
        /// </summary>
        private const int MyMaxDistance = 999;

        /// <summary>
        /// Number of millimetres in a kilometre.
        /// </summary>
        private const int MillimetresInKilometre = 1000*1000;

        /// <summary>
        /// Number of millimetres in a metre.
        /// </summary>
        private const int MillimetresInMetre = 1000;
        
        #endregion

        #region Data members

        /// <summary>
        /// Source of tachograph, country, language and test settings. Tachograph capability flags
        /// are read from it live on each property call, while run count, track length, country and
        /// language are copied once by ResetState.
        /// </summary>
        protected ISettingsDataProvider myDataProvider;
        /// <summary>
        /// Captures pulses and talks to the tachograph, and raises the three pulse events this
        /// model subscribes to in the constructor. This model disposes it in
        /// DisposeOfUnmanagedObjects.
        /// </summary>
        protected IFixedDistance1ModelCommsHelper myCommsHelper;
        /// <summary>
        /// Turns the averaged W-factor into a K-factor and DIL switch settings for tachographs that
        /// have DIL switches.
        /// </summary>
        private IDILHandlerModel myDilHelper;

        /// <summary>
        /// Snapshot taken by ResetState. It decides the method type and whether the transducer side
        /// alternates between runs.
        /// </summary>
        private EnumSupportedCountry myCurrentCountryId;
        private EnumSupportedLanguage myCurrentLanguageId;
        private string myCurrentLanguageCultureCode;

        
        /// <summary>
        /// Current step of the test. ResetState starts it at StopAtFirstMarker or
        /// ReadyToEnterExistingWFactor, and it reaches Complete after the last run's second
        /// distance is entered.
        /// </summary>
        private EnumFixedDistance1State myState;
        /// <summary>
        /// Taken from the data provider. It sets the size of myRunMetrics and the run count at
        /// which the test completes.
        /// </summary>
        private int myNumberOfRuns;
        private int myTrackLength;
        /// <summary>
        /// Zero-based index into myRunMetrics. It is compared with myNumberOfRuns after each
        /// increment and reset to 0 on completion.
        /// </summary>
        private byte myCurrentRun;
        /// <summary>
        /// Toggled after each finished run for non-EU countries and exposed as SwapPoints.
        /// </summary>
        private bool myReverseFlag;
        private List<FixedDistance1RunMetric> myRunMetrics;

        /// <summary>
        /// Filled either by SetExistingWFactor (manual entry) or by
        /// GetExistingWFactorFromTachograph. ResetState clears it to 0.
        /// </summary>
        private int myExistingWFactor;
        /// <summary>
        /// int.MinValue means not yet computed; GetAveragedWFactor fills it on its first call after
        /// completion.
        /// </summary>
        protected int myAverageWFactor;
        /// <summary>
        /// Uses the same int.MinValue sentinel and is filled by either GetCalculatedKFactor or
        /// GetDilSwitchSettings.
        /// </summary>
        protected int myCalculatedKFactor;
        /// <summary>
        /// Null until GetCalculatedKFactor or GetDilSwitchSettings computes it. It becomes an empty
        /// array for tachographs without DIL switches.
        /// </summary>
        private bool[] mySwitchSettings;
        /// <summary>The allowable tolerance/deviation from the mean W-factors for the run.</summary>
        private double myRunTolerance;
        private bool myShowResults;

        #endregion

        #region Events

        /// <summary>
        /// Raised through OnStateChanged after transitions made by StopStepCompleted,
        /// SetDistanceMeasured and the comms helper pulse handlers. Handlers read CurrentState to
        /// decide what comes next.
        /// </summary>
        public event EventHandler StateChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The track length, specified in metres.
        /// </summary>
        public int TrackLength { get { return myTrackLength; } }

        public string CurrentLanguageCultureCode
        {
            get { return myCurrentLanguageCultureCode; }
        }


        /// <summary>
        /// Indicates whether the D1 and D2 test points should be swapped for Runs 1 or 3.
        /// </summary>
        public bool SwapPoints { get { return myReverseFlag; } }

        #region Test Run Information

        /// <summary>
        /// The first measured distance of the current run.
        /// </summary>
        public int Distance1 { get { return myRunMetrics[myCurrentRun].Distance1; } }

        /// <summary>
        /// The second measured distance of the current run.
        /// </summary>
        public int Distance2 { get { return myRunMetrics[myCurrentRun].Distance2; } }

        /// <summary>
        /// The current state of the test.
        /// </summary>
        public EnumFixedDistance1State CurrentState { get { return myState; } }

        /// <summary>
        /// Wfactors for all runs
        /// </summary>
        public List<int> WFactors
        {
            // Builds a fresh list on every call, so the in-place sorts in
            // CheckWFactorOverTolerance and CalculatePercentageError never reorder the stored run
            // metrics. Runs not yet finished contribute -1.
            get
            {
                var wFactors = new List<int>();
                foreach (FixedDistance1RunMetric metrics in myRunMetrics)
                {
                    wFactors.Add(metrics.WFactor);
                }
                return wFactors;
            }
        }

        /// <summary>
        /// The current run, a zero based count up to NumberOfRuns - 1.
        /// </summary>
        public int CurrentRun { get { return myCurrentRun; } }

        #endregion

        #region For the View Model
        /// <summary>
        /// Delegates to the data provider each time, so it follows whichever tachograph is
        /// currently selected there.
        /// </summary>
        public bool CurrentTachographHasDilSwitches { get {return myDataProvider.CurrentTachographHasDilSwitches;}}

        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                // True for radio-style tachographs or the Type2400B_R and Type2425 models, but
                // false for the Italian model even when another condition holds.
                return (myDataProvider.CurrentTachographIsRadioStyle ||
                        myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Type2400B_R || myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Type2425 ) && !(myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Italian);
             }
        }

        public bool CurrentTachographCanBeUpdatedWithWFactor
        {
            // SendResultsToTachograph sends the W-factor only when this is true.
            get { return myDataProvider.CurrentTachographIsRadioStyle; }
        }
        public bool CurrentTachographCanBeUpdatedWithKFactor
        {
            // False for the Type2180B_D, Type2180B_E and USA models, true for every other model.
            // It gates the K-factor send in SendResultsToTachograph.
            get { return myDataProvider.CurrentTacographTachoId ==EnumSupportedTachographModel.Type2180B_D || myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Type2180B_E || myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.USA ? false : true; }
        }

        /// <summary>
        /// Lower bound enforced by SetExistingWFactor, read from the current tachograph type
        /// together with MaxWFactor.
        /// </summary>
        public int MinWFactor { get { return myDataProvider.CurrentTacograph.WFactorMin; } }

        public int MaxWFactor{ get { return myDataProvider.CurrentTacograph.WFactorMax; }}


        /// <summary>
        /// Bounds in millimetres, 0 to 999 inclusive, that SetDistanceMeasured enforces on each
        /// measured distance.
        /// </summary>
        public int MinDistance { get { return MyMinDistance; } }

        public int MaxDistance { get { return MyMaxDistance; } }

        #endregion
        /// <summary>
        /// Percentage limit compared with each pairwise spread in CheckWFactorOverTolerance.
        /// </summary>
        public double RunTolerance { get { return myRunTolerance; } }

        public bool ShowResults
        {
            get => myShowResults;
            set=>myShowResults=value;
        }

        #endregion

        #region Methods
        #region For Model
        /// <summary>
        /// Advances the test when a stop or check step is confirmed. The new state depends only on
        /// the current one, and any state not listed throws without raising StateChanged.
        /// </summary>
        public void StopStepCompleted()
        {
            switch (myState)
            {
                case EnumFixedDistance1State.StopAtFirstMarker:
                    // Waiting for the point-1 pulse starts here. The Point1PulseReceived handler
                    // then moves the test to StopAtSecondMarker.
                    myState = EnumFixedDistance1State.WaitingForFirstPulse;
                    WaitForSingleWPulseCapture();
                    break;

                case EnumFixedDistance1State.StopAtSecondMarker:
                    // At the second marker the first distance comes next, through
                    // SetDistanceMeasured.
                    myState = EnumFixedDistance1State.ReadyToMeasureDistance;
                    break;

                case EnumFixedDistance1State.WaitingForSecondPulse:
                    // Advances the capture sequence that StartWPulseCapture handed to the comms
                    // helper, before waiting for the final pulse.
                    myPulseCaptureThreadStates.MoveToNextStep();
                    myState = EnumFixedDistance1State.WaitingForFinalPulse;
                    break;
                // There will be a Pulse Count which when completes we need the Distance.
                case EnumFixedDistance1State.ValidatingPulseCount:
                    // After the pulse count is validated, the second distance comes next.
                    // SetDistanceMeasured treats Checked as the state that records Distance2.
                    myState = EnumFixedDistance1State.Checked;
                    break;
                default:
                    throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }
            OnStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Records one of the current run's two distances, chosen by the state. In
        /// ReadyToMeasureDistance it stores Distance1 and starts pulse capture. In Checked it
        /// stores Distance2, calculates the run's W-factor, and moves on to the next run or to
        /// Complete.
        /// </summary>
        public void SetDistanceMeasured(int theDistanceMeasured)
        {
            if (myState == EnumFixedDistance1State.ReadyToMeasureDistance || myState == EnumFixedDistance1State.Checked)
            {
                // Out-of-range values throw before any state changes, so the same step can be
                // retried.
                if(theDistanceMeasured < MyMinDistance || theDistanceMeasured > MyMaxDistance)
                {
                    throw new ArgumentOutOfRangeException("theDistanceMeasured");
                }

                if (myState == EnumFixedDistance1State.ReadyToMeasureDistance)
                {
                    myRunMetrics[myCurrentRun].Distance1 = theDistanceMeasured;
                    myState = EnumFixedDistance1State.WaitingForSecondPulse;
                    StartWPulseCapture();
                }
                else
                {
                    FixedDistance1RunMetric currentRunMetric = myRunMetrics[myCurrentRun];
                    currentRunMetric.Distance2 = theDistanceMeasured;
                    // Example: a 20 m track with Distance1 150, Distance2 50 and 16000 pulses
                    // gives a W-factor of 804020; see CalculateWFactor.
                    currentRunMetric.WFactor = CalculateWFactor(currentRunMetric.Distance1, currentRunMetric.Distance2, currentRunMetric.PulseCount,
                                                                myTrackLength);

                    myCurrentRun++;

                    // Example with 3 runs: after the third run myCurrentRun becomes 3 and the test
                    // is Complete. The index returns to 0, so Distance1 and Distance2 then report
                    // the first run.
                    if (myCurrentRun == myNumberOfRuns)
                    {
                        myState = EnumFixedDistance1State.Complete;
                        myCurrentRun = 0;
                    }
                    else
                    {
                        if (myCurrentCountryId != EnumSupportedCountry.EU) //on each run the transducer must be reversed to the alternate side
                        {
                            // With four runs outside the EU the flag is false for runs 0 and 2 and
                            // true for runs 1 and 3.
                            myReverseFlag = !myReverseFlag;
                        }
                        myState = EnumFixedDistance1State.StopAtFirstMarker;
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Attempting to SetDistanceMeasured when Model not in correct state.");
            }
            OnStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Valid only in the starting state used for EU non-radio tachographs. The value must lie
        /// within the current tachograph's W-factor limits, and on success measuring begins at the
        /// first marker.
        /// </summary>
        public void SetExistingWFactor(int existingWFactor)
        {
            if (myState != EnumFixedDistance1State.ReadyToEnterExistingWFactor)
            {
                throw new InvalidOperationException("Attempting to SetExistingWFactor when Model not in correct state.");
            }

            if (existingWFactor < MinWFactor  || existingWFactor > MaxWFactor)
            {
                throw new ArgumentOutOfRangeException("existingWFactor");
            }

            myExistingWFactor = existingWFactor;
            myState = EnumFixedDistance1State.StopAtFirstMarker;
        }
        #endregion

        #region Calculations
        /// <summary>
        /// Gives the spread of the runs' W-factors as a whole percentage of the average. It
        /// computes and caches the average if that has not happened yet.
        /// </summary>
        public int GetPercentageError()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetPercentageError when Model not in correct state.");
            }
            return CalculatePercentageError(GetAveragedWFactor(), WFactors);
        }

        
        public int GetAveragedWFactor()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetAveragedWFactor when Model not in correct state.");
            }
            // Computed once and cached. SendResultsToTachograph later reads the field itself, not
            // this method.
            if(myAverageWFactor == int.MinValue)
                myAverageWFactor = CalculateAverageWFactor(WFactors);
            return myAverageWFactor;
        }

        public int GetCalculatedKFactor()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state.");
            }
            if(myCalculatedKFactor == int.MinValue)
            {
                // With DIL switches, the K-factor and switch settings both come from the DIL
                // helper for the averaged W-factor.
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation dilInformation = myDilHelper.DILcalculate(myDataProvider, GetAveragedWFactor(), false);
                    myCalculatedKFactor = (int)dilInformation.KFactor;
                    mySwitchSettings = dilInformation.SwitchSetting;
                }
                else
                {
                    // Without DIL switches, the K-factor equals the averaged W-factor and there
                    // are no switch settings.
                    myCalculatedKFactor = GetAveragedWFactor();
                    mySwitchSettings = new bool[0];
                }
            }
            return myCalculatedKFactor;
        }



        /// <summary>
        /// Percentage difference between the new average and the existing W-factor.
        /// GetExistingWFactor throws for method types other than RadioKIL_Any and
        /// NotRadio_DIL_MidKFactor, so this method does too.
        /// </summary>
        public double GetPercentageDifferenceError()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetPercentageDifferenceError when Model not in correct state.");
            }
            return CalculatePercentageDifferenceError(GetAveragedWFactor(), GetExistingWFactor());
        }

        /// <summary>
        /// True when any two runs differ by more than myRunTolerance percent.
        /// </summary>
        public bool IsWFactorOverTolerance()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to Check IsWFactorOverTolerance when Model not in correct state.");
            }
            return CheckWFactorOverTolerance(WFactors, myRunTolerance);
        }

        #endregion

        /// <summary>
        /// Sorts the list in place, then compares every pair (i, j) with j from i upward. It
        /// divides each difference by the smaller value of the pair, rounds to two decimals, and
        /// returns true at the first pair over tolerance. Example: {8000, 8010, 8100} with
        /// tolerance 1.0 gives 100 / 8000 * 100 = 1.25 for the outer pair, so true. An empty list
        /// gives false.
        /// </summary>
        internal static bool CheckWFactorOverTolerance(List<int> wFactors, double myFixedDistanceTolerance)
        {
            if (wFactors.Count == 0 )
                return false;

            wFactors.Sort();
            for (int i = 0; i < wFactors.Count; i++)
            {
                float lowerWFactor = wFactors[i];
                for (int j = i; j < wFactors.Count; j++)
                {
                    int difference = Math.Abs(wFactors[i] - wFactors[j]);
                    float percentageDifference = difference / lowerWFactor * 100f;
                    var absPercentageDifference = Math.Round((double)percentageDifference, 2);
                    if (absPercentageDifference > myFixedDistanceTolerance)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the value stored by SetExistingWFactor or GetExistingWFactorFromTachograph. Only
        /// the two method types that collect an existing W-factor allow the call.
        /// </summary>
        public int GetExistingWFactor()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetExistingWFactor when Model not in correct state.");
            }
            EnumFixedDistanceMethodType theCurrentMethodType = GetFixedDistanceMethodType();
            if (theCurrentMethodType != EnumFixedDistanceMethodType.RadioKIL_Any && theCurrentMethodType != EnumFixedDistanceMethodType.NotRadio_DIL_MidKFactor)
            {
                throw new InvalidOperationException("Attempting to GetExistingWFactor when the FixedDistanceMethodType does not support this functionality.");
            }
            return myExistingWFactor;
        }

        /// <summary>
        /// Shares its computation with GetCalculatedKFactor. With DIL switches, whichever runs
        /// first fills both the K-factor and the switch settings, so the two always come from the
        /// same DIL calculation.
        /// </summary>
        public bool[] GetDilSwitchSettings()
        {
            if (myState != EnumFixedDistance1State.Complete  )
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
            }
            if(mySwitchSettings == null)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation dilInformation = myDilHelper.DILcalculate(myDataProvider, GetAveragedWFactor(), false);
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

        #region Comms

        #region Virtual
        public virtual void InitiateComms()
        {
            // Writes a trace line, then queries the sensor pulses-per-revolution setting from the
            // data provider, but only for EU_Smart tachographs.
            Trace.WriteLine(GetType().Name + ".InitiateComms() : entered.");
            if (myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.EU_Smart)
            {
                EnumSupportedSensorPulsesPerRevType unused = myDataProvider.CurrentSensorPulsesPerRev();
            }
        }

        public virtual void GetExistingWFactorFromTachograph()
        {
            // Reads the tachograph's current W-factor through the comms helper and stores it for
            // GetExistingWFactor and GetPercentageDifferenceError.
            myExistingWFactor = myCommsHelper.GetExistingWFactorFromTachograph(myDataProvider.CurrentTacograph);
        }

        /// <summary>
        /// Opens a comms session, sends the averaged W-factor and the calculated K-factor where the
        /// tachograph accepts each, then closes the session. It reads the cached fields directly,
        /// so GetAveragedWFactor and GetCalculatedKFactor must run first; until then both hold
        /// int.MinValue. A failed open, a rejected value or a failed close throws
        /// SyleliaCommunicationException with ERROR_CODE_3.
        /// </summary>
        public virtual void SendResultsToTachograph()
        {
            ITachoType currentTacograph = myDataProvider.CurrentTacograph;

            if (!myCommsHelper.InitiateComms(true))
            {
                throw new SyleliaCommunicationException(EnumErrorCode.ERROR_CODE_3);
            }
            bool wWasAccepted = false;
            if (CurrentTachographCanBeUpdatedWithWFactor)
            {
                try
                {
                    wWasAccepted = myCommsHelper.SendWFactorToTachograph(currentTacograph, myAverageWFactor);
                }
                catch (Exception e)
                {
                    // On a send exception the session is stopped before the exception leaves.
                    // Together with the rejection branches, this means every exit after a
                    // successful open stops comms.
                    myCommsHelper.StopCommsResources();
                    throw e;
                }
                if (!wWasAccepted)
                {
                    myCommsHelper.StopCommsResources();
                    throw new SyleliaCommunicationException(EnumErrorCode.ERROR_CODE_3);
                }
            }


            if( CurrentTachographCanBeUpdatedWithKFactor)
            {
                try
                {
                    wWasAccepted = myCommsHelper.SendKFactorToTachograph(currentTacograph, myCalculatedKFactor);
                }
                catch (Exception e)
                {
                    myCommsHelper.StopCommsResources();
                    throw e;
                }
                if (!wWasAccepted)
                {
                    myCommsHelper.StopCommsResources();
                    throw new SyleliaCommunicationException(EnumErrorCode.ERROR_CODE_3);
                }
            }


            // The final stop is checked too. A session that does not stop cleanly fails the call
            // even when both values were accepted.
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException(EnumErrorCode.ERROR_CODE_3);
            }
        }
        #endregion

        #region Non-Virtual
        public void StopCommsResources()
        {
            
        }

        /// <summary>
        /// Stores the calculated K-factor through a data provider resolved from Caliburn.Micro's
        /// IoC container and returns that provider's result. The field is cast to ushort, so
        /// GetCalculatedKFactor must have filled it first.
        /// </summary>
        public int StoreCalculatedKFactor()
        {
            var dataProvider = IoC.Get<IProgrammerDataProvider>();
            return dataProvider.SetCurrentKFactor((ushort)myCalculatedKFactor);
        }
        #endregion
        #region Private

        private void WaitForSingleWPulseCapture()
        {
            myCommsHelper.WaitForSingleWPulseCapture();
        }

        private void StartWPulseCapture()
        {
            // Passes the shared thread states, so StopStepCompleted in WaitingForSecondPulse
            // advances the same capture sequence the helper is using.
            myCommsHelper.StartWPulseCapture(myPulseCaptureThreadStates);
        }
        #endregion
        #endregion

        #region Event Handlers
        private void myCommsHelper_Point1PulseReceived(object sender, EventArgs e)
        {
            // The point-1 pulse has been seen, so the next step is stopping at the second marker.
            myState = EnumFixedDistance1State.StopAtSecondMarker;
            OnStateChanged(EventArgs.Empty);
        }

        private void myCommsHelper_Point2FinalPulseMessageOfDriveReceived(object sender, EventArgs e)
        {
            myState = EnumFixedDistance1State.ValidatePulseCount;
            OnStateChanged(EventArgs.Empty);
        }

        private void myCommsHelper_Point2PulseReceived(object sender, PulseCountEventArgs e)
        {
            // Stores the captured count in the current run before the state moves on. The count is
            // then in place when SetDistanceMeasured later calculates the W-factor.
            myRunMetrics[myCurrentRun].PulseCount = e.PulseCount;
            myState = EnumFixedDistance1State.ValidatingPulseCount;
            OnStateChanged(EventArgs.Empty);
        }

        #endregion

        #region Helpers
        private List<FixedDistance1RunMetric> CreateMetrics()
        {
            var metrics = new List<FixedDistance1RunMetric>();
            // Creates one metric per run, with every field starting at -1.
            for (int i = 0; i < myNumberOfRuns; i++)
            {
                metrics.Add(new FixedDistance1RunMetric());
            }
            return metrics;
        }

        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        /// <summary>
        /// Reads run settings and locale from the data provider, clears per-run data and caches,
        /// and picks the starting state from the method type. Country must be loaded before the
        /// switch, because GetFixedDistanceMethodType reads myCurrentCountryId.
        /// </summary>
        private void ResetState()
        {
            myNumberOfRuns = myDataProvider.FixedDistance1NumberOfRuns;
            myTrackLength = myDataProvider.FixedDistanceTrackLength;
            myCurrentCountryId = myDataProvider.CurrentCountryId;
            myCurrentLanguageId = myDataProvider.CurrentLanguageId;
            myCurrentLanguageCultureCode = myDataProvider.CurrentLanguageCultureCode;
            myCurrentRun = 0;
            myReverseFlag = false;
            // CreateMetrics sizes the list from myNumberOfRuns, so the run count must be read
            // first.
            myRunMetrics = CreateMetrics();
            myExistingWFactor = 0;
            myAverageWFactor = int.MinValue;
            // Both caches start at the int.MinValue sentinel.
            myCalculatedKFactor = myAverageWFactor;
            switch (GetFixedDistanceMethodType())
            {
                case EnumFixedDistanceMethodType.DIL_All:
                    myState = EnumFixedDistance1State.StopAtFirstMarker;
                    break;
                case EnumFixedDistanceMethodType.RadioKIL_Any:
                    myState = EnumFixedDistance1State.StopAtFirstMarker;
                    break;
                case EnumFixedDistanceMethodType.NotRadio_DIL_MidKFactor:
                    // EU non-radio tachographs need the existing W-factor entered by hand before
                    // measuring starts.
                    myState = EnumFixedDistance1State.ReadyToEnterExistingWFactor;
                    break;
                case EnumFixedDistanceMethodType.NonRadioDIL_KFactorEntered:
                    myState = EnumFixedDistance1State.StopAtFirstMarker;
                    break;
                case EnumFixedDistanceMethodType.UKCheckWFactor:
                    myState = EnumFixedDistance1State.StopAtFirstMarker;
                    break;
                default:
                    throw new InvalidOperationException("Unsupported EnumFixedDistanceMethodType.");
            }
        }

        
        /// <summary>
        /// Uses the country cached by ResetState and the live radio flag from the data provider. EU
        /// with radio gives RadioKIL_Any, and EU without radio gives NotRadio_DIL_MidKFactor. USA
        /// gives NonRadioDIL_KFactorEntered, and any other country gives DIL_All.
        /// </summary>
        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            if (myCurrentCountryId == EnumSupportedCountry.EU)
            {
                if(myDataProvider.CurrentTachographIsRadioStyle)
                {
                    return EnumFixedDistanceMethodType.RadioKIL_Any;
                }
                else
                    return EnumFixedDistanceMethodType.NotRadio_DIL_MidKFactor;                    
            }
            else
            {
                if (myCurrentCountryId == EnumSupportedCountry.USA)
                {
                    return EnumFixedDistanceMethodType.NonRadioDIL_KFactorEntered;
                }
                else
                {
                    return EnumFixedDistanceMethodType.DIL_All;
                }
            }
        }

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            // Disposes the comms helper here, so its lifetime ends with this model.
            myCommsHelper.Dispose();
            base.DisposeOfUnmanagedObjects();
        }
        
        #endregion

        #endregion

        #region Static Calculations
        /// <summary>
        /// Converts the track length from metres to millimetres and corrects it by subtracting
        /// Distance1 and adding Distance2. It then scales the pulse count to one million
        /// millimetres, which is one kilometre. Example: 20 m, 150 mm, 50 mm and 16000 pulses give
        /// 20000 - 150 + 50 = 19900 mm, then 1000000 / 19900 * 16000 ≈ 804020.1, rounded to 804020.
        /// Negative inputs throw.
        /// </summary>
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

            trackLength = trackLength * MillimetresInMetre;
            trackLength = trackLength - distance1 + distance2;

            // A corrected length of zero returns 0 instead of dividing by zero.
            if (trackLength == 0)
            {
                return 0;
            }

            var wFactor = 1000000 / (float)trackLength * pulseCount;
            return (int)Math.Round(wFactor);
        }

        /// <summary>
        /// Sums as int, divides as float, and rounds with Math.Round's default to-even rule, so
        /// 8002.5 becomes 8002. Example: {8000, 8003, 8004} sums to 24007, and 24007 / 3 = 8002.33
        /// gives 8002. An empty list gives 0.
        /// </summary>
        internal static int CalculateAverageWFactor(List<int> wFactors)
        {

            if (wFactors == null)
            {
                throw new ArgumentNullException("wFactors");
            }

            if (wFactors.Count == 0)
            {
                return 0;
            }

            int totalFactor = 0;

            foreach (int wFactor in wFactors)
            {
                totalFactor = totalFactor + wFactor;
            }

            var averageWFactor = totalFactor / (float)wFactors.Count;
            return (int)Math.Round(averageWFactor);
        }

        /// <summary>
        /// Sorts the list in place and takes the gap between the smallest and largest value as a
        /// percentage of the average, rounded to a whole number. Example: {8000, 8200} with average
        /// 8100 gives 200 / 8100 * 100 ≈ 2.47, returned as 2. A zero average or an empty list
        /// returns 0.
        /// </summary>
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

            if (averageWFactor == 0)
            {
                return 0;
            }

            if (wFactors.Count == 0)
            {
                return 0;
            }

            wFactors.Sort();
            int wFactorDifference = Math.Abs(wFactors[0] - wFactors[wFactors.Count - 1]);
            var percentageError = wFactorDifference / (float)averageWFactor * 100f;
            return (int)Math.Round(percentageError);
        }

        /// <summary>
        /// Returns an unrounded percentage with the new average as the base. Example: average 8000
        /// and existing 7900 give 100 / 8000 * 100 = 1.25. Negative inputs throw, and a zero
        /// average returns 0.
        /// </summary>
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

            if (averageWFactor == 0)
            {
                return 0;
            }

            int wFactorDifference = Math.Abs(averageWFactor - existingWFactor);
            var percentageDifferenceError = wFactorDifference / (float)averageWFactor * 100f;
            return percentageDifferenceError;
        }
        

        #endregion

        /// <summary>
        /// Capture sequence shared with the comms helper through StartWPulseCapture. Field
        /// initializers run before the constructor body, so it exists before any state transition.
        /// </summary>
        private ThreadStates myPulseCaptureThreadStates = new ThreadStates(
            new List<int>() { 5, 6, 8 }
            );

        #region ctor

        /// <summary>
        /// Checks that all three dependencies are non-null and stores them before calling
        /// ResetState, which reads the data provider. Pulse event handlers are attached last.
        /// </summary>
        public FixedDistance1ModelStub(ISettingsDataProvider dataProvider, IFixedDistance1ModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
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
            ResetState();
            myCommsHelper.Point1PulseReceived += myCommsHelper_Point1PulseReceived;
            myCommsHelper.Point2FinalPulseMessageOfDriveReceived += myCommsHelper_Point2FinalPulseMessageOfDriveReceived;
            myCommsHelper.Point2PulseReceived += myCommsHelper_Point2PulseReceived;
            
        }

        #endregion
    }

    #region internal class FixedDistance1RunMetric

    /// <summary>
    /// Holds one run's measurements. A value of -1 in any field marks it as not yet recorded, and
    /// WFactor stays -1 until the run's second distance is entered.
    /// </summary>
    internal class FixedDistance1RunMetric
    {
        #region Data Members
        private int myWFactor = -1;
        private int myDistance1 = -1;
        private int myDistance2 = -1;
        private int myPulseCount = -1;
        #endregion
        
        #region Properties
        public int WFactor { get { return myWFactor; } set { myWFactor = value; } }
        public int Distance1 { get { return myDistance1; } set { myDistance1 = value; } }
        public int Distance2 { get { return myDistance2; } set { myDistance2 = value; } }
        public int PulseCount { get { return myPulseCount; } set { myPulseCount = value; } }
        #endregion
    }
                
    #endregion
}
