/*
 * Lets the user key in left and right wheel circumferences on an on-screen number keypad and, when
 * the model judges them within tolerance, hands them to the model through UpdateLFactor. One
 * keypad serves both wheels. Each wheel has its own lazily created ValueUpdater whose callbacks
 * parse the keypad text into that wheel's property, and focusing a wheel passes its updater and
 * current value to UpdateKeypad. Each circumference setter rechecks the model's range to show or
 * hide that wheel's warning, and raises CanAccept so the accept action's guard follows. Accept and
 * Reject both end the sub-wizard by publishing SubWizardDoneMessage; only Accept writes to the
 * model first.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Windows;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Frameworks.ApplicationFramework.Contracts.PL;
    using Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
    using Frameworks.WizardFramework.Contracts.PL;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Common.Helpers.CaliburnMicroExtensions;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base;

    /// <summary>
    /// ViewModel for the Manual L-Factor Entry view
    /// </summary>
    /// <seealso cref="Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs.KeyPadPageViewModel" />
    public sealed class ManualLFactorEntryViewModel : KeyPadPageViewModel
    {
        /// <summary>
        /// Supplies the L-factor limits and the range and tolerance checks, and receives the
        /// accepted circumferences.
        /// </summary>
        private readonly IManualLFactorEntryModel model;

        private int leftWheelCircumference;
        private int rightWheelCircumference;
        private Visibility errorMessageVisible;

        /// <summary>
        /// Null until LeftWheelUpdater is first read, then reused for the life of the page.
        /// </summary>
        private ValueUpdater leftWheelUpdater;

        private ValueUpdater rightWheelUpdater;

        private Visibility leftWheelMessageVisible;
        private Visibility rightWheelMessageVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualLFactorEntryViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public ManualLFactorEntryViewModel(IManualLFactorEntryModel model)
        {
            this.model = model;

            // The keypad starts bound to the left wheel's updater, before either wheel has been
            // focused.
            Keypad = MakeKeyPad(LeftWheelUpdater);

            Keypad.LeftButtonList[0].IsEnabled = false;
            Keypad.RightButtonList[3].IsEnabled = false;
        }

        /// <summary>
        /// Called when [activate asynchronous].
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task.
        /// </returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // All three warnings are hidden on every activation, whatever values were entered
            // before.
            ErrorMessageVisible = Visibility.Hidden;
            LeftWheelMessageVisible = Visibility.Hidden;
            RightWheelMessageVisible = Visibility.Hidden;

            // Both wheels show the same text because both are checked against the model's single
            // LFactorMin and LFactorMax.
            LeftWheelMessage = string.Format(Resources.Properties.WPResources.WPMinMaxValue, model.LFactorMin, model.LFactorMax);
            RightWheelMessage = string.Format(Resources.Properties.WPResources.WPMinMaxValue, model.LFactorMin, model.LFactorMax);

            return Task.CompletedTask;

        }

        /// <summary>
        /// Buttons the pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ButtonEventArgs"/> instance containing the event data.</param>
        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var bt = (ActionButton)sender;
            // Only Backspace is handled here. Any other button returns early and never reaches
            // base.ButtonPressed.
            if (bt.Action != BtnAction.Backspace) return;

            // Drops the last character, so "123" becomes "12". A one-character or empty entry
            // becomes empty, which avoids calling Substring with a negative length.
            Keypad.OutputContent = Keypad.OutputContent.Length > 1 ? Keypad.OutputContent.Substring(0, Keypad.OutputContent.Length - 1) : string.Empty;
            // Keeps Parameter in step with the trimmed display before the base handling runs.
            Keypad.Parameter.ParamContent = Keypad.OutputContent;

            base.ButtonPressed(sender, e);
        }

        /// <summary>
        /// Gets or sets the left wheel circumference.
        /// </summary>
        /// <value>
        /// The left wheel circumference.
        /// </value>
        public int LeftWheelCircumference
        {
            get { return leftWheelCircumference; }
            set
            {
                leftWheelCircumference = value;

                // The warning shows whenever the new value fails the model's LFactorInRange check,
                // and is hidden again once a value passes.
                LeftWheelMessageVisible = model.LFactorInRange(leftWheelCircumference) ? Visibility.Hidden : Visibility.Visible;

                NotifyOfPropertyChange(() => LeftWheelCircumference);
                // CanAccept is computed from both circumferences, so every change must re-raise it
                // for the guard to be re-evaluated.
                NotifyOfPropertyChange(() => CanAccept);
            }
        }

        public string LeftWheelMessage { get; set; }

        public Visibility LeftWheelMessageVisible
        {
            get { return leftWheelMessageVisible; }
            set
            {
                leftWheelMessageVisible = value;
                NotifyOfPropertyChange(() => LeftWheelMessageVisible);
            }
        }

        /// <summary>
        /// Gets or sets the right wheel circumference.
        /// </summary>
        /// <value>
        /// The right wheel circumference.
        /// </value>
        public int RightWheelCircumference
        {
            get { return rightWheelCircumference; }
            set
            {
                rightWheelCircumference = value;

                // Same range check as the left wheel, against the same model limits.
                RightWheelMessageVisible = model.LFactorInRange(rightWheelCircumference) ? Visibility.Hidden : Visibility.Visible;

                NotifyOfPropertyChange(() => RightWheelCircumference);
                NotifyOfPropertyChange(() => CanAccept);
            }
        }

        public string RightWheelMessage { get; set; }

        public Visibility RightWheelMessageVisible
        {
            get { return rightWheelMessageVisible; }
            set
            {
                rightWheelMessageVisible = value;
                NotifyOfPropertyChange(() => RightWheelMessageVisible);
            }
        }

        /// <summary>
        /// Gets or sets the error message visible.
        /// </summary>
        /// <value>
        /// The error message visible.
        /// </value>
        public Visibility ErrorMessageVisible
        {
            get { return errorMessageVisible; }
            set
            {
                errorMessageVisible = value;
                NotifyOfPropertyChange(() => ErrorMessageVisible);
            }
        }

        /// <summary>
        /// MaxParamLength is the digit count of the maximum; for example, an LFactorMax of 4000
        /// formats as "4000" and allows 4 digits. KeyPressed parses the text directly.
        /// ButtonPressed treats empty or whitespace text as 0, so backspacing to nothing sets the
        /// circumference to 0, which then goes through the range check.
        /// </summary>
        private ValueUpdater LeftWheelUpdater => leftWheelUpdater ?? (leftWheelUpdater = new ValueUpdater
        {
            MinParamValue = model.LFactorMin,
            MaxParamValue = model.LFactorMax,
            MaxParamLength = model.LFactorMax.ToString(CultureInfo.InvariantCulture).Length,
            ParameterType = KeyboardInputType.Number,
            KeyPressed = kpvm => LeftWheelCircumference = int.Parse(kpvm.OutputContent),
            ButtonPressed = kpvm => LeftWheelCircumference = !string.IsNullOrWhiteSpace(kpvm.OutputContent) ? int.Parse(kpvm.OutputContent) : 0
        });


        /// <summary>
        /// Mirrors the left updater, but writes into RightWheelCircumference.
        /// </summary>
        private ValueUpdater RightWheelUpdater => rightWheelUpdater ?? (rightWheelUpdater = new ValueUpdater
        {
            MinParamValue = model.LFactorMin,
            MaxParamValue = model.LFactorMax,
            MaxParamLength = model.LFactorMax.ToString(CultureInfo.InvariantCulture).Length,
            ParameterType = KeyboardInputType.Number,
            KeyPressed = kpvm => RightWheelCircumference = int.Parse(kpvm.OutputContent),
            ButtonPressed = kpvm => RightWheelCircumference = !string.IsNullOrWhiteSpace(kpvm.OutputContent) ? int.Parse(kpvm.OutputContent) : 0
        });

        /// <summary>
        /// Lefts the wheel focused.
        /// </summary>
        public void LeftWheelFocused()
        {
            // Passes the cached updater with the wheel's current value, so focusing a wheel again
            // never creates a second updater.
            UpdateKeypad(LeftWheelUpdater, LeftWheelCircumference);
        }

        /// <summary>
        /// Rights the wheel focused.
        /// </summary>
        public void RightWheelFocused()
        {
            UpdateKeypad(RightWheelUpdater, RightWheelCircumference);
        }

        /// <summary>
        /// Gets a value indicating whether this instance can accept.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can accept; otherwise, <c>false</c>.
        /// </value>
        public bool CanAccept => model.CircumferencesWithinTolerance(LeftWheelCircumference, RightWheelCircumference);

        /// <summary>
        /// Accepts this instance.
        /// </summary>
        public void Accept()
        {
            // The model is updated before the done message is published, so the new L-factor is
            // stored by the time the sub-wizard ends.
            model.UpdateLFactor(LeftWheelCircumference, RightWheelCircumference);
            EA.Publish(new SubWizardDoneMessage());
        }

        /// <summary>
        /// Rejects this instance.
        /// </summary>
        public void Reject()
        {
            // Ends the sub-wizard without passing the entered circumferences to the model.
            EA.Publish(new SubWizardDoneMessage());
        }
    }
}
