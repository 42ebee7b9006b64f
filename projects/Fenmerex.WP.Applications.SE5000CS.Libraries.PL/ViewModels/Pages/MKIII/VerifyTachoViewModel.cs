/*
 * Drives a tachograph verification page where a keypad edits a serial number and Accept asks the
 * injected model for a matching vehicle. On a match it shows the manufacturer, the model and, for
 * three tachograph models, the year; otherwise it shows a failure message. The keypad's callbacks
 * copy its output into SerialNumber, and the overridden ButtonPressed and KeyPressed handlers
 * react to that value. ResetFields clears results and sets panel visibility on activation, on each
 * key press and at the start of Accept, and it reads _model.CurrentTacho, which must therefore be
 * set by then.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class VerifyTachoViewModel : KeyPadPageViewModel, IVerifyTachoViewModel
    { 
        #region fields
        private string _serialNumber;
        private string _manufacturer = string.Empty;
        private string _vehicle = string.Empty;
        private string _year = string.Empty;
        private string _errorMessage = string.Empty;
        private string _verificationMessage = string.Empty;
        private string _infoMessage = string.Empty;
        private Visibility _serialNumberMessageVisible;
        private Visibility _failedVisibility;
        private Visibility _passedVisibility;
        private Visibility _tachoYearVisibility;
        private ValueUpdater _serialNumberUpdater;

        public string Title { get; set; }

        private readonly IVerifyTachoModel _model;
        #endregion

        #region properties

        /// <summary>
        /// The getter always returns the localized VerifyTachograph text, so a value passed to the
        /// setter reaches the base property but is never read back through this override.
        /// </summary>
        public override string Description
        {
            get { return WPResources.VerifyTachograph; }
            protected set
            {
                base.Description = value;
            }
        }
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                _serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        public Visibility SerialNumberMessageVisible
        {
            get { return _serialNumberMessageVisible; }
            set
            {
                _serialNumberMessageVisible = value;
                NotifyOfPropertyChange(() => SerialNumberMessageVisible);
            }
        }

        public Visibility TachoYearVisibility
        {
            get { return _tachoYearVisibility; }
            set
            {
                _tachoYearVisibility = value;
                NotifyOfPropertyChange(() => TachoYearVisibility);
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards. It sets input limits of 4 to 13
        /// characters and values from 0 to int.MaxValue. Both its key and button callbacks copy the
        /// keypad's current output into SerialNumber, so SerialNumber follows what has been typed.
        /// </summary>
        private ValueUpdater SerialNumberUpdater => _serialNumberUpdater ?? (_serialNumberUpdater = new ValueUpdater
        {
            MinParamValue = 0d,
            MaxParamValue = int.MaxValue,
            MinParamLength = 4,
            MaxParamLength = 13,
            ParameterType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.GENERIC,
            DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.TypeInt,
            KeyPressed = (kpvm) => SerialNumber = kpvm.OutputContent,//func to call when key is pressed to verify or store text/vals entered
            ButtonPressed = (kpvm) => SerialNumber = kpvm.OutputContent//func to call when key is pressed to verify or store text/vals entered                                 
        });

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                NotifyOfPropertyChange(() => Manufacturer);
            }
        }

        /// <summary>
        /// Backed by _vehicle; it holds the vehicle's model name, not the injected model.
        /// </summary>
        public string Model
        {
            get { return _vehicle; }
            set
            {
                _vehicle = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        public string Year
        {
            get { return _year; }
            set
            {
                _year = value;
                NotifyOfPropertyChange(() => Year);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                NotifyOfPropertyChange(() => ErrorMessage);
            }
        }
        public string VerificationMessage
        {
            get { return _verificationMessage; }
            set
            {
                _verificationMessage = value;
                NotifyOfPropertyChange(() => VerificationMessage);
            }
        }        
        public string InfoMessage
        {
            get { return _infoMessage; }
            set
            {
                _infoMessage = value;
                NotifyOfPropertyChange(() => InfoMessage);
            }
        }

        public Visibility FailedVisibility
        {
            get { return _failedVisibility; }
            set
            {
                _failedVisibility = value;
                NotifyOfPropertyChange(() => FailedVisibility);
            }
        }

        public Visibility PassedVisibility
        {
            get { return _passedVisibility; }
            set
            {
                _passedVisibility = value;
                NotifyOfPropertyChange(() => PassedVisibility);
            }
        }
        
        #endregion

        public VerifyTachoViewModel(
            IVerifyTachoModel model
            )
        {
            // A null model fails here, with an ArgumentNullException as the inner exception,
            // rather than later in ResetFields or Accept.
            if (model == null) throw new SyleliaException("IverifyTachoModel is NULL", new ArgumentNullException(), EnumErrorCode.GenericNullError, new SyleliaAppExtendedExceptionInfo());
            _model = model;
            // Builds the keypad around the serial-number updater, then disables two letter-set
            // entries chosen by index, so LetterSet needs at least 12 entries.
            Keypad = MakeKeyPad(SerialNumberUpdater);
            Keypad.LetterSet[9].IsEnabled = false;
            Keypad.LetterSet[11].IsEnabled = false;

            HomeButtonAction = EnumHomeButtonAction.GoBack;
        }


        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribes to the shared event aggregator on every activation, then clears earlier
            // results so the page never opens showing a previous verification.
            Common.Helpers.CaliburnMicroExtensions.EA.Subscribe(this);
            ResetFields();
            return base.OnActivateAsync(cancellationToken);
        }

        //Button pressed & key pressed
        protected override void ButtonPressed(object sender, Common.Controls.KeyboardControl.BL.Models.ButtonEventArgs e)
        {
            // The sender must be an ActionButton; any other type throws InvalidCastException here.
            // Actions other than FocusOff, Accept and BackSpace fall through and are ignored.
            ActionButton ab = (ActionButton)sender;
            if (ab.Action == BtnAction.FocusOff) { }//do_Nothing
            else if (ab.Action == BtnAction.Accept)
            {
                // Clears earlier results and the keypad's parameter text, then shows the
                // serial-number message; SerialNumber itself keeps the entered value for the
                // lookup below.
                ResetFields();
                Manufacturer = string.Empty;
                Model = string.Empty;
                Year = string.Empty;
                Keypad.Parameter.ParamContent = string.Empty;
                SerialNumberMessageVisible = Visibility.Visible;


                int serialNumber = -1;
                IVehicle vehicle;
                // Numeric text goes to the int overload and anything else to the string overload.
                // For example, "12345" parses and calls VerifyTachograph(12345), while "AB12" does
                // not parse. "9999999999" has ten digits, which is within the 13-character limit,
                // but it overflows int, so TryParse fails and the string overload receives the
                // text.
                if (!int.TryParse(SerialNumber, out serialNumber))
                {
                    vehicle = _model.VerifyTachograph(SerialNumber);
                }
                else
                {
                    vehicle = _model.VerifyTachograph(serialNumber);
                }

                // A null vehicle means no match and shows only the failure panel.
                if (vehicle != null)
                {
                    Manufacturer = vehicle.VehicleManufacturer;
                    Model = vehicle.ModelName;
                    // Year is filled only for EPI901, EP1500 and EPI2000, the same three models
                    // for which ResetFields shows the year field.
                    if ((_model.CurrentTacho.TachoId == EnumSupportedTachographModel.EPI901 || _model.CurrentTacho.TachoId == EnumSupportedTachographModel.EP1500) || _model.CurrentTacho.TachoId == EnumSupportedTachographModel.EPI2000)
                    {
                        Year = vehicle.ModelYear;
                    }
                    VerificationMessage = WPResources.VerificationSuccessful;
                    PassedVisibility = Visibility.Visible;
                }
                else
                {
                    VerificationMessage = WPResources.VerificationFailed;
                    InfoMessage = WPResources.NoTachographWithThatSerialNumberHas;
                    FailedVisibility = Visibility.Visible;
                }

            }
            else if (ab.Action == BtnAction.BackSpace)
            {
                // Drops the last character, so "1234" becomes "123", while a single character or
                // empty text becomes empty.
                Keypad.OutputContent = Keypad.OutputContent.Length > 1 ? Keypad.OutputContent.Substring(0, Keypad.OutputContent.Length - 1) : string.Empty;
                Keypad.Parameter.ParamContent = Keypad.OutputContent;
                // SerialNumber is overwritten only when text remains, so removing the final
                // character leaves it at its previous value. Base handling runs only for
                // BackSpace, not for Accept or FocusOff.
                if (Keypad.Parameter.ParamContent.Length > 0) SerialNumber = Keypad.Parameter.ParamContent;
                base.ButtonPressed(sender, e);
            }

        }

        protected override void KeyPressed(object sender, EventArgs e)
        {
            // Any key press clears the last verification result before the base class handles the
            // key.
            ResetFields();
            base.KeyPressed(sender, e);
        }

        private void ResetFields()
        {
            VerificationMessage = string.Empty;
            InfoMessage = string.Empty;
            ErrorMessage = string.Empty;
            Manufacturer = string.Empty;
            Model = string.Empty;
            Year = string.Empty;

            // Hidden, unlike Collapsed, keeps the year field's layout space in WPF, so the page
            // layout stays the same across tachograph models.
            if ((_model.CurrentTacho.TachoId == EnumSupportedTachographModel.EPI901 || _model.CurrentTacho.TachoId == EnumSupportedTachographModel.EP1500) || _model.CurrentTacho.TachoId == EnumSupportedTachographModel.EPI2000)
            {
                TachoYearVisibility = Visibility.Visible;
            }
            else
            {
                TachoYearVisibility = Visibility.Hidden;
            }
            // Both result panels start hidden; Accept shows exactly one of them.
            FailedVisibility = Visibility.Hidden;
            PassedVisibility = Visibility.Hidden;
        }

    }
}
