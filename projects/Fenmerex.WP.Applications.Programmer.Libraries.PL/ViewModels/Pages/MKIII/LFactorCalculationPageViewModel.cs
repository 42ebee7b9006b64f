/*
 * Backs a page where the user types eight wheel measurements, two per wheel, on an on-screen
 * keypad and then asks the injected model to calculate an L-factor. Each field has its own lazily
 * built ValueUpdater that writes keypad output into the matching model property, and focusing a
 * field hands that updater and the field's current model value to the keypad. Switching the
 * calculation method goes through Model.ChangeCalculation, then relabels the fields, enables or
 * disables the second-height fields, discards the updaters and refocuses the first field. Model
 * events drive Message: any model property change clears it, and a height-limit notification fills
 * it. A successful Calculate enables applying, and Submit closes the sub-wizard and hands the
 * L-factor to the model's callback.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Page view model that ties the shared keypad to the eight height fields of an
    /// ILFactorCalculationModel and reports calculation and limit problems through Message.
    /// </summary>
    public sealed class LFactorCalculationPageViewModel : KeyPadPageViewModel, ILFactorCalculationPageViewModel
    {
        #region private und protected member

        /// <summary>
        /// Label texts for the eight fields; UpdateTexts sets them from resources according to the
        /// selected calculation method.
        /// </summary>
        private string lFh1Text;
        private string lFh2Text;
        private string pFh1Text;
        private string pFh2Text;
        private string lRh1Text;
        private string lRh2Text;
        private string pRh1Text;
        private string pRh2Text;
        private string message;
        /// <summary>
        /// Starts false and only changes when the Calculate button is handled, so applying is
        /// possible only after a calculation has succeeded.
        /// </summary>
        private bool isApplyLFactorEnabled = false;

        /// <summary>
        /// Cached keypad updaters, one per field, null until the matching property is first read;
        /// ResetUpdaters sets them all back to null.
        /// </summary>
        private ValueUpdater lFh1Updater;
        private ValueUpdater lFh2Updater;
        private ValueUpdater pFh1Updater;
        private ValueUpdater pFh2Updater;
        private ValueUpdater lRh1Updater;
        private ValueUpdater lRh2Updater;
        private ValueUpdater pRh1Updater;
        private ValueUpdater pRh2Updater;
        /// <summary>
        /// Enabled flags for the second-height fields only; the first-height fields have no flag
        /// and stay enabled in both methods.
        /// </summary>
        private bool lFh2_isEnabled;
        private bool pFh2_isEnabled;
        private bool lRh2_isEnabled;
        private bool pRh2_isEnabled;

        #endregion

        /// <summary>
        /// Model must be assigned before the keypad is built, because reading LFh1Updater creates
        /// the first updater and reads Model.hMin and Model.hMax.
        /// </summary>
        public LFactorCalculationPageViewModel(ILFactorCalculationModel model)
        {
            Model = model;
            // Every model property change clears Message, including the changes that keypad input
            // writes into the model.
            Model.PropertyChanged += ModelPropertyChanged;
            Model.HvalueLimitCheckNotification += HvalueLimitExceededNotification;

            // The keypad starts bound to the left-front first field, matching the field that
            // ResetUpdaters refocuses after a method change.
            Keypad = MakeKeyPad(LFh1Updater);
            Keypad.VerticalAlignment = VerticalAlignment.Bottom;
            Keypad.Margin = new Thickness(0d, 0d, 0d, ScreenSize.ScaleHeight(8));

            // Labels and enabled states are set once here from the model's current method; after
            // that only the HubCentreMethodSelected setter refreshes them.
            UpdateTexts();
            UpdateFieldsEnabledState();
        }

        #region public member

        /// <summary>
        ///     Is Left front wheel height 2 element enabled.
        /// </summary>
        public bool LFh2IsEnabled
        {
            // False while the hub-centre method is selected, as set by UpdateFieldsEnabledState.
            get => lFh2_isEnabled;
            set
            {
                lFh2_isEnabled = value;
                NotifyOfPropertyChange(() => LFh2IsEnabled);
            }
        }

        /// <summary>
        ///     Is Left rear wheel height 2 element enabled.
        /// </summary>
        public bool LRh2IsEnabled
        {
            get => lRh2_isEnabled;
            set
            {
                lRh2_isEnabled = value;
                NotifyOfPropertyChange(() => LRh2IsEnabled);
            }
        }

        /// <summary>
        ///     Is Right front wheel height 2 element enabled.
        /// </summary>
        public bool PFh2IsEnabled
        {
            get => pFh2_isEnabled;
            set
            {
                pFh2_isEnabled = value;
                NotifyOfPropertyChange(() => PFh2IsEnabled);
            }
        }

        /// <summary>
        ///     Is Right rear wheel height 2 element enabled.
        /// </summary>
        public bool PRh2IsEnabled
        {
            get => pRh2_isEnabled;
            set
            {
                pRh2_isEnabled = value;
                NotifyOfPropertyChange(() => PRh2IsEnabled);
            }
        }

        /// <summary>
        ///     Left front wheel radius / height 1 text.
        /// </summary>
        public string LFh1Text
        {
            // Holds a radius label under the hub-centre method and a height-1 label otherwise.
            get => lFh1Text;
            set
            {
                lFh1Text = value;
                NotifyOfPropertyChange(() => LFh1Text);
            }
        }

        /// <summary>
        ///     Left front wheel height 2 text.
        /// </summary>
        public string LFh2Text
        {
            // Holds the not-applicable resource text under the hub-centre method, when this field
            // is also disabled.
            get => lFh2Text;
            set
            {
                lFh2Text = value;
                NotifyOfPropertyChange(() => LFh2Text);
            }
        }

        /// <summary>
        ///     Right front wheel radius / height 1 text.
        /// </summary>
        public string PFh1Text
        {
            get => pFh1Text;
            set
            {
                pFh1Text = value;
                NotifyOfPropertyChange(() => PFh1Text);
            }
        }

        /// <summary>
        ///     Right front wheel height 2 text.
        /// </summary>
        public string PFh2Text
        {
            get => pFh2Text;
            set
            {
                pFh2Text = value;
                NotifyOfPropertyChange(() => PFh2Text);
            }
        }

        /// <summary>
        ///     Left rear wheel radius / height 1 text.
        /// </summary>
        public string LRh1Text
        {
            get => lRh1Text;
            set
            {
                lRh1Text = value;
                NotifyOfPropertyChange(() => LRh1Text);
            }
        }

        /// <summary>
        ///     Left rear wheel height 2 text.
        /// </summary>
        public string LRh2Text
        {
            get => lRh2Text;
            set
            {
                lRh2Text = value;
                NotifyOfPropertyChange(() => LRh2Text);
            }
        }

        /// <summary>
        ///     Right rear wheel radius / height 1 text.
        /// </summary>
        public string PRh1Text
        {
            get => pRh1Text;
            set
            {
                pRh1Text = value;
                NotifyOfPropertyChange(() => PRh1Text);
            }
        }

        /// <summary>
        ///     Right rear wheel height 2 text.
        /// </summary>
        public string PRh2Text
        {
            get => pRh2Text;
            set
            {
                pRh2Text = value;
                NotifyOfPropertyChange(() => PRh2Text);
            }
        }

        /// <summary>
        ///     Signals wether the Hub Centre method has been selected.
        /// </summary>
        public bool HubCentreMethodSelected
        {
            // No backing field: the value is read from Model.CalculationMethod on every get. If
            // the model's ChangeCalculation returns false, the setter stops here and raises no
            // notification.
            get => Model.CalculationMethod == EnumLFactorCalculationMethod.HubCentre;
            set
            {
                if(!Model.ChangeCalculation(value))
                {
                    return;
                }
                // Order matters: labels and enabled flags first, then ResetUpdaters, which
                // rebuilds the first updater and points the keypad at it, then the notification
                // for bound views.
                UpdateTexts();
                UpdateFieldsEnabledState();
                // Updaters read Model.hMin and Model.hMax only when they are created, so
                // discarding them makes the next use pick up the model's limits as they are after
                // the switch.
                ResetUpdaters();
                NotifyOfPropertyChange(() => HubCentreMethodSelected);
            }
        }

        public ILFactorCalculationModel Model { get; set; }

        /// <summary>
        /// Read from the model on each access; Submit reads it at call time.
        /// </summary>
        public int LFactor => Model.LFactor;

        //ApplyLFactor boolean
        public bool IsApplyLFactorEnabled
        {
            // Bound to the apply action; true only after the last Calculate succeeded.
            get => isApplyLFactorEnabled;
            set
            {
                isApplyLFactorEnabled = value;
                NotifyOfPropertyChange(() => IsApplyLFactorEnabled);
            }
        }

        //Message.
        public string Message
        {
            // Empty after any model property change or a successful calculation; otherwise holds a
            // limit or calculation-failure text.
            get => message;
            set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        #endregion

        #region private member

        //Keypad updaters.
        private ValueUpdater LFh1Updater => lFh1Updater ?? (lFh1Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.LFh1 = UpdateValue(Model.LFh1, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       // Two write paths into the model: KeyPressed goes
                                                       // through UpdateValue on each key, and ButtonPressed
                                                       // treats empty or whitespace output as zero and
                                                       // otherwise parses it as ushort, so the result lies
                                                       // in 0 to 65535. MaxParamLength is the number of
                                                       // digits of hMax in invariant culture, so an hMax of
                                                       // 999 would allow three digits.
                                                       Model.LFh1 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction as the left-front first updater, writing into Model.LFh2.
        /// </summary>
        private ValueUpdater LFh2Updater => lFh2Updater ?? (lFh2Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.LFh2 = UpdateValue(Model.LFh2, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.LFh2 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.PFh1.
        /// </summary>
        private ValueUpdater PFh1Updater => pFh1Updater ?? (pFh1Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.PFh1 = UpdateValue(Model.PFh1, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.PFh1 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.PFh2.
        /// </summary>
        private ValueUpdater PFh2Updater => pFh2Updater ?? (pFh2Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.PFh2 = UpdateValue(Model.PFh2, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.PFh2 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.LRh1.
        /// </summary>
        private ValueUpdater LRh1Updater => lRh1Updater ?? (lRh1Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.LRh1 = UpdateValue(Model.LRh1, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.LRh1 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.LRh2.
        /// </summary>
        private ValueUpdater LRh2Updater => lRh2Updater ?? (lRh2Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.LRh2 = UpdateValue(Model.LRh2, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.LRh2 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.PRh1.
        /// </summary>
        private ValueUpdater PRh1Updater => pRh1Updater ?? (pRh1Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.PRh1 = UpdateValue(Model.PRh1, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.PRh1 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });
        /// <summary>
        /// Same construction, writing into Model.PRh2.
        /// </summary>
        private ValueUpdater PRh2Updater => pRh2Updater ?? (pRh2Updater = new ValueUpdater
                                               {
                                                   DataType = KeyboardDataType.Int,
                                                   MinParamValue = Model.hMin,
                                                   MaxParamValue = Model.hMax,
                                                   MaxParamLength = Model.hMax.ToString(CultureInfo.InvariantCulture).Length,
                                                   ParameterType = KeyboardInputType.Hexadecimal,
                                                   KeyPressed = kpvm => Model.PRh2 = UpdateValue(Model.PRh2, kpvm),
                                                   ButtonPressed = kpvm =>
                                                   {
                                                       Model.PRh2 = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0x0000 : ushort.Parse(kpvm.OutputContent);
                                                   }
                                               });

        #endregion

        #region private functions

        /// <summary>
        /// Only the left-front first updater is rebuilt right away, through LFh1Focused; the other
        /// seven are rebuilt lazily the next time their field is focused.
        /// </summary>
        private void ResetUpdaters()
        {
            lFh1Updater = null;
            lFh2Updater = null;
            pFh1Updater = null;
            pFh2Updater = null;
            lRh1Updater = null;
            lRh2Updater = null;
            pRh1Updater = null;
            pRh2Updater = null;
            LFh1Focused();
        }

        /// <summary>
        /// Under the hub-centre method each wheel's first field becomes a radius and its second
        /// field shows the not-applicable text; otherwise both fields show height labels.
        /// </summary>
        private void UpdateTexts()
        {
            LFh1Text = HubCentreMethodSelected ? WPResources.WPLeftFrontWheel_radius : WPResources.WPLeftFrontWheel_h1;
            LFh2Text = HubCentreMethodSelected ? WPResources.WPNA : WPResources.WPLeftFrontWheel_h2;
            PFh1Text = HubCentreMethodSelected ? WPResources.WPRightFrontWheel_radius : WPResources.WPRightFrontWheel_h1;
            PFh2Text = HubCentreMethodSelected ? WPResources.WPNA : WPResources.WPRightFrontWheel_h2;
            LRh1Text = HubCentreMethodSelected ? WPResources.WPLeftRearWheel_radius : WPResources.WPLeftRearWheel_h1;
            LRh2Text = HubCentreMethodSelected ? WPResources.WPNA : WPResources.WPLeftRearWheel_h2;
            PRh1Text = HubCentreMethodSelected ? WPResources.WPRightRearWheel_radius : WPResources.WPRightRearWheel_h1;
            PRh2Text = HubCentreMethodSelected ? WPResources.WPNA : WPResources.WPRightRearWheel_h2;
        }

        /// <summary>
        /// All four second-height fields share one rule: enabled exactly when the hub-centre method
        /// is not selected.
        /// </summary>
        private void UpdateFieldsEnabledState()
        {
            LFh2IsEnabled = !HubCentreMethodSelected;
            LRh2IsEnabled = !HubCentreMethodSelected;
            PFh2IsEnabled = !HubCentreMethodSelected;
            PRh2IsEnabled = !HubCentreMethodSelected;
        }

        /// <summary>
        /// Parses the keypad output as int. On success the parsed number becomes the new model
        /// value; on failure, such as empty output after the last digit is deleted, the keypad's
        /// Delete is called and the old value is returned, so the model keeps it. Example: model
        /// value 120 and output "12x" gives Delete and a result of 120.
        /// </summary>
        private static int UpdateValue(int value, IKeypadViewModel kvpm)
        {
            if(int.TryParse(kvpm.OutputContent, out var parsedValue))
            {
                return parsedValue;
            }

            //Remove various keypad value entry issues.
            kvpm.Delete();
            return value;
        }

        /// <summary>
        /// Builds a two-line message: the rejected value in millimetres, then a limit text filled
        /// with Model.LFactorMax and the current limit rounded to one decimal, for example 87.46
        /// shown as 87.5. Math.Round with one digit rounds midpoints to even.
        /// </summary>
        private void HvalueLimitExceededNotification(string propName, int value, double currentLimit)
        {
            var lFactor = Model.LFactorMax;
            // In the hub-centre method the radius limit text is used whatever field raised the
            // notification.
            if(Model.CalculationMethod == EnumLFactorCalculationMethod.HubCentre)
            {
                //mm
                Message = string.Format(WPResources.WPNotPossibleToEnterValue, value) + WPResources.Mm + Environment.NewLine +
                          string.Format(WPResources.WPWheelRadiusLimitMessage, lFactor, Math.Round(currentLimit, 1)) + WPResources.Mm;
            }
            else
            {
                //Check which field caused the problem.
                if(propName.ToLowerInvariant().Contains("h1"))
                {
                    Message = string.Format(WPResources.WPNotPossibleToEnterValue, value) + WPResources.Mm + Environment.NewLine +
                              string.Format(WPResources.WPWheelH1LimitMessage, lFactor, Math.Round(currentLimit, 1)) + WPResources.Mm;
                }
                else
                {
                    Message = string.Format(WPResources.WPNotPossibleToEnterValue, value) + WPResources.Mm + Environment.NewLine +
                              string.Format(WPResources.WPWheelH2LimitMessage, lFactor, Math.Round(currentLimit, 1)) + WPResources.Mm;
                }
            }
        }

        /// <summary>
        /// Clears any earlier message on every model change, whatever property changed.
        /// </summary>
        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Message = string.Empty;
        }

        #endregion

        #region event handler

        #region Wheel ports focused

        /// <summary>
        /// Called from the view when the field gains focus; hands the field's updater, created here
        /// on first use, and its current model value to the keypad.
        /// </summary>
        public void LFh1Focused()
        {
            UpdateKeypad(LFh1Updater, Model.LFh1);
        }

        /// <summary>
        /// Same as LFh1Focused for the left-front second field.
        /// </summary>
        public void LFh2Focused()
        {
            UpdateKeypad(LFh2Updater, Model.LFh2);
        }

        /// <summary>
        /// Same for the right-front first field.
        /// </summary>
        public void PFh1Focused()
        {
            UpdateKeypad(PFh1Updater, Model.PFh1);
        }

        /// <summary>
        /// Same for the right-front second field.
        /// </summary>
        public void PFh2Focused()
        {
            UpdateKeypad(PFh2Updater, Model.PFh2);
        }

        /// <summary>
        /// Same for the left-rear first field.
        /// </summary>
        public void LRh1Focused()
        {
            UpdateKeypad(LRh1Updater, Model.LRh1);
        }

        /// <summary>
        /// Same for the left-rear second field.
        /// </summary>
        public void LRh2Focused()
        {
            UpdateKeypad(LRh2Updater, Model.LRh2);
        }

        /// <summary>
        /// Same for the right-rear first field.
        /// </summary>
        public void PRh1Focused()
        {
            UpdateKeypad(PRh1Updater, Model.PRh1);
        }

        /// <summary>
        /// Same for the right-rear second field.
        /// </summary>
        public void PRh2Focused()
        {
            UpdateKeypad(PRh2Updater, Model.PRh2);
        }

        #endregion

        #endregion

        /// <summary>
        /// The sender must be an ActionButton, or the cast throws InvalidCastException. Only the
        /// KeyPadClosed, Calculate and Clear actions are handled, and only Clear passes on to the
        /// base handler; every other action is ignored here.
        /// </summary>
        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var btn = (ActionButton) sender;

            if (btn.Action == BtnAction.KeyPadClosed)
            {
                // Closing the keypad ends the sub-wizard without calling the model's
                // LFactorApplied callback.
                EA.Publish(new SubWizardDoneMessage());
            }
            else if (btn.Action == BtnAction.Calculate)
            {
                // Success clears the message and enables applying; failure shows the failure text
                // and disables applying, so a result from an earlier successful run cannot be
                // applied after a failed recalculation.
                if(Model.Calculate())
                {
                    Message = string.Empty;
                    IsApplyLFactorEnabled = true;
                }
                else
                {
                    Message = WPResources.AverageLFactorCalculationFailed; //There was an unexpected error. Please make sure that current values are correct and that no error message is shown, and then try again.
                    IsApplyLFactorEnabled = false;
                }
            }
            else if (btn.Action == BtnAction.Clear)
            {
                // Keypad.Delete runs before the base handler gets the Clear press.
                Keypad.Delete();
                base.ButtonPressed(sender, e);
            }
        }

        /// <summary>
        /// Publishes the done message first, then passes the L-factor, formatted as text with the
        /// current culture by int.ToString, to Model.LFactorApplied; the null-conditional call
        /// skips the callback when none is set.
        /// </summary>
        public void Submit()
        {
            //Need to force this page to close, and when it closes, let parent know.  Parent VM would need to use this property value to update its 
            //list of parameters.
            EA.Publish(new SubWizardDoneMessage());
            Model.LFactorApplied?.Invoke(LFactor.ToString());
        }

    }
}
