/*
 * Lets the user view and change how long the display stays on and when the system sleeps,
 * separately for plugged-in and battery power. Populate shows a busy indicator and, on the thread
 * pool, loads the four current values from the model into TimeScale objects. Their display strings
 * become the selected combo box items. After that first load, each selection converts its display
 * text back to seconds and writes it to the model for its power source. The combo box option lists
 * are built from fixed arrays of seconds.
 */
using Caliburn.Micro;
using Fenmerex.WP.Common.PowerManagement.Enum;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    public class PowerManagementViewModel : PageViewModel, IPowerManagementViewModel
    {
        #region class variables
        private readonly IPowerManagementModel _model;

        /// <summary>
        /// Choices in seconds, in the order the combo boxes show them: 12 display-off choices and 9
        /// sleep choices, each list ending with 0.
        /// </summary>
        private static readonly uint[] displayOffOptions = { 15, 30, 45, 60, 120, 180, 300, 600, 900, 1800, 3600, 0 };
        private static readonly uint[] sleepModeOptions = { 180, 300, 600, 900, 1200, 1800, 2700, 3600, 0 };

        // Managing combobox settings for "plugged in" condition.
        readonly TimeScale displayOffSettingsPluggedIn = new TimeScale(displayOffOptions);
        readonly TimeScale sleepModeSettingsPluggedIn = new TimeScale(sleepModeOptions);
        // Managing combobox settings for "on battery" condition
        readonly TimeScale displayOffSettingsOnBattery = new TimeScale(displayOffOptions);
        readonly TimeScale sleepModeSettingsOnBattery = new TimeScale(sleepModeOptions);

        /// <summary>
        /// The selected display strings. They stay null until DetermineSettings assigns them, and
        /// the setters use that null to tell the initial load apart from a later choice.
        /// </summary>
        private string turnOffDisplayAfterPluggedIn;
        private string sleepAfterPluggedIn;
        private string turnOffDisplayAfterOnBattery;
        private string sleepAfterOnBattery;
        #endregion

        public PowerManagementViewModel(IPowerManagementModel model)
        {
            _model = model;
            base.Description = WPResources.WPPowerManagement;
            HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
        }

        #region class properties

        /// <summary>
        /// The list is rebuilt on every get using a local TimeScale as a converter, so the
        /// loaded Seconds stay untouched.
        /// </summary>
        public List<string> ScreenOffSettings => GetScreenOffComboBoxOptions();

        public List<string> SleepModeSettings => GetSleepModeComboBoxOptions();
        #endregion

        #region pluggedInChangedByUserUI
        public string TurnOffDisplayAfterPluggedIn
        {
            get { return turnOffDisplayAfterPluggedIn; }
            // While the field is still null, the value is only stored, so the first load from
            // DetermineSettings does not write back to the model. Every later set, whether a user
            // choice or a repeated load, converts the text to seconds on the plugged-in display
            // scale and passes it to the model.
            set
            {
                if (turnOffDisplayAfterPluggedIn != null)
                {
                    turnOffDisplayAfterPluggedIn = value;
                    _model.SetTurnOffDisplayAfter(displayOffSettingsPluggedIn.DisplayValueToSeconds(value), PowerSourceType.PluggedIn);
                }
                else {turnOffDisplayAfterPluggedIn = value; }

                NotifyOfPropertyChange(() => TurnOffDisplayAfterPluggedIn);
            }
        }

        public string TurnOffDisplayAfterOnBattery
        {
            get { return turnOffDisplayAfterOnBattery; }
            // Same rule as the plugged-in setter, using the battery display-off scale and
            // PowerSourceType.Battery.
            set
            {
                if (turnOffDisplayAfterOnBattery != null)
                {
                    turnOffDisplayAfterOnBattery = value;
                    _model.SetTurnOffDisplayAfter(displayOffSettingsOnBattery.DisplayValueToSeconds(value), PowerSourceType.Battery);
                }
                else { turnOffDisplayAfterOnBattery = value; }

                NotifyOfPropertyChange(() => TurnOffDisplayAfterOnBattery);
            }
        }

        public string SleepAfterPluggedIn
        {
            get { return sleepAfterPluggedIn; }
            // Same rule, using the plugged-in sleep scale and SetSleepAfter.
            set
            {
                if (sleepAfterPluggedIn != null)
                {
                    sleepAfterPluggedIn = value;
                    _model.SetSleepAfter(sleepModeSettingsPluggedIn.DisplayValueToSeconds(value), PowerSourceType.PluggedIn);
                }
                else { sleepAfterPluggedIn = value; }

                NotifyOfPropertyChange(() => SleepAfterPluggedIn);
            }
        }

        public string SleepAfterOnBattery
        {
            get { return sleepAfterOnBattery; }
            // Same rule, using the battery sleep scale, SetSleepAfter and PowerSourceType.Battery.
            set
            {
                if (sleepAfterOnBattery != null)
                {
                    sleepAfterOnBattery = value;
                    _model.SetSleepAfter(sleepModeSettingsOnBattery.DisplayValueToSeconds(value), PowerSourceType.Battery);
                }
                else { sleepAfterOnBattery = value; }

                NotifyOfPropertyChange(() => SleepAfterOnBattery);
            }
        }
        #endregion

        #region class methods

        /// <summary>
        /// Produces one display string per entry of displayOffOptions, in array order. The list
        /// therefore always has 12 items, and each item's position matches its array index.
        /// </summary>
        private List<string> GetScreenOffComboBoxOptions()
        {
            List<string> comboBoxItemsList = new List<string>();

            TimeScale converter = new TimeScale(displayOffOptions);
            for (int i = 0; i < displayOffOptions.Length; i++)
            {
                // The local converter keeps the shared scales free of option values.
                converter.Seconds = displayOffOptions[i];
                comboBoxItemsList.Add(converter.SecondsToDisplayValue);
            }

            return comboBoxItemsList;
        }

        /// <summary>
        /// Same conversion over sleepModeOptions, giving 9 items. The fresh TimeScale leaves both
        /// shared sleep scales unchanged.
        /// </summary>
        private List<string> GetSleepModeComboBoxOptions()
        {
            List<string> comboBoxItemsList = new List<string>();

            TimeScale converter = new TimeScale(sleepModeOptions);
            for (int i = 0; i < sleepModeOptions.Length; i++)
            {
                converter.Seconds = sleepModeOptions[i];
                comboBoxItemsList.Add(converter.SecondsToDisplayValue);
            }

            return comboBoxItemsList;
        }
        public override void Populate()
        {
            // Only next is turned off here; the previous button keeps whatever state it already
            // had.
            CanNext = false;
            // The busy indicator is shown here and cleared at the end of DetermineSettings, which
            // runs on the thread pool; when that fails, the continuation clears it and reports
            // the error.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, true));

            Task.Run(() => DetermineSettings()).ContinueWith(t =>
            {
                EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
                EA.Publish(new ThreadingExceptionMessage(this, t.Exception.InnerException));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private Task DetermineSettings()
        {
            // All four Seconds values are loaded first, because each SecondsToDisplayValue below
            // reads the scale's current Seconds.
            displayOffSettingsOnBattery.Seconds = _model.GetTurnOffDisplayAfter(PowerSourceType.Battery).Value;
            sleepModeSettingsOnBattery.Seconds = _model.GetSleepAfter(PowerSourceType.Battery).Value;
            displayOffSettingsPluggedIn.Seconds = _model.GetTurnOffDisplayAfter(PowerSourceType.PluggedIn).Value;
            sleepModeSettingsPluggedIn.Seconds = _model.GetSleepAfter(PowerSourceType.PluggedIn).Value;

            // On the first load the backing fields are still null, so these sets only store the
            // text and raise change notifications without calling the model.
            TurnOffDisplayAfterOnBattery = displayOffSettingsOnBattery.SecondsToDisplayValue;
            TurnOffDisplayAfterPluggedIn = displayOffSettingsPluggedIn.SecondsToDisplayValue;
            SleepAfterOnBattery = sleepModeSettingsOnBattery.SecondsToDisplayValue;
            SleepAfterPluggedIn = sleepModeSettingsPluggedIn.SecondsToDisplayValue;

            // Clears the busy indicator when the load succeeds; the continuation in Populate
            // handles the faulted case.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
            return Task.CompletedTask;
        }
        #endregion

    }
}
