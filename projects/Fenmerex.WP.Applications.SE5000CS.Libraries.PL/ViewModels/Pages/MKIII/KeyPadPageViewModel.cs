/*
 * Base for wizard pages that edit values with an on-screen numeric keypad. MakeKeyPad builds a
 * keypad for a starting Parameter and sends its key and button events to the two virtual handlers.
 * Each handler finds the ValueUpdater that the keypad currently holds as its Parameter and calls
 * that updater's callback with the keypad. UpdateKeypad can then point the same keypad at another
 * ValueUpdater.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Globalization;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    public abstract class KeyPadPageViewModel : PageViewModel
    {
        private NumPadViewModel keypad;

        public NumPadViewModel Keypad
        {
            get
            {
                return this.keypad;
            }

            protected set
            {
                this.keypad = value;
                this.NotifyOfPropertyChange(() => this.Keypad);
            }
        }

        protected NumPadViewModel MakeKeyPad(Parameter initialUpdater)
        {
            NumPadViewModel kp = new NumPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name)
            {
                TopPanelVisibility = System.Windows.Visibility.Collapsed
            };

            kp.KeyPressed += this.KeyPressed;
            kp.ButtonPressed += this.ButtonPressed;

            kp.InitKeys();

            return kp;
        }

        protected virtual void KeyPressed(object sender, System.EventArgs e)
        {
            // The handlers read this.Keypad, not sender, and cast its Parameter, so a Parameter
            // that isn't a ValueUpdater throws InvalidCastException; a callback left null is
            // skipped.
            ValueUpdater updater = (ValueUpdater)this.Keypad.Parameter;

            updater.KeyPressed?.Invoke(this.Keypad);
        }

        protected virtual void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ValueUpdater updater = (ValueUpdater)this.Keypad.Parameter;

            updater.ButtonPressed?.Invoke(this.Keypad);
        }

        protected void UpdateKeypad<T>(Parameter valueUpdater, T newValue) where T : struct
        {
            // Leading zeros are stripped from the text, so a value of 0 becomes an empty string.
            string convertedNewValue = newValue.ToString().TrimStart('0');
            // The keypad field must already be set, for example from MakeKeyPad, or this throws
            // NullReferenceException.
            this.keypad.Parameter = valueUpdater;
            // Content is filled only when the parameter has none yet, so text already entered is
            // kept and the output shows whatever content the parameter holds.
            if (string.IsNullOrWhiteSpace(this.keypad.Parameter.ParamContent) && convertedNewValue != this.keypad.Parameter.ParamContent)
            {
                this.keypad.Parameter.ParamContent = convertedNewValue;
            }

            this.keypad.OutputContent = valueUpdater.ParamContent;
        }

        protected sealed class ValueUpdater : Parameter
        {
            internal Action<NumPadViewModel> KeyPressed
            {
                get;
                set;
            }

            internal Action<NumPadViewModel> ButtonPressed
            {
                get;
                set;
            }
        }
    }
}
