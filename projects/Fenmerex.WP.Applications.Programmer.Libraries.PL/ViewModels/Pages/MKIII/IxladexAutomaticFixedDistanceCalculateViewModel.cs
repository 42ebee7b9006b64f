/*
 * Drives a wizard page for a fixed-distance calibration with two modes: an automatic W measurement
 * that captures up to three pulses-per-km runs, and an L measurement that captures four wheel
 * values against a W reference. The model runs the tests and holds the W and L lists.
 * Event-aggregator messages feed live readings into currentWFactor/currentLFactor and the test
 * status into testStatus, and the run buttons copy those live readings into the model's lists.
 * Switching modes shows a busy indicator until the clean-up message arrives, and that handler
 * starts the test for the newly selected mode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Handles three model messages: live readings, status changes and test clean-up. It only
    /// receives them between EA.Subscribe in the constructor and EA.Unsubscribe in Cancel or
    /// CanWizardMoveForward.
    /// </summary>
    public class IxladexAutomaticFixedDistanceCalculateViewModel : PageViewModel, IIxladexAutomaticFixedDistanceCalculateViewModel, System.ComponentModel.INotifyPropertyChanged, IHandle<IIxladexFixedDistanceUpdateMessage>,
        IHandle<IIxladexFixedDistanceStatusMessage>, IHandle<IIxladexFixedDistanceCleanUpCompleteMessage>
    {
        #region Private Members

        private IIxladexFixedDistanceModel model;
        private IxladexFixedDistanceResourceHelper stringFinder;

        /// <summary>
        /// Last status from the status message. CanWizardMoveForward only allows leaving the page
        /// once this reaches EnmPulseCalculationComplete.
        /// </summary>
        private EnumIxladexFixedDistanceStatus testStatus;
        /// <summary>
        /// Latest live W reading from the update message. W1Button to W3Button copy it into
        /// model.WFactors, so pressing a button stores whatever the last message delivered.
        /// </summary>
        private ushort currentWFactor;
        /// <summary>
        /// Latest live L reading, copied into one of the four model.LFactors slots by the L wheel
        /// buttons.
        /// </summary>
        private ushort currentLFactor;

        /// <summary>
        /// Keyboard request for a manually typed W reference. Its result comes back through
        /// KvmEnterPressed.
        /// </summary>
        private ParameterEx wReferefenceParam;

        private string testDescriptionText;
        private string trackLengthText;
        private string statusText;
        private string sensorPulsesText;
        private string swapTestButtonText;
        private string wCurrentRunText;
        private string lCurrentRunText;

        private Visibility showErrorText;
        private string errorText;
        private string wReferenceText;

        private bool w1ButtonIsEnabled;
        private bool w2ButtonIsEnabled;
        private bool w3ButtonIsEnabled;
        private bool _lRearLeftButtonIsEnabled;
        private bool _lRearRightButtonIsEnabled;
        private bool wReferenceButtonIsEnabled;

        private Visibility showWPanel;
        private Visibility showLPanel;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: the texts and the four L slots are set up before subscribing and
        /// starting the test, so early messages find a complete view model.
        /// </summary>
        public IxladexAutomaticFixedDistanceCalculateViewModel(IIxladexFixedDistanceModel model)
        {
            Trace.WriteLine( GetType().Name + " Constructor");

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            this.model = model;
            stringFinder = new IxladexFixedDistanceResourceHelper();

            CanNext = false;
            Description = "Calculate";

            ShowErrorText = Visibility.Collapsed;
            ShowWPanel = Visibility.Visible;
            ShowLPanel = Visibility.Collapsed;
            SwapTestButtonText = WPResources.WPIxladexMeasureTheL;
            TestDescriptionText = WPResources.WPIxladexMeasureAutomaticW;
            StatusText = WPResources.WPIxladexStatus + ": " + stringFinder.FixedDistanceStatusResources[EnumIxladexFixedDistanceStatus.EnmWaitingForCommand];
            TrackLengthText = WPResources.WPIxladexTrackLength + " = " + this.model.AutomaticTrackLength + WPResources.M;
            SensorPulsesText = WPResources.WPIxladexSensorPulses + ": 0000.00 " + WPResources.WPIxladexPul;
            WCurrentRunText = WPResources.WPIxladexW + ": 0000 " + WPResources.PulsesPerKm;

            // Creates the four L slots in wheel order: front left, front right, rear left, rear
            // right. The L buttons and AllowCanNextButton index 0 to 3 directly and need all four
            // to exist.
            model.LFactors.Add(0);
            model.LFactors.Add(0);
            model.LFactors.Add(0);
            model.LFactors.Add(0);

            // W1's getter ignores this stored value; it is enabled exactly when the page is in W
            // mode.
            W1ButtonIsEnabled = true;
            WReferenceButtonIsEnabled = false;
            _lRearLeftButtonIsEnabled = false;
            _lRearRightButtonIsEnabled = false;

            // Integer entry of 1 to 5 digits between 0 and 64255. This keeps the typed text within
            // the ushort range that KvmEnterPressed parses.
            wReferefenceParam = new ParameterEx
            {
                PageTitle = WPResources.WPIxladexPleaseEnterWReference,
                ParamIdentifier = WPResources.WPWFactor,
                ParamContent = string.Empty,
                DataType = KeyboardDataType.Integer,
                MinParamValue = 0.0, 
                MaxParamValue = 64255.0,
                MinParamLength = 1, 
                MaxParamLength = 5,
                EnterPressed = KvmEnterPressed,
                KeyboardType = KeyboardInputType.NumericPlusOperators
            };

            // Subscribing before the test starts means the first status and reading messages are
            // not missed.
            EA.Subscribe(this);

            model.InitiateComms();
            model.StartFixedDistanceAutomaticTest();

            ParentRefresh();
        }

        /// <summary>
        /// Clears any busy indicator left from a previous page and clears the model's front/rear L
        /// measured flags each time the page is shown.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            ResetModelMeasurementFlags();

            return base.OnActivateAsync(cancellationToken);
        }

        #endregion

        #region IPageViewModel Implementation

        /// <summary>
        /// Unsubscribes first so no late message updates the page during teardown. It then ends
        /// whichever test matches the current mode, with WReferenceButtonIsEnabled true meaning L
        /// mode, before releasing comms and disposing the model.
        /// </summary>
        public override bool Cancel()
        {
            EA.Unsubscribe(this);

            if (WReferenceButtonIsEnabled)
            {
                model.EndFixedDistanceLMeasurementTest();
            }
            else
            {
                model.EndFixedDistanceAutomaticTest(); // being called here to stop routine calibrate sensor command prior to UI atart up
            }
            
            model.StopCommsResources();
            model.Dispose();

            return base.Cancel();
        }

        /// <summary>
        /// Returns false until the status message has reported EnmPulseCalculationComplete. Once it
        /// has, the call unsubscribes and ends the running test before asking the base. That side
        /// effect happens even if the base then refuses to move forward.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            bool canWizardMoveForward = false;

            if (testStatus == EnumIxladexFixedDistanceStatus.EnmPulseCalculationComplete)
            {
                EA.Unsubscribe(this);

                if (WReferenceButtonIsEnabled)
                {
                    model.EndFixedDistanceLMeasurementTest();
                }
                else
                {
                    model.EndFixedDistanceAutomaticTest();
                }

                canWizardMoveForward = base.CanWizardMoveForward();
            }

            return canWizardMoveForward;
        }

        #endregion
        #region INotifyPropertyChanged Implementation

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(info));
        }

        #endregion

        #region Public Bindable Accessors

        public string TestDescriptionText
        {
            get { return testDescriptionText; }
            set { testDescriptionText = value; NotifyPropertyChanged(nameof(TestDescriptionText)); }
        }

        public string TrackLengthText
        {
            get { return trackLengthText; }
            set { trackLengthText = value; NotifyPropertyChanged(nameof(TrackLengthText)); }
        }

        public string StatusText
        {
            get { return statusText; }
            set { statusText = value; NotifyPropertyChanged(nameof(StatusText)); }
        }

        public string SensorPulsesText
        {
            get { return sensorPulsesText; }
            set { sensorPulsesText = value; NotifyPropertyChanged(nameof(SensorPulsesText)); }
        }

        public string SwapTestButtonText
        {
            get { return swapTestButtonText; }
            set { swapTestButtonText = value; NotifyPropertyChanged(nameof(SwapTestButtonText)); }
        }
        public string WCurrentRunText
        {
            get { return wCurrentRunText; }
            set { wCurrentRunText = value; NotifyPropertyChanged(nameof(WCurrentRunText)); }
        }

        public string LCurrentRunText
        {
            get { return lCurrentRunText; }
            set { lCurrentRunText = value; NotifyPropertyChanged(nameof(LCurrentRunText)); }
        }

        public Visibility ShowErrorText
        {
            get { return showErrorText; }
            set { showErrorText = value; NotifyPropertyChanged(nameof(ShowErrorText)); }
        }

        public string ErrorText
        {
            get { return errorText; }
            set { errorText = value; NotifyPropertyChanged(nameof(ErrorText)); }
        }

        public string WReferenceText
        {
            get { return wReferenceText; }
            set { wReferenceText = value; NotifyPropertyChanged(nameof(WReferenceText)); }
        }

        /// <summary>
        /// W1 is enabled whenever the page is in W mode, regardless of its stored flag.
        /// </summary>
        public bool W1ButtonIsEnabled
        {
            get { return !WReferenceButtonIsEnabled; }
            set { w1ButtonIsEnabled = value; NotifyPropertyChanged(nameof(W1ButtonIsEnabled)); }
        }

        /// <summary>
        /// W2 needs both its own flag, set by the first W1 press, and W mode. So the second run can
        /// only be stored after the first exists.
        /// </summary>
        public bool W2ButtonIsEnabled
        {
            get { return w2ButtonIsEnabled && !WReferenceButtonIsEnabled; }
            set { w2ButtonIsEnabled = value; NotifyPropertyChanged(nameof(W2ButtonIsEnabled)); }
        }

        /// <summary>
        /// W3 follows the same rule, with its flag set by the first W2 press.
        /// </summary>
        public bool W3ButtonIsEnabled
        {
            get { return w3ButtonIsEnabled && !WReferenceButtonIsEnabled; }
            set { w3ButtonIsEnabled = value; NotifyPropertyChanged(nameof(W3ButtonIsEnabled)); }
        }

        public bool LRearLeftButtonIsEnabled
        {
            get { return _lRearLeftButtonIsEnabled; }
            set { _lRearLeftButtonIsEnabled = value; NotifyPropertyChanged(nameof(LRearLeftButtonIsEnabled)); }
        }

        public bool LRearRightButtonIsEnabled
        {
            get { return _lRearRightButtonIsEnabled; }
            set { _lRearRightButtonIsEnabled = value; NotifyPropertyChanged(nameof(LRearRightButtonIsEnabled)); }
        }

        /// <summary>
        /// Besides enabling the W reference button, this flag is the page's mode switch: true means
        /// L mode. The setter re-raises change notifications for W1 to W3 because their getters
        /// read this flag.
        /// </summary>
        public bool WReferenceButtonIsEnabled
        {
            get { return wReferenceButtonIsEnabled; }
            set
            {
                wReferenceButtonIsEnabled = value; NotifyPropertyChanged(nameof(WReferenceButtonIsEnabled));
                NotifyPropertyChanged(nameof(W1ButtonIsEnabled));
                NotifyPropertyChanged(nameof(W2ButtonIsEnabled));
                NotifyPropertyChanged(nameof(W3ButtonIsEnabled));
            }
        }

        public Visibility ShowWPanel
        {
            get { return showWPanel; }
            set { showWPanel = value; NotifyPropertyChanged(nameof(ShowWPanel)); }
        }

        public Visibility ShowLPanel
        {
            get { return showLPanel; }
            set { showLPanel = value; NotifyPropertyChanged(nameof(ShowLPanel)); }
        }

        /// <summary>
        /// Builds a fresh row list from model.WFactors on every read, numbering runs from 1 and
        /// marking the row whose zero-based index equals model.CurrentRun. Example: factors [1000,
        /// 1001] with CurrentRun 1 give rows (1, 1000, false) and (2, 1001, true). Callers raise a
        /// change notification on this property after editing the model list so the view re-reads
        /// it.
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                List<ushort> factors = model.WFactors;
                int currentRun = model.CurrentRun;

                List<IWFactorRunListViewModel> result = new List<IWFactorRunListViewModel>();

                for (int i = 0; i < factors.Count; i++)
                {
                    result.Add(new IxladexWFactorRunListViewModel(i + 1, factors[i], i == currentRun));
                }

                return result;
            }
        }

        /// <summary>
        /// Same construction as WFactorRunList, over the four L slots.
        /// </summary>
        public List<IIxladexLFactorRunListViewModel> LFactorRunList
        {
            get
            {
                List<ushort> factors = model.LFactors;
                int currentRun = model.CurrentRun;

                List<IIxladexLFactorRunListViewModel> result = new List<IIxladexLFactorRunListViewModel>();

                for (int i = 0; i < factors.Count; i++)
                {
                    result.Add(new IxladexLFactorRunListViewModel(i + 1, factors[i], i == currentRun));
                }

                return result;
            }
        }

        public string SaveValuesText
        {
            get { return WPResources.WPIxladexSaveValues; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the live L reading in the front-left slot (index 0). It then re-evaluates Next,
        /// which may also enable the rear buttons once both front slots are non-zero.
        /// </summary>
        public void LFrontLeftButton()
        {
            model.LFactors[0] = currentLFactor;

            NotifyPropertyChanged(nameof(LFactorRunList));

            CanNext = AllowCanNextButton();

            ParentRefresh();
        }

        /// <summary>
        /// Stores the live L reading in the front-right slot (index 1).
        /// </summary>
        public void LFrontRightButton()
        {
            model.LFactors[1] = currentLFactor;

            NotifyPropertyChanged(nameof(LFactorRunList));

            CanNext = AllowCanNextButton();

            ParentRefresh();
        }

        /// <summary>
        /// Stores the live L reading in the rear-left slot (index 2). This button stays disabled
        /// until both front slots hold values.
        /// </summary>
        public void LRearLeftButton()
        {
            model.LFactors[2] = currentLFactor;

            NotifyPropertyChanged(nameof(LFactorRunList));

            CanNext = AllowCanNextButton();

            ParentRefresh();
        }

        /// <summary>
        /// Stores the live L reading in the rear-right slot (index 3).
        /// </summary>
        public void LRearRightButton()
        {
            model.LFactors[3] = currentLFactor;

            NotifyPropertyChanged(nameof(LFactorRunList));

            CanNext = AllowCanNextButton();

            ParentRefresh();
        }

        /// <summary>
        /// The first press appends the first run and unlocks W2; later presses overwrite run 1. A
        /// zero live reading is stored as is, and AllowCanNextButton later rejects it.
        /// </summary>
        public void W1Button()
        {
            if (model.WFactors.Count == 0)
            {
                model.WFactors.Add(currentWFactor);
                W2ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[0] = currentWFactor;
            }

            NotifyPropertyChanged(nameof(WFactorRunList));

            CheckForWFactorDifferenceError();

            CanNext = AllowCanNextButton();
            ParentRefresh();
        }

        /// <summary>
        /// Appends only when exactly one run exists. Otherwise it overwrites run 2, which exists
        /// once W2 has been pressed before.
        /// </summary>
        public void W2Button()
        {
            if (model.WFactors.Count == 1)
            {
                model.WFactors.Add(currentWFactor);
                W3ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[1] = currentWFactor;
            }

            NotifyPropertyChanged(nameof(WFactorRunList));

            CheckForWFactorDifferenceError();

            CanNext = AllowCanNextButton();
            ParentRefresh();
        }

        /// <summary>
        /// Appends the third run when two exist, otherwise overwrites it. Three runs is the count
        /// that DetermineWReferenceValue averages and AllowCanNextButton accepts.
        /// </summary>
        public void W3Button()
        {
            if (model.WFactors.Count == 2)
            {
                model.WFactors.Add(currentWFactor);
            }
            else
            {
                model.WFactors[2] = currentWFactor;
            }

            NotifyPropertyChanged(nameof(WFactorRunList));

            CheckForWFactorDifferenceError();

            CanNext = AllowCanNextButton();
            ParentRefresh();
        }

        /// <summary>
        /// Shows the busy indicator. The clean-up handler hides it again and starts the test for
        /// the new mode, so the mode flag must be changed before the current test is ended.
        /// </summary>
        public void MeasureLButton()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true));

            // need to change the screen to measure l and have the w test done to use as the reference
            if (ShowLPanel == Visibility.Collapsed)
            {
                TestDescriptionText = WPResources.WPIxladexMeasureCircumference;
                SwapTestButtonText = WPResources.WPIxladexMeasureTheW;
                // Set before EndFixedDistanceAutomaticTest so that the clean-up handler sees L
                // mode and starts the L test.
                WReferenceButtonIsEnabled = true;

                model.EndFixedDistanceAutomaticTest();

                currentWFactor = 0;
                WCurrentRunText = WPResources.WPIxladexW + ": 0000 " + WPResources.PulsesPerKm;

                ShowWPanel = Visibility.Collapsed;
                ShowLPanel = Visibility.Visible;

                // Switching to L mode also fixes the W reference from the W runs stored so far.
                DetermineWReferenceValue();
            }
            else // need to change the screen to measure w and have the l test done to use as the reference
            {
                TestDescriptionText = WPResources.WPIxladexMeasureAutomaticW;
                SwapTestButtonText = WPResources.WPIxladexMeasureTheL;
                // Set before EndFixedDistanceLMeasurementTest so that the clean-up handler
                // restarts the automatic W test.
                WReferenceButtonIsEnabled = false;

                model.EndFixedDistanceLMeasurementTest();

                currentLFactor = 0;
                LCurrentRunText = "L: " + 0 + " mm";

                ShowLPanel = Visibility.Collapsed;
                ShowWPanel = Visibility.Visible;
            }

            StatusText = WPResources.WPIxladexStatus + ": " + stringFinder.FixedDistanceStatusResources[EnumIxladexFixedDistanceStatus.EnmWaitingForCommand];
            SensorPulsesText = WPResources.WPIxladexSensorPulses + ": 0000.00 " + WPResources.WPIxladexPul;
        }

        /// <summary>
        /// Opens the numeric keyboard described by wReferefenceParam. The typed value arrives in
        /// KvmEnterPressed.
        /// </summary>
        public void WReferenceButton()
        {
            EA.Publish(new InvokeKeyboardSubWizardMessage(wReferefenceParam));
        }

        /// <summary>
        /// Clears only the current mode's live reading and test state; the other mode's stored list
        /// is left alone. Next is forced off until a button press re-evaluates it. In W mode the
        /// automatic test is ended, and starting a test again is left to the clean-up handler.
        /// </summary>
        public void ResetMeasurements()
        {
            if (WReferenceButtonIsEnabled)
            {
                model.ResetTestState();
                
                currentLFactor = 0;

                LCurrentRunText = "L: " + 0 + " mm";

                NotifyPropertyChanged(nameof(LFactorRunList));
            }
            else
            {
                model.EndFixedDistanceAutomaticTest();

                currentWFactor = 0;
                WCurrentRunText = WPResources.WPIxladexW + ": 0000 " + WPResources.PulsesPerKm;

                NotifyPropertyChanged(nameof(WFactorRunList));
            }

            StatusText = WPResources.WPIxladexStatus + ": " + stringFinder.FixedDistanceStatusResources[EnumIxladexFixedDistanceStatus.EnmWaitingForCommand];
            SensorPulsesText = WPResources.WPIxladexSensorPulses + ": 0000.00 " + WPResources.WPIxladexPul;

            ResetModelMeasurementFlags();

            CanNext = false;

            ParentRefresh();

        }

        /// <summary>
        /// Flips the error panel between shown and collapsed. CheckForWFactorDifferenceError only
        /// ever shows it.
        /// </summary>
        public void ToggleErrorPanel()
        {
            if (showErrorText == Visibility.Visible)
            {
                ShowErrorText = Visibility.Collapsed;
            }
            else
            {
                ShowErrorText = Visibility.Visible;
            }
        }

        /// <summary>
        /// Parses the keyboard text as a ushort, sends it to the model as the W reference, and
        /// shows it as typed.
        /// </summary>
        public void KvmEnterPressed(string outputContent)
        {
            model.SetWReferenceValue(ushort.Parse(outputContent));

            WReferenceText = WPResources.WPIxladexW + ": " + outputContent + " " + WPResources.PulsesPerKm;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Flags the stored W runs when the largest exceeds the smallest by more than 0.25%.
        /// Example: min 1000 gives a limit of 1002.5, so a max of 1003 shows the error and 1002
        /// does not. It is always called right after a run is stored, so the list is never empty
        /// here.
        /// </summary>
        private void CheckForWFactorDifferenceError()
        {
            decimal minWFactor = model.WFactors.Min();
            decimal maxWFactor = model.WFactors.Max();

            if (maxWFactor > minWFactor * 1.0025M)  //add one to let get value equal to 0.25
            {
                ErrorText = WPResources.WPIxladexWDifferenceMoreThan + " 0.25%";
                ShowErrorText = Visibility.Visible;
            }
        }

        /// <summary>
        /// With three runs, the average is the reference. With one or two runs, the most recent is
        /// used. With none, no reference is set and the text prompts for manual entry through the W
        /// reference button.
        /// </summary>
        private void DetermineWReferenceValue()
        {
            if (model.WFactors.Count == 3)
            {
                model.SetWReferenceValue(model.CalculateAverageWFactor());
                WReferenceText = WPResources.WPIxladexW + ": " + model.CalculateAverageWFactor() + " " + WPResources.PulsesPerKm;   // as this is only a double flagged to show average will be more than 3 changes
            }
            else if (model.WFactors.Count > 0)
            {
                model.SetWReferenceValue(model.WFactors.Last());
                WReferenceText = WPResources.WPIxladexW + ": " + model.WFactors.Last() + " " + WPResources.PulsesPerKm;     // last measurement
            }
            else
            {
                WReferenceText = WPResources.WPIxladexPleaseEnterWReference;
            }
        }

        private void ResetModelMeasurementFlags()
        {
            model.HaveMeasuredFrontLFactors = false;
            model.HaveMeasuredRearLFactors = false;
        }

        /// <summary>
        /// Next needs the W list to be empty or to hold three non-zero runs. Each front and rear L
        /// pair must be both zero or both non-zero. At least one source of data must exist: three W
        /// runs or any non-zero L value. Examples: W empty and all L zero gives false; three
        /// non-zero W runs and all L zero gives true; W empty and L [5, 6, 0, 0] gives true; L [5,
        /// 0, 0, 0] fails the front pair; one or two W runs always gives false.
        /// </summary>
        private bool AllowCanNextButton()
        {
            Trace.WriteLine(GetType().Name + " > AllowCanNextButton entered...");

            // this sets up the are you done with the test checks basically

            // this method detemines if the W measurement test has been done yet if its 0 the method cotinues, if its 3 and its checks that two of them pass
            // or if its 3 and only one fails and the difference between one 0.25% returns false and that tells that a W measurement was done or not
            // the W measurement runs independently of the which l measurement has been done, currently used as the reference.
            bool allowNext = false;
            // True when the W list has no runs, or has exactly three non-zero runs.
            bool wFactorAllowedNext = false;
            // Set from the L pair checks below, not from the W list.
            bool wFactorMeasurementComplete = false;
            // True only when three W runs exist, marking that the automatic W path was used.
            bool wFactorAutoMeasurementComplete = false;
            // True when any L slot is non-zero, marking that the L path was used.
            bool amFramerMeasurement = false;

            if (model.WFactors.Count == 0)
            {
                wFactorAllowedNext = true;
            }
            else if (model.WFactors.Count == 3)
            {
                wFactorAllowedNext = true;

                foreach (ushort wFactor in model.WFactors)
                {
                    if (wFactor == 0)
                    {
                        wFactorAllowedNext = false;
                    }
                }

                if(!wFactorAllowedNext)
                {
                    Trace.WriteLine(GetType().Name + " > WFactor measurement(s) missing.");
                }

                wFactorAutoMeasurementComplete = true;  // automatic WFactor measurement completion detection
            }

            // this method detemines if the L measurement has been done yet yes technially the method will return after if both tests are 0 that hasn't change passing to true
            // basically the test measures if the l measurement has been changes from passing the false variable its defaulted to using the counter starting at 0 and then using the
            // counter to find if they've done them in a pass made or a framer made which reduces the number of wheels down to two, both factors much be greater than 0 to pass rather 
            // than a default false for the positive pass.  if a framer or pass measurement took place this once false will then be true
            bool lFactorFrontMeasurementAllowedNext = true;
            bool lFactorRearMeasurementAllowedNext = true;

            // Indexes 0 and 1 are the front pair; 2 and 3 are the rear pair.
            int n = 0;
            foreach (ushort lFactor in model.LFactors)
            {
                if (n <= 1)  // Front Wheels (ie L and R)
                {
                    if (lFactor > 0)
                    {
                        lFactorFrontMeasurementAllowedNext = false;
                        amFramerMeasurement = true;	// Used to track if we've at least done one framer measurement to avoid false OK on start up
                    }
                }
                else   // Rear Wheels
                {
                    if (lFactor > 0)
                    {
                        lFactorRearMeasurementAllowedNext = false;
                        amFramerMeasurement = true;	// Used to track if we've at least done one framer measurement to avoid false OK on start up
                    }
                }

                n++;
            }

            // A pair flagged by a non-zero value passes again only when both of its slots are
            // non-zero. So a half-measured pair blocks Next while an untouched pair does not.
            if (!lFactorFrontMeasurementAllowedNext)	// add in extra conditional checking of second measured value in case of an intermittent failure.  for example, could fail the first THF test but pass the second one - we should allow the user to move on rather than repeat all the lfactors tests for a non framer system
            {
                if (model.LFactors[0] > 0 && model.LFactors[1] > 0)
                {
                    lFactorFrontMeasurementAllowedNext = true;

                    model.HaveMeasuredFrontLFactors = true;
                    // A complete front pair records the measurement in the model and unlocks the
                    // rear wheel buttons.
                    LRearLeftButtonIsEnabled = true;
                    LRearRightButtonIsEnabled = true;
                }
           }

            if (!lFactorRearMeasurementAllowedNext)
            {
                if (model.LFactors[2] > 0 && model.LFactors[3] > 0)
                {
                    lFactorRearMeasurementAllowedNext = true;

                    model.HaveMeasuredRearLFactors = true;
                }
            }

            if (lFactorFrontMeasurementAllowedNext && lFactorRearMeasurementAllowedNext)
            {
                wFactorMeasurementComplete = true;
            }
            else
            {
                Trace.WriteLine(GetType().Name + " > LFactor measurement(s) missing.");
            }

            if (wFactorAllowedNext && wFactorMeasurementComplete) // has the WFactor been measured and LFactor fully measured to pass
            {
                // Stops the initial all-empty state from passing, since empty W and all-zero L
                // satisfy the two checks above.
                if (wFactorAutoMeasurementComplete || amFramerMeasurement)	// Need to ensure we've exercised at least one path through the manual W/L Calc or Automatic W Calc - avoid initial preconfition of TRUE set with (0 && 0)
                {
                    Trace.WriteLine(GetType().Name + " > Valid WFactor and LFactor measurement combination confirmed - enabling Next nav.");

                    allowNext = true;
                }
            }

            return allowNext;
        }

        /// <summary>
        /// Always refreshes the pulse count to two decimals. It then updates and keeps the live L
        /// or W value depending on LCalculation, padded to four digits (e.g. 123 shows as 0123).
        /// The kept value is what the next run button press stores.
        /// </summary>
        public Task HandleAsync(IIxladexFixedDistanceUpdateMessage message, CancellationToken cancellationToken)
        {
            SensorPulsesText = WPResources.WPIxladexSensorPulses + ": " + message.WPulseCount.ToString("F2") + " " + WPResources.WPIxladexPul;

            if (message.LCalculation)
            {
                LCurrentRunText = "L: " + message.CalculatedLFactor.ToString("D4") + " " + WPResources.Mm;
                currentLFactor = message.CalculatedLFactor;
            }
            else
            {
                WCurrentRunText = WPResources.WPIxladexW + ": " + message.CalculatedWFactor.ToString("D4") + " " + WPResources.PulsesPerKm;
                currentWFactor = message.CalculatedWFactor;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Records the status for CanWizardMoveForward and shows its resource text. The lookup
        /// expects every status value to have an entry in the resource helper.
        /// </summary>
        public Task HandleAsync(IIxladexFixedDistanceStatusMessage message, CancellationToken cancellationToken)
        {
            testStatus = message.Status;

            StatusText = WPResources.WPIxladexStatus + ": " + stringFinder.FixedDistanceStatusResources[message.Status];

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs after the model finishes ending a test. It hides the busy indicator and starts the
        /// test that matches the mode flag at that moment.
        /// </summary>
        public Task HandleAsync(IIxladexFixedDistanceCleanUpCompleteMessage message, CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            if (WReferenceButtonIsEnabled)
            {
                model.StartFixedDistanceLMeasurementTest();
            }
            else
            {
                model.StartFixedDistanceAutomaticTest();
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
