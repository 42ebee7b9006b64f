/*
 * Runs a wizard page where the user types a bench-test speed and duration on one shared on-screen
 * keypad, then saves them as a speed step in the model taken from the IoC container. SpeedHasFocus
 * decides which of the two values the keypad is editing; SpeedFocused and DurationFocused switch
 * it and reload the keypad with that value. Each key press goes through UpdateValues, which parses
 * the keypad text into Speed or Duration and writes the normalized text back. The Action button
 * validates both values, stores a new step and advances the wizard, while Done advances without
 * storing anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Keeps both values as ints, with EmptyValue meaning "not entered", and keeps the keypad text,
    /// the display strings and the ValueUpdater contents in step with them.
    /// </summary>
    public class SetSpeedViewModel : CustomBenchTestKeyPadPageViewModel
    {
        protected ICustomBenchTestModel CustomBenchTestModelStep { get; set; }

        /// <summary>
        /// Marks a value that has not been entered; it appears as the text "-1" when an empty field
        /// gains focus, which is why UpdateValues strips that text and Delete will not edit it.
        /// </summary>
        const int EmptyValue = -1;

        const int MinSpeed = 0;
        /// <summary>
        /// Exclusive upper bound: ValidateSuccess accepts speeds 0 to 180, while the keypad's
        /// MaxParamValue is given the same 181.
        /// </summary>
        const int MaxSpeed = 181;

        const int MinDuration = 0;
        /// <summary>
        /// Exclusive upper bound; together with the strict check against MinDuration,
        /// ValidateSuccess accepts durations 1 to 600.
        /// </summary>
        const int MaxDuration = 601;

        private Visibility _durationErrorVisibility;
        private Visibility _speedErrorVisibility;

        private ValueUpdater _speedPramater;
        private ValueUpdater _durationPramater;

        private string _displayDuration;
        private string _displaySpeed;
        private int _duration;
        private int _speed;

        /// <summary>
        /// Static, so one instance is shared by every SetSpeedViewModel; CreateStep replaces it
        /// with a fresh step before filling it, so values from an earlier save are not carried
        /// over.
        /// </summary>
        private static ICustomBenchSpeedTestStep updateItem = new CustomBenchSpeedTestStep();

        /// <summary>
        /// True while the keypad edits Speed and false while it edits Duration; UpdateValues reads
        /// it to pick which value to write.
        /// </summary>
        protected bool SpeedHasFocus { get; set; }

        #region CaliburnComms

        public string EnterSpeed
        {
            get { return WPResources.wspPleaseEnterSpeed; }
        }

        public string EnterDuration
        {
            get { return WPResources.wspPleaseEnterDuration; }
        }

        public string WPKmh
        {
            get { return WPResources.WPKmh; }
        }

        public string WPSeconds
        {
            get { return WPResources.WPSeconds; }
        }

        public string ErrorDuration
        {
            get { return WPResources.InvalidDuration; }
        }

        public string ErrorSpeed
        {
            get { return WPResources.InvalidSpeed; }
        }

        public Visibility DurationErrorVisibility
        {
            get
            {
                return _durationErrorVisibility;
            }
            set
            {
                _durationErrorVisibility = value;
                NotifyOfPropertyChange(() => DurationErrorVisibility);
            }
        }

        public Visibility SpeedErrorVisibility
        {
            get { return _speedErrorVisibility; }
            set
            {
                _speedErrorVisibility = value;
                NotifyOfPropertyChange(() => SpeedErrorVisibility);
            }
        }

        private static ICustomBenchSpeedTestStep UpdateItem
        {
            get { return updateItem; }
            set { updateItem = value; }
        }

        /// <summary>
        /// Created on first use; it limits entry to integers of one to three digits, and Enter only
        /// runs ValidateSuccess to show or hide the error labels, without saving a step.
        /// </summary>
        private ValueUpdater SpeedPramater
        {
            get
            {
                return _speedPramater ?? (_speedPramater = new ValueUpdater()
                {
                    ParamContent = string.Empty,
                    MinParamLength = 1,
                    MaxParamLength = 3,
                    MaxParamValue = MaxSpeed,
                    MinParamValue = MinSpeed,
                    DataType = KeyboardDataType.Integer,
                    EnterPressed = (kpvm) => ValidateSuccess()
                });
            }
        }

        private ValueUpdater DurationPramater
        {
            get
            {
                return _durationPramater ?? (_durationPramater = new ValueUpdater()
                {
                    ParamContent = string.Empty,
                    DefaultContent = string.Empty,
                    MinParamLength = 1,
                    MaxParamLength = 3,
                    MaxParamValue = MaxDuration,
                    MinParamValue = MinDuration,
                    DataType = KeyboardDataType.Integer,
                    EnterPressed = (kpvm) => ValidateSuccess()
                });
            }
        }

        public string DisplayDuration
        {
            get { return _displayDuration; }
            set
            {
                _displayDuration = value;
                NotifyOfPropertyChange(() => DisplayDuration);
            }
        }

        public string DisplaySpeed
        {
            get { return _displaySpeed; }
            set
            {
                _displaySpeed = value;
                NotifyOfPropertyChange(() => DisplaySpeed);
            }
        }

        public int Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                NotifyOfPropertyChange(() => Speed);
            }
        }

        public int Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                NotifyOfPropertyChange(() => Duration);
            }
        }

        #endregion

        public SetSpeedViewModel()
        {
            // The shared bench-test model supplies the currently selected step to edit and
            // receives the saved step in CreateStep.
            CustomBenchTestModelStep = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ICustomBenchTestModel>();
            SpeedErrorVisibility = Visibility.Hidden;
            DurationErrorVisibility = Visibility.Hidden;
            // The keypad has to exist before the branches below, because the new-step branch
            // writes to Keypad.OutputContent.
            this.Keypad = MakeKeyPad(SpeedPramater);

            // A selected step with a description is treated as an existing one and its values are
            // loaded; otherwise both values start as EmptyValue with blank text.
            if (CustomBenchTestModelStep.CurrentSelectedSpeedStep.StepDescription != null)
            {
                Duration = CustomBenchTestModelStep.CurrentSelectedSpeedStep.Duration;
                Speed = CustomBenchTestModelStep.CurrentSelectedSpeedStep.Speed;
                DisplaySpeed = Speed.ToString(CultureInfo.InvariantCulture);
                DisplayDuration = Duration.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                Speed = EmptyValue;
                SpeedPramater.DefaultContent = SpeedPramater.ParamContent = Keypad.OutputContent = string.Empty;
                DisplaySpeed = string.Empty;
                Duration = EmptyValue;
                DurationPramater.DefaultContent = DurationPramater.ParamContent = Keypad.OutputContent = string.Empty;
                DisplayDuration = string.Empty;
            }


            // Speed gets the first focus, so the keypad starts out on the speed value, which is
            // "-1" for a new step.
            SpeedFocused();
        }

        /// <summary>
        /// Loads Duration as text into DurationPramater, so an unset duration appears as "-1", then
        /// hands that updater and value to the keypad.
        /// </summary>
        public void DurationFocused()
        {
            SpeedHasFocus = false;
            DurationPramater.ParamContent = Duration.ToString(CultureInfo.InvariantCulture);
            DurationPramater.DefaultContent = Duration.ToString(CultureInfo.InvariantCulture);
            UpdateKeypad(DurationPramater, Duration);
        }

        public void SpeedFocused()
        {
            SpeedHasFocus = true;
            SpeedPramater.ParamContent = Speed.ToString(CultureInfo.InvariantCulture);
            SpeedPramater.DefaultContent = Speed.ToString(CultureInfo.InvariantCulture);
            UpdateKeypad(SpeedPramater, Speed);
        }

        /// <summary>
        /// Turns off both wizard navigation buttons, so the page is left only through the Action or
        /// Done buttons, which call AdvanceWizardMessage.
        /// </summary>
        public override void Populate()
        {
            CanPrevious = false;
            CanNext = false;
            Description = WPResources.wspSpeedTestEntry;
            base.Populate();
        }

        /// <summary>
        /// Keys whose letter has no content are dropped entirely, base handling included; otherwise
        /// the values are updated before the base handler runs.
        /// </summary>
        protected override void KeyPressed(object sender, EventArgs e)
        {
            if (!IsLetterEmpty(sender))
            {
                UpdateValues();

                base.KeyPressed(sender, e);
            }
        }

        private bool IsLetterEmpty(object sender)
        {
            return string.IsNullOrEmpty(((Letter)sender).CurrentContent);
        }

        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var button = (ActionButton)sender;

            switch (button.Action)
            {
                case BtnAction.Delete:
                    // Skips an empty output and the bare sentinel "-1", so deleting never leaves a
                    // lone "-", which int.Parse in UpdateValues could not read.
                    if (Keypad.OutputContent.Length != 0 && Keypad.OutputContent != EmptyValue.ToString())
                    {
                        Keypad.OutputContent = Keypad.OutputContent.Remove(Keypad.OutputContent.Length - 1, 1);
                        UpdateValues();
                    }
                    break;

                // Action saves the step and advances; Done below advances without saving.
                case BtnAction.Action:
                    CreateStep();
                    break;

                case BtnAction.Done:
                    AdvanceWizardMessage();
                    break;
            }

            // The base handler runs for every button, including actions not handled above.
            base.ButtonPressed(sender, e);
        }

        /// <summary>
        /// Writes the keypad output into whichever value has focus and rewrites every copy of its
        /// text from the parsed int; empty output resets that value to EmptyValue with blank text.
        /// </summary>
        protected void UpdateValues()
        {
            if (SpeedHasFocus)
            {

                if (Keypad.OutputContent != string.Empty)
                {
                    // Every "-1" is removed from the text before parsing, so if the user types 7
                    // after the sentinel, "-17" becomes 7.
                    Speed = int.Parse(Keypad.OutputContent.Replace(EmptyValue.ToString(CultureInfo.InvariantCulture), ""));
                    // Writing the parsed number back normalizes the text, so "007" becomes "7" in
                    // the keypad, the display and the ValueUpdater.
                    SpeedPramater.DefaultContent = SpeedPramater.ParamContent = Keypad.OutputContent = DisplaySpeed = Speed.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    Speed = EmptyValue;
                    SpeedPramater.DefaultContent = SpeedPramater.ParamContent = Keypad.OutputContent = string.Empty;
                    DisplaySpeed = string.Empty;
                }
            }
            else
            {
                if (Keypad.OutputContent != string.Empty)
                {
                    // Same sentinel stripping as for speed, applied to the duration text.
                    Duration = int.Parse(Keypad.OutputContent.Replace(EmptyValue.ToString(CultureInfo.InvariantCulture), ""));

                    DurationPramater.DefaultContent = DurationPramater.ParamContent = Keypad.OutputContent = DisplayDuration = Duration.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    Duration = EmptyValue;
                    DurationPramater.DefaultContent = DurationPramater.ParamContent = Keypad.OutputContent = string.Empty;
                    DisplayDuration = string.Empty;
                }
            }
        }

        /// <summary>
        /// Does nothing when validation fails, leaving in place the error labels that
        /// ValidateSuccess has just set.
        /// </summary>
        private void CreateStep()
        {
            if (ValidateSuccess())
            {
                UpdateItem = new CustomBenchSpeedTestStep();
                // The description is built from the resource format with Speed as the first
                // argument and Duration as the second.
                var desc = string.Format(CultureInfo.InvariantCulture, WPResources.CBTKmPerHForS, Speed, Duration);
                UpdateItem.Duration = Duration;
                UpdateItem.Speed = Speed;
                UpdateItem.StepDescription = desc;

                // The model receives the new step first, then the wizard is told to move on.
                CustomBenchTestModelStep.UpdateSpeedStep(UpdateItem);
                AdvanceWizardMessage();
            }
        }

        /// <summary>
        /// Returns true only when both values are in range and sets the error labels to match; the
        /// unset value -1 fails both checks.
        /// </summary>
        private bool ValidateSuccess()
        {
            bool result = false;

            var speedValid = Speed >= 0 && Speed < MaxSpeed;
            // Strict lower check: a duration of 0 is rejected even though MinDuration is 0.
            var durationValid = Duration > MinDuration && Duration < MaxDuration;

            if (speedValid && durationValid)
            {
                SpeedErrorVisibility = Visibility.Hidden;
                DurationErrorVisibility = Visibility.Hidden;
                result = true;
            }
            else
            {
                SpeedErrorVisibility = speedValid ? Visibility.Hidden : Visibility.Visible;
                DurationErrorVisibility = durationValid ? Visibility.Hidden : Visibility.Visible;
                // With an invalid speed only the speed error is shown, even if the duration is
                // also wrong; for example speed 200 with duration 0 shows just the speed error.
                if (speedValid == false)
                {
                    DurationErrorVisibility = Visibility.Hidden;
                }
            }

            return result;
        }

        /// <summary>
        /// This moves to the next pages of the wizard
        /// </summary>
        public void AdvanceWizardMessage()
        {
            // Next is enabled before publishing because Populate turned it off; the message goes
            // out through the shared event aggregator.
            CanNext = true;
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
