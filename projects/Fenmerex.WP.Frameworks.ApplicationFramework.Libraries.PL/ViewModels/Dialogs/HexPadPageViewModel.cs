/*
 * Abstract base for wizard pages that embed a HexPadViewModel. MakeKeyPad builds the pad for the
 * current culture and hooks its key and button events to virtual handlers. Those handlers run the
 * matching action of the pad's current parameter. The handlers read Keypad, so the returned pad
 * must be assigned to Keypad first. There is no Enter callback, and UpdateKeypad keeps the value's
 * text unchanged.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs
{
    public abstract class HexPadPageViewModel : PageViewModel
    {
        #region Fields
        private HexPadViewModel keypad;

        #endregion

        #region Properties
        public HexPadViewModel Keypad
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
        protected HexPadViewModel MakeKeyPad(Parameter initialUpdater)
        {
            HexPadViewModel keypad = new HexPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name);
            keypad.KeyPressed += KeyPressed;
            keypad.ButtonPressed += ButtonPressed;
            keypad.InitKeys();

            return keypad;
        }

        protected virtual void KeyPressed(object sender, EventArgs e)
        {
            // The pad's parameter must be a ValueUpdater; any other Parameter makes this cast
            // throw InvalidCastException. A null action is skipped.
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
        /// T has no struct constraint, so a null newValue throws at ToString. Leading zeros are
        /// kept: a string "00FF" stays "00FF". The text is written only when the current content is
        /// null, empty or whitespace; otherwise the existing content is shown.
        /// </summary>
        protected void UpdateKeypad<T>(Parameter valueUpdater, T newValue)
        {
            string numericString = newValue.ToString();

            keypad.Parameter = valueUpdater;

            if (string.IsNullOrWhiteSpace(keypad.Parameter.ParamContent) && numericString != keypad.Parameter.ParamContent)
                keypad.Parameter.ParamContent = numericString;

            keypad.OutputContent = valueUpdater.ParamContent;
        }
        #endregion

        protected sealed class ValueUpdater : Parameter
        {
            #region Properties
            public Action<HexPadViewModel> KeyPressed { get; set; }

            public Action<HexPadViewModel> ButtonPressed { get; set; }
            #endregion
        }
    }
}
