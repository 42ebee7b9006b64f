/*
 * Wizard page where the user types a four-digit PIN on a numeric keypad before reading and
 * modifying data. Each key press updates PIN through the callbacks of a lazily built ValueUpdater.
 * On Enter, the zero-padded PIN is checked by the model. A valid PIN enables Next and publishes an
 * auto-advance message, while an invalid one shows an error on the keypad. Activating the page
 * clears the wizard's busy indicator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using System.ComponentModel.Composition;
using System.Windows;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    [Export(typeof(OpenChoiceReadModifyPINViewModel))]
    public class OpenChoiceReadModifyPINViewModel : KeyPadPageViewModel, IOpenChoiceReadModifyPINViewModel
    {
        private readonly IReadModifyModel model;

        private int pin;

        private ValueUpdater pinUpdater;

        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public OpenChoiceReadModifyPINViewModel(IReadModifyModel model)
        {
            this.model = model;
            this.PIN = 0;
            // Reading PINUpdater here creates the updater, so the keypad is bound to the same
            // instance that RDIFocused later uses.
            this.Keypad = this.MakeKeyPad((Parameter)this.PINUpdater);
            ((KeyboardViewModel)Keypad).TopPanelVisibility = Visibility.Visible;
            ((Caliburn.Micro.Screen)Keypad).DisplayName = "PIN";
            ((KeyboardViewModel)Keypad).LeftButtonList = new System.Collections.ObjectModel.ObservableCollection<KeypadBtnBase>();
            // Next stays disabled until a PIN passes validation on Enter.
            CanNext = false;
            this.Description = WPResources.READAndMODIFYDATA;
            EA.Subscribe(this);
        }
        #region Base KeyPad OverRides and Implementation

        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            switch (e.Action)
            {
                case BtnAction.BACK:
                    ((KeyboardViewModel)this.Keypad).Delete();
                    break;
                case BtnAction.ENTER:
                    // PIN is stored as an int, so leading zeros are lost and padding restores
                    // them. For example, a typed 0042 is held as 42 and checked as "0042".
                    if (model.ValidatePIN(this.PIN.ToString().PadLeft(4, '0')))
                    {
                        CanNext = true;
                        EA.Publish(new AutoAdvanceWizardMessage());
                    }
                    else
                        ((KeyboardViewModel)Keypad).DisplayError(WPResources.WPInvalid);

                    break;
            }

            // The base handler still runs after the switch for every action, BACK and ENTER
            // included.
            base.ButtonPressed(sender, e);
        }

        #endregion

        public int PIN
        {
            get { return pin; }
            set
            {
                pin = value;
                NotifyOfPropertyChange(() => PIN);
            }
        }

        #region Events

        #region ActivateAsync

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Turns off the busy indicator as soon as the page activates.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            return Task.CompletedTask;
        }

        #endregion


        #endregion

        private int UpdateValue(int value, IKeypadViewModel kpvm)
        {
            // The value argument is ignored. The result comes only from the keypad's current text,
            // parsed as an integer.
            return int.Parse(kpvm.OutputContent);
        }

        #region Actions
        public void RDIFocused()
        {
            // When the field gains focus, the keypad is reloaded with the current PIN.
            this.UpdateKeypad((Parameter)this.PINUpdater, this.PIN);

        }
        #endregion

        #region KeyPad Updater
        private ValueUpdater PINUpdater
        {
            // The PIN is limited to 0–9999 with exactly four digits. KeyPressed re-parses the
            // keypad text on every key. ButtonPressed keeps the previous PIN when the output is
            // empty.
            get { return pinUpdater ?? (pinUpdater = new ValueUpdater() { DataType = KeyboardDataType.NUMERIC, MinParamValue = 0, MaxParamValue = 9999, MinParamLength = 4, MaxParamLength = 4, ParamIdentifier = "PIN", ParameterType = KeyboardInputType.NUMERICAL, KeyPressed = kpvm => this.PIN = UpdateValue(this.PIN, kpvm), ButtonPressed = kpvm => this.PIN = (((KeyboardViewModel)kpvm).OutputContent != string.Empty) ? int.Parse(((KeyboardViewModel)kpvm).OutputContent) : this.PIN }); }
        }

        #endregion
    }
}
