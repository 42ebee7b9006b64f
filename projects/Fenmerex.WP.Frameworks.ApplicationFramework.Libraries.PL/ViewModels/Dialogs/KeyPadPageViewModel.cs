/*
 * Abstract base for wizard pages that embed a NumPadViewModel with its top panel collapsed.
 * MakeKeyPad hooks the pad's key and button events to virtual handlers, which run the matching
 * action of the pad's current ValueUpdater. The handlers read Keypad rather than the sender, so
 * the returned pad must be assigned to Keypad before keys are pressed. UpdateKeypad swaps the
 * parameter and seeds it from a value only when its content is empty.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Globalization;
using System.Windows;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs
{
    public abstract class KeyPadPageViewModel : PageViewModel
    {
        #region Fields
        private NumPadViewModel keypad;

        #endregion

        #region Properties
        public NumPadViewModel Keypad
        {
            get { return keypad; }
            protected set
            {
                keypad = value;
                NotifyOfPropertyChange(() => Keypad);
            }
        }
        #endregion

        #region Methods
        protected NumPadViewModel MakeKeyPad(Parameter initialUpdater)
        {
            NumPadViewModel keypad = new NumPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name) { TopPanelVisibility = Visibility.Collapsed };
            keypad.KeyPressed += KeyPressed;
            keypad.ButtonPressed += ButtonPressed;
            keypad.InitKeys();

            return keypad;
        }

        protected virtual void KeyPressed(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException unless the parameter is a ValueUpdater. A null
            // action is skipped.
            ValueUpdater updater = (ValueUpdater)Keypad.Parameter;

            if (updater.KeyPressed != null)
                updater.KeyPressed(Keypad);
        }

        protected virtual void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ValueUpdater updater = (ValueUpdater)Keypad.Parameter;

            if (updater.ButtonPressed != null)
                updater.ButtonPressed(Keypad);
        }

        /// <summary>
        /// Example: newValue 35 with null content sets ParamContent to "35" and shows it. With
        /// content "12", that text is kept and shown, and the value is ignored.
        /// </summary>
        protected void UpdateKeypad<T>(Parameter valueUpdater, T newValue) where T: struct
        {
            // A value of 0 trims to an empty string, so the pad shows nothing.
            string numericString = newValue.ToString().TrimStart('0');

            keypad.Parameter = valueUpdater;

            if (string.IsNullOrWhiteSpace(keypad.Parameter.ParamContent) && numericString != keypad.Parameter.ParamContent)
                keypad.Parameter.ParamContent = numericString;

            keypad.OutputContent = valueUpdater.ParamContent;
        }
        #endregion

        protected sealed class ValueUpdater : Parameter
        {
            #region Properties
            public Action<NumPadViewModel> KeyPressed { get; set; }

            public Action<NumPadViewModel> ButtonPressed { get; set; }
            #endregion
        }
    }
}
