/*
 * Runs a scripted tachograph bench test as a wizard page: the model supplies a list of steps, and
 * each step's command is dispatched through a command table to model calls, with results drawn
 * into a 15-row, 5-column grid of text and buttons. Progress is message-driven: each advance
 * publishes a BenchTestNextStepMessage, and its handler runs the step at _currentStep, starts a
 * one-second countdown for timed steps, and picks the next index from skips, button presses or a
 * plain increment. Other handlers take in distance, recorded speed, clock-test results and timer
 * ticks, and grid clicks are turned back into step messages. _currentStep, the step list and the
 * Belgian-test speed fields are shared by these handlers, a timer thread and a duty-polling
 * worker. Populate must run first, and deactivation stops the timer, the worker, any running test
 * activity and comms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Controls.Mk3GridLib;
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using DataCaptureForThirdParty;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public partial class BenchTestViewModel : PageViewModel, IBenchTestViewModel,
        IHandle<BenchTestNextStepMessage>, IHandle<IMk3CellEventMessage>,
        IHandle<IDistanceTravelledMessage>, IHandle<UpdateTimeMessage>,
        IHandle<TachoSpeedMessage>,
        IHandle<IIxladexBenchClockTestMessage>
    {
        /// <summary>
        /// Sets the grid size. The cell for row r and column c sits at index r * COL_COUNT + c,
        /// matching the row-major order GetCells builds. Column 0 holds the step text, columns 1 to
        /// 3 the up, down and tick buttons, and column 4 the pass/fail result.
        /// </summary>
        private const int ROW_COUNT = 15;
        private const int COL_COUNT = 5;
        private readonly IBenchTestModel _model;
        private Timer _uiTimer;
        /// <summary>
        /// Holds the seconds remaining in the current timed step, not the seconds elapsed.
        /// UITimerCallBack writes it on the timer thread and StopTest reads it. It is 0 once the
        /// countdown has run out.
        /// </summary>
        private volatile int _secondsPassed = 0;
        private Visibility _timerVis;
        private Visibility _distanceVis;
        private string _timerText;
        private string _distanceText;
        /// <summary>
        /// Created by PollDriverDutyStep. Each call replaces this reference, so deactivation
        /// cancels and disposes only the most recent worker.
        /// </summary>
        private BackgroundWorker _bwPollDuty = null;
        /// <summary>
        /// Index into TestSteps of the step the next BenchTestNextStepMessage will run. HandleAsync
        /// moves it, as do commands that advance by themselves, and it is reset to 0 when the list
        /// is pruned to an error branch.
        /// </summary>
        private int _currentStep;
        /// <summary>
        /// Set just before StartTimer so that UITimerCallBack can count down from it.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Speed used by the incremental (Belgian) speed steps. 0 means it has not been seeded yet.
        /// It is sent to the model multiplied by 10 and truncated.
        /// </summary>
        private double _currentTestSpeed;
        /// <summary>
        /// Latest recorded speed from a TachoSpeedMessage, which GetTachoSpeedRecorderStep reports.
        /// </summary>
        private double _benchTestSpeed = 0;
        /// <summary>
        /// Pulse-collection duration taken from the start step. It is published as the timer text
        /// when collection stops.
        /// </summary>
        private int _durationTest;
        /// <summary>
        /// Index of the step row that mirrors the current Belgian test speed. It stays -1 until
        /// GetTachoSpeedKnownStep claims a row.
        /// </summary>
        private int _displayStepBelgiumTest = -1;
        /// <summary>
        /// True only while Populate is opening comms, so that Cancel can wait for it to finish.
        /// </summary>
        private bool _openingComms;
        private bool _isCommsOpen;
        private bool _runningClockTest = false;
        /// <summary>
        /// Set by Cancel. After that, PerformStepCommand runs no further commands.
        /// </summary>
        private bool _noNewStep;
        /// <summary>
        /// These flags guard CancelAllActions, so each stop call runs only for an activity this
        /// page actually started.
        /// </summary>
        private bool _collectingBelgianPulses;
        private bool _sendingBelgianSpeed = false;
        /// <summary>
        /// Duration of the step being timed. It is copied from the timer state on each tick and
        /// used by StopTest to work out the elapsed time.
        /// </summary>
        private int _stepDuration;
        private readonly ITachoType tachoType;
        private KeyboardPageViewModel _keyboard;
        private Visibility _showKeyboard = Visibility.Collapsed;
        private BooleanSwitchViewModel _autoDutySwitch;
        private Visibility _showAutoDuty = Visibility.Collapsed;

        /// <summary>
        /// Filled from IDistanceTravelledMessage. For radio-style tachos it is a running sum; for
        /// others it is replaced with each reported total.
        /// </summary>
        protected decimal DistanceTravelled { get; set; }

        public IList<IBenchTestStep> TestSteps { get; set; }
        public IMk3GridContext BenchTestContext { get; set; }

        public string TimerText
        {
            get { return _timerText; }
            set
            {
                _timerText = value;
                NotifyOfPropertyChange(() => TimerText);
            }
        }

        public string DistanceText
        {
            get { return _distanceText; }
            set
            {
                _distanceText = value;
                NotifyOfPropertyChange(() => DistanceText);
            }
        }

        public Visibility TimerVis
        {
            get { return _timerVis; }
            set
            {
                _timerVis = value;
                NotifyOfPropertyChange(() => TimerVis);
            }
        }

        public Visibility DistanceVis
        {
            get { return _distanceVis; }
            set
            {
                _distanceVis = value;
                NotifyOfPropertyChange(() => DistanceVis);
            }
        }

        public KeyboardPageViewModel Keyboard
        {
            get { return _keyboard; }
            set
            {
                _keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        public Visibility ShowKeyboard
        {
            get { return _showKeyboard; }
            set
            {
                _showKeyboard = value;
                NotifyOfPropertyChange(() => ShowKeyboard);
            }
        }

        public BooleanSwitchViewModel AutoDutySwitch
        {
            get { return _autoDutySwitch; }
            set
            {
                _autoDutySwitch = value;
                NotifyOfPropertyChange(() => AutoDutySwitch);
            }
        }

        public Visibility ShowAutoDuty
        {
            get { return _showAutoDuty; }
            set
            {
                _showAutoDuty = value;
                NotifyOfPropertyChange(() => ShowAutoDuty);
            }
        }

        /// <summary>
        /// Set when GetKFactorStep runs on a step that needs user action. The step then completes
        /// and advances only once the K-factor has been read or entered.
        /// </summary>
        private bool _waitingForUserAction = false;

        /// <summary>
        /// Built by GetCommands in Populate. PerformStepCommand silently skips any command that is
        /// missing from it.
        /// </summary>
        private Dictionary<EnumBenchTestCommand, Action<IBenchTestStep>> benchTestCommands;
        /// <summary>
        /// Set by the numeric-speed branch of SetTachoSpeedStep. CalculateAndOutputXML consumes it
        /// to record a StepN_Speed and StepN_Time pair.
        /// </summary>
        private bool _bIsCaseStatementSetTachoSpeedDefault = false;
        /// <summary>
        /// Set by WaitStep for waits that have text parameters, so that CalculateAndOutputXML
        /// records their speed and time.
        /// </summary>
        private bool _bIsCaseStatementWait = false;
        /// <summary>
        /// The running N in the StepN_Speed and StepN_Time keys. It starts at 1.
        /// </summary>
        private int _iRunCount = 1;

        /// <summary>
        /// Next and Previous stay disabled until a step such as GoToNextPageStep or the auto-duty
        /// choice enables Next. The timer and distance displays stay hidden until a timed or
        /// distance step shows them.
        /// </summary>
        public BenchTestViewModel(IBenchTestModel model)
        {
            _model = model;
            tachoType = _model.TachoType();
            Description = _model.Title;
            CanNext = false;
            CanPrevious = false;
            TimerVis = Visibility.Hidden;
            DistanceVis = Visibility.Hidden;
            _currentStep = 0;
        }

        public override void Populate()
        {
            // Steps, the grid and the command table must all exist before the first step message
            // is published at the end of this method.
            _model.InitialiseBenchTestData();
            TestSteps = _model.GetSteps();
            BenchTestContext = GetContext();
            benchTestCommands = GetCommands();

            try
            {
                // Non-K-line tachos count as already open. The _openingComms flag lets Cancel wait
                // while OpenComms is in progress.
                _openingComms = true;
                _isCommsOpen = !_model.TachoType().KLine || _model.OpenComms();
                _openingComms = false;

                // The odometer is read at the start, and travelled distance begins again from
                // zero.
                _model.GetOdometer();
                DistanceTravelled = 0;

                // North America and Canada get a digital or analogue XML record holding the
                // starting odometer divided by 10 and rounded to one place, so 123456 gives
                // 12345.6. Other countries use the generic record, where digital tachos store the
                // raw odometer.
                if (_model.Locale.CountryId == EnumSupportedCountry.NORTH_AMERICA || _model.Locale.CountryId == EnumSupportedCountry.CANADA)
                {
                    double dblOdometerBeforeReading = Math.Round(_model.CurrentOdometer / 10.0, 1, MidpointRounding.AwayFromZero);

                    if (_model.TachoType().IsDigital)
                    {
                        XmlBuilder.CreateNew(XmlBuilder.ProcessName.DigitalCalibrationBenchTest);
                        XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C06", dblOdometerBeforeReading.ToString());
                        XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C01", _model.Kfactor.ToString());
                    }
                    else
                    {
                        XmlBuilder.CreateNew(XmlBuilder.ProcessName.AnalogCalibrationBenchTest);
                        XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, "C06", dblOdometerBeforeReading.ToString());

                        // DIL-switch and QUARIREX_VIU tachos have no readable K-factor here. Their C01
                        // is written later from the keyboard entry in KvmEnterPressed.
                        if (!_model.TachoType().HasDilSwitches && _model.TachoType().TachoId != EnumSupportedTachographModel.QUARIREX_VIU)
                            XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, "C01", _model.Kfactor.ToString());
                    }

                }
                else
                {
                    XmlBuilder.CreateNew(XmlBuilder.ProcessName.CalibrationBenchTest);

                    if (_model.TachoType().IsDigital)
                    {
                        XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "OdometerBeforeReading", _model.CurrentOdometer.ToString());
                    }
                }

                // Subscribing before publishing lets this page receive the message that starts
                // step 0.
                EA.Subscribe(this);
                EA.Publish(new ShrinkDescriptionMessage((int)ShrinkDescriptionFontSize));
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
                EA.Publish(new BenchTestNextStepMessage(0, 0));
            }
            catch (Exception)
            {
                // On failure the flag is cleared so that Cancel does not wait forever. Any comms
                // already opened are closed, and the exception is passed on.
                _openingComms = false;
                if (_isCommsOpen) _model.CloseComms(true);
                throw;
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Restores the description font size that Populate shrank.
            EA.Publish(new ShrinkDescriptionMessage((int)ScreenSize.ScaleFontSize(17)));

            // Disposing the countdown timer first stops further tick messages before the test
            // activities are stopped.
            if (_uiTimer != null)
            {
                _uiTimer.Dispose();
                _uiTimer = null;
            }
            DisposeThread(_bwPollDuty);
            CancelAllActions();


            EA.Unsubscribe(this);

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Stops activities in a fixed order: pulse collection, Belgian speed output, the clock
        /// test, the distance test, then tacho comms and interface comms. Each of the first four
        /// acts only when its flag, or TestStarted, shows that it is running.
        /// </summary>
        private void CancelAllActions()
        {
            StopCollectingPulses();
            StopTachoSpeedBelgian();
            StopClockTest();
            StopTest();
            CloseComms();
            CloseInterfaceComms();
        }

        private void StopClockTest()
        {
            if (_runningClockTest)
            {
                _model.CancelClockTest();
            }
        }
        private void StopCollectingPulses()
        {
            if (_collectingBelgianPulses)
            {
                _model.StopCollectingPulses();
            }
        }
        private void StopTachoSpeedBelgian()
        {
            if (_sendingBelgianSpeed)
            {
                _model.StopTachoSpeedBelgian();
            }
        }
        private void StopTest()
        {
            if (_model.TestStarted && !_sendingBelgianSpeed)
            {
                _model.StopTest();
                // Blocks for 10 s when under 10 seconds of the step have elapsed (duration minus
                // remaining), and for 3 s otherwise. For example, a 60 s step with 55 s left has
                // run 5 s, so the wait is 10 s. When no step was timed, both values are 0, which
                // also gives 10 s.
                Thread.Sleep((_stepDuration - _secondsPassed) < 10 ? 10000 : 3000);
            }
        }
        private void CloseComms()
        {
            if (_isCommsOpen)
            {
                // Clearing the flag before closing turns any repeat call into a no-op.
                _isCommsOpen = false;
                _model.CloseComms(true);
            }
        }

        private void CloseInterfaceComms()
        {
            _model.CloseInterfaceComms();
        }

        /// <summary>
        /// Moves on to the next step to output.
        /// </summary>
        private void IncrementCurrentStep()
        {
            _currentStep++;
        }

        /// <summary>
        /// Shows the test step timer.
        /// </summary>
        public void MakeTimerVisible()
        {
            TimerVis = Visibility.Visible;
        }

        /// <summary>
        /// Hides the test step timer.
        /// </summary>
        public void MakeTimerInvisible()
        {
            TimerVis = Visibility.Hidden;
        }

        /// <summary>
        /// Starts the timer that fires ever 1000ms to output the time.
        /// </summary>
        private void StartTimer(object argument)
        {
            // Disposes any earlier timer so only one countdown ticks at a time. The argument is
            // the step duration in seconds and reaches every tick as its state. The first tick
            // comes after one second.
            if (_uiTimer != null)
            {
                _uiTimer.Dispose();
                _uiTimer = null;
            }

            _uiTimer = new Timer(UITimerCallBack, argument, 1000, 1000);
        }

        /// <summary>
        /// Callback function for the UI timer.
        /// This will continue to fire and display the time to complete current step at 1000ms intervals after the timer is started.
        /// </summary>
        private void UITimerCallBack(object state)
        {
            int iDurationInSeconds = Convert.ToInt32(state);
            _stepDuration = iDurationInSeconds;

            // Remaining seconds equal the duration minus the whole seconds elapsed since
            // _startTime. For example, a 30 s step started 12.4 s ago gives 30 - 12 = 18.
            _secondsPassed = iDurationInSeconds - (int)(DateTime.Now - _startTime).TotalSeconds;

            // The countdown counts as over when it reaches 0 or below. It also counts as over when
            // it still equals the full duration, which happens while less than one whole second
            // has elapsed.
            if (_secondsPassed >= iDurationInSeconds || _secondsPassed <= 0)
            {
                _secondsPassed = 0;
                if (_currentStep < TestSteps.Count)
                {
                    // The timer keeps firing after expiry until it is replaced or disposed.
                    // Clearing BeepOnTimerExpired after sounding stops later ticks from beeping
                    // again.
                    if (TestSteps[_currentStep].BeepOnTimerExpired)
                    {
                        _model.SoundBuzzer();
                        TestSteps[_currentStep].BeepOnTimerExpired = false;
                    }
                }

                MakeTimerInvisible();
            }
            else
            {
                MakeTimerVisible();
            }

            // Published on every tick, including 0 after expiry. HandleAsync(UpdateTimeMessage)
            // turns it into TimerText.
            EA.Publish(new UpdateTimeMessage(_secondsPassed));
        }

        /// <summary>
        /// This function calls the function to perform the step command
        /// </summary>
        /// <param name="step">StepProperties</param>
        private void PerformStepCommand(IBenchTestStep step)
        {
            try
            {
                // After Cancel no new command runs, though the step handling around this call
                // still redraws the grid.
                if (_noNewStep)
                {
                    return;
                }

                if (benchTestCommands.ContainsKey(step.Command))
                {
                    benchTestCommands[step.Command](step);
                }

            }
            catch (Exception ex)
            {
                // The message and stack trace are traced before rethrowing, so the failure still
                // reaches the step message handler.
                Trace.WriteLine(String.Format("[BenchTestViewModel][PerformStepCommand]:Exception : {0}", ex.Message));
                Trace.WriteLine(String.Format("[BenchTestViewModel][PerformStepCommand]:Exception : {0}", ex.StackTrace));
                throw;
            }
        }

        /// <summary>
        /// SET_TACHO_SPEED and SET_REQUESTED_TACHO_SPEED share SetTachoSpeedStep and differ only in
        /// how CalculateAndOutputXML treats them. Handlers that don't need the step simply ignore
        /// it. The hide-buttons command acts on _currentStep, not on the step passed in.
        /// </summary>
        private Dictionary<EnumBenchTestCommand, Action<IBenchTestStep>> GetCommands()
        {

            var dict = new Dictionary<EnumBenchTestCommand, Action<IBenchTestStep>>
            {
                {EnumBenchTestCommand.OPEN_COMMS, step => OpenCommsStep()},
                {EnumBenchTestCommand.CONDITIONAL_OPEN_COMMS, step => ConditionalOpenCommsStep(step)},
                {EnumBenchTestCommand.CLOSE_COMMS, step => CloseCommsStep()},
                {EnumBenchTestCommand.CONDITIONAL_CLOSE_COMMS, step => ConditionalCloseCommsStep(step)},
                {EnumBenchTestCommand.GET_K_FACTOR, step => GetKFactorStep(step)},
                {EnumBenchTestCommand.GET_IXLADEX_TACHO_PARAMETERS, step => GetIxladexTachoParametersStep()},
                {EnumBenchTestCommand.SET_SPEED_SCALE, step => SetSpeedScaleStep(step)},
                {EnumBenchTestCommand.EXECUTE_CLOCK_TEST, step => ExecuteClockTestStep()},
                {EnumBenchTestCommand.SET_TACHO_CLOCK, step => SetTachoClockStep(step)},
                {EnumBenchTestCommand.GET_ODOMETER, step => GetOdometerStep(step)},
                {EnumBenchTestCommand.GET_DETAILED_ODO_START, step => GetDetailedOdoStartStep(step)},
                {EnumBenchTestCommand.GET_DETAILED_ODO_END, step => GetDetailedOdoEndStep(step)},
                {EnumBenchTestCommand.CALCULATE_DETAILED_ODO, step => CalculateDetailedOdoStep(step)},
                {EnumBenchTestCommand.CALCULATE_DETAILED_ODO_ERROR, step => CalculateDetailedOdoErrorStep(step)},
                {EnumBenchTestCommand.GET_SPEED_SCALE, step => GetSpeecScaleStep(step)},
                {EnumBenchTestCommand.POLL_DRIVER_DUTY, step => PollDriverDutyStep(step)},
                {EnumBenchTestCommand.GET_DISTANCE_TRAVELLED, step => GetDistanceTravelledStep(step)},
                {EnumBenchTestCommand.SET_DRIVER_DUTY, step => SetDriverDutyStep(step)},
                {EnumBenchTestCommand.GET_TACHO_SPEED, step => GetTachoSpeedStep(step)},
                {EnumBenchTestCommand.GET_TACHO_SPEED_RECORDER, step => GetTachoSpeedRecorderStep(step)},
                {EnumBenchTestCommand.SET_TACHO_SPEED, step => SetTachoSpeedStep(step)},
                {EnumBenchTestCommand.START_DISTANCE, (step) => StartDistanceStep()},
                {EnumBenchTestCommand.STOP_DISTANCE, (step) => StopDistanceStep()},
                {EnumBenchTestCommand.DISPLAY_DISTANCE, (step) => DisplayDistanceStep()},
                {EnumBenchTestCommand.HIDE_DISTANCE, (step) => HideDistanceStep()},
                {EnumBenchTestCommand.SET_REQUESTED_TACHO_SPEED, (step) => SetTachoSpeedStep(step)},
                {EnumBenchTestCommand.CHANGE_EXPECTED_VALUE_FOR_STEP, (step) => ChangeExpectedValueForStep(step)},
                {EnumBenchTestCommand.GO_TO_NEXT_PAGE, (step) => GoToNextPageStep(step)},
                {EnumBenchTestCommand.GET_VALUE_DIFF, (step) => GetValueDiffStep(step)},
                {EnumBenchTestCommand.GET_VALUE_DIFF_DISTANCE_METERS, (step) => GetValueDiffDistanceMetersStep(step)},
                {EnumBenchTestCommand.GET_VALUE_DIFF_DISTANCE_KILOMETERS, (step) => GetValueDiffDistanceKilometersStep(step)},
                {EnumBenchTestCommand.VALIDATE_TEST_RESULTS, (step) => ValidateTestResultsStep(step)},
                {EnumBenchTestCommand.WAIT, (step) => WaitStep(step)},
                {EnumBenchTestCommand.GET_TACHO_SPEED_KNOWN, (step) => GetTachoSpeedKnownStep(step)},
                {EnumBenchTestCommand.SET_TACHO_SPEED_FROM_PREVIOUS_STEP, (step) => SetTachoSpeedFromPreviousStepStep(step)},
                {EnumBenchTestCommand.RESET_SPEED_BELGIUM_TEST, (step) => ResetBelgiumTestStep()},
                {EnumBenchTestCommand.STOP_PULSES_BELGIUM_TEST, (step) => StopSpeedPulsesBelgianStep()},
                {EnumBenchTestCommand.CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT, (step) => ChangeExpectedValueForStepIncrementStep(step)},
                {EnumBenchTestCommand.SET_SPEED_INCREMENT_BELGIUM_TEST, (step) => IncrementTachoSpeedStep(step)},
                {EnumBenchTestCommand.GET_MILEAGE_BELGIUM_TEST, (step) => ShowBelgiam8400DistanceStep(step)},
                {EnumBenchTestCommand.START_COLLECTING_BELGIAM_PULSES, (step) => StartBelgianPulseCollectionStep(step)},
                {EnumBenchTestCommand.STOP_COLLECTING_BELGIAM_PULSES, (step) => StopBelgianPulseCollectionStep()},
                {EnumBenchTestCommand.GET_AUTODUTY_STATE, (step) => GetAutoDutyStateStep()},
                {EnumBenchTestCommand.GET_SWEDISH_TACHO_TIME_AND_PUSH_WAIT_X_SECONDS_TO_NEXT_STEP, (step) => GetSwedishTachoTimeAndPushWaitXSecondsToNextStepStep()},
                {EnumBenchTestCommand.ADD_IXLADEX_XML_PARAMETER, (step) => AddIxladexXmlParameterStep(step)},
                {EnumBenchTestCommand.ADD_IXLADEX_VARIABLE_SPEED_XML_PARAMETER, (step) => AddIxladexVariableSpeedXmlParameterStep(step)},
                {EnumBenchTestCommand.GET_VALUES_FROM_PREVIOUS_STEP, (step) => GetValuesFromPreviousStepStep(step)},
                {EnumBenchTestCommand.HIDE_BUTTONS_ON_CURRENT_LINE, ( step) => HideButtonsOnCurrentLineStep(_currentStep)},
                {EnumBenchTestCommand.SOUND_BUZZER, (step) => SoundBuzzerStep()},
            };

            return dict;
        }

        private void SoundBuzzerStep()
        {
            _model.SoundBuzzer();
        }

        private void GetValuesFromPreviousStepStep(IBenchTestStep step)
        {
            // CommandParams[0] is an offset from the current step. For example, "-2" on step 10
            // copies the actual value, actual text and expected value from step 8.
            step.ActualValue = TestSteps[_currentStep + int.Parse(step.CommandParams[0])].ActualValue;
            step.ActualTextValue = TestSteps[_currentStep + int.Parse(step.CommandParams[0])].ActualTextValue;
            step.ExpectedValue = TestSteps[_currentStep + int.Parse(step.CommandParams[0])].ExpectedValue;
        }

        private void AddIxladexVariableSpeedXmlParameterStep(IBenchTestStep step)
        {
            // Writes the current Belgian test speed under the key named in CommandParams[0]. It
            // goes into the digital or analogue record that Populate creates for North America and
            // Canada.
            if (tachoType.IsDigital)
            {
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, step.CommandParams[0],
                _currentTestSpeed.ToString());
            }
            else
            {
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, step.CommandParams[0],
                _currentTestSpeed.ToString());
            }
        }

        private void AddIxladexXmlParameterStep(IBenchTestStep step)
        {
            // CommandParams[0] is the key and CommandParams[1] the literal value to store.
            if (tachoType.IsDigital)
            {
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, step.CommandParams[0], step.CommandParams[1]);
            }
            else
            {
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, step.CommandParams[0], step.CommandParams[1]);
            }
        }

        private void GetSwedishTachoTimeAndPushWaitXSecondsToNextStepStep()
        {
            // new DateTime() starts at year 1, January 1, midnight. Adding year-1, month-1 and
            // day-1 therefore rebuilds the tacho's recorded date at 03:00:00, so a reading of
            // 14:10 yields 03:00 on that same day.
            DateTime tachoClock = new DateTime();

            DateTime dtRecordedClock = _model.GetTachoClock();
            if (_model.ErrorCode == 0)
            {
                tachoClock = tachoClock.AddYears(dtRecordedClock.Year - 1);
                tachoClock = tachoClock.AddMonths(dtRecordedClock.Month - 1);
                tachoClock = tachoClock.AddDays(dtRecordedClock.Day - 1);
                tachoClock = tachoClock.AddHours(3);
                tachoClock = tachoClock.AddMinutes(0);
                tachoClock = tachoClock.AddSeconds(0);

                // The difference from the model's comparison becomes the next step's duration in
                // seconds, so that step waits until the target time.
                TimeSpan diff = _model.CompareTimeToReferenceTime(dtRecordedClock, tachoClock);
                if (_model.ErrorCode == 0)
                {
                    int seconds = (int)diff.TotalSeconds;
                    TestSteps[_currentStep + 1].Time = seconds;
                }
            }
            // On a model error, the next step is shown and the list is pruned to steps carrying
            // that error code, restarting at index 0. On success, the steps for error codes 1 and
            // 2 are removed instead.
            if (_model.ErrorCode > 0)
            {
                OutputStepVisualState(_currentStep + 1);
                RemoveRemainingNonErrorSteps();
            }
            else
            {
                RemoveSpecificErrorSteps(1);
                RemoveSpecificErrorSteps(2);
            }
        }

        private void GetAutoDutyStateStep()
        {
            // The switch offers On and Off and is tied to the auto-duty parameter.
            AutoDutySwitch = new BooleanSwitchViewModel(
                new Tuple<string, string>(WPResources.ON, WPResources.Off))
            {
                RelatedParameter = WPResources.AutoDuty
            };

            // Analogue K-line tachos let the user choose: the switch is shown, Next is enabled,
            // and the step list pauses until CanWizardMoveForward applies the choice. Other tachos
            // get switch value 1, are pruned at once, and move on to the next step.
            if (tachoType.IsAnalogue && tachoType.KLine)
            {
                Description = WPResources.AutoDutySetting;
                ShowAutoDuty = Visibility.Visible;
                CanNext = true;
                ParentRefresh();
            }
            else
            {
                AutoDutySwitch.SwitchValue = 1;
                RemoveUnwantedAutoDutySteps();
                IncrementCurrentStep();
                EA.Publish(new BenchTestNextStepMessage(0, 0));
            }
        }

        private void StopBelgianPulseCollectionStep()
        {
            // Shows the full collection duration in the timer text as collection ends.
            EA.Publish(new UpdateTimeMessage(_durationTest));
            _model.StopCollectingPulses();
            _collectingBelgianPulses = false;
        }

        private void StartBelgianPulseCollectionStep(IBenchTestStep step)
        {
            _durationTest = step.Time;
            _model.StartCollectingPulses();
            _collectingBelgianPulses = true;
            // Blocks the handling thread for one second after collection starts.
            Thread.Sleep(1000);
        }

        private void ShowBelgiam8400DistanceStep(IBenchTestStep step)
        {
            step.ActualTextValue = _model.GetBelgianTestMileage().ToString(CultureInfo.InvariantCulture);
        }

        private void IncrementTachoSpeedStep(IBenchTestStep step)
        {
            // The first increment after a reset seeds the speed from ExpectedValue, rounded to two
            // places.
            if (_currentTestSpeed == 0)
            {
                _currentTestSpeed = step.ExpectedValue;
                _currentTestSpeed = Math.Round(_currentTestSpeed, 2, MidpointRounding.AwayFromZero);
            }
            // The model takes the speed times 10, truncated, so 45.67 becomes 456.
            double x = (_currentTestSpeed) * 10;
            int iSpeed = (int)x;


            _model.SetTachoSpeedIncrement(iSpeed);

            step.ActualValue = step.ExpectedValue;
            step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
            // Marks speed output as running. CancelAllActions then stops it, and StopTest leaves
            // it alone.
            _sendingBelgianSpeed = true;
        }

        private void ChangeExpectedValueForStepIncrementStep(IBenchTestStep step)
        {
            // CommandParams[0] is an offset to the step whose ExpectedValue is raised by
            // CommandParams[1]. The speed moves by a tenth of that amount, so 45.6 plus 5 gives
            // 46.1. Rounding to two places removes binary drift.
            var intId = _currentStep + System.Convert.ToInt32(step.CommandParams[0]);
            int value = System.Convert.ToInt32(step.CommandParams[1]);
            TestSteps[intId].ExpectedValue = TestSteps[intId].ExpectedValue + value;

            _currentTestSpeed = _currentTestSpeed + ((double)value / 10.0);
            _currentTestSpeed = Math.Round(_currentTestSpeed, 2, MidpointRounding.AwayFromZero);

            // Once a display row is known, the new speed is shown on it as well.
            if (_displayStepBelgiumTest != -1)
            {
                step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
                TestSteps[_displayStepBelgiumTest].ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void StopSpeedPulsesBelgianStep()
        {
            _model.StopTachoSpeedBelgian();
            _sendingBelgianSpeed = false;
        }

        private void ResetBelgiumTestStep()
        {
            // -1 means no display row. Speed 0 makes the next IncrementTachoSpeedStep reseed from
            // its expected value.
            _displayStepBelgiumTest = -1;
            _currentTestSpeed = 0;

        }

        private void SetTachoSpeedFromPreviousStepStep(IBenchTestStep step)
        {
            // Resends the current speed (times 10, truncated), then has the model publish the next
            // step message after step.Time.
            step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);

            double x = (_currentTestSpeed) * 10;

            int iSpeed = (int)x;

            _model.SetTachoSpeedIncrement(iSpeed);


            _sendingBelgianSpeed = true;
            _model.SetWaitTime(step.Time, () => EA.Publish(new BenchTestNextStepMessage(0, 0)));
        }

        private void GetTachoSpeedKnownStep(IBenchTestStep step)
        {
            // Only the first call after a reset claims the display row. It copies the previous
            // step's actual value, so this command cannot be step 0.
            if (_displayStepBelgiumTest == -1)
            {
                _displayStepBelgiumTest = _currentStep;
                step.ActualValue = TestSteps[_currentStep - 1].ActualValue;
                step.ActualTextValue = _currentTestSpeed.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void WaitStep(IBenchTestStep step)
        {
            // Advancing is left to the model's callback after step.Time. When the step has text
            // parameters, the flag lets CalculateAndOutputXML record this wait as a speed and time
            // pair.
            _model.SetWaitTime(step.Time, () => EA.Publish(new BenchTestNextStepMessage(0, 0)));

            if (step.TextParams != null)
            {
                _bIsCaseStatementWait = true;
            }
        }

        private void ValidateTestResultsStep(IBenchTestStep step)
        {
            step.ActualValue = step.ExpectedValue;
            // The result is 1 only when every step with visible validation verifies, and 0
            // otherwise; it overwrites the line above. The non-short-circuit & calls Verify on
            // every such step. If there are none, the seed true gives 1.
            step.ActualValue = TestSteps.Where(x => x.IsStepValidationVisible).Aggregate(true, (current, testStep) => current & testStep.Verify()) ? 1 : 0;
        }

        private void GetValueDiffDistanceKilometersStep(IBenchTestStep step)
        {
            // Both parameters are absolute step indices, unlike the offset-based commands.
            int value1 = Convert.ToInt32(step.CommandParams[0]), value2 = Convert.ToInt32(step.CommandParams[1]);

            step.ActualValue = TestSteps[value1].ActualValue - TestSteps[value2].ActualValue;
            // The difference is divided by 200, so 4000 gives 20. The text shows the first step's
            // value divided by 200 to three places, so 1234 gives 6.17. It stays unchanged when
            // that value is 0.
            if (!step.ActualValue.Equals(0)) step.ActualValue /= 200;

            if (!TestSteps[value1].ActualValue.Equals(0))
            {
                double dblActualTextValue = TestSteps[value1].ActualValue;
                dblActualTextValue /= 200;
                dblActualTextValue = Math.Round(dblActualTextValue, 3, MidpointRounding.AwayFromZero);
                step.ActualTextValue = dblActualTextValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void GetValueDiffDistanceMetersStep(IBenchTestStep step)
        {
            int value1 = Convert.ToInt32(step.CommandParams[0]), value2 = Convert.ToInt32(step.CommandParams[1]);
            step.ActualValue = TestSteps[value1].ActualValue - TestSteps[value2].ActualValue;


            // Traces every step's actual value next to its index.
            int i = 0;
            while (TestSteps.Count > i)
            {
                Trace.WriteLine(TestSteps[i].ActualValue.ToString() + "  " + i.ToString());
                ++i;
            }


            // The difference is divided by 20 and then multiplied by 100, so 300 gives 1500.
            step.ActualValue = (step.ActualValue / 20) * 100;



            // North American and Canadian digital tachos also update T02 with this result, without
            // decimals.
            if ((_model.Locale.CountryId == EnumSupportedCountry.NORTH_AMERICA || _model.Locale.CountryId == EnumSupportedCountry.CANADA) && tachoType.IsDigital)
            {
                XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "T02", step.ActualValue.ToString("F0"));
            }
        }

        private void GetValueDiffStep(IBenchTestStep step)
        {
            // Uses absolute indices: ActualValue of step CommandParams[0] minus that of step
            // CommandParams[1].
            int value1 = Convert.ToInt32(step.CommandParams[0]), value2 = Convert.ToInt32(step.CommandParams[1]);

            step.ActualValue = TestSteps[value1].ActualValue - TestSteps[value2].ActualValue;
        }

        private void GoToNextPageStep(IBenchTestStep step)
        {
            // Enables Next and asks the wizard to advance on its own.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        private void ChangeExpectedValueForStep(IBenchTestStep step)
        {
            // Uses the same offset and amount rules as ChangeExpectedValueForStepIncrementStep,
            // but leaves the speed unchanged. This step's value is the whole part of the speed
            // plus the amount, so 45.7 and 5 give 50. The value is mirrored onto the display row.
            var intId = _currentStep + System.Convert.ToInt32(step.CommandParams[0]);
            int value = System.Convert.ToInt32(step.CommandParams[1]);
            TestSteps[intId].ExpectedValue = TestSteps[intId].ExpectedValue + value;

            step.ActualValue = (int)_currentTestSpeed + value;
            if (_displayStepBelgiumTest != -1)
            {
                TestSteps[_displayStepBelgiumTest].ActualValue = step.ActualValue;
                TestSteps[_displayStepBelgiumTest].ActualTextValue = step.ActualTextValue;
            }
        }

        private void SetTachoSpeedStep(IBenchTestStep step)
        {
            // CommandParams[0] picks the mode. Start and Continue send the expected speed and read
            // the current speed back. Stop sends it and records DistanceTravelled times 100
            // rounded, so 1.234 gives 123. Any other value is parsed as the speed itself.
            switch (step.CommandParams[0])
            {
                case "Start":
                case "Continue":
                    _model.SetTachoSpeed((int)step.ExpectedValue, step.Time, step.StopPulses);

                    step.ActualValue = _model.GetTachoSpeed();

                    break;

                case "Stop":
                    _model.SetTachoSpeed((int)step.ExpectedValue, step.Time, step.StopPulses);

                    step.ActualValue = System.Convert.ToInt32(Math.Round(DistanceTravelled * 100, 0));

                    break;

                default:
                    _model.SetTachoSpeed(System.Convert.ToInt32(step.CommandParams[0]), step.Time, step.StopPulses);

                    // Tells CalculateAndOutputXML to record this speed and duration.
                    _bIsCaseStatementSetTachoSpeedDefault = true;
                    break;
            }
        }

        private void HideDistanceStep()
        {
            DistanceVis = Visibility.Hidden;
        }

        private void DisplayDistanceStep()
        {
            DistanceVis = Visibility.Visible;
        }

        private void StopDistanceStep()
        {
            // Ends the test that StartDistanceStep began. CancelAllActions stops a test only while
            // TestStarted is set.
            _model.StopTest();
        }

        private void StartDistanceStep()
        {
            _model.StartTest();
        }

        private void GetTachoSpeedRecorderStep(IBenchTestStep step)
        {
            // Reports the speed from the latest TachoSpeedMessage, not a fresh reading.
            step.ActualValue = _benchTestSpeed;
        }

        private void GetTachoSpeedStep(IBenchTestStep step)
        {
            step.ActualValue = _model.GetTachoSpeed();
        }

        private void SetDriverDutyStep(IBenchTestStep step)
        {
            // Duty names map to codes 0 to 2. CommandParams[0] names the driver as "Both", "1" or
            // "2", and CommandParams[1] names the duty. Any other driver value sets nothing.
            var dict = new Dictionary<string, int>
            {
                {"Rest", 0},
                {"Available", 1},
                {"Work", 2},
            };

            // A duty name missing from the map throws KeyNotFoundException here, before any duty
            // is set.
            Trace.WriteLine(string.Format("[BenchTestViewModel][PerformStepCommand] --- SetDriverDuty {0}", dict[step.CommandParams[1]]));
            if (step.CommandParams[0] == "Both")
            {
                if (dict.ContainsKey(step.CommandParams[1]))
                {
                    _model.SetDriverDuty(1, dict[step.CommandParams[1]]);
                    _model.SetDriverDuty(2, dict[step.CommandParams[1]]);
                }
            }
            else
            {
                if (step.CommandParams[0] == "1")
                {
                    _model.SetDriverDuty(1, dict[step.CommandParams[1]]);
                }

                if (step.CommandParams[0] == "2")
                {
                    _model.SetDriverDuty(2, dict[step.CommandParams[1]]);
                }
            }
        }

        private void GetDistanceTravelledStep(IBenchTestStep step)
        {
            // DistanceTravelled times 10, rounded, so 2.37 gives 24.
            step.ActualValue = Convert.ToInt32(Math.Round(DistanceTravelled * 10, 0));
        }

        private void PollDriverDutyStep(IBenchTestStep step)
        {
            // Polling runs on a BackgroundWorker that takes the step as its argument. Its
            // completion handler advances the list.
            _bwPollDuty = new BackgroundWorker { WorkerSupportsCancellation = true };
            _bwPollDuty.DoWork += bw_DoWork;
            _bwPollDuty.RunWorkerCompleted += bw_RunWorkerCompleted;
            _bwPollDuty.RunWorkerAsync(step);
        }

        private void GetSpeecScaleStep(IBenchTestStep step)
        {
            // Scales below 10 are indices into a table chosen by the model's logic. For example,
            // index 2 gives 140 under German or Dutch logic and 160 under the other table. Swedish
            // and Belgian logic give 125 for any such index. Values of 10 and above are used as
            // the scale itself.
            var scale = _model.GetSpeedScale();
            if (scale < 10)
            {
                if (_model.Logic == "German" || _model.Logic == "Dutch")
                {
                    int[] scaleLookup = new int[] { 100, 125, 140, 160, 180 };
                    step.ActualValue = scaleLookup[scale];
                }
                else if (_model.Logic == "Swedish" || _model.Logic == "Belgian")
                    step.ActualValue = 125;
                else
                {
                    int[] scaleLookup = new int[] { 125, 140, 160, 180 };
                    step.ActualValue = scaleLookup[scale];
                }
            }
            else
            {
                step.ActualValue = scale;
            }

            // The chosen scale drives the SpeedScaleFilter test in the step handler, and the title
            // is reloaded.
            _model.SpeedScale = (int)step.ActualValue;
            Description = _model.Title;
            ParentRefresh();
        }

        private void CalculateDetailedOdoErrorStep(IBenchTestStep step)
        {
            // The reference distance depends on the speed scale: 24.0 for 180, 19.0 for 140, and
            // 16.75 otherwise. The error is (1 - measured / reference) × 100. For example, 16.70
            // on 16.75 gives about 0.30, which is under 1, so ActualValue takes ExpectedValue.
            double distMiles = 16.75;
            if (_model.SpeedScale == 180)
            {
                distMiles = 24.0;
            }
            else if (_model.SpeedScale == 140)
            {
                distMiles = 19.0;
            }

            double dblPercentage = 1.0 - ((_model.EndOdometer - _model.StartOdometer) / distMiles);
            dblPercentage = dblPercentage * 100;
            if (Math.Abs(dblPercentage) < 1)
                step.ActualValue = step.ExpectedValue;

            // The text uses banker's rounding to two places.
            step.ActualTextValue = Math.Round(dblPercentage, 2, MidpointRounding.ToEven).ToString(CultureInfo.InvariantCulture);
        }

        private void CalculateDetailedOdoStep(IBenchTestStep step)
        {
            // Outside North America and Canada, the result uses banker's rounding to two places.
            // There, it is rounded away from zero to three places and always printed with three
            // decimals, so 12.3 shows as 12.300.
            double result = _model.EndOdometer - _model.StartOdometer;
            if (_model.Locale.CountryId != EnumSupportedCountry.CANADA && _model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA)
            {
                result = Math.Round(result, 2, MidpointRounding.ToEven);

                step.ActualTextValue = result.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                result = Math.Round(result, 3, MidpointRounding.AwayFromZero);

                step.ActualTextValue = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", result);
            }
        }

        private void GetDetailedOdoEndStep(IBenchTestStep step)
        {
            // Start and end readings are stored on the model for CalculateDetailedOdoStep and the
            // percentage-error step.
            _model.EndOdometer = _model.GetDetailedOdometer();
            step.ActualTextValue = _model.EndOdometer.ToString(CultureInfo.InvariantCulture);
        }

        private void GetDetailedOdoStartStep(IBenchTestStep step)
        {
            _model.StartOdometer = _model.GetDetailedOdometer();
            step.ActualTextValue = _model.StartOdometer.ToString(CultureInfo.InvariantCulture);
        }

        private void GetOdometerStep(IBenchTestStep step)
        {
            // When this step is drawn, CalculateAndOutputXML also updates OdometerBeforeReading
            // from CurrentOdometer.
            step.ActualValue = _model.GetOdometer();
        }

        private void SetTachoClockStep(IBenchTestStep step)
        {
            _model.SendTimeToTacho(step.CommandParams[0]);
        }

        private void ExecuteClockTestStep()
        {
            // The clock test finishes asynchronously. Its result arrives in the clock-test message
            // handler, which writes it to whichever step is current and advances.
            _model.StartClockTest();
            _runningClockTest = true;
        }

        private void SetSpeedScaleStep(IBenchTestStep step)
        {
            // CommandParams[0] sets the speed scale that later SpeedScaleFilter checks compare
            // against.
            _model.SpeedScale = System.Convert.ToInt32(step.CommandParams[0]);
            Description = _model.Title;
            ParentRefresh();
        }

        private void GetIxladexTachoParametersStep()
        {
            // For digital tachos, the W and L factors, tyre size, authorised speed, VRN and VIN go
            // to keys C02 to C05, C10 and C11, with ASCII fields trimmed of trailing NULs.
            // Analogue radio-style tachos write only the VIN, to C11. Other tachos write nothing.
            if (tachoType.IsDigital)
            {
                Annex1bTachoParameterBlock block = _model.GetAnnex1bTachoParams(false, true, true, true, true, true, false, true);
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C02",
                    block.WFactor.Value.ToString());

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C03",
                    block.LFactor.Value.ToString());

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C04",
                    Encoding.ASCII.GetString(block.TyreSize.Value).TrimEnd((char)0));

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C05",
                    block.SpeedAuthorised.Value.Value.ToString());

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C10",
                   Encoding.ASCII.GetString(block.Vrn.VehicleRegNumber).TrimEnd((char)0));

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "C11",
                    Encoding.ASCII.GetString(block.Vin.Value).TrimEnd((char)0));
            }
            else if (tachoType.IsAnalogue && tachoType.IsRadioStyle)
            {
                Annex1bTachoParameterBlock block = _model.GetAnnex1bTachoParams(false, false, false, false, true, false, false, false);

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, "C11",
                    Encoding.ASCII.GetString(block.Vin.Value).TrimEnd((char)0));
            }
        }

        /// <summary>
        /// DIL-switch and QUARIREX_VIU tachos have the K-factor typed in on the keyboard, and the step
        /// finishes in KvmEnterPressed. Other tachos read it directly and advance at once when the
        /// step needs user action.
        /// </summary>
        private void GetKFactorStep(IBenchTestStep step)
        {
            // The flag makes the step advance by itself once its value is in.
            if (TestSteps[_currentStep].IsUserActionRequired)
            {
                _waitingForUserAction = true;
            }

            if (tachoType.HasDilSwitches || tachoType.TachoId == EnumSupportedTachographModel.QUARIREX_VIU)
            {
                // In the keyboard path, the current K-factor is the default. Value and length
                // limits come from the tacho type's minimum and maximum, so limits of 2400 and
                // 25000 would allow 4 to 5 digits. KvmEnterPressed finishes the step.
                string content = _model.CurrentKFactor.ToString() ?? string.Empty;

                var param = new ParameterEx
                {
                    ParamContent = string.Empty,
                    DefaultContent = content,
                    MinParamValue = tachoType.KFactorMin,
                    MaxParamValue = tachoType.KFactorMax,
                    MinParamLength = tachoType.KFactorMin.ToString(CultureInfo.InvariantCulture).Length,
                    MaxParamLength = tachoType.KFactorMax.ToString(CultureInfo.InvariantCulture).Length,
                    ParamIdentifier = WPResources.WPKFactor,
                    DataType = KeyboardDataType.INT,
                    KeyboardType = KeyboardInputType.Numeric,
                    EnterPressed = KvmEnterPressed,
                    CultureCode = CultureInfo.CurrentCulture.Name
                };

                Keyboard = new KeyboardPageViewModel(param);
                ShowKeyboard = Visibility.Visible;
                Description = WPResources.PleaseEnterKFactor;
                ParentRefresh();

                step.ActualTextValue = step.ActualValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // In the read path, the K-factor comes straight from the tacho. When user action
                // was required, the row is drawn and the list moves on at once.
                double kFactorValue = _model.GetKfactor();

                step.ActualValue = kFactorValue;

                step.ActualTextValue = step.ActualValue.ToString(CultureInfo.InvariantCulture);

                if (_waitingForUserAction)
                {
                    OutputStepVisualState(_currentStep);
                    _waitingForUserAction = false;
                    IncrementCurrentStep();
                    EA.Publish(new BenchTestNextStepMessage(0, 0));
                }

            }
        }

        private void ConditionalCloseCommsStep(IBenchTestStep step)
        {
            // Acts only when the tacho's name id contains CommandParams[0]. The open flag is
            // cleared only if the close succeeds.
            if (tachoType.TachoNameId.Contains(step.CommandParams[0]))
            if (_model.CloseComms(false))
                _isCommsOpen = false;
        }

        private void CloseCommsStep()
        {
            if (_model.CloseComms(false))
                _isCommsOpen = false;
        }

        private void ConditionalOpenCommsStep(IBenchTestStep step)
        {
            // Acts only when the tacho's name id contains CommandParams[0]. Non-K-line tachos
            // count as open without a call.
            if (tachoType.TachoNameId.Contains(step.CommandParams[0]))
                _isCommsOpen = !tachoType.KLine || _model.OpenComms();
        }

        private void OpenCommsStep()
        {
            _isCommsOpen = !tachoType.KLine || _model.OpenComms();
        }

        private void KvmEnterPressed(string outputContent)
        {
            // Runs when Enter is pressed on the keyboard. int.Parse throws on text that is not a
            // whole number. The value becomes the model's K-factor, is shown on the current row,
            // and is written to C01 for North America and Canada. The keyboard is then hidden
            // before the list resumes.
            _model.Kfactor = int.Parse(outputContent);
            TestSteps[_currentStep].ActualTextValue = outputContent;

            if (_model.Locale.CountryId == EnumSupportedCountry.NORTH_AMERICA || _model.Locale.CountryId == EnumSupportedCountry.CANADA)
            {
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, "C01", outputContent);
            }
            OutputStepVisualState(_currentStep);
            ShowKeyboard = Visibility.Collapsed;
            Description = _model.Title;
            ParentRefresh();

            if (_waitingForUserAction)
            {
                _waitingForUserAction = false;
                IncrementCurrentStep();
                EA.Publish(new BenchTestNextStepMessage(0, 0));
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            var step = e.Argument as IBenchTestStep;

            var dict = new Dictionary<string, byte>
            {
                {"Rest", 0},
                {"Available", 1},
                {"Work", 2},
            };

            // Polls both drivers' duties about once a second until they match the step's
            // expectation or the worker is cancelled.
            while (!worker.CancellationPending)
            {
                string driverOne = _model.GetDriverDuty(1).ToString(CultureInfo.InvariantCulture);
                string driverTwo = _model.GetDriverDuty(2).ToString(CultureInfo.InvariantCulture);

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                // With "Both", both drivers must show the duty in CommandParams[1]. Otherwise
                // driver one must show the duty named by CommandParams[0] and driver two the one
                // named by CommandParams[1]. Driver two reading 7 also counts as a match in either
                // case.
                if (step.CommandParams[0] == "Both")
                {
                    if (driverOne == dict[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) && (driverTwo == dict[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) || driverTwo == "7"))
                    {
                        // CancelAsync is the exit signal on a match: the loop ends and e.Cancel is
                        // set. The completion handler does not inspect that flag.
                        worker.CancelAsync();
                    }
                }
                else
                {
                    if (driverOne == dict[step.CommandParams[0]].ToString(CultureInfo.InvariantCulture) && (driverTwo == dict[step.CommandParams[1]].ToString(CultureInfo.InvariantCulture) || driverTwo == "7"))
                    {
                        worker.CancelAsync();
                    }
                }

                // Spins for up to one second and ends early on cancellation, so deactivation stops
                // polling within one cycle.
                var stopwatch = new Stopwatch();
                stopwatch.Start();
                while (stopwatch.ElapsedMilliseconds < 1000 && !worker.CancellationPending) { }
                stopwatch.Stop();

                Trace.WriteLine(string.Format("Driver : {0} Duty {1} Driver Duty {2}", step.CommandParams[0], step.CommandParams[1], driverOne));
            }
            // Every exit path ends with Cancel set, whether the loop ended by a match or by
            // deactivation.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error from the polling loop is rethrown on completion. Otherwise the list
            // advances, however the loop ended.
            if (e.Error != null)
            {
                Trace.WriteLine(string.Format("[BenchTestViewModel][bw_RunWorkerCompleted]::bw_RunWorkerCompleted:Exception : {0}", e.Error.Message));
                throw e.Error;
            }

            IncrementCurrentStep();
            EA.Publish(new BenchTestNextStepMessage(0, 0));
        }

        private void DisposeThread(BackgroundWorker workerThread)
        {
            // Does nothing on null. A busy worker is asked to stop before it is disposed.
            if (workerThread == null) return;
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
        }

        public Task HandleAsync(BenchTestNextStepMessage message, CancellationToken cancellationToken)
        {
            // Past the last step, nothing happens. A step is skipped, and the next one requested,
            // if its SpeedScaleFilter is non-zero and differs from the model's scale, or if the
            // model rejects it. Commands that move _currentStep themselves leave the rest of this
            // method working on the new index.
            if (_currentStep < TestSteps.Count)
            {
                IBenchTestStep stepProperties = TestSteps[_currentStep];

                if ((stepProperties.SpeedScaleFilter == 0 || stepProperties.SpeedScaleFilter == _model.SpeedScale) && _model.CheckStepIsValid(stepProperties))
                {
                    // The row is drawn before the command runs, to show the instruction, and again
                    // afterwards, to show the results.
                    OutputStepVisualState(_currentStep);

                    PerformStepCommand(stepProperties);

                    if (stepProperties.Time > 0)
                    {
                        // The start time is taken after the command, so the countdown covers the
                        // wait that follows it.
                        _startTime = DateTime.Now;
                        StartTimer(stepProperties.Time);
                    }

                    if (stepProperties.IsClearScreenRequired)
                    {
                        ClearScreen();
                    }

                    OutputStepVisualState(_currentStep);

                    if (stepProperties.IsStepValidationVisible) OutputStepVerificationResult(_currentStep);

                    // In the Belgian flow, the display row is redrawn on every step so it shows
                    // the latest speed.
                    if (_displayStepBelgiumTest != -1)
                    {
                        OutputStepVisualState(_displayStepBelgiumTest);
                        if (stepProperties.IsStepValidationVisible) OutputStepVerificationResult(_displayStepBelgiumTest);
                    }

                    if (_displayStepBelgiumTest != -1 && stepProperties.Command == EnumBenchTestCommand.SET_TACHO_SPEED_FROM_PREVIOUS_STEP)
                    {
                        // Clears the buttons of the step three places back.
                        HideButtonsOnCurrentLineStep(_currentStep - 3);
                    }

                    if (stepProperties.StepsToSkip != 0)
                    {
                        // A skip moves one past the count in the step's direction. At step 10,
                        // StepsToSkip 2 moves to 13 and -2 moves to 7.
                        _currentStep += stepProperties.StepsToSkip < 0 ? stepProperties.StepsToSkip - 1 : stepProperties.StepsToSkip + 1;
                    }
                    else
                    {
                        // ButtonPressed is the grid column of the clicked button (1 up, 2 down, 3
                        // tick), and StepId is the step that showed it; 0 means an automatic
                        // advance. The new index is that step plus its button offset, so step 6
                        // with JumpButton 2 goes to 8.
                        if (3 == message.ButtonPressed)
                        {
                            HideButtonsOnCurrentLineStep(_currentStep);
                            _currentStep = message.StepId + TestSteps[message.StepId].JumpButton;
                            EA.Publish(new BenchTestNextStepMessage(0, 0));
                        }
                        else if (2 == message.ButtonPressed)
                        {
                            _currentStep = message.StepId + TestSteps[message.StepId].DownButton;
                            EA.Publish(new BenchTestNextStepMessage(0, 0));
                        }
                        else if (1 == message.ButtonPressed)
                        {
                            _currentStep = message.StepId + TestSteps[message.StepId].UpButton;
                            EA.Publish(new BenchTestNextStepMessage(0, 0));
                        }
                        else if (!stepProperties.IsUserActionRequired)
                        {
                            IncrementCurrentStep();
                        }
                    }

                    // Steps that neither wait for the user nor run a timer chain straight into the
                    // next one. Others wait for a button, a model callback or a result message.
                    if (!stepProperties.IsUserActionRequired && stepProperties.Time == 0) EA.Publish(new BenchTestNextStepMessage(0, 0));

                    // ExplicitMove forces one more increment and step message on top of the above.
                    if (stepProperties.ExplicitMove)
                    {
                        IncrementCurrentStep();
                        EA.Publish(new BenchTestNextStepMessage(0, 0));
                    }
                }
                else
                {
                    IncrementCurrentStep();
                    EA.Publish(new BenchTestNextStepMessage(0, 0));
                }
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(IMk3CellEventMessage message, CancellationToken cancellationToken)
        {
            // Turns a grid click into a step message. The cell's column becomes the button number,
            // and the CommandParameter set by UpdateButtonVisibility gives the step id.
            // RepeatButton and Button both derive from ButtonBase but not from each other, so at
            // most one cast succeeds per cell.
            var repeatButton = BenchTestContext.Cells[message.CellId].Content as RepeatButton;
            if (repeatButton != null)
            {
                var buttonPressed = BenchTestContext.Cells[message.CellId].Col;

                var stepId = Convert.ToInt32(repeatButton.CommandParameter);
                EA.Publish(new BenchTestNextStepMessage(buttonPressed, stepId));
            }
            var btnTick = BenchTestContext.Cells[message.CellId].Content as Button;
            if (btnTick != null)
            {
                var buttonPressed = BenchTestContext.Cells[message.CellId].Col;

                var stepId = Convert.ToInt32(btnTick.CommandParameter);
                EA.Publish(new BenchTestNextStepMessage(buttonPressed, stepId));
            }
            return Task.CompletedTask;
        }

        public Task HandleAsync(IDistanceTravelledMessage message, CancellationToken cancellationToken)
        {
            // Radio-style tachos report distance in pieces that are summed. Others report a
            // running total.
            if (message.Tacho.IsRadioStyle)
            {
                DistanceTravelled += message.Distance;
            }
            else
            {
                DistanceTravelled = message.Distance;
            }

            // The value is shown times 1000, rounded away from zero with no decimals, so 0.0125
            // gives 12.5 and then 13.
            decimal deciOdoVal = DistanceTravelled * 1000;
            string dblNextValue = Math.Round(deciOdoVal, MidpointRounding.AwayFromZero).ToString("F0");

            // North America and Canada also keep T02 in their XML record up to date.
            if (_model.Locale.CountryId == EnumSupportedCountry.NORTH_AMERICA || _model.Locale.CountryId == EnumSupportedCountry.CANADA)
            {
                if (message.Tacho.IsDigital)
                {
                    XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "T02", dblNextValue);
                }
                else
                {
                    XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.AnalogCalibrationBenchTest, "T02", dblNextValue);
                }
            }

            DistanceText = string.Format(WPResources.DistanceTravelledM, dblNextValue);
            Trace.WriteLine(deciOdoVal);
            return Task.CompletedTask;
        }

        public Task HandleAsync(UpdateTimeMessage message, CancellationToken cancellationToken)
        {
            // The {0} in the translated template is replaced directly with the remaining seconds.
            TimerText = Utils.Translate("STestTimeRemaining").Replace("{0}", message.SecondsPassed.ToString(CultureInfo.InvariantCulture));
            return Task.CompletedTask;
        }

        public Task HandleAsync(TachoSpeedMessage message, CancellationToken cancellationToken)
        {
            _benchTestSpeed = 0;
            _benchTestSpeed = message.RecordedSpeed;
            return Task.CompletedTask;
        }

        public Task HandleAsync(IIxladexBenchClockTestMessage message, CancellationToken cancellationToken)
        {
            // Closes the clock test started by ExecuteClockTestStep. The outcome lands on the
            // current step; on success the time error also goes to H01 of the digital record. The
            // list then advances.
            _runningClockTest = false;
            if (message.Result.TestSuccess)
            {
                TestSteps[_currentStep].ActualTextValue = message.Result.TimeErrorValue;

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalCalibrationBenchTest, "H01",
                    message.Result.TimeErrorValue);
            }
            else
            {
                TestSteps[_currentStep].ActualTextValue = WPResources.ERROR;
            }
            OutputStepVisualState(_currentStep);
            IncrementCurrentStep();
            EA.Publish(new BenchTestNextStepMessage(0, 0));
            return Task.CompletedTask;
        }

        public override bool Cancel()
        {
            // Blocks further commands, then waits in 100 ms sleeps while Populate is still opening
            // comms before unsubscribing. It always returns true.
            _noNewStep = true;
            while (_openingComms)
            {
                Thread.Sleep(100);
            }

            EA.Unsubscribe(this);

            return true;
        }

        public override bool CanWizardMoveForward()
        {
            bool canNext = base.CanWizardMoveForward();
            // While the auto-duty switch is showing, pressing Next applies the choice instead of
            // leaving the page. Duty steps are pruned, the switch is hidden, Next is disabled
            // again, and the step list resumes. Returning false keeps the wizard on this page.
            if (ShowAutoDuty.Equals(Visibility.Visible))
            {
                RemoveUnwantedAutoDutySteps();
                CanNext = false;
                ShowAutoDuty = Visibility.Collapsed;
                canNext = false;
                Description = _model.Title;
                ParentRefresh();
                IncrementCurrentStep();
                EA.Publish(new BenchTestNextStepMessage(0, 0));
            }
            return canNext;
        }

        /// <summary>
        /// Removes the necessary steps
        /// </summary>
        private void RemoveUnwantedAutoDutySteps()
        {
            // Among duty steps, keeps only possible auto-duty steps when the switch is on, and
            // only the others when it is off; non-duty steps stay. Stepping i back after RemoveAt
            // rechecks the element that slid into place, and limit follows the shrinking count.
            // Later steps shift down, so any stored index past a removed step then refers to a
            // different step.
            int i = 0, limit = TestSteps.Count;
            while (i < limit)
            {
                if (TestSteps[i].DutyStepType)
                {
                    if (AutoDutySwitch.SwitchPosition)
                    {
                        if (!TestSteps[i].IsPossibleAutoDutyStep)
                        {
                            TestSteps.RemoveAt(i);
                            i--;
                            limit--;
                        }
                    }
                    else
                    {
                        if (TestSteps[i].IsPossibleAutoDutyStep)
                        {
                            TestSteps.RemoveAt(i);
                            i--;
                            limit--;
                        }
                    }
                }
                i++;
            }
        }

        private void RemoveRemainingNonErrorSteps()
        {
            // Keeps only the steps whose ErrorCode equals the model's; with error 2, only steps
            // coded 2 remain. The list then restarts at the first of them.
            int i, limit = TestSteps.Count;
            i = 0;
            while (i < limit)
            {
                if (TestSteps[i].ErrorCode != _model.ErrorCode)
                {
                    Trace.WriteLine("Removing: "+TestSteps[i].TextTemplate);
                    Trace.WriteLine("Counter = " + i.ToString());
                    Trace.WriteLine("Limit = " + limit.ToString());
                    TestSteps.RemoveAt(i);
                    i--;
                    limit--;
                }
                i++;
            }
            _currentStep = 0;
        }

        private void RemoveSpecificErrorSteps(byte errorCode)
        {
            int i, limit = TestSteps.Count;
            i = 0;
            while (i < limit)
            {
                // Removes every step that carries the given error code, using the same index
                // step-back as above.
                if (TestSteps[i].ErrorCode == errorCode)
                {
                    TestSteps.RemoveAt(i);
                    i--;
                    limit--;
                }
                i++;
            }
        }

        /// <summary>
        /// Outputs a completed step to the UI
        /// </summary>
        public void OutputStepVisualState(int stepId)
        {
            IBenchTestStep parameters = TestSteps[stepId];
            int position = parameters.TextPositionIndex;

            string outputTextTemplate = parameters.TextTemplate;
            string[] outputParameters = parameters.TextParams;

            // The step's TextPositionIndex is its grid row, and its text cell sits at row ×
            // COL_COUNT, so row 3 uses cell 15.
            var textblock = BenchTestContext.Cells[position * COL_COUNT].Content as TextBlock;

            // Walks back through earlier steps, up to and including the nearest clear-screen step.
            // It dims rows above this one that belong to an earlier output group or to group 0;
            // earlier error rows turn red instead.
            for (int i = stepId - 1; i >= 0; i--)
            {
                if (TestSteps[i].TextPositionIndex < parameters.TextPositionIndex && (TestSteps[i].OutputGroup < parameters.OutputGroup || TestSteps[i].OutputGroup == 0))
                {
                    var previoustextblock = BenchTestContext.Cells[TestSteps[i].TextPositionIndex * COL_COUNT].Content as TextBlock;
                    if (previoustextblock != null)
                    {
                        if (TestSteps[i].ErrorCode != 0)
                        {
                            previoustextblock.Foreground = new SolidColorBrush(Colors.Red);
                        }
                        else
                        {
                            previoustextblock.IsEnabled = false;
                        }
                    }
                }

                if (TestSteps[i].IsClearScreenRequired)
                {
                    break;
                }
            }

            // Row 0 is never written and gets no buttons.
            if (position > 0)
            {
                if (textblock != null)
                {
                    // Error steps are drawn red. Others are enabled again after any earlier
                    // dimming.
                    if (parameters.ErrorCode != 0)
                    {
                        textblock.Foreground = new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        textblock.IsEnabled = true;
                    }

                    var outputtext = Utils.Translate(outputTextTemplate);

                    // Placeholders are filled, and XML output written, only when the step has text
                    // parameters. Without them the translated template is shown as it is.
                    if (outputParameters != null)
                    {
                        // Digital tachos in France and Norway show the actual value and deviation
                        // to three fixed decimals. Others show the actual value to one decimal and
                        // the deviation unrounded. ActualValue 1234 with UnitFactor 10 gives
                        // 123.400 or 123.4.
                        bool ativacion = (_model.TachoType().IsDigital && (_model.Locale.CountryId == EnumSupportedCountry.FRANCE || _model.Locale.CountryId == EnumSupportedCountry.NORWAY));
                        double dblActualVal, dblDeviation;
                        outputtext = string.Format(Utils.Translate(outputTextTemplate), outputParameters);

                        if (ativacion)
                        {
                            var actual = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", Math.Round(parameters.ActualValue * 1.0 / parameters.UnitFactor, 3));
                            var error = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", Math.Round(parameters.GetDeviation(), 3));
                            outputtext = outputtext.Replace("@ActualVal@", actual);
                            dblActualVal = Convert.ToDouble(actual, CultureInfo.InvariantCulture);
                            outputtext = outputtext.Replace("@Deviation@", error);
                            dblDeviation = Convert.ToDouble(error, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            outputtext = outputtext.Replace("@ActualVal@", Math.Round(parameters.ActualValue * 1.0 / parameters.UnitFactor, 1).ToString(CultureInfo.InvariantCulture));
                            dblActualVal = Math.Round(parameters.ActualValue * 1.0 / parameters.UnitFactor, 1);
                            dblDeviation = parameters.GetDeviation();

                            outputtext = outputtext.Replace("@Deviation@", dblDeviation.ToString(CultureInfo.InvariantCulture));
                        }

                        // @ActualOdoVal@ and @GetOdometer@ use three places, @ActualValueText@
                        // takes the stored text, and @GetSpeed@ takes the model's current speed.
                        outputtext = outputtext.Replace("@ActualOdoVal@", Math.Round(parameters.ActualValue * 1.0 / parameters.UnitFactor, 3).ToString(CultureInfo.InvariantCulture));
                        outputtext = outputtext.Replace("@ActualValueText@", parameters.ActualTextValue.ToString(CultureInfo.InvariantCulture));
                        outputtext = outputtext.Replace("@GetSpeed@", _model.CurrentSpeed.ToString(CultureInfo.InvariantCulture));
                        outputtext = outputtext.Replace("@GetOdometer@", Math.Round(_model.CurrentOdometer * 1.0 / parameters.UnitFactor, 3).ToString(CultureInfo.InvariantCulture));

                        CalculateAndOutputXML(parameters, dblActualVal, _model.CurrentSpeed, dblDeviation);
                    }

                    textblock.Text = outputtext;
                }

                // Columns 1 to 3 get their button only when the matching offset is non-zero.
                UpdateButtonVisibility(parameters.UpButton, 1, position, stepId);
                UpdateButtonVisibility(parameters.DownButton, 2, position, stepId);
                UpdateButtonVisibility(parameters.JumpButton, 3, position, stepId);
            }
        }

        private void CalculateAndOutputXML(IBenchTestStep step, double dblActualVal, double dblGetSpeed, double dblDeviation)
        {
            // Adds entries to the generic calibration record. Speed-difference and
            // kilometre-distance results are written only when the displayed actual value is
            // positive and the locale is outside North America and Canada.
            if (dblActualVal > 0)
            {
                if (step.Command == EnumBenchTestCommand.GET_VALUE_DIFF && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    // The key prefix uses the row number minus one, so row 4 gives Step3_.
                    String dataValue = string.Format("Step{0}_", (step.TextPositionIndex - 1).ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("{0}{1}", dataValue, "ExpectedSpeed"), step.ExpectedValue.ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("{0}{1}", dataValue, "ActualSpeed"), dblGetSpeed.ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("{0}{1}", dataValue, "Deviation"), dblDeviation.ToString());
                }
                if (step.Command == EnumBenchTestCommand.GET_VALUE_DIFF_DISTANCE_KILOMETERS && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    // The odometer is divided by 10 and rounded to three places in France and one
                    // place elsewhere.
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "OdometerAfterReading", Math.Round(_model.CurrentOdometer / 10.0, _model.Locale.CountryId == EnumSupportedCountry.FRANCE ? 3 : 1).ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "FinalDistance_Expected", step.ExpectedValue.ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "FinalDistance_Actual", step.ActualValue.ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "FinalDistanceDeviation", dblDeviation.ToString());
                }
            }
            // Detailed-odometer readings, the distance and the percentage error are written from
            // the step's text value when it is not empty. The expected distance is ExpectedValue
            // divided by 1000.
            if (step.ActualTextValue != string.Empty)
            {
                if (step.Command == EnumBenchTestCommand.GET_DETAILED_ODO_START && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "OdometerBeforeReading", step.ActualTextValue);
                }
                if (step.Command == EnumBenchTestCommand.GET_DETAILED_ODO_END && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "OdometerAfterReading", step.ActualTextValue);
                }
                if (step.Command == EnumBenchTestCommand.CALCULATE_DETAILED_ODO && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "ExpectedDistance", (step.ExpectedValue / 1000.0).ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "DistanceTravelled", step.ActualTextValue);
                }
                if (step.Command == EnumBenchTestCommand.CALCULATE_DETAILED_ODO_ERROR && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "Percentage Error", step.ActualTextValue);
                }
            }

            // Consumed whenever this method runs. A requested-speed step writes StepN_Speed and
            // StepN_Time and moves N on. The flag is cleared even when the command differs.
            if (_bIsCaseStatementSetTachoSpeedDefault)
            {
                if (step.Command == EnumBenchTestCommand.SET_REQUESTED_TACHO_SPEED && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("Step{0}_Speed", _iRunCount.ToString()), step.CommandParams[0]);
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("Step{0}_Time", _iRunCount.ToString()), step.Time.ToString());
                    _iRunCount++;
                }
                _bIsCaseStatementSetTachoSpeedDefault = false;
            }

            // A flagged wait with text parameters and no command parameters records TextParams[0]
            // as the speed. N advances for every flagged WAIT outside North America and Canada,
            // whether or not anything was written.
            if (step.Command == EnumBenchTestCommand.WAIT && _bIsCaseStatementWait && (_model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA && _model.Locale.CountryId != EnumSupportedCountry.CANADA))
            {
                if (step.CommandParams == null && step.TextParams != null)
                {
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("Step{0}_Speed", _iRunCount.ToString()), step.TextParams[0]);
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.CalibrationBenchTest, string.Format("Step{0}_Time", _iRunCount.ToString()), step.Time.ToString());
                    _bIsCaseStatementWait = false;
                }
                _iRunCount++;
            }

            // Updates the starting odometer each time a GET_ODOMETER step is drawn, for every
            // locale except NORTH_AMERICA.
            if (step.Command == EnumBenchTestCommand.GET_ODOMETER && _model.Locale.CountryId != EnumSupportedCountry.NORTH_AMERICA)
            {
                XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.CalibrationBenchTest, "OdometerBeforeReading", Math.Round(_model.CurrentOdometer / 10.0, _model.Locale.CountryId == EnumSupportedCountry.FRANCE ? 3 : 1).ToString());
            }
        }

        /// <summary>
        /// Outputs the command buttons and IDs for a specific step
        /// </summary>
        private void UpdateButtonVisibility(int button, int cellNumber, int position, int stepID)
        {
            // Offset 0 means no button. The step id stored in CommandParameter tells the click
            // handler which step's offsets to apply.
            if (button != 0)
            {
                var repeatButton = BenchTestContext.Cells[(position * COL_COUNT) + cellNumber].Content as RepeatButton;
                if (repeatButton != null)
                {
                    repeatButton.Visibility = Visibility.Visible;
                    repeatButton.CommandParameter = stepID;
                }

                var btnTick = BenchTestContext.Cells[(position*COL_COUNT) + cellNumber].Content as Button;
                if (btnTick != null)
                {
                    btnTick.Visibility = Visibility.Visible;
                    btnTick.CommandParameter = stepID;
                }
            }
        }

        public void OutputStepVerificationResult(int stepId)
        {
            IBenchTestStep parameters = TestSteps[stepId];
            int position = parameters.TextPositionIndex;

            // Column COL_COUNT - 1 holds the row's pass or fail text.
            var textblock = BenchTestContext.Cells[(position) * COL_COUNT + (COL_COUNT - 1)].Content as TextBlock;
            if (textblock != null)
            {
                textblock.TextWrapping = TextWrapping.Wrap;
                if (parameters.Verify())
                {
                    textblock.Text = Utils.Translate("BenchTestPassed");
                    textblock.Foreground = System.Windows.Media.Brushes.Green;
                }
                else
                {
                    textblock.Text = Utils.Translate("BenchTestFailed");
                    textblock.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Hides the command buttons on a specific step
        /// </summary>
        public void HideButtonsOnCurrentLineStep(int stepId)
        {
            IBenchTestStep parameters = TestSteps[stepId];
            int position = parameters.TextPositionIndex;
            // Buttons live in columns 1 to 3 of the step's row.
            for (int buttonIdx = 1; buttonIdx <= 3; buttonIdx++)
            {
                var repeatButton = BenchTestContext.Cells[(position) * COL_COUNT + buttonIdx].Content as RepeatButton;
                if (repeatButton != null)
                {
                    repeatButton.Visibility = Visibility.Hidden;
                }

                var btnTick = BenchTestContext.Cells[(position) * COL_COUNT + buttonIdx].Content as Button;
                if (btnTick != null)
                {
                    btnTick.Visibility = Visibility.Hidden;
                }
            }
        }

        public void ClearScreen()
        {
            // Empties the text and result columns and hides the buttons on all 15 rows. Colours
            // and enabled state set by OutputStepVisualState stay as they were.
            for (int index = 0; index < ROW_COUNT; index++)
            {
                var textblock = BenchTestContext.Cells[(index) * COL_COUNT].Content as TextBlock;
                if (textblock != null) textblock.Text = "";

                textblock = BenchTestContext.Cells[(index) * COL_COUNT + (COL_COUNT - 1)].Content as TextBlock;
                if (textblock != null) textblock.Text = "";

                for (int buttonIdx = 1; buttonIdx <= 3; buttonIdx++)
                {
                    var repeatButton = BenchTestContext.Cells[(index) * COL_COUNT + buttonIdx].Content as RepeatButton;
                    if (repeatButton != null)
                    {
                        repeatButton.Visibility = Visibility.Hidden;
                    }

                    var btnTick = BenchTestContext.Cells[(index) * COL_COUNT + buttonIdx].Content as Button;
                    if (btnTick != null)
                    {
                        btnTick.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        #region [Grid Context]

        private IMk3GridContext GetContext()
        {
            return new Mk3GridContext(GetColumnSchema(), GetCells());
        }

        private IList<IMk3GridColumnSchema> GetColumnSchema()
        {
            // Column 0 has a star weight of 5 and column 4 a weight of 1. The three button columns
            // size to their content.
            var schemas = new List<IMk3GridColumnSchema>()
            {
                new Mk3GridColumnSchema(0, 5, GridUnitType.Star),
                new Mk3GridColumnSchema(1, 1, GridUnitType.Auto),
                new Mk3GridColumnSchema(2, 1, GridUnitType.Auto),
                new Mk3GridColumnSchema(3, 1, GridUnitType.Auto),
                new Mk3GridColumnSchema(4, 1, GridUnitType.Star),
            };

            return schemas;
        }

        private IList<IMk3GridCell> GetCells()
        {
            // Cells are added row by row in column order, so the list index equals row × COL_COUNT
            // + column. Every cell lookup in this class depends on that order.
            var cells = new List<IMk3GridCell>();

            for (int index = 0; index < ROW_COUNT; index++)
            {
                var outputText = new TextBlock();
                outputText.SetResourceReference(FrameworkElement.StyleProperty, "TestStepInstructionStyle");
                outputText.TextWrapping = TextWrapping.Wrap;
                outputText.FontSize = ScreenSize.ScaleFontSize(16);
                outputText.VerticalAlignment = VerticalAlignment.Center;

                cells.Add(new Mk3GridCell(outputText, index, 0));

                var rb1 = new RepeatButton();
                rb1.SetResourceReference(FrameworkElement.StyleProperty, "SpeedUpButtonStyle");
                rb1.VerticalAlignment = VerticalAlignment.Center;
                rb1.Height = ScreenSize.ScaleHeight(64);
                rb1.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                rb1.Visibility = Visibility.Hidden;
                // While held, the speed buttons repeat after 200 ms and then every 50 ms.
                rb1.Delay = 200;
                rb1.Interval = 50;
                cells.Add(new Mk3GridCell(rb1, index, 1, 1, 1, true));

                var rb2 = new RepeatButton();
                rb2.SetResourceReference(FrameworkElement.StyleProperty, "SpeedDownButtonStyle");
                rb2.VerticalAlignment = VerticalAlignment.Center;
                rb2.Height = ScreenSize.ScaleHeight(64);
                rb2.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                rb2.Visibility = Visibility.Hidden;
                rb2.Delay = 200;
                rb2.Interval = 50;
                cells.Add(new Mk3GridCell(rb2, index, 2, 1, 1, true));

                // The tick is a plain Button, which the click handler tells apart from the
                // RepeatButtons by its type.
                var rb3 = new Button();
                rb3.SetResourceReference(FrameworkElement.StyleProperty, "TickRoundButtonStyle");
                rb3.VerticalAlignment = VerticalAlignment.Center;
                rb3.Height = ScreenSize.ScaleHeight(64);
                rb3.Margin = ScreenSize.ScaleMargin(new Thickness(0, -20, 0, -20));
                rb3.Visibility = Visibility.Hidden;
                cells.Add(new Mk3GridCell(rb3, index, 3, 1, 1, true));

                var outputTestResult = new TextBlock
                {
                    FontSize = ScreenSize.ScaleFontSize(16),
                    VerticalAlignment = VerticalAlignment.Center
                };
                cells.Add(new Mk3GridCell(outputTestResult, index, 4));
            }

            return cells;
        }

        #endregion
    }
}
