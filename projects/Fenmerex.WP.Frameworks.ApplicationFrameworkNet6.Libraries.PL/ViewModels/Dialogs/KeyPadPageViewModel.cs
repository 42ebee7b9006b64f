/*
 * Abstract base for wizard pages that edit values with a NumPadViewModel, passing the pad's key
 * and button events on to callbacks held by its current Parameter. A derived page creates the pad
 * with MakeKeyPad, stores it in Keypad, and later points the pad at another field's ValueUpdater
 * through UpdateKeypad. Unlike the bench-test variant it has no Enter callback. Both handlers are
 * virtual, so a derived page can replace the forwarding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModels.Dialogs
{
    /// <summary>
    /// <para>
    /// The KeyPad Page Base ViewModel
    /// </para>
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Interfaces require a Prefix 'I'")]
    public abstract class KeyPadPageViewModel : PageViewModel
    {
        #region Helper Classes

        /// <summary>
        /// Callbacks receive the pad itself, so they can read OutputContent or the Parameter
        /// directly.
        /// </summary>
        protected sealed class ValueUpdater : Parameter
        {
            public Action<NumPadViewModel> KeyPressed { get; set; }

            public Action<NumPadViewModel> ButtonPressed { get; set; }
        }

        #endregion

        #region Properties

        private NumPadViewModel keypad;

        /// <summary>
        /// <para>
        /// The KeyPad
        /// </para>
        /// </summary>
        public NumPadViewModel Keypad
        {
            get => keypad;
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
            var result = new NumPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name)
            {
                TopPanelVisibility = System.Windows.Visibility.Collapsed
            };

            result.KeyPressed += KeyPressed;
            result.ButtonPressed += ButtonPressed;

            result.InitKeys();
            return result;
        }

        protected virtual void KeyPressed(object sender, EventArgs e)
        {
            // Reads the updater from Keypad, not from the sender, so Keypad must already be set
            // and its Parameter must be a ValueUpdater, or the cast throws.
            var valueUpdater = (ValueUpdater)Keypad.Parameter;

            valueUpdater.KeyPressed?.Invoke(Keypad);
        }

        protected virtual void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var valueUpdater = (ValueUpdater)Keypad.Parameter;

            valueUpdater.ButtonPressed?.Invoke(Keypad);
        }

        protected void UpdateKeypad<T>(Parameter valueUpdater, T newValue) where T : struct
        {
            var removeZeros = newValue.ToString().TrimStart('0');
            keypad.Parameter = valueUpdater;
            // A field that already has content keeps it; otherwise the value with leading zeros
            // trimmed is written, so 0 becomes an empty string.
            if (string.IsNullOrWhiteSpace(keypad.Parameter.ParamContent) && removeZeros != keypad.Parameter.ParamContent)
            {
                keypad.Parameter.ParamContent = removeZeros;
            }

            keypad.OutputContent = valueUpdater.ParamContent;
        }
        #endregion
    }
}
