/*
 * Base page view model that hosts a CustomBenchTestNumPadViewModel and forwards its key, button
 * and Enter events to callbacks carried by the pad's current parameter. MakeKeyPad builds the pad
 * with its top panel collapsed and hooks all three events. Every handler reads Keypad, not the
 * sender, so the returned pad must be assigned to Keypad before any event fires. Every parameter
 * given to the pad must be a ValueUpdater, or the handlers' casts throw InvalidCastException.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Globalization;
using System.Windows;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs
{
    public class CustomBenchTestKeyPadPageViewModel : PageViewModel
    {
        #region Fields
        private CustomBenchTestNumPadViewModel keypad;
        #endregion

        #region Properties
        public CustomBenchTestNumPadViewModel Keypad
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
        protected CustomBenchTestNumPadViewModel MakeKeyPad(Parameter initialUpdater)
        {
            CustomBenchTestNumPadViewModel keypad = new CustomBenchTestNumPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name) { TopPanelVisibility = Visibility.Collapsed };
            keypad.KeyPressed += KeyPressed;
            keypad.ButtonPressed += ButtonPressed;
            keypad.EnterPressed += EnterPressed;
            keypad.InitKeys();

            return keypad;
        }
        
        /// <summary>
        /// Runs the EnterPressed action of whatever ValueUpdater the pad holds now, so UpdateKeypad
        /// changes which callback runs. A null action is skipped.
        /// </summary>
        private void EnterPressed(object sender, EventArgs e)
        {
            ValueUpdater updater = (ValueUpdater) Keypad.Parameter;

            if (updater.EnterPressed != null)
                updater.EnterPressed(Keypad);
        }

        protected virtual void KeyPressed(object sender, EventArgs e)
        {
            ValueUpdater updater = (ValueUpdater) Keypad.Parameter;

            if (updater.KeyPressed != null)
                updater.KeyPressed(Keypad);
        }

        protected virtual void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ValueUpdater updater = (ValueUpdater) Keypad.Parameter;

            if (updater.ButtonPressed != null)
                updater.ButtonPressed(Keypad);
        }

        /// <summary>
        /// Makes valueUpdater the pad's parameter and shows its content. The value is written into
        /// ParamContent only when that content is null, empty or whitespace, so existing text wins.
        /// Example: newValue 120 with empty content shows "120"; with content "45" the pad shows
        /// "45".
        /// </summary>
        protected void UpdateKeypad<T>(Parameter valueUpdater, T newValue) where T: struct
        {
            // Trimming leading zeros turns a value of 0 into an empty string, so the pad shows
            // nothing rather than "0".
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
            public Action<CustomBenchTestNumPadViewModel> KeyPressed { get; set; }
            public Action<CustomBenchTestNumPadViewModel> ButtonPressed { get; set; }
            public Action<CustomBenchTestNumPadViewModel> EnterPressed { get; set; }
            #endregion
        }
    }
}
