/*
 * Runs the bench test steps supplied by IBenchTestModel as a wizard page, drawing each step into a
 * 15-row, 5-column grid of instruction text, up, down and jump buttons, and a pass or fail cell.
 * Populate loads the steps, builds the grid, opens the CheckApp XML record and subscribes; each
 * BenchTestNextStepMessage then runs the step at _currentStep through PerformStepCommand, redraws
 * it and moves _currentStep. The next message comes from the handler itself, model wait callbacks,
 * the duty-polling worker, keyboard entry or grid button clicks. Steps share values through
 * TestSteps and fields such as _currentTestSpeed. Deactivation stops the timer, the worker and
 * hardware activity, then unsubscribes.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Caliburn.Micro;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
    using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
    using Fenmerex.WP.Common.Controls.Mk3GridLib;
    using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Utils;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;
    using Fenmerex.WP.Themes;

    /// <summary>
    /// Each IHandle interface ties one message type to a HandleAsync overload: step advance, grid
    /// clicks, drum distance, recorded tacho speed and time-remaining text.
    /// </summary>
    public class BenchTestViewModelStub : PageViewModel, IBenchTestViewModel,
        IHandle<IDistanceTravelledMessage>,
        IHandle<BenchTestNextStepMessage>,
        IHandle<IMk3CellEventMessage>,
        IHandle<UpdateTimeMessage>, 
        IHandle<TachoSpeedMessage> {

        #region Properties
        /// <summary>
        /// Latest bench drum distance from IDistanceTravelledMessage; NORMALISED_T_PULSES scales it
        /// by 10 and SET_TACHO_SPEED "Stop" scales it by 100, both rounded to whole numbers.
        /// </summary>
        protected decimal DistanceTravelled {
            get;
            set;
        }

        /// <summary>
        /// Grid size used by GetCells and ClearScreen; the cell at row r, column c is read at index
        /// r * 5 + c throughout, so the literal 5 used elsewhere must stay equal to COL_COUNT.
        /// </summary>
        private const int ROW_COUNT = 15;
        private const int COL_COUNT = 5;
        /// <summary>
        /// Button ids equal the grid columns the buttons sit in; the cell event handler sends the
        /// column as the pressed button, and HandleAsync picks the UpButton, DownButton or
        /// JumpButton offset by it.
        /// </summary>
        private const int UP_BUTTON = 1;
        private const int DOWN_BUTTON = 2;
        private const int JUMP_BUTTON = 3;
        private readonly IBenchTestModel _model;
        /// <summary>
        /// Replaced by StartTimer for each timed step and disposed on deactivation.
        /// </summary>
        private Timer _uiTimer;
        /// <summary>
        /// Seconds left in the timed step, not seconds passed: the timer callback writes it on a
        /// thread-pool thread counting down to 0, and StopTest reads it from another thread.
        /// </summary>
        private volatile int _secondsPassed = 0;
        /// <summary>
        /// Duty-polling worker started by GET_REMOTE_DUTY; DisposeThread cancels and disposes it on
        /// deactivation.
        /// </summary>
        private BackgroundWorker _bwPollDuty = null;
        /// <summary>
        /// Speed from the last TachoSpeedMessage, read by RETRIEVE_TACHO_SPEED.
        /// </summary>
        private double _benchTestSpeed = 0;

        /// <summary>
        /// Filled by Populate from the model; step commands, the removal methods and drawing all
        /// index this list, so a removal shifts the index of every later step.
        /// </summary>
        public IList<IBenchTestStep> TestSteps { get; set; }
        public IMk3GridContext BenchTestContext { get; set; }
        System.Windows.Visibility _timerVis;
        string _timerText;
        /// <summary>
        /// Index of the step the next BenchTestNextStepMessage runs; moved by increments, skip
        /// counts, button offsets and RemoveRemainingNonErrorSteps.
        /// </summary>
        int _currentStep;
        /// <summary>
        /// Set when a timed step starts; the timer callback measures elapsed time from it.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Belgian incremental test speed; times 10 with the fraction dropped it becomes the
        /// increment sent to the model.
        /// </summary>
        private double _currentTestSpeed;
        /// <summary>
        /// Index of the step whose row mirrors the Belgian speed, or -1 when none; RECORD_SPEED
        /// sets it only while it is -1, STOP_SPEEDS_DURING_BELGIUM puts it back, and HandleAsync
        /// redraws that row after every step while it is set.
        /// </summary>
        private double _displayStepBelgiumTest = -1;
        /// <summary>
        /// Time of the last COLLECT_PULSES step, shown again when collection stops.
        /// </summary>
        private int _durationTest;
        /// <summary>
        /// Polled by Cancel, which sleeps in 100 ms steps while it is true.
        /// </summary>
        private bool _openingComms;
        /// <summary>
        /// Decides whether cleanup and the failure path in Populate call CloseComms(true).
        /// </summary>
        private bool _isCommsOpen;
        /// <summary>
        /// Set by Cancel; PerformStepCommand returns at once while it is true.
        /// </summary>
        private bool _noNewStep;
        /// <summary>
        /// The two Belgian flags tell CancelAllActions whether pulse collection or speed output
        /// still has to be stopped.
        /// </summary>
        private bool _collectingBelgianPulses;
        private bool _sendingBelgianSpeed;
        /// <summary>
        /// Length of the current timed step, written by the timer callback and used by StopTest to
        /// work out the seconds already spent.
        /// </summary>
        private int _stepDuration;
        private KeyboardPageViewModel _keyboard;
        private System.Windows.Visibility _showKeyboard = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _showAutoDuty = Visibility.Collapsed;
        /// <summary>
        /// Set by a KFACTOR step that needs user action; whichever path obtains the K-factor clears
        /// it and advances one step.
        /// </summary>
        private bool _waitingForUserAction = false;
        /// <summary>
        /// Set in PerformStepCommand and cleared in CalculateAndOutputXML, so a step's speed and
        /// time are written to the XML record once, on the draw that follows its command.
        /// </summary>
        private bool _bIsCaseStatementSetTachoSpeedDefault = false;
        private bool _bIsCaseStatementWait = false;
        /// <summary>
        /// Numbers the Step{n}_Speed and Step{n}_Time XML entries, starting at 1.
        /// </summary>
        private int _iRunCount = 1;

        public string TimerText {
            get {
                return _timerText;
            }
            set {
                _timerText = value;
                NotifyOfPropertyChange(() => TimerText);
            }
        }
        public System.Windows.Visibility TimerVis {
            get {
                return _timerVis;
            }
            set {
                _timerVis = value;
                NotifyOfPropertyChange(() => TimerVis);
            }
        }

        /// <summary>
        /// Replaced by a new KeyboardPageViewModel each time a KFACTOR step needs entry on a tacho
        /// with DIL switches.
        /// </summary>
        public KeyboardPageViewModel Keyboard {
            get {
                return _keyboard;
            }
            set {
                _keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        public System.Windows.Visibility ShowKeyboard {
            get {
                return _showKeyboard;
            }
            set {
                _showKeyboard = value;
                NotifyOfPropertyChange(() => ShowKeyboard);
            }
        }

        /// <summary>
        /// Created by each AUTO_DUTY step; CanWizardMoveForward only reaches
        /// RemoveUnwantedAutoDutySteps while ShowAutoDuty is Visible, which AUTO_DUTY sets after
        /// creating the switch.
        /// </summary>
        public BooleanSwitchViewModel AutoDutySwitch {
            get {
                return _autoDutySwitch;
            }
            set {
                _autoDutySwitch = value;
                NotifyOfPropertyChange(() => AutoDutySwitch);
            }
        }

        /// <summary>
        /// Visible only while an analogue K-line tacho waits for the auto duty choice;
        /// CanWizardMoveForward uses it to tell a Next press that answers the switch from one that
        /// leaves the page.
        /// </summary>
        public System.Windows.Visibility ShowAutoDuty {
            get {
                return _showAutoDuty;
            }
            set {
                _showAutoDuty = value;
                NotifyOfPropertyChange(() => ShowAutoDuty);
            }
        }

        private BooleanSwitchViewModel _autoDutySwitch;
        #endregion

        #region Constructor
        /// <summary>
        /// Navigation stays disabled until a NEXT_STEP or AUTO_DUTY step enables Next; the steps
        /// and grid do not exist until Populate runs.
        /// </summary>
        public BenchTestViewModelStub(IBenchTestModel model) {
            _model = model;
            Description = _model.Title;
            CanNext = false;
            CanPrevious = false;
            TimerVis = System.Windows.Visibility.Hidden;
            _currentStep = 0;                     
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handle Message that a Tacho Speed Remote is to be performed
        /// </summary>
        public async Task HandleAsync(TachoSpeedMessage message, CancellationToken cancellationToken) {
            // Kept for RETRIEVE_TACHO_SPEED; SET_TACHO_SPEED_BACKGROUND resets the field to 0, so
            // a read before the next message returns 0 and not an older speed.
            _benchTestSpeed = 0.0d;
            _benchTestSpeed = message.RecordedSpeed;
        }

        #endregion
        #region Methods 

        /// <summary>
        /// Initialises the Model and subscription to Message Aggregator
        /// </summary>
        public override void Populate() {
            // The order matters: the model data must be initialised before the steps are read, and
            // the steps must exist before the grid is drawn at the end of this method.
            _model.InitialiseBenchTestData();
            TestSteps = _model.GetSteps();
            BenchTestContext = GetContext();
            try {
                _openingComms = true;
                _openingComms = false;
                
                // Opens the CheckApp record that the odometer entry below and
                // CalculateAndOutputXML add to; nothing is written to it before this call.
                DataCaptureForThirdParty.XmlBuilder.CreateNew(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp);

                if (_model.TachoType().IsDigital)
                {
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp,
                                                                 "OdometerBeforeReading", _model.CurrentOdometer.ToString());
                }

                // Subscribing is what lets step advance, cell clicks and bench readings reach this
                // page; OnDeactivateAsync and Cancel unsubscribe.
                EA.Subscribe(this);
                EA.Publish(new ShrinkDescriptionMessage((int)ShrinkDescriptionFontSize));
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
            }
            catch (Exception) {
                // On failure, comms recorded as open are closed before the exception goes on to
                // the caller.
                if (_isCommsOpen)
                    _model.CloseComms(true);
                throw;
            }

            // Draws step 0 only; the first command runs when a BenchTestNextStepMessage arrives,
            // and this method publishes none.
            OutputStepVisualState(_currentStep);
        }

        /// <summary>
        /// Handle Message that Vehicle is test bench drum has stopped and the distance travelled can be collected
        /// </summary>
        public async Task HandleAsync(IDistanceTravelledMessage message, CancellationToken cancellationToken) {
            DistanceTravelled = message.Distance;
            Trace.WriteLine(DistanceTravelled);
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken) {
            // Puts the description font back to the scaled size 17 after Populate shrank it.
            EA.Publish(new ShrinkDescriptionMessage((int)ScreenSize.ScaleFontSize(17)));
            // The timer goes first, so no further UpdateTimeMessage is raised while hardware is
            // being stopped.
            if (_uiTimer != null) {
                _uiTimer.Dispose();
                _uiTimer = null;
            }
            DisposeThread(_bwPollDuty);

            CancelAllActions();
            EA.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Stops hardware activity in a fixed order: pulse collection, Belgian speed output, the
        /// test, then comms and interface comms. StopTachoSpeedBelgian leaves _sendingBelgianSpeed
        /// set, so StopTest does nothing in the same pass when Belgian speed output was running.
        /// </summary>
        private void CancelAllActions() {
            StopCollectingPulses();
            StopTachoSpeedBelgian();
            StopTest();
            CloseComms();
            CloseInterfaceComms();
        }

        private void StopCollectingPulses() {
            if (_collectingBelgianPulses) {
                _model.StopCollectingPulses();
            }
        }

        private void StopTachoSpeedBelgian() {
            if (_sendingBelgianSpeed) {
                _model.StopTachoSpeedBelgian();
            }
        }

        private void StopTest() {
            // Thread.Sleep blocks the calling thread after stopping. _stepDuration -
            // _secondsPassed is the seconds already spent in the timed step: a 60 s step with 55 s
            // left (5 s spent) waits 10 s, one with 5 s left waits 3 s.
            if (_model.TestStarted && !_sendingBelgianSpeed) {
                _model.StopTest();
                Thread.Sleep((_stepDuration - _secondsPassed) < 10 ? 10000 : 3000);
            }
        }

        private void CloseComms() {
            // The flag is cleared before the call, so a second cleanup pass does not close again.
            if (_isCommsOpen) {
                _isCommsOpen = false;
                _model.CloseComms(true);
            }
        }

        private void CloseInterfaceComms() {
            // Runs on every deactivation, whether or not comms were opened.
            _model.CloseInterfaceComms();
        }

        /// <summary>
        /// This Method recieves a message from it's own thread to perform the next test step.
        /// It will also clean up after the last step has been performed.
        /// </summary>
        /// <param name="message"></param>
        public async Task HandleAsync(BenchTestNextStepMessage message, CancellationToken cancellationToken) {
            // Once _currentStep is past the last step, the message is ignored.
            if (_currentStep < TestSteps.Count) {
                var step = TestSteps[_currentStep];
                //Either no speed scale filter or speed scale matches
                if (step.SpeedScaleFilter == 0 || step.SpeedScaleFilter == _model.SpeedScale) {
                    // Drawn before the command so the row shows before any blocking hardware call,
                    // then drawn again below once ActualValue and ActualTextValue are filled.
                    OutputStepVisualState(_currentStep);
                    PerformStepCommand(step);
                    // A timed step starts the countdown; a timed step that needs no user action is
                    // not chained on by the check further down, and TACHO_WAIT and
                    // START_INCREMENTAL_SPEED publish the next message from their SetWaitTime
                    // callback instead.
                    if (step.Time > 0) {
                        _startTime = DateTime.Now;
                        StartTimer(step.Time);
                    }

                    // Clearing comes after the command and before the redraw, so the step is drawn
                    // onto an emptied grid.
                    if (step.IsClearScreenRequired) {
                        ClearScreen();
                    }

                    OutputStepVisualState(_currentStep);
                    if (step.IsStepValidationVisible)
                        OutputStepVerificationResult(_currentStep);

                    // While a Belgian display row is set, it is redrawn after every step so that
                    // speed changes written to its text show up.
                    if (!(_displayStepBelgiumTest == -1))
                    {
                        OutputStepVisualState((int)_displayStepBelgiumTest);
                        if (step.IsStepValidationVisible)
                            OutputStepVerificationResult((int)_displayStepBelgiumTest);
                    }

                    if(_displayStepBelgiumTest != -1)
                    {
                        if(step.Command == EnumBenchTestCommand.START_INCREMENTAL_SPEED)
                        {
                            // Hides the buttons of the step three places back, so at step 20 the
                            // row of step 17; _currentStep must be at least 3 here.
                            HideButtons((_currentStep) - 3);
                        }
                    }

                    if (step.StepsToSkip != 0) {
                        // A skip count moves past that many steps: at step 4 a StepsToSkip of 2
                        // gives 4 + 3 = 7 and one of -2 gives 4 - 3 = 1, so a negative count moves
                        // back one further than its size.
                        _currentStep += (step.StepsToSkip < 0) ? step.StepsToSkip - 1 : step.StepsToSkip + 1;
                    }
                    else
                    {
                        // A button press carries the pressed column and the step whose row held
                        // the button; the new step is that index plus the step's matching offset,
                        // so StepId 6 with DownButton 2 goes to step 8.
                        if (JUMP_BUTTON == message.ButtonPressed)
                        {
                            //TpMS need to move to the step got to
                            HideButtons(_currentStep);
                            _currentStep = message.StepId + TestSteps[message.StepId].JumpButton;
                            EA.Publish(new BenchTestNextStepMessage());
                        }
                        else if (DOWN_BUTTON == message.ButtonPressed)
                        {
                            _currentStep = message.StepId + TestSteps[message.StepId].DownButton;
                            EA.Publish(new BenchTestNextStepMessage());
                        }
                        else if (UP_BUTTON == message.ButtonPressed)
                        {
                            _currentStep = message.StepId + TestSteps[message.StepId].UpButton;
                            EA.Publish(new BenchTestNextStepMessage());
                        }
                        else if (!step.IsUserActionRequired)
                        {
                            IncrementCurrentStep();
                        } 
                    }

                    // Steps with no wait and no user action chain straight on by publishing the
                    // next message themselves.
                    if (!step.IsUserActionRequired && step.Time == 0)
                        EA.Publish(new BenchTestNextStepMessage());

                    // ExplicitMove advances one more step and publishes again, whichever branch
                    // ran above.
                    if (step.ExplicitMove) {
                        IncrementCurrentStep();
                        EA.Publish(new BenchTestNextStepMessage());
                    }
                }
                else {
                    // A speed scale filter that does not match the model's SpeedScale skips the
                    // step without drawing or running it.
                    IncrementCurrentStep();
                    EA.Publish(new BenchTestNextStepMessage());
                }
            }
        }

        private void IncrementCurrentStep() {
            _currentStep++;
        }

        public async Task HandleAsync(IMk3CellEventMessage message, CancellationToken cancellationToken) {
            // Only button cells act: col is 1, 2 or 3, matching the button constants, and
            // CommandParameter holds the step id set by UpdateButtonVisibility. Convert.ToInt32
            // turns a null parameter into 0, so a button never bound there reports step 0.
            var btn = BenchTestContext.Cells[message.CellId].Content as Button;
            if (btn != null) {
                var col = BenchTestContext.Cells[message.CellId].Col;
                var stepId = Convert.ToInt32(btn.CommandParameter);
                EA.Publish(new BenchTestNextStepMessage(col, stepId));

            }
        }

        public void MakeTimerVisible() {
            TimerVis = System.Windows.Visibility.Visible;
        }

        public void MakeTimerInvisible() {
            TimerVis = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// A new System.Threading.Timer replaces any previous one and fires every second after a
        /// one-second delay, passing the step's seconds as state to UITimerCallBack.
        /// </summary>
        private void StartTimer(object argument) {
            if (_uiTimer != null) {
                _uiTimer.Dispose();
                _uiTimer = null;
            }
            _uiTimer = new Timer(UITimerCallBack, argument, 1000, 1000);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Remaining seconds are the step length minus the whole
        /// seconds since _startTime: 30 s with 12 s gone shows 18; once time runs out the value
        /// falls to 0 or below, is held at 0 and the timer hides. The timer keeps firing and
        /// publishing 0 until it is replaced or disposed.
        /// </summary>
        private void UITimerCallBack(object state) {
            var numSeconds = Convert.ToInt32(state);
            _stepDuration = numSeconds;
            _secondsPassed = numSeconds - (int)(DateTime.Now - _startTime).TotalSeconds;
            if (_secondsPassed >= numSeconds || _secondsPassed <= 0) {
                _secondsPassed = 0;
                MakeTimerInvisible();
            }
            else {
                MakeTimerVisible();
            }
            EA.Publish(new UpdateTimeMessage(_secondsPassed));
        }

        /// <summary>
        /// This method takes a step argument and finds the required command to perform and outputs a value
        /// where appropiate to the visual interface
        /// </summary>
        /// <param name="step"></param>
        private void PerformStepCommand(IBenchTestStep step) {
            // Read before the try block, so a failure getting the tacho type is not traced by the
            // catch below.
            ITachoType tacho = _model.TachoType();
            try {
                // After Cancel sets _noNewStep, step commands are skipped and steps still arriving
                // are only drawn.
                if (_noNewStep) {
                    return;
                }
                switch (step.Command) {
                    case EnumBenchTestCommand.OPEN_COMMS:
                        // Only K-line tachos open a real connection; others are marked open
                        // without a model call, so cleanup still calls CloseComms(true) for them.
                        if (tacho.KLine) {
                            _isCommsOpen = _model.OpenComms();
                        }
                        else
                            _isCommsOpen = true;
                        break;
                    case EnumBenchTestCommand.OPEN_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO:
                        // The same open logic, applied only when the tacho's TachoNameId contains
                        // the first command parameter.
                        if (tacho.TachoNameId.Contains(step.CommandParams[0])) {
                            if (tacho.KLine) {
                                _isCommsOpen = _model.OpenComms();
                            }
                            else
                                _isCommsOpen = true;
                        }
                        break;
                    case EnumBenchTestCommand.CLOSE_COMMS:
                        // The flag is cleared only when the model reports that the close
                        // succeeded.
                        if (_model.CloseComms(false)) {
                            _isCommsOpen = false;
                        }
                        break;
                    case EnumBenchTestCommand.CLOSE_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO:
                        if (tacho.TachoNameId.Contains(step.CommandParams[0])) {
                            if (_model.CloseComms(false)) {
                                _isCommsOpen = false;
                            }
                        }
                        break;
                    case EnumBenchTestCommand.KFACTOR:
                        // When called from HandleAsync, TestSteps[_currentStep] is the step passed
                        // in; the flag tells KvmEnterPressed or the branch below to advance once a
                        // value is known.
                        if (TestSteps[_currentStep].IsUserActionRequired) {
                            _waitingForUserAction = true;
                        }

                        // With DIL switches the K-factor is typed in: the keyboard limits the
                        // value to KFactorMin..KFactorMax and the length to the digit counts of
                        // those bounds, so 4000..25000 allows 4 or 5 digits. The entered value
                        // reaches the model through KvmEnterPressed.
                        if (tacho.HasDilSwitches) {
                            var kFactor = _model.CurrentKFactor;
                            var defaultContent = kFactor.ToString() ?? string.Empty;
                            var param = new ParameterEx {
                                ParamContent = string.Empty,
                                DefaultContent = defaultContent,
                                MinParamValue = tacho.KFactorMin,
                                MaxParamValue = tacho.KFactorMax,
                                MinParamLength = tacho.KFactorMin.ToString(CultureInfo.InvariantCulture).Length,
                                MaxParamLength = tacho.KFactorMax.ToString(CultureInfo.InvariantCulture).Length,
                                ParamIdentifier = Resources.Properties.WPResources.WPKFactor,
                                DataType = KeyboardDataType.INTEGER,
                                KeyboardType = KeyboardInputType.TEXT,
                                EnterPressed = KvmEnterPressed,
                                CultureCode = CultureInfo.CurrentCulture.Name

                            };
                            Keyboard = new KeyboardPageViewModel(param);
                            ShowKeyboard = System.Windows.Visibility.Visible;
                            Description = Resources.Properties.WPResources.PleaseEnterKFactor;
                            ParentRefresh();
                            // This shows the step's existing ActualValue; KvmEnterPressed replaces
                            // the text with the typed value.
                            step.ActualTextValue = step.ActualValue.ToString(CultureInfo.InvariantCulture);
                        }
                        else {
                            // Without DIL switches the K-factor is read from the tacho, and a step
                            // waiting for user action draws itself and advances at once.
                            step.ActualValue = _model.GetKfactor();
                            step.ActualTextValue = step.ActualValue.ToString(CultureInfo.InvariantCulture);
                            if (_waitingForUserAction) {
                                OutputStepVisualState(_currentStep);
                                _waitingForUserAction = false;
                                IncrementCurrentStep();
                                EA.Publish(new BenchTestNextStepMessage());
                            }

                        }

                        break;
                    case EnumBenchTestCommand.SET_SPEED_SCALE:
                        // The first parameter is parsed as the new scale, and the description is
                        // re-read from the model title afterwards.
                        _model.SpeedScale = Convert.ToInt32(step.CommandParams[0]);
                        Description = _model.Title;
                        ParentRefresh();
                        break;
                    case EnumBenchTestCommand.SELECT_SERIAL_OPTION:
                        break;
                    case EnumBenchTestCommand.SEND_DATE_TIME_TO_TACHO:
                        _model.SendTimeToTacho(step.CommandParams[0]);
                        break;
                    case EnumBenchTestCommand.ODOMETER:
                        step.ActualValue = _model.GetOdometer();
                        break;
                    case EnumBenchTestCommand.GET_OD_START:
                        _model.StartOdometer = _model.GetDetailedOdometer();
                        step.ActualTextValue = _model.StartOdometer.ToString(CultureInfo.InvariantCulture);
                        break;
                    case EnumBenchTestCommand.GET_OD_END:
                        _model.EndOdometer = _model.GetDetailedOdometer();
                        step.ActualTextValue = _model.EndOdometer.ToString(CultureInfo.InvariantCulture);
                        break;
                    case EnumBenchTestCommand.DIST_CALC:
                        // Distance is end minus start odometer, rounded to 2 places with banker's
                        // rounding, so 0.125 becomes 0.12.
                        double calc = _model.EndOdometer - _model.StartOdometer;
                        calc = Math.Round(calc, 2, MidpointRounding.ToEven);
                        step.ActualTextValue = calc.ToString(CultureInfo.InvariantCulture);
                        break;
                    case EnumBenchTestCommand.TRAVELED_ERR:
                        // The reference distance is 16.75, or 24 at speed scale 180 and 19 at 140.
                        // The error is (1 - travelled / reference) * 100: at scale 140 with 18.9
                        // travelled it is 0.526, shown as 0.53, so a shortfall gives a positive
                        // value.
                        double travelError = 16.75;
                        if (_model.SpeedScale == 180) {
                            travelError = 24;
                        }
                        else if (_model.SpeedScale == 140) {
                            travelError = 19;
                        }

                        travelError = ((1.0 - ((_model.EndOdometer - _model.StartOdometer) / travelError)) * 100.0);
                        // Below 1 percent either way the step is made to pass by copying the
                        // expected value into the actual value; at 1 percent or more ActualValue
                        // keeps what it held before.
                        if (Math.Abs(travelError) < 1.0) {
                            step.ActualValue = step.ExpectedValue;
                        }
                        step.ActualTextValue = Math.Round(travelError, 2, MidpointRounding.ToEven).ToString(CultureInfo.InvariantCulture);
                        break;
                    case EnumBenchTestCommand.SPEED_SCALE:
                        // GetSpeedScale values below 10 are table indexes and 10 or more are the
                        // scale itself. German and Dutch logic index a table starting at 100,
                        // Swedish and Belgian logic always give 125, and other logic indexes a
                        // four-entry table starting at 125: index 2 gives 140 and 160
                        // respectively.
                        int[] scale = { 100, 125, 140, 160, 180 };
                        int scaleIndex = _model.GetSpeedScale();
                        if (scaleIndex < 10) {
                            if (_model.Logic == "German" || _model.Logic == "Dutch") {
                                scale = new int[] { 100, 125, 140, 160, 180 };
                                step.ActualValue = (double)scale[scaleIndex];
                            }
                            else if (_model.Logic == "Swedish" || _model.Logic == "Belgian")
                                step.ActualValue = 125;
                            else {
                                scale = new int[] { 125, 140, 160, 180 };
                                step.ActualValue = (double)scale[scaleIndex];
                            }
                        }
                        else {
                            step.ActualValue = scaleIndex;
                        }

                        // The scale found here becomes the model's SpeedScale, which TRAVELED_ERR
                        // and the speed scale filter in HandleAsync then use.
                        _model.SpeedScale = (int)step.ActualValue;

                        Description = _model.Title;
                        ParentRefresh();
                        break;
                    case EnumBenchTestCommand.RESTART_TEST:
                        break;
                    case EnumBenchTestCommand.INSTRUCTION:
                        break;

                    case EnumBenchTestCommand.GET_REMOTE_DUTY:
                        // The worker polls driver duties with this step as its argument; its
                        // completion handler advances the step, so nothing else publishes the next
                        // message here.
                        _bwPollDuty = new BackgroundWorker() { WorkerSupportsCancellation = true };
                        _bwPollDuty.DoWork += bw_DoWork;
                        _bwPollDuty.RunWorkerCompleted += bw_RunWorkerCompleted;
                        _bwPollDuty.RunWorkerAsync(step);
                        break;
                    case EnumBenchTestCommand.NORMALISED_T_PULSES:
                        // Decimal Math.Round rounds halves to even: a distance of 12.35 gives
                        // 123.5 and then 124, while 12.25 gives 122.5 and then 122.
                        step.ActualValue = Convert.ToInt32(Math.Round((DistanceTravelled * 10), 0));
                        break;
                    case EnumBenchTestCommand.PERCENT_PULSE_DIFFER:
                        break;
                    case EnumBenchTestCommand.DRIVER_DUTY: {
                            // Duty names map to codes Rest 0, Available 1 and Work 2. The trace
                            // indexes the map before the ContainsKey check, so an unknown name
                            // throws KeyNotFoundException, which the catch below logs and
                            // rethrows. CommandParams[0] of "Both", "1" or "2" picks the drivers;
                            // any other value sets no duty.
                            var driverDuty = new Dictionary<string, int> { { "Rest", 0 }, { "Available", 1 }, { "Work", 2 } };
                            Trace.WriteLine(string.Format("[BenchTestViewModel][PerformStepCommand] --- SetDriverDuty {0}", driverDuty[step.CommandParams[1]]));
                            if (step.CommandParams[0] == "Both") {
                                if (driverDuty.ContainsKey(step.CommandParams[1])) {
                                    _model.SetDriverDuty(1, driverDuty[step.CommandParams[1]]);
                                    _model.SetDriverDuty(2, driverDuty[step.CommandParams[1]]);
                                }
                            }
                            else {
                                if (step.CommandParams[0] == "1") {
                                    _model.SetDriverDuty(1, driverDuty[step.CommandParams[1]]);
                                }
                                if (step.CommandParams[0] == "2") {
                                    _model.SetDriverDuty(2, driverDuty[step.CommandParams[1]]);
                                }
                            }
                            break;
                        }
                    case EnumBenchTestCommand.GET_TACHO_SPEED:
                        step.ActualValue = _model.GetTachoSpeed();
                        break;
                    case EnumBenchTestCommand.RETRIEVE_TACHO_SPEED:
                        // Returns the speed from the last TachoSpeedMessage, or 0 if none has
                        // arrived since SET_TACHO_SPEED_BACKGROUND.
                        step.ActualValue = _benchTestSpeed;
                        break;
                    case EnumBenchTestCommand.SET_TACHO_SPEED_BACKGROUND:
                        // The task is created unstarted and started only after SetTachoSpeed, so
                        // the background speed read begins once the speed is set; clearing
                        // _benchTestSpeed first keeps an old reading from being retrieved.
                        _benchTestSpeed = 0;
                        var task = new Task(_model.GetTachoSpeedBackground);
                        _model.SetTachoSpeed(Convert.ToInt32(step.CommandParams[0]), step.Time, step.StopPulses);
                        task.Start();
                        break;
                    case EnumBenchTestCommand.START_TEST:
                        _model.StartTest();
                        break;

                    case EnumBenchTestCommand.STOP_TEST:
                        _model.StopTest();
                        break;

                    case EnumBenchTestCommand.SET_TACHO_SPEED:
                        // "Start" and "Continue" set the expected value as speed and read the
                        // speed back; "Stop" records the latest drum distance times 100, so 1.234
                        // gives 123; any other parameter is parsed as the speed and flags the step
                        // for XML capture of speed and time.
                        switch (step.CommandParams[0]) {
                            case "Start":
                                _model.SetTachoSpeed((int)step.ExpectedValue, step.Time, step.StopPulses);
                                step.ActualValue = _model.GetTachoSpeed();
                                break;
                            case "Stop":
                                _model.SetTachoSpeed((int)step.ExpectedValue, step.Time, step.StopPulses);
                                step.ActualValue = Convert.ToInt32(Math.Round((DistanceTravelled * 100), 0));
                                break;
                            case "Continue":
                                _model.SetTachoSpeed((int)step.ExpectedValue, step.Time, step.StopPulses);
                                step.ActualValue = _model.GetTachoSpeed();
                                break;
                            default:
                                _model.SetTachoSpeed(Convert.ToInt32(step.CommandParams[0]), step.Time, step.StopPulses);
                                _bIsCaseStatementSetTachoSpeedDefault = true;
                                break;
                        }

                        break;

                    case EnumBenchTestCommand.INCREMENT_EXPECTVAL:
                        // The first parameter is an offset from the current step and the second an
                        // amount: at step 10 with "2" and "5", step 12's ExpectedValue grows by 5
                        // and this step's ActualValue becomes the truncated test speed plus 5, so
                        // 30.7 gives 35.
                        int incrementval = _currentStep + Convert.ToInt32(step.CommandParams[0]);
                        int incrementAmt = Convert.ToInt32(step.CommandParams[1]);
                        TestSteps[incrementval].ExpectedValue += incrementAmt;
                        step.ActualValue = (int)_currentTestSpeed + incrementAmt;
                        if (!(_displayStepBelgiumTest == -1))
                        {
                            // The Belgian display row copies the result so it shows the same
                            // value.
                            TestSteps[(int)_displayStepBelgiumTest].ActualValue = step.ActualValue;
                            TestSteps[(int)_displayStepBelgiumTest].ActualTextValue = step.ActualTextValue;
                        }
                        break;

                    case EnumBenchTestCommand.NEXT_STEP:
                        // Enables Next and asks the wizard to move on by itself.
                        CanNext = true;
                        EA.Publish(new AutoAdvanceWizardMessage());
                        break;

                    case EnumBenchTestCommand.COMP_STEP_DIFF:
                        // Unlike the increment commands, both parameters here are absolute step
                        // indexes, not offsets from the current step.
                        int step1 = Convert.ToInt32(step.CommandParams[0]);
                        int step2 = Convert.ToInt32(step.CommandParams[1]);
                        step.ActualValue = TestSteps[step1].ActualValue - TestSteps[step2].ActualValue;
                        break;
                    case EnumBenchTestCommand.PERCENTAGE_ERR:
                        // Both parameters are absolute step indexes. The difference is scaled by
                        // 100 / 20, so values 12 and 10 give 10; the loop only traces every step's
                        // ActualValue with its index.
                        int stepDistTrav = Convert.ToInt32(step.CommandParams[0]);
                        int stepDistExpc = Convert.ToInt32(step.CommandParams[1]);
                        step.ActualValue = TestSteps[stepDistTrav].ActualValue - TestSteps[stepDistExpc].ActualValue;

                        int tmpC = 0;
                        while (TestSteps.Count > tmpC)
                        {
                            Trace.WriteLine(TestSteps[tmpC].ActualValue + "  " + tmpC);
                            tmpC++;
                        }

                        step.ActualValue = ((step.ActualValue / 20) * 100);
                        break;
                    case EnumBenchTestCommand.BELGIUM_PERCENTAGE_ERR:
                        int stepDistTrav1 = Convert.ToInt32(step.CommandParams[0]);
                        int stepDistExpc1 = Convert.ToInt32(step.CommandParams[1]);
                        // ActualValue is the difference of two absolute-indexed steps divided by
                        // 200, while the text shows the travelled step's own value divided by 200,
                        // rounded to 3 places away from zero: 2010 against 2000 gives ActualValue
                        // 0.05 and text 10.05. A travelled value of 0 leaves the text as it was.
                        step.ActualValue = TestSteps[stepDistTrav1].ActualValue - TestSteps[stepDistExpc1].ActualValue;

                        if (!step.ActualValue.Equals(0.0))
                        {
                            step.ActualValue = step.ActualValue / 200;
                        }

                        if (!TestSteps[stepDistTrav1].ActualValue.Equals(0.0))
                        {
                            var percentageErr = TestSteps[stepDistTrav1].ActualValue;
                            percentageErr /= 200;
                            percentageErr = Math.Round(percentageErr, 3, MidpointRounding.AwayFromZero);
                            step.ActualTextValue = percentageErr.ToString(CultureInfo.InvariantCulture);
                        }
                        break;
                    case EnumBenchTestCommand.DISPLAY_INTERIM_RESULTS:
                        // ActualValue is set to ExpectedValue before the aggregate runs, and &
                        // calls Verify on every validation-visible step without stopping early;
                        // the result is 1 when all pass, also when none are visible, and 0
                        // otherwise.
                        step.ActualValue = step.ExpectedValue;
                        var benchTestSummaryPageAggrRes = TestSteps.Where(testStep => (testStep.IsStepValidationVisible)).Aggregate(true,
                                    (current, testStep) => current & testStep.Verify());
                        step.ActualValue = benchTestSummaryPageAggrRes ? 1 : 0;
                        break;

                    case EnumBenchTestCommand.TACHO_WAIT:
                        // The model calls back after step.Time to publish the next message;
                        // non-null TextParams flags the step for the speed and time XML entries.
                        _model.SetWaitTime(step.Time, () => EA.Publish(new BenchTestNextStepMessage()));
                        if (step.TextParams != null)
                        {
                            _bIsCaseStatementWait = true;
                        }

                        break;
                    case EnumBenchTestCommand.RECORD_SPEED:
                        {
                            // Only the first RECORD_SPEED after a reset takes effect: it makes
                            // this step the Belgian display row, copies the previous step's
                            // ActualValue, so it cannot be step 0, and shows the current test
                            // speed.
                            if (_displayStepBelgiumTest == -1)
                            {
                                _displayStepBelgiumTest = _currentStep;
                                step.ActualValue = TestSteps[((int)_currentStep) - 1].ActualValue;
                                step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);

                            }
                            break;
                        }
                    case EnumBenchTestCommand.START_INCREMENTAL_SPEED:
                        {
                            // The increment sent to the model is the test speed times 10 with the
                            // fraction dropped, so 7.55 gives 75; the wait callback publishes the
                            // next message after step.Time.
                            step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
                            var value = _currentTestSpeed * 10.0;
                            int increment = (int)value; //T-pulses vs distance
                            _model.SetTachoSpeedIncrement(increment);                            
                            _sendingBelgianSpeed = true;
                            _model.SetWaitTime(step.Time, () => EA.Publish(new BenchTestNextStepMessage()));
                            break;
                        }

                    //Set the Belgian values back to 0.0
                    case EnumBenchTestCommand.STOP_SPEEDS_DURING_BELGIUM:
                        {
                            // -1 also lets the next RECORD_SPEED pick a new display row, and a
                            // zero speed lets the next SET_INCREMENTAL_SPEED seed a new one.
                            _displayStepBelgiumTest = -1;
                            _currentTestSpeed = 0.0;
                            break;
                        }

                    case EnumBenchTestCommand.STOP_INCREMENTAL_SPEED:
                        {
                            _model.StopTachoSpeedBelgian();
                            // Clearing the flag keeps cleanup from stopping the speed again and
                            // lets StopTest run.
                            _sendingBelgianSpeed = false;
                            break;
                        }

                    case EnumBenchTestCommand.INCREMENT_CURRENT_BELGIUM_SPEED:
                        {
                            // Offset and amount work as in INCREMENT_EXPECTVAL, and the speed
                            // rises by a tenth of the amount, rounded to 2 places: 30.0 with "5"
                            // becomes 30.5.
                            int incrementFieldVal = _currentStep + Convert.ToInt32(step.CommandParams[0]);
                            int incrementFieldExpVal = Convert.ToInt32(step.CommandParams[1]);
                            TestSteps[incrementFieldVal].ExpectedValue += incrementFieldExpVal;

                            _currentTestSpeed += (incrementFieldExpVal / 10.0);
                            _currentTestSpeed = Math.Round(_currentTestSpeed, 2, MidpointRounding.AwayFromZero);

                            if (!(_displayStepBelgiumTest == -1))
                            {
                                step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
                                TestSteps[(int)_displayStepBelgiumTest].ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
                            }
                            break;
                        }

                    case EnumBenchTestCommand.SET_INCREMENTAL_SPEED:
                        {
                            // A zero speed is seeded from this step's ExpectedValue, so the first
                            // SET_INCREMENTAL_SPEED after a reset picks the start speed and later
                            // ones reuse the incremented value.
                            if (_currentTestSpeed == 0)
                            {
                                _currentTestSpeed = step.ExpectedValue;
                                _currentTestSpeed = Math.Round(_currentTestSpeed, 2, MidpointRounding.AwayFromZero);
                            }

                            var value = _currentTestSpeed * 10.0;
                            int increment = (int)value; //T-pulses vs distance
                            _model.SetTachoSpeedIncrement(increment);
                            step.ActualValue = step.ExpectedValue;
                            step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
                            _sendingBelgianSpeed = true;
                            break;
                        }

                    //Retrieve current mileage
                    case EnumBenchTestCommand.GET_CURRENT_BENCH_MILEAGE:
                        step.ActualTextValue = _model.GetBelgianTestMileage().ToString(CultureInfo.InvariantCulture);
                        break;

                    case EnumBenchTestCommand.COLLECT_PULSES: 
                        // The step time is kept for STOP_COLLECTING_PULSES, and the thread blocks
                        // one second after collection starts.
                        _durationTest = step.Time;
                        _model.StartCollectingPulses();
                        _collectingBelgianPulses = true;
                        Thread.Sleep(1000);
                        break;
                    case EnumBenchTestCommand.STOP_COLLECTING_PULSES:
                        // Publishing the stored duration sets the time-remaining text to the full
                        // collection time.
                        EA.Publish(new UpdateTimeMessage(_durationTest));
                        _model.StopCollectingPulses();
                        _collectingBelgianPulses = false;
                        break;

                    case EnumBenchTestCommand.AUTO_DUTY:

                        // A new switch is made for each AUTO_DUTY step.
                        AutoDutySwitch = new BooleanSwitchViewModel(new Tuple<string, string>(WPResources.ON, WPResources.Off))
                        {
                            RelatedParameter = WPResources.AutoDuty
                        };
                        // Only analogue K-line tachos ask the user; the choice is applied in
                        // CanWizardMoveForward when Next is pressed.
                        if (tacho.IsAnalogue && tacho.KLine)
                        {

                            
                            Description = WPResources.AutoDutySetting;
                            ShowAutoDuty = System.Windows.Visibility.Visible;
                            //Show the switch for Auto Duty yes/no option
                            CanNext = true; //DAT-2238 Enables the Next / Skip button which was disabled when auto duty switch is presented.
                            ParentRefresh();
                        } else
                        {
                            // Other tachos skip the question with the switch value set to 1, prune
                            // the duty steps at once and advance.
                            AutoDutySwitch.SwitchValue = 1;
                            RemoveUnwantedAutoDutySteps();
                            IncrementCurrentStep();
                            EA.Publish(new BenchTestNextStepMessage());
                        }
                        break;

                    case EnumBenchTestCommand.CHECK_TACHO_TIME:
                        // The reference is built up from the default DateTime as the tacho clock's
                        // date at 03:00:00, so a reading at 14:20 is compared with 03:00 on the
                        // same day. The difference in whole seconds becomes the next step's Time.
                        DateTime referenceTime = new DateTime();
                        DateTime driverCardTime = _model.GetTachoClock();
                        TimeSpan difference;
                        if (_model.ErrorCode == 0)
                        {
                            referenceTime = referenceTime.AddYears(driverCardTime.Year - 1);
                            referenceTime = referenceTime.AddMonths(driverCardTime.Month - 1);
                            referenceTime = referenceTime.AddDays(driverCardTime.Day - 1);
                            referenceTime = referenceTime.AddHours(03);
                            referenceTime = referenceTime.AddMinutes(00);
                            referenceTime = referenceTime.AddSeconds(00);
                            difference = _model.CompareTimeToReferenceTime(driverCardTime, referenceTime);

                            if (_model.ErrorCode == 0)
                            {
                                var differenceStep = (int)difference.TotalSeconds;
                                TestSteps[_currentStep + 1].Time = differenceStep;
                            }
                        }

                        //Time cannot be retreived
                        if (_model.ErrorCode > 0)
                        {
                            //Output a error screen and instruct the user to insert a driver card        
                            OutputStepVisualState(_currentStep + 1);
                            // The next step is drawn before the list changes; then every step
                            // whose ErrorCode differs from the model's is dropped and _currentStep
                            // goes back to 0, so the rest of this message's handling works on the
                            // error steps only.
                            RemoveRemainingNonErrorSteps();
                        }
                        else //Else we remove error specific steps
                        {
                            // Without an error, the steps for error codes 1 and 2 are removed.
                            RemoveSpecificErrorSteps(1);
                            RemoveSpecificErrorSteps(2);
                        }
                        break;

                    default:
                        // Commands with no case here are only traced.
                        Trace.WriteLine("ATTEMPT TO PROCESS:  " + step.Command);
                        break;
                }
            }
            catch (Exception e) {
                // Errors are traced with message and stack trace, then rethrown to the caller.
                Trace.WriteLine(string.Format("[BenchTestViewModel][PerformStepCommand]:Exception : {0}", e.Message));
                Trace.WriteLine(string.Format("[BenchTestViewModel][PerformStepCommand]:Exception : {0}", e.StackTrace));
                throw;
            }
        }

        private void KvmEnterPressed(string outputContent) {
            // int.Parse throws on text that is not an integer; the keyboard is set to INTEGER
            // entry.
            _model.Kfactor = int.Parse(outputContent);
            _model.Kfactor = int.Parse(outputContent);
            TestSteps[_currentStep].ActualTextValue = outputContent;
            OutputStepVisualState(_currentStep);
            ShowKeyboard = System.Windows.Visibility.Collapsed;
            Description = _model.Title;
            ParentRefresh();
            // Only a KFACTOR step that needed user action moves on here.
            if (_waitingForUserAction) {
                _waitingForUserAction = false;
                IncrementCurrentStep();
                EA.Publish(new BenchTestNextStepMessage());
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            var step = e.Argument as IBenchTestStep;
            // Runs on the worker thread. Each pass reads both drivers' duty codes as text: for
            // "Both", both must equal the code named by the second parameter; otherwise driver one
            // must match the duty named by the first parameter and driver two the one named by the
            // second. Driver two also matches when it reads "7".
            var driverDuty = new Dictionary<string, int> { { "Rest", 0 }, { "Available", 1 }, { "Work", 2 } };
            string driverOne;
            string driverTwo;

            const int POLL_RATE = 1000;
            while (!worker.CancellationPending) {
                driverOne = _model.GetDriverDuty(1).ToString(CultureInfo.InvariantCulture);
                driverTwo = _model.GetDriverDuty(2).ToString(CultureInfo.InvariantCulture);
                if (worker.CancellationPending) {
                    e.Cancel = true; break;
                }
                if (step.CommandParams[0] == "Both") {
                    if (driverOne == driverDuty[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) && (driverTwo == driverDuty[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) || driverTwo == "7")) {
                        // On a match the worker cancels itself, which ends the wait and the loop
                        // and marks the result cancelled.
                        worker.CancelAsync();
                    }
                }
                else {
                    if (driverOne == driverDuty[step.CommandParams[0]].ToString(CultureInfo.InvariantCulture) && (driverTwo == driverDuty[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) || driverTwo == "7")) {
                        worker.CancelAsync();
                    }
                }

                // The wait is an empty loop on a stopwatch, so it ends at once when cancellation
                // is requested and after one second otherwise.
                var regularTimer = new Stopwatch();
                regularTimer.Start();
                while (regularTimer.ElapsedMilliseconds < POLL_RATE && !worker.CancellationPending) ;
                regularTimer.Stop();
                Trace.WriteLine(string.Format("Driver : {0} Duty {1} Driver Duty {2}", step.CommandParams[0], step.CommandParams[1], driverOne));
            }
            if (worker.CancellationPending) {
                e.Cancel = true;
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // An exception from polling, such as an unknown duty name, is traced and rethrown
            // here. Any other completion, a duty match or a cancel from DisposeThread, advances
            // one step and publishes the next message.
            if (e.Error != null) {
                Trace.WriteLine(string.Format("[BenchTestViewModel][bw_RunWorkerCompleted]::bw_RunWorkerCompleted:Exception : {0}", e.Error.Message));
                throw e.Error;
            }
            IncrementCurrentStep();
            EA.Publish(new BenchTestNextStepMessage());
        }

        private void DisposeThread(BackgroundWorker workerThread) { // This method is used to stop any of the Async Threads for all workers
            // A null worker is skipped; a busy one is asked to cancel before Dispose.
            if (workerThread == null)
                return;
            if (workerThread.IsBusy)
                workerThread.CancelAsync();

            workerThread.Dispose();
        }
        #endregion

        public async Task HandleAsync(UpdateTimeMessage message, CancellationToken cancellationToken) {
            // The placeholder is replaced with Replace and not string.Format, so other braces in
            // the translation cause no format error.
            TimerText = Utils.Translate("STestTimeRemaining").Replace("{0}", message.SecondsPassed.ToString(CultureInfo.InvariantCulture));
        }

        public override bool Cancel() {
            // Blocks further step commands, waits in 100 ms sleeps while _openingComms is set,
            // then unsubscribes; the cancel is always allowed.
            _noNewStep = true;
            while (_openingComms) {
                Thread.Sleep(100);
            }

            EA.Unsubscribe(this);
            return true;
        }

        public override bool CanWizardMoveForward() {
            var initAssessment = base.CanWizardMoveForward();

            // While the auto duty switch is shown, Next applies the choice instead of leaving: the
            // steps are pruned, the switch hidden, Next disabled again and the step sequence
            // continues, and false keeps the wizard on this page.
            if (ShowAutoDuty.Equals(System.Windows.Visibility.Visible))
            {
                RemoveUnwantedAutoDutySteps();
                CanNext = false;
                ShowAutoDuty = System.Windows.Visibility.Collapsed;
                initAssessment = false;
                Description = _model.Title;
                ParentRefresh();
                IncrementCurrentStep();
                EA.Publish(new BenchTestNextStepMessage());
            }

            return initAssessment;
        }

        private void RemoveUnwantedAutoDutySteps()
        {
            // Only DutyStepType steps are removed: with the switch on, those that are not possible
            // auto-duty steps; with it off, those that are. After a removal i and the count drop
            // by one, so the step moved into slot i is checked next; at i = 0 the byte wraps to
            // 255 and the loop increment brings it back to 0.
            byte i;
            var testStepsCount = TestSteps.Count;
            for (i = 0; i < testStepsCount; i++)
            {
                if (TestSteps[i].DutyStepType)
                {
                    if (AutoDutySwitch.SwitchPosition)
                    {
                        if (!TestSteps[i].IsPossibleAutoDutyStep)
                        {
                            TestSteps.RemoveAt(i);
                            i--;
                            testStepsCount--;
                        }
                    }
                    else
                    {
                        if (TestSteps[i].IsPossibleAutoDutyStep)
                        {
                            TestSteps.RemoveAt(i);
                            i--;
                            testStepsCount--;
                        }
                    }
                }
            }
        }

        //This method is invoked when we already know why EOL Bench Tests cannot go any further.
        private void RemoveRemainingNonErrorSteps()
        {
            // Keeps only the steps whose ErrorCode equals the model's ErrorCode, using the same
            // index rollback as RemoveUnwantedAutoDutySteps, and restarts at step 0.
            byte i;
            var testStepsCount = TestSteps.Count;
            for(i = 0; i < testStepsCount; i++)
            {
                if(!(TestSteps[i].ErrorCode == _model.ErrorCode))
                {
                    Trace.WriteLine("Removing: " + TestSteps[i].TextTemplate);
                    Trace.WriteLine("Counter = " + i.ToString());
                    Trace.WriteLine("Limit = " + testStepsCount.ToString());
                    TestSteps.RemoveAt(i);
                    i--;
                    testStepsCount--;
                }
            }

            _currentStep = 0;
        }

        private void RemoveSpecificErrorSteps(byte errorCode)
        {
            // Removes every step with the given ErrorCode, with the same index rollback after each
            // removal.
            byte i;
            var testStepsCount = TestSteps.Count;
            for(i = 0; i < testStepsCount; i++)
            {
                if(TestSteps[i].ErrorCode == errorCode)
                {
                    TestSteps.RemoveAt(i);
                    i--;
                    testStepsCount--;
                }
            }
        }

        public void OutputStepVisualStateStub(int stepId)
        {
            // Reads the step and its text cell like OutputStepVisualState but changes nothing.
            var step = TestSteps[stepId];
            var textPositionIndex = step.TextPositionIndex;
            var textTemplate = step.TextTemplate;
            var textParams = step.TextParams;
            var textBlock = BenchTestContext.Cells[textPositionIndex * 5].Content as TextBlock;
        }

        public void OutputStepVisualState(int stepId)
        {            
            // Row r's text sits in cell r * 5, so TextPositionIndex 3 uses cell 15.
            var step = TestSteps[stepId];
            var textPositionIndex = step.TextPositionIndex;
            var textTemplate = step.TextTemplate;
            var textParams = step.TextParams;
            var textBlock = BenchTestContext.Cells[textPositionIndex * 5].Content as TextBlock;
            // Earlier steps drawn on rows above this one, in an earlier output group or group 0,
            // are marked done: red when they carry an error code, greyed out otherwise. The walk
            // stops at the first earlier step that cleared the screen, after handling it, since
            // rows before it were wiped.
            for (int i = stepId - 1; i >= 0; i--) {
                if (TestSteps[i].TextPositionIndex < step.TextPositionIndex && (TestSteps[i].OutputGroup < step.OutputGroup || TestSteps[i].OutputGroup == 0)) {
                    var prevTextBlock = BenchTestContext.Cells[TestSteps[i].TextPositionIndex * 5].Content as TextBlock;
                    if (prevTextBlock != null) {
                        if (TestSteps[i].ErrorCode != 0) {
                            prevTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        }                 
                        else  {
                            prevTextBlock.IsEnabled = false;
                        }                        
                    }
                }
                if (TestSteps[i].IsClearScreenRequired) {
                    //Previous Steps are off screen so break
                    break;
                }
            }
            // Row 0 is never written, and its buttons are never shown by this method.
            if (textPositionIndex > 0) {

                if (textBlock != null) {
                    if (step.ErrorCode != 0)
                    {
                        textBlock.Foreground = new SolidColorBrush(Colors.Red);
                    }
                    else {
                        // Re-enabling undoes any greying left by an earlier draw of this row.
                        textBlock.IsEnabled = true;
                    }
                    string textValue = Utils.Translate(textTemplate);
                    // Placeholders are filled only when the step has TextParams; the template is
                    // formatted with them first.
                    if (textParams != null) {

                        // Digital tachos in New Zealand or Australia show actual value and
                        // deviation to 3 places, others show the value to 1 place and the
                        // deviation unrounded: ActualValue 12345 with UnitFactor 1000 shows 12.345
                        // or 12.3.
                        bool isNewAutomatic = _model.TachoType().IsDigital && (_model.Locale.CountryId == EnumSupportedCountry.NewZealand || _model.Locale.CountryId == EnumSupportedCountry.Australia);
                        textValue = string.Format(Utils.Translate(textTemplate), textParams);                        
                        double actualTstep, deviationNum;

                        if (isNewAutomatic)
                        {
                            var actualValCalcMM = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", (Math.Round(step.ActualValue  * 1d/ step.UnitFactor, 3)));
                            var deviationCalc = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", Math.Round(step.GetDeviation(), 3));
                            textValue = textValue.Replace("@ActualVal@", actualValCalcMM);
                            actualTstep = Convert.ToDouble(actualValCalcMM, CultureInfo.InvariantCulture);
                            textValue = textValue.Replace("@Deviation@", deviationCalc);
                            deviationNum = Convert.ToDouble(deviationCalc, CultureInfo.InvariantCulture);

                        } else
                        {
                            textValue = textValue.Replace("@ActualVal@", (Math.Round(step.ActualValue * 1d / step.UnitFactor, 1)).ToString(CultureInfo.InvariantCulture));
                            actualTstep = Math.Round(step.ActualValue * 1d / step.UnitFactor, 1);
                            textValue = textValue.Replace("@Deviation@", step.GetDeviation().ToString(CultureInfo.InvariantCulture));
                            deviationNum = step.GetDeviation();
                        }


                        // @ActualOdoVal@ and @GetOdometer@ are always shown to 3 places after
                        // dividing by UnitFactor.
                        textValue = textValue.Replace("@ActualOdoVal@", (Math.Round(step.ActualValue * 1d / step.UnitFactor, 3)).ToString(CultureInfo.InvariantCulture));
                        textValue = textValue.Replace("@ActualValueText@", step.ActualTextValue.ToString(CultureInfo.InvariantCulture));
                        textValue = textValue.Replace("@GetSpeed@", _model.CurrentSpeed.ToString(CultureInfo.InvariantCulture));
                        textValue = textValue.Replace("@GetOdometer@", (Math.Round(_model.CurrentOdometer * 1d / step.UnitFactor, 3)).ToString(CultureInfo.InvariantCulture));


                        // For steps with TextParams, XML capture runs on every draw with the
                        // numbers just shown, so HandleAsync reaches it both before and after the
                        // step's command.
                        CalculateAndOutputXML(step, actualTstep, _model.CurrentSpeed, deviationNum);
                        
                    }
                    textBlock.Text = textValue;
                }
                // Each non-zero offset shows its button on this row and binds it to stepId, which
                // the cell event handler later sends back.
                UpdateButtonVisibility(step.UpButton, 1, textPositionIndex, stepId);
                UpdateButtonVisibility(step.DownButton, 2, textPositionIndex, stepId);
                UpdateButtonVisibility(step.JumpButton, 3, textPositionIndex, stepId);
            }
        }

        /// <summary>
        /// Adds entries to the CheckApp record opened in Populate, chosen by the step's command.
        /// </summary>
        private void CalculateAndOutputXML(IBenchTestStep step, double dblActualVal, double dblGetSpeed, double dblDeviation)
        {

            if (dblActualVal > 0)
            {
                if (step.Command == EnumBenchTestCommand.COMP_STEP_DIFF)
                {
                    // The key prefix uses the row above, so TextPositionIndex 4 gives Step3_.
                    // These values are written with current-culture ToString, unlike the invariant
                    // text shown on screen.
                    string printId = string.Format("Step{0}_", (step.TextPositionIndex - 1).ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("{0}{1}", printId, "ExpectedSpeed"), step.ExpectedValue.ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("{0}{1}", printId, "ActualSpeed"), dblGetSpeed.ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("{0}{1}", printId, "Deviation"), dblDeviation.ToString());
                }
                if(step.Command == EnumBenchTestCommand.BELGIUM_PERCENTAGE_ERR)
                {                    
                    // CurrentOdometer is divided by 10 and rounded to 3 places for New Zealand and
                    // 1 elsewhere, so 123456 gives 12345.6.
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "OdometerAfterReading", Math.Round(_model.CurrentOdometer / 10d, _model.Locale.CountryId == EnumSupportedCountry.NewZealand ? 3 : 1).ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "FinalDistance_Expected", step.ExpectedValue.ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "FinalDistance_Actual", step.ActualValue.ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "FinalDistanceDeviation", dblDeviation.ToString());
                }                
            }

            if(step.ActualTextValue != string.Empty)
            {
                if (step.Command == EnumBenchTestCommand.GET_OD_START)
                {
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "OdometerBeforeReading", step.ActualTextValue);
                }

                if (step.Command == EnumBenchTestCommand.GET_OD_END)
                {
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "OdometerAfterReading", step.ActualTextValue);
                }

                if(step.Command == EnumBenchTestCommand.DIST_CALC)
                {
                    // The expected distance is written divided by 1000, next to the distance text
                    // DIST_CALC produced.
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "ExpectedDistance", (step.ExpectedValue/ 1000).ToString());
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "DistanceTravelled", step.ActualTextValue);
                }

                if (step.Command == EnumBenchTestCommand.TRAVELED_ERR)
                {
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "Percentage Error", step.ActualTextValue);
                }
            }

            // The flag is set in PerformStepCommand, which runs between the two draws in
            // HandleAsync, so only the draw after the command records; clearing it keeps later
            // draws from recording again.
            if (_bIsCaseStatementSetTachoSpeedDefault)
            {
                if (step.Command == EnumBenchTestCommand.SET_TACHO_SPEED)
                {
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("Step{0}_Speed", _iRunCount.ToString()), step.CommandParams[0]);
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("Step{0}_Time", _iRunCount.ToString()), step.Time.ToString());
                    _iRunCount++;
                }
                _bIsCaseStatementSetTachoSpeedDefault = false; //reset the initial Set Tacho Speed
            }
    
            // For TACHO_WAIT the entries come from TextParams when the step has no CommandParams;
            // the counter advances whenever the flag is set, even if nothing was recorded.
            if (step.Command == EnumBenchTestCommand.TACHO_WAIT && _bIsCaseStatementWait)
            {
                if (step.CommandParams == null && step.TextParams !=null)
                {                        
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("Step{0}_Speed", _iRunCount.ToString()), step.TextParams[0]);
                    DataCaptureForThirdParty.XmlBuilder.AddParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, string.Format("Step{0}_Time", _iRunCount.ToString()), step.Time.ToString());
                    _bIsCaseStatementWait = false;
                }
                _iRunCount++;
            }

            if (step.Command == EnumBenchTestCommand.ODOMETER)
            {
                // ODOMETER replaces the OdometerBeforeReading entry, using the same division by 10
                // and rounding as the after reading.
                DataCaptureForThirdParty.XmlBuilder.UpdateParameter(DataCaptureForThirdParty.XmlBuilder.ProcessName.CheckApp, "OdometerBeforeReading", Math.Round(_model.CurrentOdometer / 10d, _model.Locale.CountryId == EnumSupportedCountry.NewZealand ? 3 : 1).ToString());  
            }                     
        }

        private void UpdateButtonVisibility(int button, int cellNumber, int position, int stepID)
        {
            // Offset 0 means the step has no such button. cellNumber is the column, so row 2
            // column 3 is cell 13; the step id stored on the button is what the click handler
            // sends back.
            if (button != 0)
            {
                var buttonToBeVisible = BenchTestContext.Cells[(position * 5) + cellNumber].Content as Button;
                if (buttonToBeVisible != null)
                {
                    buttonToBeVisible.Visibility = System.Windows.Visibility.Visible;
                    buttonToBeVisible.CommandParameter = stepID;
                }
            }
        }

        public void OutputStepVerificationResult(int stepId) {
            var step = TestSteps[stepId];
            var position = step.TextPositionIndex;
            // Column 4 holds the pass or fail text.
            var textBlock = BenchTestContext.Cells[(position * 5) + 4].Content as TextBlock;
            
            if (textBlock != null) {
                textBlock.TextWrapping = TextWrapping.Wrap;

                if (step.Verify()) {
                    textBlock.Text = Utils.Translate("BenchTestPassed");
                    textBlock.Foreground = Brushes.Green;
                }
                else {
                    textBlock.Text = Utils.Translate("BenchTestFailed");
                    textBlock.Foreground = Brushes.Red;
                }
            }
        }

        public void HideButtons(int stepId)
        {
            // Hides the buttons in columns 1 to 3 on the step's row.
            var step = TestSteps[stepId];
            var position = step.TextPositionIndex;
            for (int i = 1; i <=3; i++)
            {
                var btn = BenchTestContext.Cells[(position * 5) + i].Content as Button;
                if (btn != null)
                {
                    btn.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        public void ClearScreen()
        {
            // Empties both text columns and hides every button on all 15 rows.
            for (int j = 0; j < ROW_COUNT; j++)
            {
                var stepTextBlockI = BenchTestContext.Cells[j * COL_COUNT].Content as TextBlock;
                if (stepTextBlockI != null) stepTextBlockI.Text = "";
                stepTextBlockI = BenchTestContext.Cells[(j * COL_COUNT) + 4].Content as TextBlock;
                if (stepTextBlockI != null) stepTextBlockI.Text = "";
              
                for (int k = 1; k <= 3; k++)
                {
                    var btn = BenchTestContext.Cells[(j * COL_COUNT) + k].Content as Button;
                    if (btn != null)
                    {
                        btn.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
        }

        private IMk3GridContext GetContext() {
            return new Mk3GridContext(GetColumnSchema(), GetCells());
        }

        private IList<IMk3GridColumnSchema> GetColumnSchema() {
            // Text columns 0 and 4 take Star width, and the three button columns take Auto width.
            var schema = new List<IMk3GridColumnSchema> {
                new Mk3GridColumnSchema(0,5,GridUnitType.Star),
                new Mk3GridColumnSchema(1,1,GridUnitType.Auto),
                new Mk3GridColumnSchema(2,1,GridUnitType.Auto),
                new Mk3GridColumnSchema(3,1,GridUnitType.Auto),
                new Mk3GridColumnSchema(4,1,GridUnitType.Star),
            };
            return schema;
        }

        private IList<IMk3GridCell> GetCells() {
            var cells = new List<IMk3GridCell>();

            // Cells are added row by row in column order, five per row, which the r * 5 + c
            // indexing used throughout relies on. Rows start with placeholder text and visible
            // buttons until a step is drawn or the screen is cleared.
            for (int row = 0; row < ROW_COUNT; row++) {

                var uiElement = new TextBlock {
                    Text = "Test Test Test Test Test Test Test Test"
                };
                uiElement.SetResourceReference(FrameworkElement.StyleProperty, "TestStepInstructionStyle");
                uiElement.TextWrapping = TextWrapping.Wrap;
                uiElement.FontSize = ScreenSize.ScaleFontSize(16);
                uiElement.VerticalAlignment = VerticalAlignment.Center;
                cells.Add(new Mk3GridCell(uiElement, row, 0, 1, 1));

                // Columns 1 to 3 use the up, down and tick button styles, matching UP_BUTTON,
                // DOWN_BUTTON and JUMP_BUTTON.
                var uiElement1 = new Button();
                uiElement1.SetResourceReference(FrameworkElement.StyleProperty, "SpeedUpButtonStyle");
                uiElement1.VerticalAlignment = VerticalAlignment.Center;
                uiElement1.Height = ScreenSize.ScaleHeight(64);
                uiElement1.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                uiElement1.Visibility = System.Windows.Visibility.Visible;
                cells.Add(new Mk3GridCell(uiElement1, row, 1, 1, 1, true));

                var uiElement2 = new Button();
                uiElement2.SetResourceReference(FrameworkElement.StyleProperty, "SpeedDownButtonStyle");
                uiElement2.VerticalAlignment = VerticalAlignment.Center;
                uiElement2.Height = ScreenSize.ScaleHeight(64);
                uiElement2.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                uiElement2.Visibility = System.Windows.Visibility.Visible;
                cells.Add(new Mk3GridCell(uiElement2, row, 2, 1, 1, true));

                var uiElement3 = new Button();
                uiElement3.SetResourceReference(FrameworkElement.StyleProperty, "TickRoundButtonStyle");
                uiElement3.VerticalAlignment = VerticalAlignment.Center;
                uiElement3.Height = ScreenSize.ScaleHeight(64);
                uiElement3.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                uiElement3.Visibility = System.Windows.Visibility.Visible;
                cells.Add(new Mk3GridCell(uiElement3, row, 3, 1, 1, true));

                var uiElement4 = new TextBlock {
                    FontSize = ScreenSize.ScaleFontSize(16),
                    VerticalAlignment = VerticalAlignment.Center
                };
                cells.Add(new Mk3GridCell(uiElement4, row, 4, 1, 1));
            }
            return cells;
        }
    }
}
