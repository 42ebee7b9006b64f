/*
 * Base page view model that owns a CustomBenchTestNumPadViewModel and passes its key, button and
 * Enter events on to callbacks carried by the pad's current Parameter. A derived page builds a pad
 * with MakeKeyPad and assigns it to Keypad. It then calls UpdateKeypad with a different
 * ValueUpdater whenever another value is being edited, so one pad serves several fields. Each
 * handler reads the updater from Keypad rather than from the event sender.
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
    /// The Custom Bench Test Key Pad Page Base ViewModel
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Interfaces require a Prefix 'I'")]
    public class CustomBenchTestKeyPadPageViewModel : PageViewModel
    {
        #region Helper Classes

        /// <summary>
        /// Parameter subtype that carries per-field callbacks; the pad's Parameter must be one of
        /// these, because every handler casts to it.
        /// </summary>
        protected sealed class ValueUpdater : Parameter
        {
            public Action<CustomBenchTestNumPadViewModel> KeyPressed { get; set; }

            public Action<CustomBenchTestNumPadViewModel> ButtonPressed { get; set; }

            public Action<CustomBenchTestNumPadViewModel> EnterPressed { get; set; }
        }

        #endregion

        #region Properties

        private CustomBenchTestNumPadViewModel keypad;

        /// <summary>
        /// The KeyPad
        /// </summary>
        public CustomBenchTestNumPadViewModel Keypad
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

        /// <summary>
        /// Hooks all three pad events before InitKeys and returns the pad without assigning it. The
        /// caller must set Keypad before any event fires, because the handlers read Keypad.
        /// </summary>
        protected CustomBenchTestNumPadViewModel MakeKeyPad(Parameter initialUpdater)
        {
            var result = new CustomBenchTestNumPadViewModel(initialUpdater, CultureInfo.CurrentCulture.Name)
            {
                TopPanelVisibility = System.Windows.Visibility.Collapsed
            };

            result.KeyPressed += KeyPressed;
            result.ButtonPressed += ButtonPressed;
            result.EnterPressed += EnterPressed;

            result.InitKeys();
            return result;
        }

        private void EnterPressed(object sender, EventArgs e)
        {
            var valueUpdater = (ValueUpdater)Keypad.Parameter;

            valueUpdater.EnterPressed?.Invoke(Keypad);
        }

        protected virtual void KeyPressed(object sender, EventArgs e)
        {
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
            // Only leading zeros are removed. With a period as decimal separator, 0.5 becomes ".5"
            // and 0 becomes an empty string.
            var removeZeros = newValue.ToString().TrimStart('0');
            keypad.Parameter = valueUpdater;
            // Content that is already present and not blank is kept. The formatted value is
            // written only when the field is null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(keypad.Parameter.ParamContent) && removeZeros != keypad.Parameter.ParamContent)
            {
                keypad.Parameter.ParamContent = removeZeros;
            }

            keypad.OutputContent = valueUpdater.ParamContent;
        }

        #endregion
    }
}
