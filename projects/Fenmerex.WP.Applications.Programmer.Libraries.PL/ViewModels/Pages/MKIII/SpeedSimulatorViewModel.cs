/*
 * Drives a speed simulator page where the user sets a K factor and a speed, starts and stops a
 * test through ISpeedSimulatorModel, and watches the distance travelled. The model supplies the
 * title and the allowed ranges and carries out every test command. Distance and K factor updates
 * arrive as messages from the shared event aggregator. IsStartEnabled, IsStopEnabled and
 * IsKFactorEnabled form the page state: when stopped, Start is offered only when both values are
 * in range; when running, Stop is offered and the K factor is locked. The KFactor and Speed
 * setters recompute this state on every change.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
   public sealed class SpeedSimulatorViewModel : KeyPadPageViewModel, IHandle<IDistanceTravelledMessage>, IHandle<IKFactorMessage>
   {
        #region Fields

        private readonly ISpeedSimulatorModel model;
        /// <summary>
        /// This is the value shown on screen. unroundedDistanceTravelled accumulates increments
        /// from radio-style or tacho-less messages before rounding, and both fields are reset on
        /// activation and on Start.
        /// </summary>
        private decimal distanceTravelled;
        private decimal unroundedDistanceTravelled;
        private int kFactor;
        private int speed;
        /// <summary>
        /// Also serves as the running flag: the Speed setter sends new speeds to the model only
        /// while this is true.
        /// </summary>
        private bool isStopEnabled;
        private bool isStartEnabled;
        private ValueUpdater kFactorUpdater;
        private Visibility kFactorMessageVisible;
        private string kFactorMessage;
        private bool isKFactorEnabled;
        private ValueUpdater speedUpdater;
        private Visibility speedMessageVisible;
        private string speedMessage;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SpeedSimulatorViewModel class.
        /// </summary>
        /// <param name="model">The speed simulator test's business logic.</param>
        public SpeedSimulatorViewModel(ISpeedSimulatorModel model)
        {
            this.model = model;

            // The keypad starts wired to the K factor updater; focusing the speed or K factor
            // field passes the other updater to UpdateKeypad.
            this.Keypad = this.MakeKeyPad(this.KFactorUpdater);
            this.Keypad.VerticalAlignment = VerticalAlignment.Bottom;
            this.Keypad.Margin = new Thickness(0, 0, 0, ScreenSize.ScaleHeight(8));

            this.Title = this.model.Title;

            // Nothing in this class sets CanNext again, so this page never enables Next by itself.
            this.CanNext = false;

            // Both hint texts are assigned to their fields rather than their properties, so no
            // change notification is raised during construction.
            this.kFactorMessage = string.Format(
                WPResources.WPMinMaxValue,
                model.KFactorMin,
                model.KFactorMax);
            this.KFactorMessageVisible = Visibility.Hidden;
            this.IsKFactorEnabled = true;

            this.speedMessage = string.Format(
                WPResources.WPMinMaxValue,
                model.MinimumSpeed,
                model.MaximumSpeed);
            this.SpeedMessageVisible = Visibility.Hidden;

            this.Description = WPResources.SpeedSimluator;
            // Both buttons stay off until OnActivateAsync sets the K factor, whose setter works
            // out whether Start can be offered.
            this.IsStopEnabled = false;
            this.IsStartEnabled = false;

            // Registers this instance with the shared event aggregator so that published
            // IKFactorMessage and IDistanceTravelledMessage instances reach the HandleAsync
            // methods below.
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Subscribe(this);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Ask the model for the initial values that are defined by the BL
        /// </summary>
        public override void InitialisationAction()
        {
            this.model.GetInitialValues();
        }

        /// <summary>
        /// Turns both buttons off first so no Start or Stop can follow, then shares the OnError
        /// cleanup and its result.
        /// </summary>
        public override bool Cancel()
        {
            this.IsStartEnabled = false;
            this.IsStopEnabled = false;
            return this.OnError();
        }

        public override bool OnError()
        {
            // Always returns true after asking the model to clean up; Cancel passes this on as its
            // own result.
            this.model.CleanUp();
            return true;
        }

        #endregion

        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the vehicle is currently moving.
        /// </summary>
        public bool IsStopEnabled
        {
            get
            {
                return this.isStopEnabled;
            }

            // This is true from the end of Start until Stop. The Speed setter and ButtonPressed
            // both read it to tell whether a test is running.
            set
            {
                this.isStopEnabled = value;
                this.NotifyOfPropertyChange(() => this.IsStopEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the K Factor can be edited.
        /// </summary>
        public bool IsKFactorEnabled
        {
            get
            {
                return this.isKFactorEnabled;
            }

            set
            {
                this.isKFactorEnabled = value;
                this.NotifyOfPropertyChange(() => this.IsKFactorEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether "Start" is allowed.
        /// </summary>
        public bool IsStartEnabled
        {
            get
            {
                return this.isStartEnabled;
            }

            set
            {
                this.isStartEnabled = value;
                this.NotifyOfPropertyChange(() => this.IsStartEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the distance travelled (in metres).
        /// </summary>
        public decimal DistanceTravelled
        {
            get
            {
                return this.distanceTravelled;
            }

            set
            {
                this.distanceTravelled = value;
                this.NotifyOfPropertyChange(() => this.DistanceTravelled);
            }
        }

        public Visibility KFactorMessageVisible
        {
            get
            {
                return this.kFactorMessageVisible;
            }

            set
            {
                this.kFactorMessageVisible = value;
                this.NotifyOfPropertyChange(() => this.KFactorMessageVisible);
            }
        }

        public string KFactorMessage
        {
            get
            {
                return this.kFactorMessage;
            }

            set
            {
                this.kFactorMessage = value;
                this.NotifyOfPropertyChange(() => this.KFactorMessage);
            }
        }

        /// <summary>
        /// Gets or sets the K Factor.
        /// </summary>
        public int KFactor
        {
            get
            {
                return this.kFactor;
            }

            set
            {
                // Every K factor change re-checks the range and toggles the min/max hint. Start is
                // then offered only when no test runs and both values are in range, so a valid K
                // factor with a speed still below the model minimum leaves Start off. Unlike
                // Speed, a new K factor is not sent to the model during a running test.
                this.kFactor = value;

                this.NotifyOfPropertyChange(() => this.KFactor);

                bool kFactorInRange = this.model.KFactorInRange(this.kFactor);
                this.KFactorMessageVisible = kFactorInRange ? Visibility.Hidden : Visibility.Visible;

                this.IsStartEnabled = !this.IsStopEnabled && kFactorInRange && this.model.SpeedInRange(this.Speed);
            }
        }

        /// <summary>
        /// Gets or sets the vehicle's speed (in kph).
        /// </summary>
        public int Speed
        {
            get
            {
                return this.speed;
            }

            set
            {
                this.speed = value;

                this.NotifyOfPropertyChange(() => this.Speed);

                bool speedInRange = this.model.SpeedInRange(this.speed);
                this.SpeedMessageVisible = speedInRange ? Visibility.Hidden : Visibility.Visible;

                // While a test runs, an in-range speed is pushed to the model at once and an
                // out-of-range one stops the test. In the latter case, Stop clears IsStopEnabled
                // and sets IsStartEnabled from the minimum, then the last line sets it false again
                // because speedInRange is false.
                if (this.IsStopEnabled)
                {
                    if (speedInRange)
                    {
                        // The byte and ushort casts expect the model's in-range values to fit
                        // those types; in the default unchecked context, larger values would wrap.
                        this.model.StartSpeed((byte)this.speed, (ushort)this.KFactor);
                    }
                    else
                    {
                        this.Stop();
                    }
                }

                this.IsStartEnabled = !this.IsStopEnabled && speedInRange && this.model.KFactorInRange(this.KFactor);
            }
        }

        public string SpeedMessage
        {
            get
            {
                return this.speedMessage;
            }

            set
            {
                this.speedMessage = value;
                this.NotifyOfPropertyChange(() => this.SpeedMessage);
            }
        }

        public Visibility SpeedMessageVisible
        {
            get
            {
                return this.speedMessageVisible;
            }

            set
            {
                this.speedMessageVisible = value;
                this.NotifyOfPropertyChange(() => this.SpeedMessageVisible);
            }
        }

        #endregion

        #region Methods

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Each activation clears both the displayed and the accumulated distance. It then sets
            // the K factor to the model minimum so the setter re-evaluates the ranges and the
            // Start button.
            this.DistanceTravelled = decimal.Zero;
            this.unroundedDistanceTravelled = new decimal();

            this.KFactor = this.model.KFactorMin;

            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            return Task.CompletedTask;
        }

        public void Start()
        {
            // Start and K factor editing are switched off before the model call, and the distance
            // is reset so the accumulator counts from zero for this run.
            this.IsStartEnabled = false;
            this.IsKFactorEnabled = false;

            this.DistanceTravelled = decimal.Zero;
            this.unroundedDistanceTravelled = new decimal();

            this.model.StartTest((byte)this.Speed, (ushort)this.KFactor);

            // This is set only after StartTest, so from here on Speed changes reach the model
            // through StartSpeed.
            this.IsStopEnabled = true;
        }

        public void Stop()
        {
            // Clearing the running flag first stops the Speed setter from sending further speeds
            // to the model.
            this.IsStopEnabled = false;

            this.model.StopTest();

            // Offers Start again whenever the speed is at least the model minimum; the K factor
            // and the maximum speed are not checked here.
            this.IsStartEnabled = this.Speed >= this.model.MinimumSpeed;
            this.IsKFactorEnabled = true;
        }

        /// <summary>
        /// One stops a running test, Three starts when allowed, and Two deletes on the keypad and
        /// then goes to the base handler. Any other button, and One or Three in the wrong state, is
        /// ignored and not passed to the base.
        /// </summary>
        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("[Speed] isStopEnabled:" + this.isStopEnabled.ToString());
            System.Diagnostics.Trace.WriteLine("[Speed] IsStartEnabled:" + this.IsStartEnabled.ToString());

            var btn = (ActionButton) sender;

            if (btn.Action == BtnAction.One && this.IsStopEnabled)
            {
                this.Stop();
            }
            else if (btn.Action == BtnAction.Three && this.IsStartEnabled)
            {
                this.Start();
            }
            else if (btn.Action == BtnAction.Two)
            {
                this.Keypad.Delete();
                base.ButtonPressed(sender, e);
            }
        }

        public void Faster()
        {
            // Does nothing at the maximum. Otherwise the Speed setter validates the new value and,
            // during a test, sends it to the model, and then the keypad's parameter text is
            // updated to match.
            if (this.Speed >= this.model.MaximumSpeed)
            {
                return;
            }

            this.Speed++;
            this.SpeedUpdater.ParamContent = this.speed.ToString(CultureInfo.InvariantCulture);
        }

        public void Slower()
        {
            // Mirror of Faster, bounded by the model minimum.
            if (this.Speed <= this.model.MinimumSpeed)
            {
                return;
            }

            this.Speed--;
            this.SpeedUpdater.ParamContent = this.speed.ToString(CultureInfo.InvariantCulture);
        }

        #region KFactor Editing

        private ValueUpdater KFactorUpdater
        {
            get
            {
                // Built on first use with the model's K factor limits. MaxParamLength is the digit
                // count of KFactorMax, so a maximum of 65535 allows five characters. ButtonPressed
                // takes empty text as 0 and uses ushort.Parse, which throws for text that is not a
                // number or exceeds 65535.
                return this.kFactorUpdater ?? (this.kFactorUpdater = new ValueUpdater
                {
                    DataType = KeyboardDataType.Numeric,
                    MinParamValue = this.model.KFactorMin,
                    MaxParamValue = this.model.KFactorMax,
                    MaxParamLength = this.model.KFactorMax.ToString(CultureInfo.InvariantCulture).Length,
                    ParameterType = KeyboardInputType.Numbers,
                    KeyPressed = k => this.KFactor = UpdateValue(this.KFactor, k),
                    ButtonPressed = k =>
                    {
                        var kFactor = string.IsNullOrWhiteSpace(k.OutputContent) ? 0 : ushort.Parse(k.OutputContent);
                        this.KFactor = kFactor;
                    }
                });
            }
        }

        /// <summary>
        /// Returns the keypad text as an int when it parses. Otherwise it removes the last keypad
        /// character and keeps the previous value, so text too large for an int, such as
        /// 99999999999, leaves the property unchanged.
        /// </summary>
        private static int UpdateValue(int value, IKeypadViewModel kvpm)
        {
            int result;

            if (int.TryParse(kvpm.OutputContent, out result))
            {
                return result;
            }

            kvpm.Delete();
            return value;
        }

        public void KFactorFocused()
        {
            // The K factor keypad is offered only while editing is allowed, which Start turns off
            // for the duration of a test.
            if (this.IsKFactorEnabled)
            {
                this.UpdateKeypad(this.KFactorUpdater, this.KFactor);
            }
        }

        #endregion

        #region speed

        public void SpeedFocused()
        {
            // Speed stays editable during a test, so no enabled check is made here.
            this.UpdateKeypad(this.SpeedUpdater, this.Speed);
        }

        private ValueUpdater SpeedUpdater
        {
            get
            {
                // Built the same way as KFactorUpdater but bounded by the model's speed range.
                // Typed speeds go through the Speed setter, so during a test they reach the model
                // at once.
                return this.speedUpdater ?? (this.speedUpdater = new ValueUpdater
                {
                    DataType = KeyboardDataType.Numeric,
                    MinParamValue = this.model.MinimumSpeed,
                    MaxParamValue = this.model.MaximumSpeed,
                    MaxParamLength = this.model.MaximumSpeed.ToString(CultureInfo.InvariantCulture).Length,
                    ParameterType = KeyboardInputType.Numbers,
                    KeyPressed = k => this.Speed = UpdateValue(this.Speed, k),
                    ButtonPressed = k =>
                    {
                        var speed = string.IsNullOrWhiteSpace(k.OutputContent) ? 0 : ushort.Parse(k.OutputContent);
                        this.Speed = speed;
                    }
                });
            }
        }

        #endregion speed
        
        #endregion Methods

        #region IHandle<IKFactorMessage>

        public Task HandleAsync(IKFactorMessage message, CancellationToken cancellationToken)
        {
            // Both values go through their setters, so the ranges and Start are re-evaluated, and
            // during a test the new speed is sent to the model. The speed hint is rebuilt from the
            // message's minimum and the model's maximum.
            this.KFactor = message.KFactor;
            this.Speed = message.MinimumSpeed;
            this.SpeedMessage = string.Format(
                WPResources.WPMinMaxValue,
                message.MinimumSpeed,
                model.MaximumSpeed);
            return Task.CompletedTask;
        }

        #endregion

        #region IHandle<IDistanceTravelledMessage>

        public Task HandleAsync(IDistanceTravelledMessage message, CancellationToken cancellationToken)
        {
            // A non-radio-style tacho reports a total distance, which replaces the display.
            // Otherwise each message is an increment, added to the unrounded total and shown to
            // three decimals rounded away from zero, e.g. 12.3455 displays as 12.346.
            if (message.Tacho != null && !message.Tacho.IsRadioStyle) 
            {
                this.DistanceTravelled = message.Distance;
            }
            else
            {
                // Work around rounding error on tachos that tend to report distance in tenths of a metre.
                this.unroundedDistanceTravelled += message.Distance;
                this.DistanceTravelled = Math.Round(this.unroundedDistanceTravelled, 3, MidpointRounding.AwayFromZero);
            }
            return Task.CompletedTask;
        }

        #endregion
    }
}
