/*
 * A wizard page that edits one wireless setting, either the PAN ID or the channel ID, using an
 * on-screen hex keypad. The constructor reads the field to edit from the injected model and builds
 * a keypad `Parameter` with the right length limits. The keypad is then created, and its
 * `ButtonPressed` event drives the page. OK validates the typed text and calls
 * `SetWirelessPanChan` on the model. That call sends the placeholder value for whichever field was
 * not edited, and the page then publishes `SubWizardDoneMessage`. Cancel publishes
 * `AutoAdvanceWizardMessage` instead.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;

using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class WirelessDetailsUpdateViewModel : PageViewModel, IWirelessDetailsUpdateViewModel
    {
        #region Fields
        private HexPadViewModel hexPadViewModel;

        /// <summary>
        /// These placeholders are passed for the field that is not being edited.
        /// `HexFirstValueIsLowest` also uses "0000" as an exclusive lower bound for a PAN.
        /// </summary>
        private const string DO_NOT_CHANGE_PAN = "0000";
        private const string DO_NOT_CHANGE_CHAN = "00";
        public const int PAN_LENGTH = 4;
        public const int CHAN_LENGTH = 2;
        /// <summary>
        /// These channel bounds are decimal and inclusive, so the accepted hex range is "0C"
        /// through "17".
        /// </summary>
        private const int MAX_CHAN_VALUE = 23;
        private const int MIN_CHAN_VALUE = 12;
        private const int MIN_PAN_VALUE = 1;

        private HexPadViewModel keyboard;
        #endregion

        #region Wider fields
        private readonly IWirelessDetailsModel _model;
        #endregion

        #region Constructors
        public WirelessDetailsUpdateViewModel(IWirelessDetailsModel model)
        {
            if (model != null)
            {
                _model = model;
            }

            // `_model` must be set before this call, because `DetermineParameterSettings` reads
            // `FieldToEdit` and `WirelessDetails` from it.
            var timeDateParameter = DetermineParameterSettings();

            Keyboard = CreateKeyboard(timeDateParameter);
        }

        /// <summary>
        /// The keypad is created only once. Later calls return the same instance and ignore
        /// `parameter`. The handler is attached before `InitKeys` runs.
        /// </summary>
        public HexPadViewModel CreateKeyboard(Parameter parameter)
        {
            if (hexPadViewModel == null)
            {
                hexPadViewModel = new HexPadViewModel(parameter, Thread.CurrentThread.CurrentUICulture.ToString());
                hexPadViewModel.ButtonPressed += ButtonPressed;
                hexPadViewModel.InitKeys();
            }

            return hexPadViewModel;
        }

        public HexPadViewModel Keyboard
        {
            get
            {
                return keyboard;
            }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        /// <summary>
        /// A PAN uses up to 4 hex characters and a channel up to 2. A minimum length of 0 lets the
        /// keypad accept partial input, so the exact-length check happens on OK. The PAN branch
        /// also preloads `ParamContent`. Any other field type returns a `Parameter` with default
        /// values.
        /// </summary>
        private Parameter DetermineParameterSettings()
        {
            var parameter = new Parameter();

            if (_model.FieldToEdit == EnumWirelessSettingType.PanId)
            {
                parameter.DefaultContent = _model.WirelessDetails.WirelessPanID;
                parameter.ParamContent = _model.WirelessDetails.WirelessPanID;
                parameter.ParamIdentifier = WPResources.WirelessPanID;
                parameter.MinParamLength = 0;
                parameter.MaxParamLength = PAN_LENGTH;
                parameter.DataType = KeyboardDataType.Hexadecimal;
            }
            else if (_model.FieldToEdit == EnumWirelessSettingType.ChanId)
            {
                parameter.DefaultContent = _model.WirelessDetails.WirelessChanID;
                parameter.ParamIdentifier = WPResources.WirelessChanID;
                parameter.MinParamLength = 0;
                parameter.MaxParamLength = CHAN_LENGTH;
                parameter.DataType = KeyboardDataType.Hexadecimal;
            }
            return parameter;
        }
        #endregion

        #region Methods

        /// <summary>
        /// `sender` must be an `ActionButton`, because the cast throws otherwise.
        /// </summary>
        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var btn = (ActionButton)sender;

            if (btn.Action == BtnAction.Clear)
                hexPadViewModel.Delete();

            // Cancel sets `CanNext` before cancelling, so the wizard can still advance when it
            // handles `AutoAdvanceWizardMessage`.
            if (btn.Action == BtnAction.Cancel)
            {
                CanNext = true;
                Cancel();
                EA.Publish(new AutoAdvanceWizardMessage());
            }
            else if (btn.Action == BtnAction.OK)
            {
                if (_model.FieldToEdit == EnumWirelessSettingType.PanId)
                {
                    // A PAN needs exactly 4 characters. `HexFirstValueIsLowest` then requires
                    // uppercase hex above zero. For example, "00A1" is stored, while "0000" and
                    // lowercase "00a1" both show the 0001–FFFF range message.
                    if (ValidatePanLength(hexPadViewModel.OutputContent))
                    {
                        if (HexFirstValueIsLowest(DO_NOT_CHANGE_PAN, hexPadViewModel.OutputContent))
                        {
                            _model.SetWirelessPanChan(hexPadViewModel.OutputContent, DO_NOT_CHANGE_CHAN);
                            EA.Publish(new SubWizardDoneMessage());
                        }
                        else
                            hexPadViewModel.ErrorMessage = string.Format(WPResources.WPMinMaxValue, "0001", "FFFF");
                    }
                    else
                        hexPadViewModel.ErrorMessage = String.Format(WPResources.WPInputCannotBeLessThanParam, PAN_LENGTH);
                }
                else if (_model.FieldToEdit == EnumWirelessSettingType.ChanId)
                {
                    if (ValidateChanLength(hexPadViewModel.OutputContent))
                    {
                        {
                            // Conversion happens only after the length check, so at most two hex
                            // digits are parsed. For example, "0B" gives 11, which fails
                            // validation, and "10" gives 16, which is stored.
                            var chanVal = Convert.ToByte(hexPadViewModel.OutputContent, 16);
                            if (ValidateChanValue(chanVal))
                            {
                                _model.SetWirelessPanChan(DO_NOT_CHANGE_PAN, hexPadViewModel.OutputContent);
                                EA.Publish(new SubWizardDoneMessage());
                            }
                            else
                            {
                                DisplayChanValueError(chanVal);
                            }
                        }
                    }
                    else
                        hexPadViewModel.ErrorMessage = String.Format(WPResources.WPInputCannotBeLessThanParam, CHAN_LENGTH);
                }
            }
        }

        /// <summary>
        /// Only out-of-range values produce a message. The bounds are shown as two hex digits: 11
        /// shows "0C" as the minimum, and 24 (hex "18") shows "17" as the maximum.
        /// </summary>
        private void DisplayChanValueError(byte value)
        {
            if (value < MIN_CHAN_VALUE)
            {
                hexPadViewModel.ErrorMessage =
                    string.Format(WPResources.WPInputCannotBeLessThanParam,
                        MIN_CHAN_VALUE.ToString("X2"));
            }
            else if (value > MAX_CHAN_VALUE)
            {
                hexPadViewModel.ErrorMessage =
                    string.Format(WPResources.WPInputCannotBeMoreThanParam,
                        MAX_CHAN_VALUE.ToString("X2"));
            }
        }

        private static bool ValidatePanLength(string existingValue)
        {
            return existingValue.Length == PAN_LENGTH;
        }
        private static bool ValidateChanLength(string existingValue)
        {
            return existingValue.Length == CHAN_LENGTH;
        }
        private static bool ValidateChanValue(byte chanVal)
        {
            return chanVal >= MIN_CHAN_VALUE && chanVal <= MAX_CHAN_VALUE;
        }

        private static bool VerifyHex(string hex)
        {
            // Only uppercase digits, CR and LF match, and the string needs at least one character,
            // so empty or lowercase input returns false.
            var rx = new Regex(@"^[0-9A-F\r\n]+$");
            return rx.Match(hex).Success;
        }

        /// <summary>
        /// Both strings must pass `VerifyHex` before parsing. The comparison is strict, so equal
        /// values return false. With the "0000" lower bound, this means any PAN above zero passes.
        /// </summary>
        private static bool HexFirstValueIsLowest(string low, string high)
        {
            if (!VerifyHex(low)) return false;
            if (!VerifyHex(high)) return false;

            int a = int.Parse(low, System.Globalization.NumberStyles.HexNumber);
            int b = int.Parse(high, System.Globalization.NumberStyles.HexNumber);

            return a < b;
        }

        #endregion                
    }
}
