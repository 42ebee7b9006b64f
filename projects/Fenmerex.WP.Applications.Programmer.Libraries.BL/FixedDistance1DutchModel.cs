/*
 * Drives a fixed-distance calibration run by run and turns the results into a W factor, a K factor
 * and DIL switch settings for the current tachograph, then writes them to it. Settings are read
 * once in ResetState, and StopStepCompleted moves the state through Measure, DriveTest and
 * Complete. When comms report a finished run, the RunComplete handler turns its pulse count into a
 * W factor. Once all runs are done, the averaged W factor, the K factor and the switch settings
 * are computed on first request and cached. SendResultsToTachograph opens comms, sends the factors
 * the model accepts and closes comms.
 */
using System;
using System.Collections.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance1DutchModel : DisposableObject, IFixedDistance1DutchModel
    {
        // ReSharper disable InconsistentNaming
        private const int MY_MIN_DISTANCE = 0;
        /// <summary>
        /// MinDistance and MaxDistance expose this 0 to 999 range.
        /// </summary>
        private const int MY_MAX_DISTANCE = 999;
        // ReSharper restore InconsistentNaming

        private const int MILLIMETERS_IN_KILOMETRE = 1000000;
        /// <summary>
        /// CalculateWFactor uses both unit constants: the track length goes from metres to
        /// millimetres, and the W factor is scaled to pulses per kilometre.
        /// </summary>
        private const int MILLIMETERS_IN_METRE = 1000;
        

        #region " Event "

        /// <summary>
        /// Raised on each RunComplete and after each StopStepCompleted, except the transition that
        /// reaches Complete.
        /// </summary>
        public event EventHandler StateChanged;

        #endregion

        #region Fields

        protected ISettingsDataProvider myDataProvider;
        protected IFixedDistance1DutchModelCommsHelper myCommsHelper;
        private IDILHandlerModel myDilHelper;
        private EnumFixedDistance1State myState;
        private int myNumberOfRuns;
        private byte myCurrentRun;
        private bool myReverseFlag;
        private List<FixedDistance1RunMetric> myRunMetrics;
        private int myTrackLength;
        private EnumSupportedCountry myCurrentCountryId;
        private EnumSupportedLanguage myCurrentLanguageId;
        private string myCurrentLanguageCultureCode;
        /// <summary>
        /// Int32.MinValue means the value is not yet computed; ResetState sets that value and
        /// GetAveragedWFactor replaces it on first use.
        /// </summary>
        protected int myAverageWFactor;
        /// <summary>
        /// Same sentinel as the average; it is filled by GetCalculatedKFactor or, for DIL
        /// tachographs, by GetDilSwitchSettings.
        /// </summary>
        protected int myCalculatedKFactor;
        /// <summary>
        /// Null until GetCalculatedKFactor or GetDilSwitchSettings stores it; it is an empty array
        /// when the tachograph has no DIL switches.
        /// </summary>
        private bool[] mySwitchSettings;
        private bool wFactorCalculated = false;

        /// <summary>
        /// Passed to StartWPulseCapture when a drive test starts and advanced when it stops; it is
        /// created once per instance and ResetState does not recreate it.
        /// </summary>
        private ThreadStates myPulseCaptureThreadStates = new ThreadStates(new List<int> { 5, 7 });

        #endregion

        #region " Constructors "

        /// <summary>
        /// ResetState must run after the three dependencies are stored, because it reads every
        /// setting from myDataProvider.
        /// </summary>
        public FixedDistance1DutchModel(ISettingsDataProvider dataProvider, IFixedDistance1DutchModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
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

            myCommsHelper.RunComplete += myCommsHelper_RunComplete;
        }

        /// <summary>
        /// Writes into slot myCurrentRun - 1, so it expects the event after StopStepCompleted has
        /// counted the run; after the first drive test myCurrentRun is 1 and slot 0 is filled. Both
        /// distance offsets are 0, so only the pulse count and the track length matter.
        /// </summary>
        void myCommsHelper_RunComplete(object sender, Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            myRunMetrics[myCurrentRun - 1].WFactor = CalculateWFactor(0, 0, e.PulseCount, myTrackLength);
            wFactorCalculated = true;

            OnStateChanged(new EventArgs());
        }

        #endregion

        #region IFixedDistance1DutchModel Members

        /// <summary>
        /// Cleared when a drive test starts and set when its RunComplete arrives.
        /// </summary>
        public bool WFactorCalculated
        {
            get { return wFactorCalculated; }
        }

        public EnumFixedDistance1State CurrentState
        {
            get
            {
                return myState;
            }
        }

        public bool SwapPoints
        {
            get
            {
                return myReverseFlag;
            }
        }

        public int TrackLength
        {
            get
            {
                return myTrackLength;
            }
        }

        public string CurrentLanguageCultureCode
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int Distance1
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int Distance2
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public double RunTolerance
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Builds a new list on each call, one entry per run, in run order; runs not yet finished
        /// contribute their default WFactor.
        /// </summary>
        public List<int> WFactors
        {
            get
            {
                var aWFactors = new List<int>();
                foreach (var metric in myRunMetrics)
                {
                    aWFactors.Add(metric.WFactor);
                }
                return aWFactors;
            }
        }

        public int CurrentRun
        {
            get
            {
                return myCurrentRun;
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
        /// Returns true for radio-style tachographs and the Analog2 and Analog3 models, but never
        /// for QrFagorRadio, even though that model may be radio style.
        /// </summary>
        public bool CurrentTachographCanBeUpdated
        {
            get
            {
                return (myDataProvider.CurrentTachographIsRadioStyle || myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Analog2
                        || myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Analog3)
                       && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrFagorRadio;
            }
        }

        /// <summary>
        /// Only radio-style tachographs accept a W factor.
        /// </summary>
        public bool CurrentTachographCanBeUpdatedWithWFactor
        {
            get
            {
                return myDataProvider.CurrentTachographIsRadioStyle;
            }
        }

        /// <summary>
        /// Every model accepts a K factor except the five Bosch, Fagor and Quarirex models listed
        /// here.
        /// </summary>
        public bool CurrentTachographCanBeUpdatedWithKFactor
        {
            get
            {
                return (myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrBosch1324 && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrBosch2400
                        && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrBoschRadio && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrFagor2400
                        && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QrQuarirexRadio);
            }
        }

        public int MinWFactor
        {
            get
            {
                return myDataProvider.CurrentTacograph.WFactorMin;
            }
        }

        public int MaxWFactor
        {
            get
            {
                return myDataProvider.CurrentTacograph.WFactorMax;
            }
        }

        public int MinDistance
        {
            get
            {
                return MY_MIN_DISTANCE;
            }
        }

        public int MaxDistance
        {
            get
            {
                return MY_MAX_DISTANCE;
            }
        }

        public bool ShowResults { get; set; }

        public void GetExistingWFactorFromTachograph()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each Measure step is followed by a DriveTest step. After a drive test the run counter
        /// goes up, and the test ends when it reaches the configured number of runs; otherwise the
        /// direction flips. With 2 runs: Measure, DriveTest (run 1), Measure with SwapPoints true,
        /// DriveTest (run 2), Complete. Calling this in Idle or Complete throws.
        /// </summary>
        public void StopStepCompleted()
        {
            switch (myState)
            {
                case EnumFixedDistance1State.Measure:
                    myState = EnumFixedDistance1State.DriveTest;
                    wFactorCalculated = false;
                    // wFactorCalculated is cleared before capture starts, so a UI reading it sees
                    // false until this run's RunComplete arrives.
                    myCommsHelper.StartWPulseCapture(myPulseCaptureThreadStates);
                    break;
                case EnumFixedDistance1State.DriveTest:
                    // Moves the capture thread states on so that capture of the finished drive
                    // test moves to its next step.
                    myPulseCaptureThreadStates.MoveToNextStep();
                    if (++myCurrentRun == myNumberOfRuns)
                    {
                        myState = EnumFixedDistance1State.Complete;
                    }
                    else
                    {
                        myReverseFlag = !myReverseFlag;
                        myState = EnumFixedDistance1State.Measure;
                    }
                    break;
                default:
                    throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
            }

            // Listeners are not notified of the move to Complete; they are expected to read the
            // results instead.
            if (myState != EnumFixedDistance1State.Complete)
            {
                OnStateChanged(new EventArgs());
            }
        }

        public void SetDistanceMeasured(int theDistanceMeasured)
        {
            throw new NotImplementedException();
        }

        public void SetExistingWFactor(int existingWFactor)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the gap between the lowest and highest run W factor as a rounded percentage of
        /// the average. Runs of 8000 and 8100 give an average of 8050, a gap of 100, 1.24 %, and a
        /// result of 1.
        /// </summary>
        public int GetPercentageError()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetPercentageError when Model not in correct state.");
            }
            return CalculatePercentageError(GetAveragedWFactor(), WFactors);
        }

        /// <summary>
        /// Computed once from WFactors and cached until ResetState; calling it before Complete
        /// throws.
        /// </summary>
        public int GetAveragedWFactor()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetAveragedWFactor when Model not in correct state.");
            }
            if (myAverageWFactor == Int32.MinValue)
            {
                myAverageWFactor = CalculateAverageWFactor(WFactors);
            }
            return myAverageWFactor;
        }

        /// <summary>
        /// A DIL tachograph gets its K factor and switch settings from DILcalculate. Any other
        /// tachograph uses the averaged W factor as its K factor and gets an empty switch array.
        /// Either way, a later GetDilSwitchSettings returns the cached settings.
        /// </summary>
        public int GetCalculatedKFactor()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state.");
            }
            if (myCalculatedKFactor == Int32.MinValue)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation aDilInformation = myDilHelper.DILcalculate(myDataProvider, (long)GetAveragedWFactor(), false);
                    myCalculatedKFactor = (int)aDilInformation.KFactor;
                    mySwitchSettings = aDilInformation.SwitchSetting;
                }
                else
                {
                    myCalculatedKFactor = GetAveragedWFactor();
                    mySwitchSettings = new bool[0];
                }
            }
            return myCalculatedKFactor;
        }

        public double GetPercentageDifferenceError()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Computes the settings on first call the same way GetCalculatedKFactor does. For a
        /// tachograph without DIL switches it stores an empty array but leaves myCalculatedKFactor
        /// at its sentinel.
        /// </summary>
        public bool[] GetDilSwitchSettings()
        {
            if (myState != EnumFixedDistance1State.Complete)
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
            }
            if (mySwitchSettings == null)
            {
                if (myDataProvider.CurrentTachographHasDilSwitches)
                {
                    IDILInformation aDilInformation = myDilHelper.DILcalculate(myDataProvider, (long)GetAveragedWFactor(), false);
                    myCalculatedKFactor = (int)aDilInformation.KFactor;
                    mySwitchSettings = aDilInformation.SwitchSetting;
                }
                else
                {
                    mySwitchSettings = new bool[0];
                }
            }
            return mySwitchSettings;
        }

        /// <summary>
        /// The BadgerDualAnalog and BadgerDualQR models skip opening comms. For every other model a
        /// false result from InitiateComms(false) becomes a SyleliaCommunicationException.
        /// </summary>
        public virtual void InitiateComms()
        {
            if (myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TachoWeb)
            {
                EnumSupportedSensorPulsesPerRevType aSensorPulses = myDataProvider.CurrentSensorPulsesPerRev();
            }
            if (myDataProvider.CurrentTacograph.TachoId != EnumSupportedTachographModel.BadgerDualAnalog &&
                myDataProvider.CurrentTacograph.TachoId != EnumSupportedTachographModel.BadgerDualQR)
            {
                if (!myCommsHelper.InitiateComms(false))
                {
                    throw new SyleliaCommunicationException("Unable to start tachograph comms", EnumErrorCode.CommsModeFailedUnknown,
                        new SyleliaAppExtendedExceptionInfo { TachoType = myDataProvider.CurrentTacograph.TachoId });
                }
            }
        }

        /// <summary>
        /// Turns a false result from the comms helper into a SyleliaCommunicationException that
        /// carries the tachograph model.
        /// </summary>
        public void StopCommsResources()
        {
            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop tachograph comms", EnumErrorCode.CommsModeFailedUnknown,
                    new SyleliaAppExtendedExceptionInfo { TachoType = myDataProvider.CurrentTacograph.TachoId });
            }
        }

        public int GetExistingWFactor()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens comms in the mode selected by true, then sends the W factor and then the K factor
        /// if the tachograph accepts them. Any exception or false result stops comms before it is
        /// thrown. The final stop must also succeed. Both factor getters throw unless the model is
        /// Complete, and that exception is handled in the same way.
        /// </summary>
        public virtual void SendResultsToTachograph()
        {
            var aCurrentTacho = myDataProvider.CurrentTacograph;

            if (!myCommsHelper.InitiateComms(true))
            {
                throw new SyleliaCommunicationException("Unable to start tachograph comms", EnumErrorCode.CommsModeFailedUnknown,
                    new SyleliaAppExtendedExceptionInfo { TachoType = aCurrentTacho.TachoId });
            }

            bool aOperationResult = false;

            if (CurrentTachographCanBeUpdatedWithWFactor)
            {
                try
                {
                    // The average comes through GetAveragedWFactor, which computes it if it is not
                    // yet cached.
                    aOperationResult = myCommsHelper.SendWFactorToTachograph(aCurrentTacho, GetAveragedWFactor());
                }
                catch (Exception e)
                {
                    myCommsHelper.StopCommsResources();
                    throw e;
                }

                if (!aOperationResult)
                {
                    myCommsHelper.StopCommsResources();
                    // myAverageWFactor is already filled here, because GetAveragedWFactor ran in
                    // the send above.
                    throw new SyleliaCommunicationException("Unable to send WFactor to Tachograph", EnumErrorCode.CommsModeFailedUnknown,
                        new SyleliaAppExtendedExceptionInfo { TachoType = aCurrentTacho.TachoId, SupportingData = "myAverageWFactor = " + myAverageWFactor });
                }
            }

            if (CurrentTachographCanBeUpdatedWithKFactor)
            {
                try
                {
                    // The K factor comes through GetCalculatedKFactor, which computes it if it is
                    // not yet cached.
                    aOperationResult = myCommsHelper.SendKFactorToTachograph(aCurrentTacho, GetCalculatedKFactor());
                }
                catch (Exception e)
                {
                    myCommsHelper.StopCommsResources();
                    throw e;
                }
                if (!aOperationResult)
                {
                    myCommsHelper.StopCommsResources();
                    throw new SyleliaCommunicationException("Unable to send KFactor to Tachograph", EnumErrorCode.CommsModeFailedUnknown,
                        new SyleliaAppExtendedExceptionInfo { TachoType = aCurrentTacho.TachoId, SupportingData = "myCalculatedKFactor = " + myCalculatedKFactor });
                }
            }

            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop tachograph comms", EnumErrorCode.CommsModeFailedUnknown,
                    new SyleliaAppExtendedExceptionInfo { TachoType = aCurrentTacho.TachoId });
            }
        }

        /// <summary>
        /// Reads the cached field as it stands instead of calling GetCalculatedKFactor, so the
        /// factor must already have been computed. The value is cast to UInt16 before it is stored
        /// through the provider resolved from IoC.
        /// </summary>
        public int StoreCalculatedKFactor()
        {
            return IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor((UInt16)myCalculatedKFactor);
        }

        /// <summary>
        /// Depends on myCurrentCountryId, so ResetState has to set the country before it switches
        /// on this result. Countries other than the Netherlands and Korea fall back to
        /// FixedDistance1Dutch.
        /// </summary>
        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            if (myCurrentCountryId == EnumSupportedCountry.NETHERLANDS)
            {
                if (myDataProvider.CurrentTachographIsRadioStyle)
                {
                    return EnumFixedDistanceMethodType.FixedDistance1DutchRadio;
                }
                else
                    return EnumFixedDistanceMethodType.FixedDistance1Dutch2400;
            }
            else if (myCurrentCountryId == EnumSupportedCountry.KOREA)
            {
                return EnumFixedDistanceMethodType.FixedDistance1Korea;
            }
            return EnumFixedDistanceMethodType.FixedDistance1Dutch;
        }

        #endregion

        #region Private Members

        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        /// <summary>
        /// One metric per configured run; the list is indexed by run number minus one.
        /// </summary>
        private List<FixedDistance1RunMetric> CreateMetrics()
        {
            var aMetrics = new List<FixedDistance1RunMetric>();
            for (var i = 0; i < myNumberOfRuns; i++)
            {
                aMetrics.Add(new FixedDistance1RunMetric());
            }
            return aMetrics;
        }

        /// <summary>
        /// Reloads every setting from the data provider and clears all run results and cached
        /// factors. Only the Dutch2400 method starts in Idle, where StopStepCompleted throws; the
        /// others start in Measure.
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
            myRunMetrics = CreateMetrics();
            myAverageWFactor = Int32.MinValue;
            // Both cached factors start at the Int32.MinValue sentinel, which GetAveragedWFactor
            // and GetCalculatedKFactor test.
            myCalculatedKFactor = myAverageWFactor;

            wFactorCalculated = false;

            switch (GetFixedDistanceMethodType())
            {
                case EnumFixedDistanceMethodType.FixedDistance1Dutch:
                    myState = EnumFixedDistance1State.Measure;
                    break;
                case EnumFixedDistanceMethodType.FixedDistance1DutchRadio:
                    myState = EnumFixedDistance1State.Measure;
                    break;
                case EnumFixedDistanceMethodType.FixedDistance1Dutch2400:
                    myState = EnumFixedDistance1State.Idle;
                    break;
                case EnumFixedDistanceMethodType.FixedDistance1Korea:
                    myState = EnumFixedDistance1State.Measure;
                    break;
                default:
                    throw new InvalidOperationException("Unsupported EnumFixedDistanceMethodType.");
            }
        }

        /// <summary>
        /// Converts the track length to millimetres and adjusts it by the two distances, then
        /// scales the pulse count to pulses per kilometre. A 20 m track is 20000 mm; with 160
        /// pulses that gives 1000000 / 20000 * 160 = 8000. A zero adjusted length returns 0 instead
        /// of dividing.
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
            trackLength *= MILLIMETERS_IN_METRE;
            trackLength = trackLength - distance1 + distance2;
            if (trackLength == 0)
            {
                return 0;
            }
            var wFactor = ((float)MILLIMETERS_IN_KILOMETRE / trackLength) * pulseCount;
            return (int)Math.Round(wFactor);
        }

        /// <summary>
        /// Rounds the mean with Math.Round's default to-even rule, so runs of 8000 and 8101 (mean
        /// 8050.5) give 8050. An empty list gives 0.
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

            var totalWFactor = 0;
            foreach (var wFactor in wFactors)
            {
                totalWFactor += wFactor;
            }
            var averageWFactor = (float)totalWFactor / wFactors.Count;
            return (int)Math.Round(averageWFactor);
        }

        /// <summary>
        /// Sorts the list it is given in place, then divides the gap between its first and last
        /// entries by the average. An average of zero or an empty list returns 0.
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

            // WFactors hands over a newly built list, so this sort does not reorder the stored run
            // metrics.
            wFactors.Sort();
            var difference = Math.Abs(wFactors[0] - wFactors[wFactors.Count - 1]);
            var percentageError = (float)difference / averageWFactor * 100;
            return (int)Math.Round(percentageError);
        }

        /// <summary>
        /// Unlike the other calculations, the result is not rounded: an average of 8000 and an
        /// existing value of 8200 give 2.5. An average of zero returns 0.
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

            var difference = Math.Abs(averageWFactor - existingWFactor);
            var percentageDifferenceError = (float)difference / averageWFactor * 100;
            return percentageDifferenceError;
        }

        public bool IsWFactorOverTolerance()
        {
            throw new NotImplementedException("IsWFactorOverTolerance() is not implemented for FixedDistance1 Dutch");
        }

        #endregion

        #region " IDisposable Support "

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// The comms helper is released in the unmanaged phase, before the base disposal runs.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            myCommsHelper.Dispose();
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
